using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	class CCMDDI_Parametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string>  list = new List<string>();                
            
            CFG_PARAM*    pCfgParam = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (((byte)*(byte*)((byte*)pCfgParam + 24)) == 1) return list;
           
            list.Add(string.Format("{0}()", sender.paramName));
        
            return list;
        }
    };
};
