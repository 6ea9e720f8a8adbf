/*
 * Turns a hex model word into readable text: its hex value in brackets, the caption for the low
 * nibble, then one caption for each set option bit, separated by "; ". SetReadValue is the only
 * public entry; it parses the reply and hands the number to GetModelCaption.
 */
using System;
using TPO;

namespace v1
{
    class InfoMODELSPODES
    {

        /// <summary>
        /// Trims trailing spaces before adding "; " so that a caption ending in spaces leaves no
        /// double gap; an empty string gets no separator.
        /// </summary>
        private static void AddSepartor(ref string modelStr)
        {
            if (modelStr.Length > 0)
            {
                modelStr = modelStr.TrimEnd(' ');
                modelStr = modelStr + "; ";
            }
        }

        private static void AddModelCaption(int captionId, ref string modelStr)
        {
            AddSepartor(ref modelStr);
            modelStr = modelStr + Tools.GetCaption(captionId);
        }

        private static string GetModelCaption(uint modelVal)
        {
            string strRet = null;
            // The low nibble picks one of 16 captions starting at 0x1F2D; for example, 0x1085
            // gives "(1085) " plus caption 0x1F32.
            strRet = String.Format("({0:X}) {1}", modelVal, Tools.GetCaption((int)((int)((modelVal & 0xF)) + 0x1F2D)));
            // Bit 0x80 chooses between two captions, so one of them is always present.
            if ((modelVal & 0x80) == 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F1D);
            }
            else
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F1E);
            }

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

            // Bits 0x1000..0x8000 and then 0x100..0x800 each add their own caption. The text
            // follows this order, not bit order, so 0x1085 ends with caption 0x1F1E and then
            // 0x1F19.
            if ((modelVal & 0x1000) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F19);
            }

            if ((modelVal & 0x2000) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F1A);
            }

            if ((modelVal & 0x4000) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F1B);
            }

            if ((modelVal & 0x8000) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F1C);
            }

            if ((modelVal & 0x100) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F1F);
            }

            if ((modelVal & 0x200) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F20);
            }

            if ((modelVal & 0x400) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F21);
            }

            if ((modelVal & 0x800) != 0)
            {
                AddSepartor(ref strRet);
                strRet = strRet + Tools.GetCaption(0x1F22);
            }
            return strRet;
        }

        public static string SetReadValue(string value)
        {
            // Non-hex text throws from UInt32.Parse, and nothing here catches it.
            uint modelVal = UInt32.Parse(value, System.Globalization.NumberStyles.HexNumber);
            return GetModelCaption(modelVal);
        }
    }
}
