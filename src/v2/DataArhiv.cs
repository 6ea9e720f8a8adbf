/*
 * Creates the data items for energy archives, maxima and load profiles, and routes their read
 * requests. Each Create method sets up a DataItem, adds tariffs and measurement channels, and
 * attaches handlers. The archive handlers only choose an energy kind and a date kind and pass them
 * to GetData. GetReadParam and GetDTCurrAndParamName build the meter query name and the reference
 * date for those reads. GeTAVERDataInfo reports the profile interval count read from TAVER().
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.Data;
using static ce308.Prot;

namespace v2
{
    unsafe partial class DataArhiv
    {

        public DataArhiv()
        { }

        public DataItem CreateItem(int id, int captID, int valueType, int periodType, bool isFact)
        {
            DataItem item = new DataItem(id, captID, true);
            // valueType and periodType are narrowed to sbyte and byte here by explicit casts.
            item.InitDataItem(true, false, (sbyte)valueType, (byte)periodType, 1);
            if (isFact)
            {
                // A fact item gets one tariff and four channels and reads through GetFact. Other
                // items take their channels and values from DataCurrent.AddArhiveChanelAndValue.
                item.AddTarif(6002);
                item.AddMC(new DataMC(2448, 3, 57, 10, false));
                item.AddMC(new DataMC(2449, 3, 61, 10, false));
                item.AddMC(new DataMC(2453, 3, 65, 10, false));
                item.AddMC(new DataMC(2454, 3, 69, 10, false));
                item.OnGetData += GetFact;
            }
            else
            {
                DataCurrent.AddArhiveChanelAndValue(item);
                // IDs 9 to 12 select the handler: 9 is day current, 10 day fixed, 11 month current
                // and 12 month fixed. Any other ID leaves the item without an OnGetData handler.
                switch (id - 9)
                {
                    case 0:
                        item.OnGetData += GetDayDateFix;
                        break;
                    case 1:
                        item.OnGetData += GetDayDateBy;
                        break;
                    case 2:
                        item.OnGetData += GetMonthDateFix;
                        break;
                    case 3:
                        item.OnGetData += GetMonthDateBy;
                        break;
                }
            }
            return item;
        }
        // чтение (текущего энерг и)за месяц/сутки 
        public static string GetReadParam(DateInArhiv dateInArhiv, string param, DateTime dt, int mcid)
        {
            // mcid picks the channel suffix and must be 0 to 3, or the array access throws.
            string[] MC = new string[4] { "PE", "PI", "QE", "QI" };
            switch (dateInArhiv)
            {
                // за месяц
                case DateInArhiv.dia_fixed:
                    // The month form is param, suffix, then "(MM.YY)", with Year - 2000 as the
                    // year. For param EAM, mcid 1, month 3 and Year - 2000 = 7, the result is
                    // "EAMPI(03.07)".
                    return string.Format("{0}{1}({2:D2}.{3:D2})", param, MC[mcid], dt.Month, dt.Year - 2000);
                // за день
                case DateInArhiv.dia_current:
                // The current and interval kinds both use the day form "(DD.MM.YY)". Any other
                // date kind falls through and returns an empty string.
                case DateInArhiv.dia_interval:
                    return string.Format("{0}{1}({2:D2}.{3:D2}.{4:D2})", param, MC[mcid], dt.Day, dt.Month, dt.Year - 2000);
            }
            return string.Empty;
        }
        //max
        public DataItem CreateItemMax(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            // Maximum items carry five tariffs, 701 to 705, instead of the single 6002 used
            // elsewhere.
            item.InitDataItem(true, false, 2, 4, 1);
            for (int i = 0; i < 5; i += 1)
                item.AddTarif(701 + i);
            item.AddMC(new DataMC(2448, 3, 57, 10, false));
            item.AddMC(new DataMC(2449, 3, 61, 10, false));
            item.AddMC(new DataMC(2453, 3, 65, 10, false));
            item.AddMC(new DataMC(2454, 3, 69, 10, false));
            item.OnGetData += GetMaximum;
            return item;
        }
        //profile
        public DataItem CreateItemProfile(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            // The two profile items differ only in their data handler, GetPRF versus GetPRF25.
            // Both take interval info from GeTAVERDataInfo.
            item.InitDataItem(false, false, 1, 1, 30);
            item.AddTarif(6002);
            item.AddMC(new DataMC(2448, 3, 57, 10, false));
            item.AddMC(new DataMC(2449, 3, 61, 10, false));
            item.AddMC(new DataMC(2453, 3, 65, 10, false));
            item.AddMC(new DataMC(2454, 3, 69, 10, false));
            item.OnGetDataInfo += GeTAVERDataInfo;
            item.OnGetData += GetPRF;
            return item;
        }
        //profile25
        public DataItem CreateItemProfile25(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(false, false, 1, 1, 30);
            item.AddTarif(6002);
            item.AddMC(new DataMC(2448, 3, 57, 10, false));
            item.AddMC(new DataMC(2449, 3, 61, 10, false));
            item.AddMC(new DataMC(2453, 3, 65, 10, false));
            item.AddMC(new DataMC(2454, 3, 69, 10, false));
            item.OnGetDataInfo += GeTAVERDataInfo;
            item.OnGetData += GetPRF25;
            return item;
        }
        //---------------
        #region Method
        private void GetFact(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
                // Each wrapper fixes one energy-kind and date-kind pair. Only this one uses
                // EIA_fact.
                GetData(Session, EnergyInArhiv.EIA_fact, DateInArhiv.dia_fixed, datas, pProcessCallBack, IsOpenSes);
        }

        private void GetDayDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
                GetData(Session, EnergyInArhiv.EIA_current, DateInArhiv.dia_current, datas, pProcessCallBack, IsOpenSes);
        }

        private void GetDayDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
                GetData(Session, EnergyInArhiv.EIA_fixed, DateInArhiv.dia_current, datas, pProcessCallBack, IsOpenSes);
        }

        private void GetMonthDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
                GetData(Session, EnergyInArhiv.EIA_current, DateInArhiv.dia_fixed, datas, pProcessCallBack, IsOpenSes);
        }

        private void GetMonthDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
                GetData(Session, EnergyInArhiv.EIA_fixed, DateInArhiv.dia_fixed, datas, pProcessCallBack, IsOpenSes);
        }

        /// <summary>
        /// Writes the reference date through DTcurr and the query prefix into param, both based on
        /// the meter date from GetDateTimeAs303. A date kind other than fixed or current leaves
        /// both outputs unchanged. So does a fixed date with an energy kind outside the three
        /// cases, in which case the caller's initial param stands.
        /// </summary>
        private void GetDTCurrAndParamName(SESSION Session, EnergyInArhiv energyInInterval, DateInArhiv dateInArhiv,
          DateTime* DTcurr, ref string param)
        {
                switch (dateInArhiv)
                {
                    case DateInArhiv.dia_fixed:
                        // Month archives use GetCurrentMonth with argument 1 on the meter date,
                        // and day archives use GetCurrentDate.
                        DateTime dtCurrentMount = v1.ReadDataTools.GetCurrentMonth(v1.ReadDataTools.GetDateTimeAs303(Session), 1);
                        *DTcurr = dtCurrentMount;
                        switch (energyInInterval)
                        {
                            case EnergyInArhiv.EIA_fixed:
                                param = "EAM";
                                break;
                            case EnergyInArhiv.EIA_current:
                                param = "ENM";
                                break;
                            case EnergyInArhiv.EIA_fact:
                                param = "APH";
                                break;
                        }
                        break;
                    case DateInArhiv.dia_current:
                        DateTime dtCurrent = v1.ReadDataTools.GetCurrentDate(v1.ReadDataTools.GetDateTimeAs303(Session));
                        *DTcurr = dtCurrent;
                        // For day archives only EIA_fixed gives EAD; both EIA_current and EIA_fact
                        // give END.
                        if (energyInInterval == EnergyInArhiv.EIA_fixed)
                            param = "EAD";
                        else
                            param = "END";
                        break;
                }
        }
        private void GeTAVERDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            // Opens the session with identification if the caller has not. The flag lives in the
            // caller's memory, so later steps see the change.
            if (!*IsOpenSes)
            {
                dll.OpenSesWhithIdentif(Session, true);
                *IsOpenSes = true;
            }
            dll.Read("TAVER()");
            // The first element of dll.valuesArr after the read is taken as the count. A
            // non-numeric value throws and leaves the session open with the flag set.
            int countInterval = int.Parse(dll.valuesArr[0]);
            // The flag is true here in every case, so on return the session is closed and the flag
            // cleared even if the caller had it open.
            if (*IsOpenSes)
            {
                dll.CloseSes();
                *IsOpenSes = false;
            }
            pDataInfo->fixInterval = 1;
            // The count is narrowed to short, and fixInterval and unit are both set to 1.
            pDataInfo->countInterval = (short)countInterval;
            pDataInfo->unit = (sbyte)1;
        }
        #endregion 
    }
}
