/*
 * Handlers for indexed decimal parameters such as CTE01 to CTE08. The command name is paramName
 * followed by paramIndex0 as two hex digits, paramIndex1 is the optional address, and paramIndex2
 * is the divisor. Reading, group reading and writing all build the command through GetCmd and pass
 * the Dec format with Scale.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    class CDoubleDecConfigParametrWithIndex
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

            // A negative paramIndex1 gives the bare form. With CTE, paramIndex0 3 and paramIndex1
            // 1, the command is CTE03(1); with paramIndex1 -1 it is CTE03().
            int iNum = sender.paramIndex1;
            if (iNum >= 0)
            {
                retVal.Add(string.Format("{0}{1:X2}({2})", sender.paramName, sender.paramIndex0, iNum));
            }
            else
            {
                retVal.Add(string.Format("{0}{1:X2}()", sender.paramName, sender.paramIndex0));
            }


            return retVal;
        }

        // "{name}{i0:X2}()" / "{name}{i0:X2}(i1)" - десятичное целое; значение хоста = число / paramIndex2
        static string GetCmd(ConfigParametr sender)
        {
            return IecParamTools.Cmd(string.Format("{0}{1:X2}", sender.paramName, sender.paramIndex0), sender.paramIndex1);
        }

        static double Scale(ConfigParametr sender)
        {
            // A zero or negative paramIndex2 falls back to 1, so the value is never divided by
            // zero. A divisor of 1000 turns 12345 into 12.345.
            return sender.paramIndex2 > 0 ? sender.paramIndex2 : 1;
        }

        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Dec, Scale(sender), false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Dec, Scale(sender), true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            string cmd = GetCmd(sender);
            // The built command is split back into name and address, so WriteScalar uses the same
            // name and address that reading used.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Name(cmd), IecParamTools.Address(cmd), IecParamTools.Fmt.Dec, Scale(sender));
        }
    }

}
