/*
 * Handlers for the FSC transformation coefficients, sent as FSC0n() or FSC0n(i) and read and
 * written in the Double format. BeforWriteValue flags a value that lies outside the allowed range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    class СFSCParametr
    {
        public unsafe static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID,
                                                         int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> retVal = new List<string>();
            TPOValue* pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID);

            if (pNewVal->ValueType == 1)
            {
                return retVal;
            }

            // A negative paramIndex0 gives the bare form: FSC01() for -1, and FSC02(1) for 1.
            int iValue = sender.paramIndex0;
            if (iValue < 0)
            {
                retVal.Add(string.Format("{0}()", sender.paramName));
            }
            else
            {
                retVal.Add(string.Format("{0}({1})", sender.paramName, iValue));
            }


            return retVal;
        }

        // Коэффициент трансформации FSC0n()/FSC0n(i) - вещественное
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Double, 0, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Double, 0, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // A negative index becomes an empty address, matching the FSC0n() form used for
            // reading.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString(), IecParamTools.Fmt.Double, 0);
        }

        // Проверка перед записью: коэффициент от 1 до 10000
        public unsafe static void BeforWriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Both bounds are inclusive: 1 and 10000 pass, while 0.5 or 10000.1 are flagged. An
            // unused value is left alone.
            if (IecParamTools.IsUsed(v) && (v->DoubleValue < 1 || v->DoubleValue > 10000))
                IecParamTools.SetError(v, true);
        }
    }

}
