/*
 * Static helpers that read meter values through the ce308.Prot.dll command interface and filter
 * CData/CData40 record lists. The reading helpers send a command such as WATCH(), DATE_(), TIME_()
 * or LSTnn(i), then split the first reply string on ':', '-', '.' and ','. The filter predicates
 * are passed to List.FindAll. They take their criteria from the static fields minMC, maxMC, dtFind
 * and currparam, so a caller must set those first, and each search's settings stay in place for
 * the next one. Several helpers read ints straight from a record's pdata buffer. Offset 12 holds a
 * state word, where Int32.MinValue means empty, offset 16 holds the double value and offset 40
 * holds an index.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using ce308;
namespace v1
{
    class ReadDataTools
    {
        public static int minMC = 0;
        public static int maxMC = 0;
        public static DateTime dtFind = new DateTime(2000, 1, 1);
        public static string currparam = "";
        /// <summary>
        /// Fields 0-2 of the reply are the time and fields 4-6 the date; field 3 is skipped. The
        /// year has two digits and gets 2000 added. Fields 13,05,20,x,05,08,09 give 2009-08-05
        /// 13:05:20. A short or non-numeric reply throws from the indexer or int.Parse.
        /// </summary>
        public unsafe static DateTime GetCurrentDTTime(SESSION session)
        {
            ce308.Prot.dll.Read("WATCH()");
            string[] date = ce308.Prot.dll.valuesArr[0].Split(':', '-', '.', ',');
            int hour = int.Parse(date[0]);
            int minit = int.Parse(date[1]);
            int sec = int.Parse(date[2]);
            int day = int.Parse(date[4]);
            int month = int.Parse(date[5]);
            int year = int.Parse(date[6]);
            DateTime dt = new DateTime(year + 2000, month, day, hour, minit, sec);

            return dt;
        }

        // время счетчика, как у ЦЭ303: дата DATE_() "w.dd.mm.yy" и время TIME_() "hh:mm:ss"
        public unsafe static DateTime GetDateTimeAs303(SESSION session)
        {
            // Date and time come from two separate commands, and each read replaces valuesArr, so
            // the date fields are parsed before TIME_() is sent.
            ce308.Prot.dll.Read("DATE_()");
            string[] date = ce308.Prot.dll.valuesArr[0].Split(':', '-', '.', ',');
            int day = int.Parse(date[1]);
            int month = int.Parse(date[2]);
            int year = int.Parse(date[3]);
            ce308.Prot.dll.Read("TIME_()");
            string[] time = ce308.Prot.dll.valuesArr[0].Split(':', '-', '.', ',');
            int hour = int.Parse(time[0]);
            int minit = int.Parse(time[1]);
            int sec = int.Parse(time[2]);
            DateTime dt = new DateTime(year + 2000, month, day, hour, minit, sec);

            return dt;
        }

        // обозначения каналов (MC 0..3) в именах параметров: A+, A-, R+, R-
        public static readonly string[] Chanels = new string[4] { "PE", "PI", "QE", "QI" };

        /// <summary>
        /// The flag is written through the pointer, so later calls with the same flag skip opening
        /// the session again.
        /// </summary>
        public unsafe static void OpenSes(SESSION session, bool* IsOpenSes)
        {
            if (!*IsOpenSes)
            {
                ce308.Prot.dll.OpenSesWhithIdentif(session, true);
                *IsOpenSes = true;
            }
        }

        // значения ответа до первой ошибки; ответ ERRnn (нет параметра, нет записи) - пустой список
        public static List<string> ReadValues(string param)
        {
            // ReadWithError is used so that an error reply arrives as a value to test rather than
            // stopping the read. Everything from the first ERR entry onward is dropped.
            ce308.Prot.dll.ReadWithError(param);
            List<string> list = new List<string>();
            for (int i = 0; i < ce308.Prot.dll.valuesArr.Count; i++)
            {
                if (ce308.Prot.dll.valuesArr[i].StartsWith("ERR"))
                    break;
                list.Add(ce308.Prot.dll.valuesArr[i]);
            }
            return list;
        }

        /// <summary>
        /// Tests the same empty marker that GetMinAndMaxDt checks at offset 12.
        /// </summary>
        public unsafe static bool IsEmpty(CData data)
        {
            return *(int*)(((byte*)data.pdata) + 12) == Int32.MinValue;
        }

        // значение в запись: пустая строка (значения нет) оставляет запись пустой
        public unsafe static bool SetValue(CData data, string value)
        {
            if (value == null || value.Length == 0)
                return false;
            *(double*)(((byte*)data.pdata) + 16) = TPO.Tools.ToDouble(value);
            Module1.SetDataFlagsValid(data);
            return true;
        }

        // значения по тарифам: values[i] - тариф i (0 - сумма)
        public static void SetValuesByTariff(List<CData> datas, List<string> values)
        {
            // Tariff IDs outside the reply are skipped. With the values sum, T1 and T2 (count 3),
            // a record with TariffID 3 stays empty.
            for (int i = 0; i < datas.Count; i++)
            {
                int t = datas[i].TariffID;
                if (t >= 0 && t < values.Count)
                    SetValue(datas[i], values[t]);
            }
        }

        // дата записи списка LSTnn(index) (как GetLSTValue); false - записи нет
        public static bool ReadLSTValue(int listNumb, int index, out DateTime dt)
        {
            // On false, dt is DateTime.MinValue. A zero day or month is replaced by 1, and the
            // result is one day after the parsed date: "15.08.09" gives 2009-08-16.
            dt = DateTime.MinValue;
            List<string> values = ReadValues(String.Format("LST{0:D2}({1:D})", listNumb, index));
            if (values.Count == 0)
                return false;
            string[] str = values[0].Split(':', '-', '.', ',');
            int numb = int.Parse(str[0]);
            int month = int.Parse(str[1]);
            int year = int.Parse(str[2]);
            if (numb == 0)
                numb = 1;
            if (month == 0)
                month = 1;
            dt = new DateTime(year + 2000, month, numb, 0, 0, 0).AddDays(1);
            return true;
        }

        /// <summary>
        /// Drops seconds and milliseconds before comparing, so 10:30:45 matches a dtFind of
        /// 10:30:00.
        /// </summary>
        public unsafe static bool FindByProfilDTII(CData entity)
        {
            DateTime dt = entity.DT;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
            if (dt == dtFind)
            {
                return true;
            }
            return false;
        }

        public unsafe static bool FindString(string entity)
        {
            if (entity == currparam)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both bounds are inclusive, so minMC equal to maxMC selects a single channel.
        /// </summary>
        public unsafe static bool FindMCIDbyInterval(CData entity)
        {
            if ((entity.MCID >= minMC) && (entity.MCID <= maxMC))
                return true;
            else
                return false;
        }

        public unsafe static bool FindMCIDbyInterval40(CData40 entity)
        {
            if ((entity.MCID >= minMC) && (entity.MCID <= maxMC))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the first record with that tariff, or null when none matches.
        /// </summary>
        public static CData FindByTarifID(List<CData> list, int tarifID)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].TariffID == tarifID)
                    return list[i];
            }
            return null;
        }

        public static bool FindByDT_MCID(CData entity)
        {
            if (entity.MCID == minMC && entity.DT == dtFind)
                return true;
            else
                return false;
        }

        /// <summary>
        /// One minute is subtracted before truncating to the day, so a record stamped exactly at
        /// midnight counts for the day before: 06.08 00:00 becomes 05.08 23:59, then 05.08.
        /// </summary>
        public static bool FindByProfilDT_MCID(CData entity)
        {
            DateTime dt;
            TimeSpan valTimeMin = new TimeSpan(0, 0, 1, 0);
            dt = entity.DT;
            dt = dt - valTimeMin;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            if (entity.MCID == minMC && dt == dtFind)
                return true;
            else
                return false;
        }

        public static bool FindByProfilDT(CData entity)
        {
            DateTime dt = entity.DT;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            if (dt == dtFind)
                return true;
            else
                return false;
        }

        public static bool FindByProfilDT_MCID40(CData40 entity)
        {
            DateTime dt;
            TimeSpan valTimeMin = new TimeSpan(0, 0, 1, 0);
            dt = entity.DT;
            dt = dt - valTimeMin;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            if (entity.MCID == minMC && dt == dtFind)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same midnight shift as FindByProfilDT_MCID, without the channel test.
        /// </summary>
        public static bool FindByProfilDTMin(CData entity)
        {
            DateTime dt;
            TimeSpan valTimeMin = new TimeSpan(0, 0, 1, 0);
            dt = entity.DT;
            dt = dt - valTimeMin;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            if (dt == dtFind)
                return true;
            else
                return false;
        }

        /// <summary>
        /// minMC is used here as a minute offset, not a channel. With DT 10:30:45 and minMC 30, the
        /// record is truncated to 10:30 and matches a dtFind of 10:00.
        /// </summary>
        public static bool FindByProfilDtMunusTaver(CData entity)
        {
            DateTime dt;
            dt = entity.DT;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
            dt = dt.AddMinutes(-minMC);
            if (dt == dtFind)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Records whose state word at offset 12 equals 1 are excluded before the channel range is
        /// checked.
        /// </summary>
        public unsafe static bool FindMCIDbyInterval_WithState(CData entity)
        {
            if (*(int*)(((byte*)entity.pdata)+12) == 1)
                return false;
            else
                if ((entity.MCID >= minMC) && (entity.MCID <= maxMC))
                    return true;
                else
                    return false;
        }

        /// <summary>
        /// Returns every position of dt, in ascending order; for the list a, b, a and the value a
        /// it returns 0 and 2, and an empty list when there is no match.
        /// </summary>
        public static List<int> GetIndexes(List<DateTime> dtList, DateTime dt)
        {
            int pos = -1;
            List<int> retList = new List<int>(0);
            while (true)
            {
                pos = dtList.IndexOf(dt, pos + 1);
                if (pos < 0)
                    break;
                else
                {
                    retList.Add(pos);
                }
            }

            return retList;
        }

        // для получения одного числа даты 01.01.2009 00:00:00 без минут, секунд
        public static DateTime GetCurrentDate(DateTime dt)
        {
            DateTime dT = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            return dT;
        }

        // вычисление первого числа месяца, которое запихивается в cache
        public static DateTime GetCurrentMonth(DateTime dt, int biling_day)
        {
            // 05.08.09   13:00:00
            DateTime first = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
            // The month moves forward only when the billing day is above 1 and already reached.
            // For 05.08 with billing day 3 the result is 01.09; with billing day 10 it is 01.08.
            if (biling_day > 1)
            {
                // 05.08.2009   00:00:00
                first = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
                if (dt.Day >= biling_day)
                    first = first.AddMonths(1);
            }

            return first;
        }

        public static DateTime GetCurrentYear(DateTime dt, int dd)
        {
            DateTime firsyear;
            // The result is 2 January of dt's year, or of the next year when dt is in January
            // after day dd. For 10.01.2010 with dd 5 the result is 02.01.2011; for 10.03.2010 it
            // is 02.01.2010.
            if (dt.Month == 1 && dt.Day > dd)
            {
                firsyear = new DateTime(dt.Year, 1, 2, 0, 0, 0);
                firsyear = firsyear.AddYears(1);
            }
            else
                firsyear = new DateTime(dt.Year, 1, 2, 0, 0, 0);

            return firsyear;
        }

        //самая максимальная дата месяца, которая бывает
        public static DateTime GetCurrentMonthMAx(DateTime dt, int biling_day)
        {
            // 05.08.09   13:00:00  | if biling_day = 1
            // 05.08.09   03:00:00  | if biling_day = 3
            DateTime first = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
            // A billing day larger than the month's length makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            if (biling_day > 1)
            {
                first = new DateTime(dt.Year, dt.Month, biling_day, 0, 0, 0);
            }

            return first;
        }

        /// <summary>
        /// Overwrites the shared minMC and maxMC, which later predicate calls will see.
        /// </summary>
        public static List<CData> GetDatasByMCCD(List<CData> datas, int MCID)
        {
            minMC = MCID;
            maxMC = MCID;

            return datas.FindAll(FindMCIDbyInterval);
        }

        /// <summary>
        /// Distinct offset-40 indexes in the order first seen; IndexOf makes this quadratic in the
        /// list size.
        /// </summary>
        public unsafe static List<int> GetIndexesInDtaArr(List<CData40> datas)
        {
            List<int> list = new List<int>();

            for (int i = 0; i < datas.Count; i++)
            {
                if (list.IndexOf(*(int*)(((byte*)datas[i].pdata) + 40)) < 0)
                {
                    list.Add(*(int*)(((byte*)datas[i].pdata) + 40));
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the first position matching offset-40 index, channel and tariff together, or -1.
        /// </summary>
        public unsafe static int FindIndexMCID_INDEX_TARIFID(List<CData40> datas, int index, int mcif, int tarifid)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                if (*(int*)(((byte*)datas[i].pdata) + 40) == index && datas[i].MCID == mcif && datas[i].TariffID == tarifid)
                {
                    return i;
                }
            }

            return -1;
        }

        public static List<int> GetMCIDs(List<CData40> datas)
        {
            List<int> list = new List<int>();

            for (int i = 0; i < datas.Count; i++)
            {
                if (list.IndexOf(datas[i].MCID) < 0)
                {
                    list.Add(datas[i].MCID);
                }
            }

            return list;
        }

        public unsafe static int FindIndexByMcidAndTarifId(List<CData> datas, int mcid, int tarifid)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].MCID == mcid && datas[i].TariffID == tarifid)
                {
                    return i;
                }
            }

            return -1;
        }

        public static DateTime GetLSTValue(int listNumb, int index)
        {
            // valuesArr is cleared first, so if the read adds nothing, valuesArr[0] throws instead
            // of returning a stale reply. Date parsing and the added day match ReadLSTValue.
            ce308.Prot.dll.valuesArr.Clear();
            ce308.Prot.dll.Read(String.Format("LST{0:D2}({1:D})", listNumb, index));
            string[] str = ce308.Prot.dll.valuesArr[0].Split(':', '-', '.', ',');

            int numb = int.Parse(str[0]);
            int month = int.Parse(str[1]);
            int year = int.Parse(str[2]);
            DateTime dt;
            if (numb == 0)
                numb = 1;
            if (month == 0)
                month = 1;
            dt = new DateTime(year + 2000, month, numb, 0, 0, 0);

            TimeSpan cur = new TimeSpan(1, 0, 0, 0);
            dt = dt + cur;
            return dt;
        }

        public static DateTime GetLastWeekdayOfMonth(DateTime date, DayOfWeek day)
        {
            int lastDayNumb, lastDayDistance;

            //find last day of month
            DateTime lastDay = new DateTime(date.Year, date.Month, 1).AddMonths(1).AddDays(-1);

            //try subtracting days until we find the desired day of week
            int lastDayOfWeek = (int)lastDay.DayOfWeek;
            // For August 2009, the last day is Monday the 31st (1). Friday (5) is above it, so the
            // distance is 4 - 7 = -3, giving the 28th. Sunday (0) is not above it, so the distance
            // is -1, giving the 30th.
            if (lastDayOfWeek >= (int)day)
            {
                lastDayNumb = (int)day - lastDayOfWeek;
                lastDayDistance = lastDayNumb;
            }
            else
            {
                lastDayNumb = (int)day - lastDayOfWeek;
                lastDayDistance = (lastDayNumb) - 7;
            }
            return lastDay.AddDays(lastDayDistance);
        }

        public static DateTime GetDay(DateTime dt)
        {
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            return dt;
        }

        public unsafe static void GetMinAndMaxDt(List<CData> datas, DateTime* dtMin, DateTime* dtMax)
        {
            *dtMin = DateTime.MaxValue;
            *dtMax = DateTime.MinValue;
            for (int i = 0; i < datas.Count; i++)
            {
                // Only records marked empty at offset 12 count. With none, dtMin stays
                // DateTime.MaxValue and dtMax stays DateTime.MinValue.
                if (*(int*)(((byte*)datas[i].pdata) + 12) == Int32.MinValue)
                {
                    if (datas[i].DT < *dtMin)
                        *dtMin = datas[i].DT;

                    if (datas[i].DT > *dtMax)
                        *dtMax = datas[i].DT;
                }
            }
        }

        /// <summary>
        /// Sets the shared search state, then applies the midnight-shifted day match per channel.
        /// </summary>
        public static List<CData> GetAllByDtAndMCid(int mcid, DateTime dt, List<CData> datas)
        {
            dtFind = dt;
            minMC = mcid;
            maxMC = mcid;

            return datas.FindAll(FindByProfilDT_MCID);
        }

        public unsafe static bool FindByDT_MCID_WithState(CData entity)
        {
            // Same as FindByDT_MCID but skips records whose state word is 1.
            if (*(int*)(((byte*)entity.pdata) + 12) == 1)
                return false;
            else
                if (entity.MCID == minMC && entity.DT == dtFind)
                    return true;
                else
                    return false;
        }
    }
}
