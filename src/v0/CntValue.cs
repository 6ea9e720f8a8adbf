/*
 * Turns a counter reply of the form "value date time", split on spaces or commas, into a number
 * and a display string. Replies with fewer than three fields give zero and dashes.
 */
using System;

namespace v0
{
    class CntValue
    {
        public CntValue(string str)
        {
           string []list=str.Split(new char []{' ',','},StringSplitOptions.RemoveEmptyEntries);
           if(list.Length>=3)
           {
               // Int64.Parse throws a FormatException if the first field is not an integer.
               Value = Int64.Parse(list[0]);
               Dt = list[1] + " " + list[2];
               // One specific date-time string is replaced with dashes, the same text shown for a
               // missing reading.
               if(Dt == "28.06.16 12:00:00")
                   Dt = "--.--.-- --:--:--";
           }
           else
           {
               Value = 0;
               Dt = "--.--.-- --:--:--";               
           }
        }

        public CntValue()
        {
            Value = 0;
            Dt = "--.--.---- --:--:--";
        }
        public Int64 Value;
        public string Dt;
    }
}
