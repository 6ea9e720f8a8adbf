/*
 * Sends many parameters in one group read and pairs the answers by position. DoReadGroup joins the
 * parameter strings into one request, and ReadValues matches answer i in dll.valuesArr with
 * parameter i. GetReadValue then returns the n-th answer for a repeated parameter key.
 */
using System.Collections.Generic;
using static ce308.Prot;
using System.Runtime.InteropServices;

namespace v0
{
    class GroupReadTools
    {

        /// <summary>
        /// Keys are the first five characters, so entries such as RELE_(1) and RELE_(2) both become
        /// RELE_ and are told apart by their order.
        /// </summary>
        public static string GetParam(string value)
        {
            if (value.Length > 5)
                return value.Substring(0, 5);

            return value;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool DoReadGroup(SESSION Session, List<string> list)
        {
            string paramstr = "";
            for (int i=0;i<list.Count;i++)
            {
                // An entry is appended only while the request is shorter than 120 characters, so
                // the last entry added may go past that length and every later entry is left out.
                if(paramstr.Length<120)
                paramstr+=list[i];

            }
            // An empty list, or a list of empty strings, makes no call and returns false.
            if (paramstr.Length == 0)
                return false;
            dll.ReadGroup(Session, paramstr);
            return true; 
        }

        /// <summary>
        /// Групповое чтение списка параметров: значение i-го ответа относится к i-му параметру списка
        /// </summary>
        public static List<ReadValue> ReadValues(SESSION Session, List<string> list)
        {
            List<ReadValue> readList = new List<ReadValue>();
            // The shared answer list is cleared first, so answers from an earlier read cannot be
            // paired with this list.
            dll.valuesArr.Clear();
            if (!DoReadGroup(Session, list))
                return readList;
            // Stops at the shorter of the two lists, so a missing answer leaves the list shorter
            // instead of pairing the wrong answer with a parameter.
            for (int i = 0; i < list.Count && i < dll.valuesArr.Count; i++)
                readList.Add(new ReadValue(GetParam(list[i]), dll.valuesArr[i]));
            return readList;
        }

        public static string GetReadValue(string param, int index, List<ReadValue> readList)
        {
            int _i1 = 0;
            // Counts the matches for param in list order: index 1 returns the second match, and an
            // empty string is returned when there are fewer matches.
            for (int _i0 = 0; _i0 < readList.Count; _i0++)
            {
                if (readList[_i0].Param == param)
                {
                    if (index == _i1)
                        return readList[_i0].Value;
                    _i1 += 1;
                }
            }
            return "";
        }

    }
}
