/*
 * Converts seasons of a seasonal program between device records and host values. SesonValue parses
 * "dd.mm,g7-g1-...-g6" into a start date and seven day schedules, spots unset or incomplete
 * seasons and formats the record back. CSesParameter requests a range of seasons and hands each
 * answer record to IecParamTools with SetSeson. On write it rebuilds one season from the host
 * values after BeforeWrite has checked it. CSes307Parameter only builds the range request, without
 * a program number.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class SesonValue
    {
        public int dd;
        public int mm;
        /// <summary>
        /// Seven schedule numbers; gr[6] is the one that comes first in the record.
        /// </summary>
        public int[] gr;

        public SesonValue(String str)
        {
            this.gr = new int[7];

            // An empty string gives 1 January with no schedules, which isnull treats as unset.
            if (str == "")
            {
                this.dd = 1;
                this.mm = 1;
                for (int i = 0; i < 7; i++)
                {
                    this.gr[i] = 0;
                }
            }
            else
            {
                // The part after the date is gr[6] and the next six are gr[0]..gr[5]. So
                // "01.04,05-01-02-03-04-05-06" gives gr[6] 5 and gr[0..5] 1 to 6; fewer than nine
                // parts throws.
                String[] parts = str.Split(':', '-', '.', ',');
                this.dd = int.Parse(parts[0]);
                this.mm = int.Parse(parts[1]);
                for (int i = 0; i < 6; i++)
                {
                    this.gr[i] = int.Parse(parts[i + 3]);
                }
                this.gr[6] = int.Parse(parts[2]);
            }
        }

        public SesonValue()
        {

            this.gr = new int[7];
            for (int i = 0; i < 7; i++)
            {
                this.gr[i] = 0;
            }
        }

        /// <summary>
        /// A set season fails when any of gr[0]..gr[5] is 0; gr[6] is not checked.
        /// </summary>
        public Boolean isError()
        {
            if (this.isnull())
            {
                return false;
            }
            for (int i = 0; i < 6; i++)
            {
                if (this.gr[i] == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetNull()
        {
            this.dd = 1;
            this.mm = 1;
            for (int i = 0; i < 7; i++)
            {
                this.gr[i] = 0;
            }
        }

        public Boolean isnull()
        {
            // Unset means 1 January or 0.0 with no positive value in gr[0]..gr[5]; gr[6] is
            // ignored.
            if (((this.dd == 1) && (this.mm == 1)) || ((this.dd == 0) && (this.mm == 0)))
            {
                for (int i = 0; i < 6; i++)
                {
                    if (this.gr[i] > 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public String GetWriteValue()
        {
            if (isnull())
            {
                return "(00.00,00-00-00-00-00-00-00)";
            }
            // gr[6] is written first, matching the parse, so the example above goes back unchanged
            // as "(01.04,05-01-02-03-04-05-06)".
            String gr_part = this.gr[6].ToString("D2") + "-";
            for (int i = 0; i < 6; i++)
            {
                String gr_delimetr;
                if (i != 5)
                {
                    gr_delimetr = "-";
                }
                else
                {
                    gr_delimetr = "";
                }
                gr_part = gr_part + this.gr[i].ToString("D2") + gr_delimetr;
            }

            return String.Format("({0:D2}.{1:D2},{2})", this.dd, this.mm, gr_part);
        }


    }
    class CSesParameter
    {

        /// <summary>
        /// The range set by GetToReadParam and read by SetReadValue.
        /// </summary>
        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 12;
            // Skips only the leading seasons whose value 0 is flagged: with seasons 0 and 1
            // flagged, the request is "SESON(prog,3,10)".
            for (int i = 0; i < 12; i++)
            {

                if (firstIndex == i + 1 && ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0)->isError() == 1)
                {
                    firstIndex = i + 2;
                    count--;
                }
            }
            if (count == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("SESON({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }

        // Сезон ParameterID+1 сезонной программы paramIndex0: "dd.mm,g7-g1-g2-g3-g4-g5-g6";
        // значения: 0 - сезон задан, 1 - дата начала, 2..8 - графики дней (gr[0..6])
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadRecord("SESON", sender, cValueList, ConfigID, GroupID, ParameterID, SetSeson);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.SetReadRecord("SESON", firstIndex, cValueList, ConfigID, GroupID, ParameterID, SetSeson);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
                return;
            SesonValue seson = GetSeson(ConfigID, GroupID, ParameterID, cValueList);
            // The address is the program and the season number ParameterID+1, e.g. "SESON(1,3)"
            // followed by the record.
            bool ok = IecParamTools.Write(String.Format("SESON({0},{1})", sender.paramIndex0, ParameterID + 1) + seson.GetWriteValue());
            IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, !ok);
        }

        // Проверка сезона перед записью: у заданного сезона все графики дней заданы и дата верна
        public unsafe static void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
                return;
            SesonValue seson = GetSeson(ConfigID, GroupID, ParameterID, cValueList);
            // A set season also fails when its start date does not exist.
            if (seson.isError() || (!seson.isnull() && !IsDate(seson.dd, seson.mm)))
                IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
        }

        internal static bool IsDate(int dd, int mm)
        {
            // Year 2000 is a leap year, so 29.02 is accepted and 30.02 rejected.
            return mm >= 1 && mm <= 12 && dd >= 1 && dd <= DateTime.DaysInMonth(2000, mm);
        }

        unsafe static void SetSeson(string data, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // Nine host values: a flag, a start date in year 2000 with a day or month of 0 raised
            // to 1, and gr[0]..gr[6] in values 2..8.
            IecParamTools.SetRecordValues(data, s => new SesonValue(s), 9, (v, i, seson) =>
            {
                if (i == 0)
                    v->Value = seson.isnull() ? 0 : 1;
                else if (i == 1)
                    IecParamTools.SetDate(v, 2000, seson.mm < 1 ? 1 : seson.mm, seson.dd < 1 ? 1 : seson.dd, 0, 0, 0);
                else
                    v->Value = seson.gr[i - 2];
            }, cValueList, ConfigID, GroupID, ParameterID);
        }

        unsafe static SesonValue GetSeson(int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            SesonValue seson = new SesonValue();
            VALUE* check = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            VALUE* date = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1);
            // An unchecked season or a missing date returns the unset season, which is written as
            // all zeros.
            if ((check != null && check->Value == 0) || date == null || date->pDateTime == null)
            {
                seson.SetNull();
                return seson;
            }
            seson.dd = date->pDateTime->Day;
            seson.mm = date->pDateTime->Month;
            for (int i = 0; i < 7; i++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i + 2);
                // A missing schedule value becomes 0, which isError rejects for gr[0]..gr[5].
                seson.gr[i] = v != null ? (int)v->Value : 0;
            }
            return seson;
        }

    }


    /// <summary>
    /// Uses the same leading-error scan over 12 seasons, but the request has no program number,
    /// e.g. "SESON(3,10)".
    /// </summary>
    class CSes307Parameter
    {

        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 12;
            for (int i = 0; i < 12; i++)
            {

                if (firstIndex == i + 1 && ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0)->isError() == 1)
                {
                    firstIndex = i + 2;
                    count--;
                }
            }
            if (count == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("SESON({0},{1})", firstIndex, count));
            return toRead;

        }


    }
}
