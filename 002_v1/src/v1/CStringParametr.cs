using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	class CStringParametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string>  list          = new List<string>();                
            
            CFG_PARAM*    pPhysCh       = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (((byte)*(byte*)((byte*)pPhysCh + 24)) == 1)             return list;
            
            int           index         = sender.paramIndex0;

            if (index < 0)  list.Add(string.Format("{0}()", sender.paramName));
            else            list.Add(string.Format("{0}({1})", sender.paramName, index));

            return list;
        }
    }; 
};
