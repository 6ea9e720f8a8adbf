/*
 * Binds a configuration parameter to a device command returning one real number: "NAME()" when
 * sender.paramIndex0 is negative and "NAME(i)" otherwise. GetToReadParam queues that command for
 * the group read. ReadValue and SetReadValue decode it with IecParamTools.ReadScalar in Double
 * format, and WriteValue sends the value back with the index as the address.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	class CDoubleParametr
    {
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void * pProcessCallBack)
		{
			List<string>  list                                              = new List<string>();
            CFG_PARAM*    pPhysCh                                           = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Nothing is queued when the byte at offset 24 of the CFG_PARAM is 1.
            if (((byte)*(byte*)((byte*)pPhysCh + 24)) == 1) return list;
            
            int index                                                       = sender.paramIndex0;
            
            // Example: "QUART" with index -1 gives "QUART()" and with index 2 gives "QUART(2)";
            // index 0 gives "QUART(0)", not "QUART()".
            if (index < 0) list.Add(string.Format("{0}()", sender.paramName));
            else           list.Add(string.Format("{0}({1})", sender.paramName, index));

            return list;                    
		}

        // "NAME()" / "NAME(i)" -> вещественное значение
        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Double, 0, false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Double, 0, true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The write address follows the read command: empty for a negative index, otherwise
            // the index in decimal.
            string address = sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString();
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, address, IecParamTools.Fmt.Double, 0);
        }
    };
};
