/*
 * Reads, checks and writes daily tariff schedules, each a list of points made of a time and a
 * tariff number. GRAF parses one "hh:mm,t" point and formats it back. CGrfParameter maps answer
 * points onto host values, where point p uses value 2p for the time and 2p+1 for the tariff.
 * GetToReadParam stores, per schedule, the first point to read and the count in static arrays;
 * ReadValue refreshes them and SetReadValue reuses them, so the grouped read depends on an earlier
 * GetToReadParam call. CGrf307Parameter uses the same helpers with 12 points and no season
 * argument.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class GRAF
    {
        public int tt;
        public int hh;
        public int mm;


        /// <summary>
        /// Arguments come as hours, minutes, tariff, in the same order as the string.
        /// </summary>
        public GRAF(int hh, int mm, int tt)
        {
            this.hh = hh;
            this.mm = mm;
            this.tt = tt;
        }

        public GRAF(string data)
        {
            if (data == "")
            {
                this.hh = 0;
                this.mm = 0;
                this.tt = 0;
            }
            else
            {
                // "07:30,2" gives 7:30 with tariff 2; a missing or non-numeric part throws, which
                // SetPoints catches.
                String[] sdata = data.Split(':', '-', '.', ',');
                this.hh = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                this.tt = int.Parse(sdata[2]);
            }

        }

        public GRAF()
        {

        }

        // точка графика из значений хоста: время (hh:mm) и номер тарифа
        public unsafe void GetFromValue(VALUE* tarif, VALUE* time)
        {
            // Takes the tariff first and the time second; a missing value or date counts as 0.
            this.hh = (time != null && time->pDateTime != null) ? time->pDateTime->Hour : 0;
            this.mm = (time != null && time->pDateTime != null) ? time->pDateTime->Minute : 0;
            this.tt = (tarif != null) ? (int)tarif->Value : 0;
        }
        public String GetWriteValue()
        {
            // Nothing is padded: 7:05 with tariff 2 is written "(7:5,2)".
            return String.Format("({0}:{1},{2})", this.hh, this.mm, this.tt);
        }

        public Boolean isnull()
        {
            // A point at midnight with tariff 0 cannot be told apart from an empty point.
            if (this.hh == 0 && this.mm == 0 && this.tt == 0)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator ==(GRAF x, GRAF y)
        {
            if (x.hh == y.hh && x.mm == y.mm && x.tt == y.tt)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator !=(GRAF x, GRAF y)
        {
            return (!(x == y));
        }

    }

    class CGrfParameter
    {

        /// <summary>
        /// Both arrays are indexed by ParameterID, so ParameterID must stay below 32.
        /// </summary>
        public static int[] indexes = new int[32];
        public static int[] counts = new int[32];

        /// <summary>
        /// Checks schedule parameters 0..31 and returns true only when each one is empty.
        /// </summary>
        public static bool IsAllGrfNull(int ConfigID, int GroupID, Dictionary<String, IntPtr> cValueList)
        {
            int grfID;
            for (grfID = 0; grfID < 32; grfID++)
            {
                if (!IsTarifAllNull(ConfigID, GroupID, grfID, cValueList))
                {
                    return false;
                }
            }

            return true;
        }

        public unsafe static Boolean IsAllNull(List<GRAF> grfsList)
        {
            int i;
            for (i = 0; i < grfsList.Count; i++)
            {
                if (!grfsList[i].isnull())
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Empty points are skipped. Two points at the same time clash only when their tariffs
        /// differ, such as (8:00,1) and (8:00,2); a repeated (8:00,1) passes.
        /// </summary>
        public static Boolean IsErrorInGrf(List<GRAF> grfList)
        {
            int i;
            for (i = 0; i < grfList.Count - 1; i++)
            {
                GRAF firstGRF = grfList[i];
                if (firstGRF.isnull())
                {
                    continue;
                }
                for (int j = i + 1; j < grfList.Count; j++)
                {
                    GRAF secondGRF = grfList[j];
                    if (secondGRF.isnull())
                    {
                        continue;
                    }
                    if (firstGRF.hh == secondGRF.hh && firstGRF.mm == secondGRF.mm && firstGRF.tt != secondGRF.tt)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public unsafe static Boolean IsTarifAllNull(int ConfigID, int GroupID, int GrfID, Dictionary<String, IntPtr> cValueList)
        {
            int i;
            GRAF tgraf = new GRAF();
            // Walks the 16 time-tariff pairs in values 0..31. A schedule with a missing time value
            // counts as not empty, which also makes IsAllGrfNull false.
            for (i = 0; i < 31; i = i + 2)
            {
                VALUE* cValue1 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i);
                if (cValue1 == null)
                {
                    return false;
                }
                VALUE* cValue2 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i + 1);
                tgraf.GetFromValue(cValue2, cValue1);
                if (!tgraf.isnull())
                {
                    return false;
                }

            }
            return true;
        }

        // График GRFnn (nn = ParameterID + 1) сезона paramIndex0: 16 точек "hh:mm,t", значения 2i - время, 2i+1 - тариф
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // This call also refreshes indexes and counts for the schedule before the command is
            // built.
            if (GetToReadParam(sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack).Count == 0)
                return;
            List<string> values;
            // Season 2, ParameterID 4, first point 3 and 14 points give "GRF05(2,3,14)".
            string cmd = String.Format("GRF{0:D2}({1},{2},{3})", ParameterID + 1, sender.paramIndex0, indexes[ParameterID], counts[ParameterID]);
            bool ok = IecParamTools.Read(cmd, out values);
            SetPoints(values, ok, indexes[ParameterID], ConfigID, GroupID, ParameterID, cValueList);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Value 31 is the tariff of the last point; the range comes from the latest
            // GetToReadParam call.
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 31)->isError() == 1 || counts[ParameterID] == 0)
                return;
            List<string> values;
            bool ok = IecParamTools.GroupRead(String.Format("GRF{0:D2}", ParameterID + 1), out values);
            SetPoints(values, ok, indexes[ParameterID], ConfigID, GroupID, ParameterID, cValueList);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The address starts with the season number and a comma, followed by the first point
            // number.
            WritePoints(String.Format("GRF{0:D2}", ParameterID + 1), sender.paramIndex0.ToString() + ",", 16, ConfigID, GroupID, ParameterID, cValueList);
        }

        // Проверка графика перед записью: одно время с разными тарифами или все графики пусты - график не пишется
        public unsafe static void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<GRAF> grfList = GetPoints(16, ConfigID, GroupID, ParameterID, cValueList);
            // The whole parameter is flagged when this schedule has a clash or when no schedule
            // has any point.
            if (IsErrorInGrf(grfList) || IsAllGrfNull(ConfigID, GroupID, cValueList))
                IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
        }

        // точки ответа (с номера first) в значения параметра
        internal unsafe static void SetPoints(List<string> values, bool ok, int first, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // When ok is false, the loop does not run and values is not touched; the whole
            // parameter is flagged below.
            for (int k = 0; ok && k < values.Count; k++)
            {
                // Answer k belongs to point first-1+k: with first 3, the first answer fills value
                // 4 (time) and value 5 (tariff).
                int point = first - 1 + k;
                VALUE* time = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, point * 2);
                VALUE* tarif = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, point * 2 + 1);
                bool pointOk = !IecParamTools.IsErr(values[k]);
                GRAF g = null;
                if (pointOk)
                {
                    // A malformed point flags only its own two values and does not stop the
                    // remaining points.
                    try { g = new GRAF(values[k]); }
                    catch (FormatException) { pointOk = false; }
                    catch (IndexOutOfRangeException) { pointOk = false; }
                }
                if (IecParamTools.IsUsed(time))
                {
                    if (pointOk)
                        IecParamTools.SetDate(time, 2000, 1, 1, g.hh, g.mm, 0);
                    IecParamTools.SetError(time, !pointOk);
                }
                if (IecParamTools.IsUsed(tarif))
                {
                    if (pointOk)
                        tarif->Value = g.tt;
                    IecParamTools.SetError(tarif, !pointOk);
                }
            }
            if (!ok)
                IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
        }

        /// <summary>
        /// Stops at the first point whose time value is missing, so the list can be shorter than
        /// pointCount.
        /// </summary>
        internal unsafe static List<GRAF> GetPoints(int pointCount, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            List<GRAF> grfList = new List<GRAF>();
            for (int i = 0; i < pointCount; i++)
            {
                VALUE* time = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2);
                if (time == null)
                    break;
                GRAF g = new GRAF();
                g.GetFromValue(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2 + 1), time);
                grfList.Add(g);
            }
            return grfList;
        }

        // запись точек начиная с первой обрабатываемой: NAME(адрес первая)(hh:mm,t)(hh:mm,t)...
        internal unsafe static void WritePoints(string name, string addressPrefix, int pointCount, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            int first = -1;
            string points = "";
            // Only one unbroken run of used points is sent. With points 0 and 1 unused, 2 to 4
            // used and 5 unused, first is 2 and three points follow "(season,3)"; a used point
            // after a gap is not sent in this call.
            for (int i = 0; i < pointCount; i++)
            {
                VALUE* time = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2);
                if (!IecParamTools.IsUsed(time))
                {
                    if (first >= 0)
                        break;
                    continue;
                }
                if (first < 0)
                    first = i;
                GRAF g = new GRAF();
                g.GetFromValue(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2 + 1), time);
                points += g.GetWriteValue();
            }
            // With no used point, nothing is written and the error flag stays as it was.
            if (first < 0)
                return;
            bool ok = IecParamTools.Write(name + "(" + addressPrefix + (first + 1).ToString() + ")" + points);
            IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, !ok);
        }

        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> toRead = new List<String>();
            // An error on value 31 returns before the range is reset, so indexes and counts keep
            // their earlier contents.
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 31)->isError() == 1)
            {
                return toRead;
            }


            indexes[ParameterID] = 1;
            counts[ParameterID] = 16;

            // Skips only a leading run of points whose time value is flagged: flagged points 0 and
            // 1 give index 3 and count 14.
            for (int i = 0; i < 16; i++)
            {
                if (indexes[ParameterID] == i + 1 && ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2)->isError() == 1)
                {
                    indexes[ParameterID] = i + 2;
                    counts[ParameterID]--;
                }
            }
            if (counts[ParameterID] == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("GRF{0:D2}({1},{2},{3})",ParameterID+1, sender.paramIndex0, indexes[ParameterID],counts[ParameterID]));

            return toRead;

        }
    }

    /// <summary>
    /// A 12-point variant whose last tariff is value 23; it reuses SetPoints and WritePoints with
    /// its own range arrays.
    /// </summary>
    class CGrf307Parameter
    {
        public static int[] indexes = new int[32];
        public static int[] counts = new int[32];

        // График GRFnn счетчика 307: 12 точек "hh:mm,t", без номера сезона
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            if (GetToReadParam(sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack).Count == 0)
                return;
            List<string> values;
            // The request has no season argument, e.g. "GRF01(3,10)".
            bool ok = IecParamTools.Read(String.Format("GRF{0:D2}({1},{2})", ParameterID + 1, indexes[ParameterID], counts[ParameterID]), out values);
            CGrfParameter.SetPoints(values, ok, indexes[ParameterID], ConfigID, GroupID, ParameterID, cValueList);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 23)->isError() == 1 || counts[ParameterID] == 0)
                return;
            List<string> values;
            bool ok = IecParamTools.GroupRead(String.Format("GRF{0:D2}", ParameterID + 1), out values);
            CGrfParameter.SetPoints(values, ok, indexes[ParameterID], ConfigID, GroupID, ParameterID, cValueList);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // An empty address prefix makes the write address just the first point number.
            CGrfParameter.WritePoints(String.Format("GRF{0:D2}", ParameterID + 1), "", 12, ConfigID, GroupID, ParameterID, cValueList);
        }


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> toRead = new List<String>();
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 23)->isError() == 1)
            {
                return toRead;
            }


            indexes[ParameterID] = 1;
            counts[ParameterID] = 12;

            for (int i = 0; i < 12; i++)
            {
                if (indexes[ParameterID] == i + 1 && ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2)->isError() == 1)
                {
                    indexes[ParameterID] = i + 2;
                    counts[ParameterID]--;
                }
            }
            if (counts[ParameterID] == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("GRF{0:D2}({1},{2})", ParameterID + 1, indexes[ParameterID], counts[ParameterID]));

            return toRead;


        }
    }


}
