/*
 * Parses meter strings holding maximum values with their timestamps, and builds the items that
 * read maximums. ParseFirst reads the billing day, month and year header plus the first entry.
 * Parse reads each later entry and copies the header from the first result; both compute the date
 * through EvaluateDate. ReadDataMax gives its regular and SPODES items different tariffs, channels
 * and read handlers.
 */
using System;
using TPO.Data;
using static ce308.Prot;

namespace v1
{
    /// <summary>
    /// An empty result has IsNull true, Value 0 and Date 1 January 2000, and the parsers keep that
    /// date for an entry with no maximum.
    /// </summary>
    class MaxValue
    {
        public double Value;
        public DateTime Date;
        public bool IsNull;

        /// <summary>
        /// A zero billing day is stored as 1, which stops EvaluateDate from moving to the previous
        /// month.
        /// </summary>
        private int _bilingDay;
        private int _month;
        private int _year;

        public MaxValue()
        {
            Value = 0.0;
            IsNull = true;
            DateTime def = new DateTime(2000, 1, 1, 0, 0, 0);
            Date = def;
        }

        //Перевод строки вида 0000003.500 в ДОБУЛ
        private static double ToDouble(string str)
        {
            // Text from the first comma on is dropped, and the rest parses with en-US rules, so
            // 0000003.500 gives 3.5.
            int pos = str.IndexOf(",");
            if (pos > 0)
            {
                str = str.Substring(0, pos);

            }
            System.Globalization.CultureInfo cult = new System.Globalization.CultureInfo("en-US");

            return Double.Parse(str, cult);
        }

        private void EvaluateDate(int dd, int hh, int min)
        {


            // When the billing day is not 1 and is at or below the entry day, the date moves back
            // one month: billing day 15, March 2024 and day 20 give 20 February 2024. A day that
            // does not exist in the target month makes the DateTime constructor throw.
            if (_bilingDay != 1 && _bilingDay <= dd)
            {
                DateTime tDate = new DateTime(_year, _month, 1, hh, min, 0);
                Date = tDate;
                DateTime aa = Date.AddMonths(-1);
                Date = aa;
                DateTime newDate = new DateTime(Date.Year, Date.Month, dd, Date.Hour, Date.Minute, 0);
                Date = newDate;
            }
            else
            {
                DateTime newDate = new DateTime(_year, _month, dd, hh, min, 0);
                Date = newDate;
            }
        }

        public static MaxValue ParseFirst(string stringValue)
        {
            MaxValue result = new MaxValue();

            // Splitting on dot, comma, space and colon turns 15.03.24 10.14.30 0000003.500 into 8
            // fields. The last two form the value 3.5, and the first three give billing day 15,
            // month 3 and year 2024.
            string[] pars = stringValue.Split(new char[] { '.', ',', ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);

            int len = pars.Length;
            result.Value = ToDouble(pars[len - 2] + "." + pars[len - 1]);
            result._bilingDay = Int32.Parse(pars[0]);
            result._month = Int32.Parse(pars[1]);
            result._year = Int32.Parse(pars[2]) + 2000;
            if (result._bilingDay == 0)
            {
                result._bilingDay = 1;
            }
            // Fields 3, 4 and 5 go to EvaluateDate as day, hour and minute, so the example gives
            // 10 March 2024 14:30; a zero in field 3 means no maximum.
            int min = Int32.Parse(pars[3]);
            int dd = Int32.Parse(pars[4]);
            int hh = Int32.Parse(pars[5]);

            //Если ноль, то нету максимумов.
            if (min == 0)
            {
                result.IsNull = true;
                DateTime def = new DateTime(2000, 1, 1, 0, 0, 0);
                result.Date = def;
            }
            else
            {
                result.IsNull = false;
                result.EvaluateDate(min, dd, hh);
            }

            return result;
        }

        public static MaxValue Parse(string stringValue, MaxValue first)
        {
            MaxValue result = new MaxValue();

            string[] pars = stringValue.Split(new char[] { '.', ',', ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);

            int len = pars.Length;
            result.Value = ToDouble(pars[len - 2] + "." + pars[len - 1]);

            result._bilingDay = first._bilingDay;
            result._month = first._month;
            result._year = first._year;

            // Later entries have no header, so fields 0, 1 and 2 become day, hour and minute, and
            // a zero in field 0 means no maximum.
            int min = Int32.Parse(pars[0]);
            int dd = Int32.Parse(pars[1]);
            int hh = Int32.Parse(pars[2]);

            //Если ноль, то нету максимумов.
            if (min == 0)
            {
                result.IsNull = true;
                DateTime def = new DateTime(2000, 1, 1, 0, 0, 0);
                result.Date = def;
            }
            else
            {
                result.IsNull = false;
                result.EvaluateDate(min, dd, hh);
            }

            return result;
        }
    }

    internal partial class ReadDataMax
    {
        public ReadDataMax()
        {
        }
        //Максимумы
        public unsafe DataItem CreateItem(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 2, 4, 1);


            // Adds tariffs 1320 to 1322, then one channel with parameter number 10.
            int i = 0;
            do
            {
                item.AddTarif(1320 + i);
                i++;
            } while (i < 3);


            item.AddMC(new DataMC(1104, 3, 10, 10, false));

            item.OnGetData += new GetDataItemEventHandler(GetMaxData);

            return item;
        }


        /// <summary>
        /// The SPODES variant has one tariff, 6002, and three channels, 20054 to 20056, which share
        /// parameter number 10.
        /// </summary>
        public unsafe DataItem CreateItemSPODES(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 2, 4, 1);


            item.AddTarif(6002);

            item.AddMC(new DataMC(20054, 3, 10, 10, false));
            item.AddMC(new DataMC(20055, 3, 10, 10, false));
            item.AddMC(new DataMC(20056, 3, 10, 10, false));

            item.OnGetData += new GetDataItemEventHandler(GetMaxDataSPODES);

            return item;
        }
    }
}
