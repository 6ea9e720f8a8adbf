/*
 * Extracts dates from '='-separated replies: part 1 for the birthday and part 2 for the last
 * write, or a placeholder when that part is absent; for example, "a=b=c" gives "b" and "c".
 */
using System;
using TPO;

namespace v1
{
    class InfoFW_DAT_SPODES
    {
        public static string SetReadBirthdayValue(string value)
        {
            string[] splitStr = value.Split('=');
            if (splitStr.Length > 1)
                return splitStr[1];
            else
                return "--.--.---- --:--:--";
        }

        public static string SetReadLastWriteVPOValue(string value)
        {
            string[] splitStr = value.Split('=');
            if (splitStr.Length > 2)
                return splitStr[2];
            else
                return "--.--.---- --:--:--";
        }


    }
}
