/*
 * Parses a semicolon-separated string into two integers and a date-time, stored boxed as a
 * ValueType in DT.
 */
using System;
using System.Timers;

namespace TPO
{
    public class ReadReq
    {
        public int DataID;
        public int Tariff;
        public ValueType DT;
        public ReadReq(string str)
        {
            string[] strs= str.Split(';');
            DataID=int.Parse(strs[0]);
            Tariff=int.Parse(strs[1]);
            DT = DateTime.Parse(strs[2]);
        }
    }
}
