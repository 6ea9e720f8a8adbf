/*
 * Maps a configuration parameter onto one bit of the hex mask returned by the command made of
 * sender.paramName and a two-digit sender.paramIndex0. GetToReadParam queues the command once per
 * group. The read and write handlers share GetCmd for the command and Bit for the bit number,
 * which comes from paramIndex1 when it is set and from ParameterID otherwise.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{ 
	class CHLCParametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void * pProcessCallBack)
        {    
            List<string>  list                                          = new List<string>();
            CFG_PARAM*    pNumPhysCh                                    = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Skipped when the byte at offset 24 of the CFG_PARAM is 1.
            if (((byte)*(byte*)((byte*)pNumPhysCh + 24)) == 1)             
                return list;
            // Only ParameterID 0 queues the command, so the mask is read once for all bit
            // parameters of the group.
            if (ParameterID > 0) return list;                              
            
            // Example: paramName "HCL" with paramIndex0 2 gives "HCL02()".
            list.Add(string.Format("{0}{1:D2}()", sender.paramName, sender.paramIndex0));

            return list;                
    	}

        // Разрешения HCLnn() (nn = paramIndex0): маска hex, бит = paramIndex1 (если не задан - ParameterID)
        static string GetCmd(ConfigParametr sender)
        {
            return string.Format("{0}{1:D2}()", sender.paramName, sender.paramIndex0);
        }

        static int Bit(ConfigParametr sender, int ParameterID)
        {
            // Example: paramIndex1 -1 with ParameterID 4 selects bit 4, while paramIndex1 7
            // selects bit 7 whatever ParameterID is.
            return sender.paramIndex1 >= 0 ? sender.paramIndex1 : ParameterID;
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), Bit(sender, ParameterID), false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), Bit(sender, ParameterID), true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // IecParamTools.Name derives the write name from the same command, and the address is
            // empty.
            IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), IecParamTools.Name(GetCmd(sender)), "", Bit(sender, ParameterID));
        }
    };
};
