/*
 * Reads CE208 IEC archive values and load profiles into data entries. GetData returns at once if
 * no entry is empty. Otherwise it gets the current meter time and the parameter name, and runs the
 * old-style group read when the driver is in group or PLC mode. After that it runs the per-entry
 * archive read on the index-0 entries in every case. The profile methods pass PR1 or PR2 and the
 * single PE channel to DataArhiv.ReadProfile.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using v1;
using static ce308.Prot;

namespace v2 {
	// Архивы ЦЭ208 IEC (канал A+): срезы END / ENM, энергия за период EAD / EAM: {параметр}PE(дд.мм.гг) /
	// {параметр}PE(мм.гг) -> (сумма)(T1)...(T5); при групповом чтении или PLC - GROUP(...) командами
	// GetReadGroupParam / GetReadGroupValue. Профиль за сутки PR1PE(дд.мм.гг), профиль 25 - PR2PE(дд.мм.гг).
	internal partial class ReadDatace208IecArchiv {
		static readonly string[] chanels = new string[1] { "PE" };

		unsafe void GetData(SESSION Session, EnergyInArhiv energyInInterval, DateInArhiv dateInArhiv, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			if (datas.FindAll(ReadDataTools.IsEmpty).Count == 0)
				return;
			ReadDataTools.OpenSes(Session, IsOpenSes);
			DateTime DTcurr;
			string param = "";
			GetDTCurrAndParamName(Session, energyInInterval, dateInArhiv, &DTcurr, ref param);
			// bySumm is true only for enArhSumm, and both archive readers receive it.
			bool bySumm = energyInInterval == EnergyInArhiv.enArhSumm;

			if (dll.IsGroupRead || dll.IsPLC)
			{
				DataArhiv.ReadArchiveOldGroup(Session, datas, dateInArhiv, DTcurr, bySumm,
					delegate (int chanels) { return GetReadGroupParam(dateInArhiv, energyInInterval, chanels); },
					delegate (DateTime dt, int tarifs) { return GetReadGroupValue(dateInArhiv, dt, tarifs); });
			}

			DataArhiv.ReadArchive(ReadDataTools.GetDatasByMCCD(datas, 0), dateInArhiv, DTcurr, bySumm,
				delegate (DateTime dt, int mcid) { return GetReadParam(dateInArhiv, param, dt, mcid); });
		}

		unsafe void GetPRF(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			DataArhiv.ReadProfile(Session, "PR1", chanels, datas, IsOpenSes);
		}

		unsafe void GetPRF25(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			DataArhiv.ReadProfile(Session, "PR2", chanels, datas, IsOpenSes);
		}
	}
}
