using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	class CHIDParametr
    {
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void * pProcessCallBack)
        {       
            List<string>  list                                      = new List<string>();
            CFG_PARAM*    pElem                                     = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0); 
            if (((byte)*(byte*)((byte*)pElem + 24)) == 1) return list;
            if (ParameterID > 0)                          return list;
            
            list.Add(string.Format("HID{0:D2}()", sender.paramIndex0));                
            
            return list;
        }
    };
};
