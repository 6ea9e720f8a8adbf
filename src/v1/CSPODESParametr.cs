/*
 * Gives a configuration group one read of "NAME()" and spreads the reply over the values of
 * parameter 0. GetToReadParam queues the command. SetReadValue takes the reply from
 * ce308.Prot.dll.groupValues and passes its first entry to AddReadValue. Both skip parameters with
 * an ID above 0 and any CFG_PARAM with 1 in the byte at offset 24.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    partial class ModelSPODESParametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string>  list = new List<string>();                
            
            // Checked before the CFG_PARAM lookup, so the offset-24 byte is never read for
            // parameters above 0.
            if (ParameterID > 0) return list;

            CFG_PARAM* pCfgParam = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (((byte)*(byte*)((byte*)pCfgParam + 24)) == 1) return list;
           
            list.Add(string.Format("{0}()", sender.paramName));
        
            return list;
        }


        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            if (ParameterID > 0) return;

            CFG_PARAM* pCfgParam = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (((byte)*(byte*)((byte*)pCfgParam + 24)) == 1) return;

            string     paramName = sender.paramName;
            string[]   values    = null;
            // The reply is found under the bare paramName; with no entry, nothing is set.
            if (ce308.Prot.dll.groupValues.TryGetValue(paramName, out values))
                AddReadValue(values[0], sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);

            return;            
        }
    };
};
