/*
 * Parses a hex MODEL() reply and formats it with InfoItemDlmsModelIec.GetModelCaption, so "85" is
 * handled as 0x85.
 */
using TPO;

namespace v1
{
    class InfoMODEL
    {
        // Модель прибора MODEL() (шестнадцатеричное число)
        public static string SetReadValue(string value)
        {
            return InfoItemDlmsModelIec.GetModelCaption(uint.Parse(value, System.Globalization.NumberStyles.HexNumber));
        }
    }
}
