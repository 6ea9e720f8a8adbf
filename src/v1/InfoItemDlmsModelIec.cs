using TPO;

namespace v1
{
    class InfoItemDlmsModelIec
    {
        /// <summary>
        /// Trailing spaces are trimmed before "; ". An empty string gets no separator.
        /// </summary>
        private static void AddSepartor(ref string modelStr)
        {
            if (modelStr.Length > 0)
            {
                modelStr = modelStr.TrimEnd(' ');
                modelStr = modelStr + "; ";
            }
        }

        // Модель прибора: младшая тетрада - исполнение (надпись 0x1F2D + n), биты 0x80, 0x20, 0x40 - опции
        internal static string GetModelCaption(uint modelVal)
        {
            // The low four bits pick the caption: modelVal 0xA3 gives "(A3) " plus caption 0x1F30.
            string strRet = string.Format("({0:X}) {1}", modelVal, Tools.GetCaption((int)(modelVal & 0xF) + 0x1F2D));

            AddSepartor(ref strRet);
            // Bit 0x80 always adds one of two captions; the optional ones follow.
            strRet = strRet + Tools.GetCaption((modelVal & 0x80) == 0 ? 0x1F1D : 0x1F1E);

            if ((modelVal & 0x20) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F24);
            }

            if ((modelVal & 0x40) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F16);
            }
            return strRet;
        }

        // Комплектация COMPL() (десятичное число, как его читают CReleItem и CListsJkiPatameters)
        public static string GetModelCaption(string value)
        {
            // Parses a decimal number and throws on anything else.
            return GetModelCaption(uint.Parse(value));
        }

        // Модель CE208 МЭК: MODEL() (шестнадцатеричное число, как его читает ce208iecStateItemSTAT)
        public static string GetModelCe208iecCaption(string value)
        {
            // Parses hex: "A3" gives 163.
            return GetModelCaption(uint.Parse(value, System.Globalization.NumberStyles.HexNumber));
        }
    }
}
