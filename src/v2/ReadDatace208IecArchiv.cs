/*
 * Builds data items for day and month archive readings and for profiles, plus helpers that turn an
 * archive kind and date into command strings and group-read codes and pick requested entries out
 * of a CData list. CreateItem binds one of four readers by id, and each reader calls GetData with
 * a pair of EnergyInArhiv and DateInArhiv values. The name and code helpers derive the command
 * text from that pair, and the two GetAllData filters select entries by channel and date. The
 * profile items take their interval info from GeTAVERDataInfo.
 */
using System;
using System.Collections.Generic;
using GroupIecOld;
using TPO.Data;
using v1;
using static ce308.Prot;

namespace v2 {
	internal partial class ReadDatace208IecArchiv {
        public ReadDatace208IecArchiv() { }

        public unsafe TPO.Data.DataItem CreateItem(int id, int captID, int valueType, int periodType, bool isFact) {
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: true, isFact: false, (sbyte)valueType, (byte)periodType, 1);
			dataItem.AddTarif(1200);
			int num = 1;
			do {
				dataItem.AddTarif(num + 700);
				num++;
			}while (num<6);

			// The single channel uses captID as its ID.
			dataItem.AddMC(new TPO.Data.DataMC(captID, 3, 1, 10));

			// Only ids 9 to 12 get a data handler: 9 binds GetDayDateFix, 10 GetDayDateBy, 11
			// GetMonthDateFix and 12 GetMonthDateBy. Any other id returns an item with no
			// OnGetData subscriber.
			switch (id - 9) {
				case 0:
					dataItem.OnGetData += new GetDataItemEventHandler(GetDayDateFix);
					break;
				case 1:
					dataItem.OnGetData += new GetDataItemEventHandler(GetDayDateBy);
					break;
				case 2:
					dataItem.OnGetData += new GetDataItemEventHandler(GetMonthDateFix);
					break;
				case 3:
					dataItem.OnGetData += new GetDataItemEventHandler(GetMonthDateBy);
					break;
			}
			return dataItem;
		}

