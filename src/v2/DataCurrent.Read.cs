using System;
using System.Collections.Generic;
using TPO.Data;
using v1;

namespace v2
{
	// Текущие данные ЦЭ308 IEC, по каналам MC 0..3 = PE, PI, QE, QI:
	// ENT{канал}() - показания, ECM / ECD{канал}() - энергия с начала месяца / суток, APC{канал}() - мощность,
	// EAVE / PAVE{канал}() - энергия / мощность последнего интервала усреднения, EN3{канал}() - показания без
	// тарифов; ответ - (сумма)(T1)...(T5) (одно значение у параметров без тарифов).
	// MAX{канал}() - максимумы мощности текущего месяца по тарифам T1..T5, как у ReadDataMax.
	internal partial class DataCurrent
	{
		private unsafe void GetCurrent(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentParam("ENT", Session, datas, pProcessCallBack, IsOpenSes);
		}

		private unsafe void GetCurrentEN3(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentParam("EN3", Session, datas, pProcessCallBack, IsOpenSes);
		}

		private unsafe void GetCurrentAVEParam(string param, SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentParam(param, Session, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// A channel with no empty records is skipped before the session is opened, so a fully
		/// filled list sends no request. One request per channel fills all of its tariffs from the
		/// answer.
		/// </summary>
		private unsafe void GetCurrentParam(string param, SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			for (int mc = 0; mc < 4; mc++)
			{
				List<CData> list = ReadDataTools.GetDatasByMCCD(datas, mc).FindAll(ReadDataTools.IsEmpty);
				if (list.Count == 0)
					continue;
				ReadDataTools.OpenSes(Session, IsOpenSes);
				ReadDataTools.SetValuesByTariff(list, ReadDataTools.ReadValues(string.Format("{0}{1}()", param, ReadDataTools.Chanels[mc])));
			}
		}

		// тарифы записи 0..4 - T1..T5; в DT - время максимума
		private unsafe void GetCurrentMaximum(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			for (int mc = 0; mc < 4; mc++)
			{
				List<CData> list = ReadDataTools.GetDatasByMCCD(datas, mc).FindAll(ReadDataTools.IsEmpty);
				if (list.Count == 0)
					continue;
				ReadDataTools.OpenSes(Session, IsOpenSes);
				SetMaximum(list, ReadDataTools.ReadValues(string.Format("MAX{0}()", ReadDataTools.Chanels[mc])), false);
			}
		}

		// значения MaxValue по тарифам; byMonth - только записи месяца из ответа
		internal static unsafe void SetMaximum(List<CData> datas, List<string> values, bool byMonth)
		{
			// An empty answer leaves every record untouched.
			if (values.Count == 0)
				return;
			// Month and year come from the second and third fields of the first value. The year is
			// two-digit, offset by 2000.
			string[] pars = values[0].Split(new char[] { '.', ',', ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
			int month = int.Parse(pars[1]);
			int year = int.Parse(pars[2]) + 2000;
			List<MaxValue> maxs = new List<MaxValue>();
			maxs.Add(MaxValue.ParseFirst(values[0]));
			for (int i = 1; i < values.Count; i++)
				maxs.Add(MaxValue.Parse(values[i], maxs[0]));

			for (int i = 0; i < datas.Count; i++)
			{
				CData data = datas[i];
				// Negative tariffs, tariffs beyond the answer's length and null maxima are
				// skipped.
				if (data.TariffID < 0 || data.TariffID >= maxs.Count || maxs[data.TariffID].IsNull)
					continue;
				// This uses the record's own DT, so it has to run before DT is replaced by the
				// time of the maximum below.
				if (byMonth && (data.DT.Month != month || data.DT.Year != year))
					continue;
				*(double*)((byte*)data.pdata + 16) = maxs[data.TariffID].Value;
				// The record is marked valid only after the double has been stored 16 bytes into
				// it.
				Module1.SetDataFlagsValid(data);
				data.DT = maxs[data.TariffID].Date;
			}
		}
	}
}
