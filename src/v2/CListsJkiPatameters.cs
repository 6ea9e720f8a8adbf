/*
 * Holds the static read and write handlers that CJkiLists binds to its LIST parameters, plus a
 * private check that queries the meter. LIST1, LIST4 and LIST6 go through field access in hex
 * format, LIST2, LIST3 and LIST5 through bit access; every handler looks up the dictionary entry
 * for the config, group and parameter before handing it on with the request NAME().
 */
using ce308;
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v2
{
    partial class CListsJkiPatameters
    {
        /// <summary>
        /// Clears both flags, reads SCSD_() and stores it in ce308.Prot.dll.Info.Skop. isU0 is set
        /// only when V0 is 15 with V1 at least 1, or V0 is above 15, and is cleared again if
        /// COMPL() lacks bit 0x100: V0 = 16 with COMPL 256 gives true, with COMPL 255 false, and V0
        /// = 15, V1 = 0 gives false without reading COMPL(). isN2 always ends false. int.Parse
        /// throws on a non-numeric COMPL() reply.
        /// </summary>
        private unsafe static void GetJKIType(bool* isU0, bool* isN2)
        {
            *((sbyte*) isU0) = 0;
            *((sbyte*) isN2) = 0;
            ce308.Prot.dll.Read("SCSD_()");
            ce308.Prot.dll.Info.Skop = new CSSD(ce308.Prot.dll.valuesArr[0]);
            int num1 = ce308.Prot.dll.Info.Skop.V0;
            if (((num1 == 15) && (ce308.Prot.dll.Info.Skop.V1 >= 1)) || (num1 > 15))
            {
                *((sbyte*) isU0) = 1;
                ce308.Prot.dll.Read("COMPL()");
                if ((int.Parse(ce308.Prot.dll.valuesArr[0]) & 0x100) == 0)
                {
                    *((sbyte*) isU0) = 0;
                }
            }
            *((sbyte*) isN2) = 0;
        }

        // Списки ЖКИ LIST1, LIST4, LIST6: маски строк через ',' (hex), поле = ParameterID
        public static unsafe void ReadValue1_4_6(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, IecParamTools.Fmt.Hex, 0, false);
        }

        public static unsafe void WriteValue1_4_6(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID, IecParamTools.Fmt.Hex, 0);
        }

        // Список ЖКИ LIST2: маска hex, бит = ParameterID
        public static unsafe void ReadValue2(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, false);
        }

        public static unsafe void WriteValue2(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID);
        }

        // Списки ЖКИ LIST3, LIST5: маска hex, бит = ParameterID
        public static unsafe void ReadValue3_5(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Body identical to ReadValue2, and WriteValue3_5 matches WriteValue2.
            IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, false);
        }

        public static unsafe void WriteValue3_5(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID);
        }
    }
}
