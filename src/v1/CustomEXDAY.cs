/*
 * Converts exceptional days and fixed dates between device record strings and host values. Each
 * record class parses a record such as "dd.mm,g" or "dd.mm.yy,g", decides whether it is unset or
 * lacks a schedule number, and formats it back. GetToReadParam builds a range request and stores
 * the first record number and count in static fields. The read callbacks then hand each answer
 * record to IecParamTools with a parser that fills the host values, while the write and pre-write
 * checks rebuild a record from the host values. SetReadValue uses the firstIndex left by the
 * latest GetToReadParam call of its class, so that call must come first.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    /// <summary>
    /// A day-month entry with schedule number gr; the record carries no year.
    /// </summary>
    class ExDate
    {
        public int dd;
        public int mm;
        public int gr;

        public ExDate(int dd, int mm, int gr)
        {
            this.dd = dd;
            this.mm = mm;
            this.gr = gr;
        }

        public ExDate(String data)
        {
            // An empty string gives 1 January with schedule 0, which isnull treats as an unset
            // day.
            if (data == "")
            {
                this.dd = 1;
                this.mm = 1;
                this.gr = 0;
            }
            else
            {
                // Any of the four separators splits the text, so "15.03,02" gives dd 15, mm 3, gr
                // 2. A non-numeric part makes int.Parse throw, and fewer than three parts throws
                // IndexOutOfRangeException.
                String[] sdata = data.Split(':', '-', '.', ',');
                this.dd = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                this.gr = int.Parse(sdata[2]);
            }

        }

        public ExDate()
        {

        }

        /// <summary>
        /// A set day with schedule 0 is the error case; an unset day is never an error.
        /// </summary>
        public Boolean isError()
        {
            if (this.isnull())
            {
                return false;
            }
            return (this.gr == 0);

        }

        /// <summary>
        /// Unset days are written as all zeros. Otherwise each field is padded to two digits, so 5
        /// March with schedule 2 becomes "05.03,02".
        /// </summary>
        public String GetWriteValue()
        {
            if (isnull())
            {
                return "00.00,00";
            }
            return String.Format("{0:D2}.{1:D2},{2:D2}", this.dd, this.mm, this.gr);
        }

        public void SetNull()
        {
            this.dd = 0;
            this.mm = 0;
            this.gr = 0;
        }

        public Boolean isnull()
        {
            // Both 1 January and 0.0 count as unset, but only together with schedule 0; 1 January
            // with schedule 3 is a real entry.
            if (((this.dd == 1) && (this.mm == 1)) || ((this.dd == 0) && (this.mm == 0)))
            {
                if (this.gr == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Equality compares the values of all three fields.
        /// </summary>
        public static Boolean operator ==(ExDate x, ExDate y)
        {
            if (x.dd == y.dd && x.mm == y.mm && x.gr == y.gr)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator !=(ExDate x, ExDate y)
        {
            return (!(x == y));
        }

    }

    class CExdayParameter
    {
 
        /// <summary>
        /// The range found by the last GetToReadParam call and read back by SetReadValue; each such
        /// call replaces the initializer 12 with 16.
        /// </summary>
        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 16;
            // The scan checks value 0 of parameters 0..15, not of ParameterID, and skips only a
            // leading run of error parameters. If parameters 0 and 1 are errors and 2 is not,
            // firstIndex becomes 3 and count 14, and a later error at parameter 5 stays inside the
            // range.
            for (int i = 0; i < 16; i++)
            {

                if (firstIndex == i + 1 && ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0)->isError() == 1)
                {
                    firstIndex = i+2;
                    count--;
                }
            }
            // When all 16 entries are flagged, no request is made at all.
            if (count == 0)
            {
                return toRead;
            }

            // The first argument is the program number, e.g. "EXDAY(1,3,14)".
            toRead.Add(String.Format("EXDAY({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }

        // Особый день ParameterID+1 программы paramIndex0: EXDAY(d,i) = "dd.mm,g";
        // значения: 0 - день задан, 1 - дата (dd.MM), 2 - номер графика
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadRecord("EXDAY", sender, cValueList, ConfigID, GroupID, ParameterID, SetDay);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // firstIndex lets the grouped answer map onto the entries that follow the skipped
            // leading ones.
            IecParamTools.SetReadRecord("EXDAY", firstIndex, cValueList, ConfigID, GroupID, ParameterID, SetDay);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The record text is built from the host values when the write runs, so an unchecked
            // day is sent as "00.00,00".
            IecParamTools.WriteRecord("EXDAY", sender, cValueList, ConfigID, GroupID, ParameterID, () => GetDay(ConfigID, GroupID, ParameterID, cValueList).GetWriteValue());
        }

        // Проверка перед записью: у заданного дня есть график
        public unsafe static void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The check fails a set day that has no schedule number.
            IecParamTools.CheckRecord(cValueList, ConfigID, GroupID, ParameterID, () => GetDay(ConfigID, GroupID, ParameterID, cValueList).isError());
        }

        unsafe static void SetDay(string data, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // Each day uses three host values. Value 1 gets a date in 2000 because the record has
            // no year, and a day or month of 0 is raised to 1. So "00.00,00" sets flag 0 and the
            // date 1 January 2000.
            IecParamTools.SetRecordValues(data, s => new ExDate(s), 3, (v, i, day) =>
            {
                if (i == 0)
                    v->Value = day.isnull() ? 0 : 1;
                else if (i == 1)
                    IecParamTools.SetDate(v, 2000, day.mm < 1 ? 1 : day.mm, day.dd < 1 ? 1 : day.dd, 0, 0, 0);
                else
                    v->Value = day.gr;
            }, cValueList, ConfigID, GroupID, ParameterID);
        }

        unsafe static ExDate GetDay(int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // The starting value (0,0,0) is the unset day, returned when the flag is 0 or there is
            // no date.
            ExDate day = new ExDate(0, 0, 0);
            VALUE* check = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            VALUE* date = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1);
            VALUE* gr = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 2);
            if ((check != null && check->Value == 0) || date == null || date->pDateTime == null)
                return day;
            day.dd = date->pDateTime->Day;
            day.mm = date->pDateTime->Month;
            // A missing schedule value reads as 0, which isError then reports for a set day.
            day.gr = gr != null ? (int)gr->Value : 0;
            return day;
        }

    }

    /// <summary>
    /// Uses the same leading-error scan as CExdayParameter with its own static range, but the
    /// request has no program argument, e.g. "EXDAY(3,14)".
    /// </summary>
    class CExday307Parameter
    {

        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 16;
            for (int i = 0; i < 16; i++)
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

            toRead.Add(String.Format("EXDAY({0},{1})", firstIndex, count));
            return toRead;

        }

    }


    /// <summary>
    /// A day-month-year entry with schedule gr, where yy holds the full year and the record carries
    /// two year digits.
    /// </summary>
    class ExDateFixed
    {
        public int dd;
        public int mm;
        public int yy;
        public int gr;

        public ExDateFixed(int dd, int mm, int yy, int gr)
        {
            this.dd = dd;
            this.yy = yy;
            this.mm = mm;
            this.gr = gr;
        }

        public ExDateFixed(String data)
        {
            // The empty record maps to 1 January 2000 with schedule 0, the state isnull treats as
            // unset and SetNull restores.
            if (data == "")
            {
                this.dd = 1;
                this.mm = 1;
                this.yy = 2000;
                this.gr = 0;
            }
            else
            {
                String[] sdata = data.Split(':', '-', '.', ',');

                this.dd = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                // "25.12.21,3" gives 25 December 2021 with schedule 3; four parts are required.
                this.yy = int.Parse(sdata[2]) + 2000;
                this.gr = int.Parse(sdata[3]);
            }
        }

        public ExDateFixed()
        {

        }
        /// <summary>
        /// Orders by month, then day, and ignores year and schedule: 15 March gives
        /// (3*256+15)*65536 = 51314688.
        /// </summary>
        public ulong GetSortValue()
        {
            return (ulong)((this.mm * 256 + this.dd) * 65536);
        }

        public void SetNull()
        {
            this.dd = 1;
            this.mm = 1;
            this.yy = 2000;
            this.gr = 0;
        }

        public String GetWriteValue()
        {
            if (isnull())
            {
                return "00.00.00,00"; 
            }
            // Years above 2000 go back to two digits, so 2021 becomes "21"; the schedule number is
            // not padded.
            return String.Format("{0:D2}.{1:D2}.{2:D2},{3}", this.dd, this.mm, (yy<=2000) ?  yy : yy-2000, this.gr);
        }

        public Boolean isnull()
        {
            // Unset means 1 January or 0.0, in year 2000, with schedule 0.
            if (((this.dd == 1) && (this.mm == 1) && (this.yy == 2000)) || ((this.dd == 0) && (this.mm == 0)))
            {
                if ((this.yy == 2000) && (this.gr == 0))
                {
                    return true;
                }
            }
            return false;
        }

        public static Boolean operator ==(ExDateFixed x, ExDateFixed y)
        {
            if (x.dd == y.dd && x.mm == y.mm && x.yy == y.yy && x.gr == y.gr)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator !=(ExDateFixed x, ExDateFixed y)
        {
            return (!(x == y));
        }

        /// <summary>
        /// Same rule as ExDate.isError: a set date without a schedule.
        /// </summary>
        public Boolean IsError()
        {
            if (this.isnull())
            {
                return false;
            }
            return (this.gr == 0);
        }

    }
    /// <summary>
    /// SPODES form of the fixed date. yy keeps the number the device sent, so 21 stays 21 and 255
    /// stays 255, and only the all-zero state counts as unset.
    /// </summary>
    public class ExDateFixedSpodes
    {
        public int dd;
        public int mm;
        public int yy;
        public int gr;

        public ExDateFixedSpodes(int dd, int mm, int yy, int gr)
        {
            this.dd = dd;
            this.yy = yy;
            this.mm = mm;
            this.gr = gr;
        }

        public ExDateFixedSpodes(String data)
        {
            if (data == "")
            {
                this.dd = 1;
                this.mm = 1;
                this.yy = 2000;
                this.gr = 0;
            }
            else
            {
                // Unlike ExDateFixed, the year part has no 2000 added.
                String[] sdata = data.Split(':', '-', '.', ',');

                this.dd = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                this.yy = int.Parse(sdata[2]);
                this.gr = int.Parse(sdata[3]);
            }
        }

        public ExDateFixedSpodes()
        {

        }

        public void SetNull()
        {
            this.dd = 0;
            this.mm = 0;
            this.yy = 0;
            this.gr = 0;
        }

        public String GetWriteValue()
        {
            if (IsNull())
            {
                return "00.00.00,00";
            }
            // A yy up to 2000 is written unchanged, so a year read in this form goes back as it
            // came.
            return String.Format("{0:D2}.{1:D2}.{2:D2},{3}", this.dd, this.mm, (yy <= 2000) ? yy : yy - 2000, this.gr);
        }
        public Boolean IsError()
        {
            if (this.IsNull())
            {
                return false;
            }
            return (this.gr == 0);
        }
        public Boolean IsNull()
        {
            if ((this.dd == 0) && (this.mm == 0) && (this.gr == 0) && (this.yy ==0))
            {
                return true;
            }
            return false;
        }
    }
}

    /// <summary>
    /// Handles fixed dates in two host layouts that share the EXFIX command and one static range.
    /// The SPODES layout has separate day, month, year and schedule values; the other has one date
    /// value plus a schedule.
    /// </summary>
    class CExdayFixedParameter
    {
        // Особые даты СПОДЭС EXFIX(d,i): "dd.mm.yy,g" (255 - любой);
        // значения: 0 - дата задана, 1 - день, 2 - месяц, 3 - год, 4 - номер расписания
        public unsafe static void ReadValueSPODES(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadRecord("EXFIX", sender, cValueList, ConfigID, GroupID, ParameterID, SetDaySpodes);
        }

        public unsafe static void SetReadValueSPODES(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Both SetReadValue methods read the same firstIndex, set by whichever of
            // GetToReadParamSPODES or GetToReadParam ran last.
            IecParamTools.SetReadRecord("EXFIX", firstIndex, cValueList, ConfigID, GroupID, ParameterID, SetDaySpodes);
        }

        public unsafe static void WriteValueSPODES(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteRecord("EXFIX", sender, cValueList, ConfigID, GroupID, ParameterID, () => GetDaySpodes(ConfigID, GroupID, ParameterID, cValueList).GetWriteValue());
        }

        // Проверка перед записью: у заданной даты есть расписание
        public unsafe static void BeforeWriteSpodes(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.CheckRecord(cValueList, ConfigID, GroupID, ParameterID, () => GetDaySpodes(ConfigID, GroupID, ParameterID, cValueList).IsError());
        }

        unsafe static void SetDaySpodes(string data, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // The five host values map one to one from the record, so "255.255.255,1" puts 255 in
            // day, month and year, 1 in schedule, and sets flag 1.
            IecParamTools.SetRecordValues(data, s => new v1.ExDateFixedSpodes(s), 5, (v, i, day) =>
            {
                switch (i)
                {
                    case 0: v->Value = day.IsNull() ? 0 : 1; break;
                    case 1: v->Value = day.dd; break;
                    case 2: v->Value = day.mm; break;
                    case 3: v->Value = day.yy; break;
                    default: v->Value = day.gr; break;
                }
            }, cValueList, ConfigID, GroupID, ParameterID);
        }

        unsafe static v1.ExDateFixedSpodes GetDaySpodes(int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // All zeros is IsNull, so an unchecked date is written as "00.00.00,00"; any missing
            // value stays 0.
            v1.ExDateFixedSpodes day = new v1.ExDateFixedSpodes(0, 0, 0, 0);
            VALUE* check = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (check != null && check->Value == 0)
                return day;
            VALUE* v;
            if ((v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1)) != null) day.dd = (int)v->Value;
            if ((v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 2)) != null) day.mm = (int)v->Value;
            if ((v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 3)) != null) day.yy = (int)v->Value;
            if ((v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 4)) != null) day.gr = (int)v->Value;
            return day;
        }

        // Особые даты EXFIX(d,i): "dd.mm.yy,g"; значения: 0 - дата задана, 1 - дата (dd.MM.yy), 2 - номер графика
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadRecord("EXFIX", sender, cValueList, ConfigID, GroupID, ParameterID, SetDay);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.SetReadRecord("EXFIX", firstIndex, cValueList, ConfigID, GroupID, ParameterID, SetDay);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteRecord("EXFIX", sender, cValueList, ConfigID, GroupID, ParameterID, () => GetDay(ConfigID, GroupID, ParameterID, cValueList).GetWriteValue());
        }

        // Проверка перед записью: у заданной даты есть график
        public unsafe static void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.CheckRecord(cValueList, ConfigID, GroupID, ParameterID, () => GetDay(ConfigID, GroupID, ParameterID, cValueList).IsError());
        }

        unsafe static void SetDay(string data, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // The date value uses the full year from ExDateFixed, so record "21" becomes 2021, and
            // a day or month of 0 is raised to 1.
            IecParamTools.SetRecordValues(data, s => new v1.ExDateFixed(s), 3, (v, i, day) =>
            {
                if (i == 0)
                    v->Value = day.isnull() ? 0 : 1;
                else if (i == 1)
                    IecParamTools.SetDate(v, day.yy, day.mm < 1 ? 1 : day.mm, day.dd < 1 ? 1 : day.dd, 0, 0, 0);
                else
                    v->Value = day.gr;
            }, cValueList, ConfigID, GroupID, ParameterID);
        }

        unsafe static v1.ExDateFixed GetDay(int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            // SetNull gives 1 January 2000 with schedule 0, the unset state for this record type.
            v1.ExDateFixed day = new v1.ExDateFixed();
            day.SetNull();
            VALUE* check = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            VALUE* date = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1);
            VALUE* gr = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 2);
            if ((check != null && check->Value == 0) || date == null || date->pDateTime == null)
                return day;
            day.dd = date->pDateTime->Day;
            day.mm = date->pDateTime->Month;
            day.yy = date->pDateTime->Year;
            day.gr = gr != null ? (int)gr->Value : 0;
            return day;
        }

        /// <summary>
        /// A range shared by both layouts' read paths; each GetToReadParam call replaces the
        /// initializer.
        /// </summary>
        public static int firstIndex = 1;
        public static int count = 64;


        public unsafe static List<String> GetToReadParamSPODES(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 48;
            // The same leading-error scan over 48 entries for the SPODES layout gives
            // "EXFIX(1,3,46)" when the first two are flagged.
            for (int i = 0; i < 48; i++)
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


            toRead.Add(String.Format("EXFIX({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }
        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 64;
            // The non-SPODES layout scans 64 entries.
            for (int i = 0; i < 64; i++)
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


            toRead.Add(String.Format("EXFIX({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }

    }
