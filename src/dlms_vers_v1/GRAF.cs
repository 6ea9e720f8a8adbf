/*
 * Holds one switch point of a day tariff schedule: hour, minute and tariff number. It can be built
 * from numbers, from text such as "7:30,2", or from the host's tariff and time values. It is
 * written back in the form "(h:m,t)".
 */
using System;

namespace dlms_vers_v1
{
    class GRAF
    {
        public int tt;
        public int hh;
        public int mm;
        public GRAF(int hh, int mm, int tt)
        {
            this.hh = hh; this.mm = mm; this.tt = tt;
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
                char[] delims = { ':', '-', '.', ',' };
                // Any of ':', '-', '.' or ',' separates the fields, so "7:30,2" and "7-30.2" both
                // give hh 7, mm 30 and tt 2. Fewer than three parts throws
                // IndexOutOfRangeException, and non-digit text throws FormatException.
                string[] parse = data.Split(delims);
                hh = int.Parse(parse[0]);
                mm = int.Parse(parse[1]);
                tt = int.Parse(parse[2]);
            }
        }
        public GRAF() { }

        // A switch of a day schedule from the host's values: tariff (list value) and start time (time editor)
        public unsafe void GetFromValue(VALUE* tarifItem, VALUE* time)
        {
            this.tt = tarifItem == null ? 0 : (int)tarifItem->Value;
            this.hh = time == null || time->pDateTime == null ? 0 : time->pDateTime->Hour;
            this.mm = time == null || time->pDateTime == null ? 0 : time->pDateTime->Minute;
        }

        public string GetWriteValue()
        {
            // There is no zero padding: hh 7, mm 5, tt 2 gives "(7:5,2)".
            return "(" + hh + ":" + mm + "," + tt + ")";
        }
        public bool isnull()
        {
            return (this.hh == 0 && this.mm == 0 && this.tt == 0) ? true : false;
        }
        public bool isError()
        {
            // True when a time is set but the tariff is 0, as with 8:00 and tt 0.
            return ((this.hh != 0 || this.mm != 0) && this.tt == 0) ? true : false;

        }
        public static bool operator ==(GRAF x, GRAF y)
        {
            return (x.hh == y.hh && x.mm == y.mm && x.tt == y.tt) ? true : false;
        }
        public static bool operator !=(GRAF x, GRAF y)
        {
            return !(x == y);
        }
    }
}
