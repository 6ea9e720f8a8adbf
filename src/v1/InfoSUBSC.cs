/*
 * Converts a hex reply of up to 64 bits into decimal text; for example, "1A" becomes "26".
 */
using System;

namespace v1
{
    class Info_SUBSC
    {
        public static string SetReadValue(string str)
        {
            UInt64 r = UInt64.Parse(str, System.Globalization.NumberStyles.HexNumber);
            return r.ToString();
        }
    }
}
