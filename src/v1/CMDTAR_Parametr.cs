/*
 * Handlers for the MDTAR hex mask: paramIndex0 of 0 gives MDTAR(), and any other value gives
 * MDTAR(n). CDopTarifItem passes the group number as that index and edits the value with a flag
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    class CMDTAR_Parametr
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

            int iValue = sender.paramIndex0;
            // Because CDopTarifItem passes the group number here, group 0 reads MDTAR() and group
            // 2 reads MDTAR(2).
            if (iValue == 0)
            {
                retVal.Add(string.Format("MDTAR()"));
            }
            else
            {
                retVal.Add(string.Format("{0}({1})", "MDTAR", iValue));
            }


            return retVal;
        }

        // Маска доп. тарифов MDTAR()/MDTAR(i) - hex
        static string GetCmd(ConfigParametr sender)
        {
            return sender.paramIndex0 == 0 ? "MDTAR()" : string.Format("MDTAR({0})", sender.paramIndex0);
        }

        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Hex, 0, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Hex, 0, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The name is fixed to MDTAR, and only the address is taken from the command GetCmd
            // builds, so reading and writing address the same record.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, "MDTAR", IecParamTools.Address(GetCmd(sender)), IecParamTools.Fmt.Hex, 0);
        }
    }
}
