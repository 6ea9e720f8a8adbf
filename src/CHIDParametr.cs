/*
 * Maps one configuration parameter onto a single bit of the hex mask returned by the device
 * command HIDnn(), where nn is sender.paramIndex0 padded to two digits. GetToReadParam queues that
 * command for the group read. ReadValue, SetReadValue and WriteValue all build the same command
 * through GetCmd and pass ParameterID to IecParamTools as the bit number.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

	class CHIDParametr
    {
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void * pProcessCallBack)
        {       
            List<string>  list                                      = new List<string>();
            CFG_PARAM*    pElem                                     = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0); 
            // A parameter whose CFG_PARAM has 1 in the byte at offset 24 queues nothing.
            if (((byte)*(byte*)((byte*)pElem + 24)) == 1) return list;
            // Only ParameterID 0 or lower queues HIDnn(), so the parameters of one group, each a
            // bit of the same mask, cause one request instead of one per bit.
            if (ParameterID > 0)                          return list;
            
            list.Add(string.Format("HID{0:D2}()", sender.paramIndex0));                
            
            return list;
        }

        // Скрытые окна порта HIDnn() (nn = paramIndex0): маска hex, бит = ParameterID
        static string GetCmd(ConfigParametr sender)
        {
            // For paramIndex0 = 3 this gives "HID03()", and 12 gives "HID12()", because D2 pads to
            // at least two digits.
            return string.Format("HID{0:D2}()", sender.paramIndex0);
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // ParameterID selects the bit; the false flag is the only difference from
            // SetReadValue.
            IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), ParameterID, false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), ParameterID, true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), IecParamTools.Name(GetCmd(sender)), "", ParameterID);
        }
    };
