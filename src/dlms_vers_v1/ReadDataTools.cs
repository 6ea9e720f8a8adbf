/*
 * Static helpers for meter data: reading the current time, computing day, billing-month and year
 * boundaries, lookups by tariff and by date, and filters over CData and CData40 lists. Each public
 * filter first stores its criteria in the static fields minMC, maxMC and dtFind, then hands a
 * private predicate to List.FindAll, which reads those fields. The criteria are shared by all
 * callers. A public predicate called on its own uses whatever the last filter stored.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Data;
using dlms_vers;
using static dlms_vers.Prot;

namespace dlms_vers_v1
{
    class ReadDataTools
    {
        /// <summary>
        /// Inclusive MCID bounds read by the predicates; the exact-match filters set both to the
        /// same value.
        /// </summary>
        private static int minMC = 0;
        private static int maxMC = 0;

        /// <summary>
        /// Date criterion read by the date predicates.
        /// </summary>
        private static DateTime dtFind = new DateTime(2000, 1, 1);
        private static String currparam = "";
        #region TIME
        /// <summary>
        /// Returns what dll.dlms_ReaIC8 reads for the fixed object code over the given session.
        /// </summary>
        public static DateTime GetCurrentDTTime(SESSION session)
        {
            return dll.dlms_ReaIC8(session, "0.0.1.0.0.255");
        }
        #endregion
        #region FIND ENTITY
        /// <summary>
        /// Uses exact DateTime equality with dtFind, including seconds and ticks.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static Boolean FindByProfilDTII(TPO.Data.CData entity)
        {
            return entity.DT == dtFind;
        }

        /// <summary>
        /// Compares with currparam by string value equality.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static Boolean FindString(String entity)
        {
            return entity == currparam;
        }
        #endregion
        #region INDEXES
        /// <summary>
        /// Returns the first entry with the given tariff, or null when none matches or the list is
        /// empty.
        /// </summary>
        public static CData FindByTarifID(List<TPO.Data.CData> list, int tarifID)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].TariffID == tarifID)
                    return list[i];
            }
            return null;
        }

        /// <summary>
        /// Collects every position of dt in order, because each IndexOf starts one past the last
        /// hit. For [a, b, a] and a, the result is [0, 2]; no match gives an empty list.
        /// </summary>
        public static List<int> GetIndexes(List<DateTime> dtList, DateTime dt)
        {
            int pos = -1;
            List<int> inx = new List<int>(0);
            while (true)
            {
                pos = dtList.IndexOf(dt, pos + 1);
                if (pos < 0)
                    break;
                else
                    inx.Add(pos);
            }
            return inx;
        }

        #endregion
        #region DATE TIME
        public static DateTime GetCurrentDate(DateTime dt)
        {
            // Drops the time of day; the constructor used gives DateTimeKind.Unspecified.
            DateTime dtOut = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            return dtOut;
        }

        /// <summary>
        /// Returns the first day of the month the billing period belongs to. With billing day 15, a
        /// date on the 20th yields the first of the next month, and a date on the 10th yields the
        /// first of its own month. Billing days of 1 or less always give the first of the date's
        /// own month.
        /// </summary>
        public static DateTime GetCurrentMonth(DateTime dt, int biling_day)
        {
            DateTime dtOut = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);

            if (biling_day <= 1)
                return dtOut;

            dtOut = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
            if (dt.Day >= biling_day)
                return dtOut.AddMonths(1);
            else
                return dtOut;
        }


        /// <summary>
        /// Returns 2 January of the year in force. January dates after day dd move to 2 January of
        /// the next year; every other date maps to 2 January of its own year. With dd 5, day 10 of
        /// January gives the next year and any February date gives the same year.
        /// </summary>
        public static DateTime GetCurrentYear(DateTime dt, int dd)
        {
            if (dt.Month == 1 && dt.Day > dd)
            {
                DateTime dt1 = new DateTime(dt.Year, 1, 2, 0, 0, 0);
                return dt1.AddYears(1);
            }

            DateTime dt2 = new DateTime(dt.Year, 1, 2, 0, 0, 0);

            return dt2;
        }

        /// <summary>
        /// Returns the billing day of the date's own month, or the first of the month for billing
        /// days up to 1. A billing day beyond the month's length, such as 31 in a 30-day month,
        /// makes the DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime GetCurrentMonthMAx(DateTime dt, int biling_day)
        {

            if (biling_day <= 1)
            {
                DateTime dtOut = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
                return dtOut;
            }

            DateTime dtOut2 = new DateTime(dt.Year, dt.Month, biling_day, 0, 0, 0);
            return dtOut2;

        }
        #endregion
        #region DATA
        /// <summary>
        /// Reads the 32-bit int at offset 10 (the eleventh int) of each record's pdata block and
        /// returns the distinct values in first-seen order. Each pdata must point to at least 44
        /// readable bytes.
        /// </summary>
        public static unsafe List<int> GetIndexesInDtaArr(List<CData40> datas)
        {
            List<int> res = new List<int>();
            for (int i = 0; i < datas.Count; i++)
            {
                if (res.IndexOf(*(((int*)datas[i].pdata) + 10)) < 0)
                {
                    res.Add(*(((int*)datas[i].pdata) + 10));
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the position of the first record whose int at offset 10 of pdata, MCID and
        /// TariffID all match, or -1 when none does.
        /// </summary>
        public static unsafe int FindIndexMCID_INDEX_TARIFID(List<CData40> datas, int index, int mcif, int tarifid)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                if (*(((int*)datas[i].pdata) + 10) == index && datas[i].MCID == mcif && datas[i].TariffID == tarifid)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the distinct MCIDs in first-seen order. Using IndexOf on the result makes the
        /// work grow quadratically with the number of distinct values.
        /// </summary>
        public static List<int> GetMCIDs(List<CData40> datas)
        {
            List<int> res = new List<int>();
            for (int i = 0; i < datas.Count; i++)
            {
                if (res.IndexOf(datas[i].MCID) < 0)
                {
                    res.Add(datas[i].MCID);
                }
            }
            return res;
        }

        /// <summary>
        /// Uses the same predicate as FindAllByMcidInterval with a one-value range, so only records
        /// whose MCID equals mcid pass.
        /// </summary>
        public static List<CData> GetDatasByMCIDs(int mcid, List<CData> datas)
        {
            minMC = mcid;
            maxMC = mcid;
            return datas.FindAll(new Predicate<CData>(FindMCIDbyInterval));
        }

        /// <summary>
        /// Both MCID bounds are set to mcId, but the predicate reads only minMC.
        /// </summary>
        public static List<CData> FindAll_ByProfilDT_MCID(int mcId, DateTime dt, List<CData> datas)
        {
            minMC = mcId;
            maxMC = mcId;
            dtFind = dt;
            return datas.FindAll(new Predicate<CData>(FindByProfilDT_MCID));
        }

        /// <summary>
        /// Keeps records whose DT equals dt exactly and whose MCID equals mcId.
        /// </summary>
        public static List<CData> FindAll_ByDtAndMcid(int mcId, DateTime dt, List<CData> datas)
        {
            minMC = mcId;
            maxMC = mcId;
            dtFind = dt;
            return datas.FindAll(new Predicate<CData>(FindByDT_MCID));
        }

        /// <summary>
        /// Both bounds are inclusive; a minMcId greater than maxMcId matches nothing.
        /// </summary>
        public static List<CData> FindAllByMcidInterval(int minMcId, int maxMcId, List<CData> datas)
        {
            minMC = minMcId;
            maxMC = maxMcId;
            return datas.FindAll(new Predicate<CData>(FindMCIDbyInterval));
        }

        public static List<CData40> FindAllByMcidInterval40(int minMcId, int maxMcId, List<CData40> datas)
        {
            minMC = minMcId;
            maxMC = maxMcId;
            return datas.FindAll(new Predicate<CData40>(FindMCIDbyInterval40));
        }

        /// <summary>
        /// Sets only dtFind; MCID bounds left from an earlier call remain but are not read by this
        /// predicate.
        /// </summary>
        public static List<CData> FindAll_ByProfilMonthYear(DateTime dt, List<CData> datas)
        {
            dtFind = dt;
            return datas.FindAll(new Predicate<CData>(FindByProfilDTYearMonth));
        }

        public static List<CData> FindAll_ByProfilDT(DateTime dt, List<CData> datas)
        {
            dtFind = dt;
            return datas.FindAll(new Predicate<CData>(FindByProfilDT));
        }

        /// <summary>
        /// Unlike FindAll_ByProfilDT, this compares the raw DT without passing it through
        /// TPO.Tools.GetDay.
        /// </summary>
        public static List<CData> FindAll_ByProfilDTII(DateTime dt, List<CData> datas)
        {
            dtFind = dt;
            return datas.FindAll(new Predicate<CData>(FindByProfilDTII));
        }

        /// <summary>
        /// Truncates DT to its day and keeps records strictly after dtFind. It also requires the
        /// int at offset 3 of pdata to equal Int32.MinValue.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static unsafe bool FindByMoreThenDtAndNothing(TPO.Data.CData entity)
        {
            DateTime dt = entity.DT;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            return (dt > dtFind && (*(((int*)entity.pdata) + 3) == Int32.MinValue));
        }

        /// <summary>
        /// Records on the same day as dt do not pass, because the predicate compares strictly.
        /// </summary>
        public static List<CData> FindMoreAndEqThenDt(DateTime dt, List<CData> datas)
        {
            dtFind = dt;
            return datas.FindAll(new Predicate<CData>(FindByMoreThenDtAndNothing));
        }

        /// <summary>
        /// Compares only the month and year of the value TPO.Tools.GetDay gives for DT with those
        /// of dtFind; the day is ignored.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static Boolean FindByProfilDTYearMonth(TPO.Data.CData entity)
        {
            return (TPO.Tools.GetDay(entity.DT).Month == dtFind.Month &&
                TPO.Tools.GetDay(entity.DT).Year == dtFind.Year);
        }
        /// <summary>
        /// Keeps records whose DT equals dt exactly and whose MCID equals mcid.
        /// </summary>
        public static List<CData> FindIndexListDlmsV1Months(int mcid, DateTime dt, List<DateTime> dtList, List<CData> datas)
        {
            dtFind = dt;
            minMC = mcid;
            maxMC = mcid;
            return datas.FindAll(new Predicate<CData>(FindByDT_MCID_DLMSV1));
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindMCIDbyInterval(TPO.Data.CData entity)
        {
            return (entity.MCID >= minMC && entity.MCID <= maxMC);
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindMCIDbyInterval40(TPO.Data.CData40 entity)
        {
            return entity.MCID >= minMC && entity.MCID <= maxMC;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindByDT_MCID(TPO.Data.CData entity)
        {
            return (entity.MCID == minMC && entity.DT == dtFind);
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindByProfilDT_MCID(TPO.Data.CData entity)
        {
            // Steps back one second before truncating, so a record stamped exactly at midnight
            // belongs to the previous day. A record at 00:00:00 of day D+1 matches dtFind D, and
            // one at 00:00:01 of day D also matches D.
            TimeSpan times = new TimeSpan(0, 0, 0, 1);
            DateTime dt1 = entity.DT - times;
            dt1 = new DateTime(dt1.Year, dt1.Month, dt1.Day, 0, 0, 0);
            return (entity.MCID == minMC && dt1 == dtFind);
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindByProfilDT(TPO.Data.CData entity)
        {
            // Compares the result of TPO.Tools.GetDay on DT with dtFind by exact equality.
            return (TPO.Tools.GetDay(entity.DT) == dtFind);
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindByProfilDTMin(TPO.Data.CData entity)
        {
            TimeSpan times = new TimeSpan(0, 0, 0, 1);
            DateTime dt1 = entity.DT - times;
            dt1 = new DateTime(dt1.Year, dt1.Month, dt1.Day, 0, 0, 0);
            return dt1 == dtFind;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindByProfilDtMunusTaver(TPO.Data.CData entity)
        {
            DateTime dt1 = entity.DT;
            dt1 = new DateTime(dt1.Year, dt1.Month, dt1.Day, dt1.Hour, dt1.Minute, 0);
            dt1 = dt1.AddMinutes(-minMC);
            return dt1 == dtFind;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static Boolean FindByDT_MCID_DLMSV1(TPO.Data.CData entity)
        {
            // Applies the same test as FindByDT_MCID.
            if (entity.MCID == minMC && entity.DT == dtFind)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