        /// <summary>
        /// Differs from CreateItemProfile25 only in the reader it binds, GetPRF instead of
        /// GetPRF25.
        /// </summary>
        public unsafe TPO.Data.DataItem CreateItemProfile(int id, int captID) {
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: false, isFact: false, valueType: 1, periodType: 1, 30);
			dataItem.AddTarif(6002);
			dataItem.AddMC(new TPO.Data.DataMC(2448, 3, 57, 10));
			dataItem.OnGetDataInfo += new GetDataInfoEventHandler(GeTAVERDataInfo);
			dataItem.OnGetData += new GetDataItemEventHandler(GetPRF);
            return dataItem;
        }

        public unsafe TPO.Data.DataItem CreateItemProfile25(int id, int captID) {
            TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
            dataItem.InitDataItem(isCurrent: false, isFact: false, valueType: 1, periodType: 1, 30);
            dataItem.AddTarif(6002);
            dataItem.AddMC(new TPO.Data.DataMC(2448, 3, 57, 10));
            dataItem.OnGetDataInfo += new GetDataInfoEventHandler(GeTAVERDataInfo);
            dataItem.OnGetData += new GetDataItemEventHandler(GetPRF25);
            return dataItem;
        }

        static string GetReadParam(DateInArhiv dateInArhiv, string param, DateTime dt, int mcid) {
            // Month 7 and Year 2025 with param ENM give ENMPE(07.25). The day kinds put the day
            // first, for example EADPE(05.07.25). Any other DateInArhiv gives an empty string.
            if (dateInArhiv == DateInArhiv.monthFix)  return string.Format("{0}PE({1:D2}.{2:D2})", param, dt.Month, dt.Year - 2000);
            if (dateInArhiv == DateInArhiv.dayFix || dateInArhiv == DateInArhiv.dayBy) return string.Format("{0}PE({1:D2}.{2:D2}.{3:D2})", param, dt.Day, dt.Month, dt.Year - 2000);
            return "";
        }

        unsafe void GetDayDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes) {
			GetData(Session, EnergyInArhiv.enArhCurrent, DateInArhiv.dayFix, datas, pProcessCallBack, IsOpenSes);
        }
		unsafe void GetDayDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetData(Session, EnergyInArhiv.enArhSumm, DateInArhiv.dayFix, datas, pProcessCallBack, IsOpenSes);
		}
		unsafe void GetMonthDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetData(Session, EnergyInArhiv.enArhCurrent, DateInArhiv.monthFix, datas, pProcessCallBack, IsOpenSes);
        }
		unsafe void GetMonthDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetData(Session, EnergyInArhiv.enArhSumm, DateInArhiv.monthFix, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// Writes DTcurr and param only for dayFix and monthFix, and leaves both as passed for any
		/// other kind. For dayFix, enArhSumm maps to EAD and every other energy kind to END. For
		/// monthFix, only the two named kinds set param.
		/// </summary>
		private unsafe void GetDTCurrAndParamName(SESSION Session, EnergyInArhiv energyInInterval, DateInArhiv dateInArhiv, DateTime* DTcurr, ref string param)
		{
			DateTime dt;
			if (dateInArhiv == DateInArhiv.dayFix) {
                DateTime currentDate = ReadDataTools.GetCurrentDate(ReadDataTools.GetDateTimeAs303(Session));
				*DTcurr = currentDate;
				param = (energyInInterval == EnergyInArhiv.enArhSumm) ? "EAD" : "END";
			}else if (dateInArhiv == DateInArhiv.monthFix) {
				dt = ReadDataTools.GetCurrentMonth(ReadDataTools.GetDateTimeAs303(Session), 1);
				*DTcurr = dt;
				if (energyInInterval == EnergyInArhiv.enArhSumm) param = "EAM";
				if (energyInInterval == EnergyInArhiv.enArhCurrent) param = "ENM";
			}
		}

		private unsafe List<CData> GetAllDataByDTAndMCID(List<CData> datas, DateTime dt, int mcid)
		{
			List<CData> list = new List<CData>();
			int num = 0;
			if (0 < datas.Count) {
				do {
					// Keeps entries whose int at byte offset 12 of the DATA record equals
					// int.MinValue and whose MCID and DT both match exactly. The output keeps the
					// input order.
					if (*(int*)((nint)datas[num].pdata + 12) == int.MinValue && datas[num].MCID == mcid && datas[num].DT == dt)
						list.Add(datas[num]);
                    num++;
				}while (num<datas.Count);
			}
			return list;
		}

		private string GetReadGroupParam(DateInArhiv dateInArhiv, EnergyInArhiv energyInInterval, int chanels)
		{
			string text = "";
			if (dateInArhiv == DateInArhiv.dayFix) {
				if (energyInInterval == EnergyInArhiv.enArhCurrent) text = "13";
				if (energyInInterval == EnergyInArhiv.enArhSumm) text = "14";
			}
            else if (dateInArhiv == DateInArhiv.monthFix) {
				if (energyInInterval == EnergyInArhiv.enArhCurrent) text = "11";
				if (energyInInterval == EnergyInArhiv.enArhSumm) text = "12";
			}
			// dayFix gives 13 or 14 and monthFix 11 or 12, depending on the energy kind, and
			// chanels is appended as two hex digits. So dayFix with enArhSumm and 10 channels
			// gives 140A. For any other kind the prefix stays empty and only the hex part is
			// returned.
			return string.Format("{0}{1:X2}", text, chanels);
		}

		private string GetReadGroupValue(DateInArhiv dateInArhiv, DateTime dt, int tarifs)
		{
			// Date parts are decimal and tarifs is hex: month 7 of 2025 with tarifs 31 gives
			// 07251F.
			if (dateInArhiv == DateInArhiv.monthFix) return string.Format("{0:D2}{1:D2}{2:X2}", dt.Month, dt.Year - 2000, tarifs);
			if (dateInArhiv == DateInArhiv.dayFix) return string.Format("{0:D2}{1:D2}{2:D2}{3:X2}", dt.Day, dt.Month, dt.Year - 2000, tarifs);
			return "";
		}

		private unsafe List<CData> GetAllDataByDTDayAndMCID(List<CData> datas, DateTime dt, int mcid, int taver)
		{
			List<CData> list = new List<CData>();
			int num = 0;
			if (0 < datas.Count) {
				do {
					if (*(int*)((nint)datas[num].pdata + 12) == int.MinValue && datas[num].MCID == mcid) {
						// taver minutes are taken off the entry time before the calendar day is
						// compared. With taver 30, an entry at 00:00 counts toward the previous
						// day and one at 00:30 toward its own day.
						DateTime dateTime = datas[num].DT.AddMinutes(-taver);
						if (dateTime.Year == dt.Year && dateTime.Month == dt.Month && dateTime.Day == dt.Day)
                            list.Add(datas[num]);
                    }
                    num++;
                } while (num < datas.Count);
			}
			return list;
		}

        private unsafe void GeTAVERDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes) {
            if (!(*IsOpenSes)) {
                dll.OpenSesWhithIdentif(Session, true);
                *IsOpenSes = true;
            }
            dll.Read("TAVER()");
            int num = int.Parse(dll.valuesArr[0]);
            if (*IsOpenSes) {
                dll.CloseSes();
                *IsOpenSes = false;
            }
            pDataInfo->zonnumused = 1;
            pDataInfo->taver = (short)num;
            // Unlike the DataCurrent method of the same name, which writes 7, this one sets
            // intervalType to 1.
            pDataInfo->intervalType = 1;
        }
    }
}
