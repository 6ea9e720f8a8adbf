using System;
using System.Windows.Forms;
using System.Collections.Generic;
using TPO.TPOComponents;
using TPO;
using TPO.Config;
using v1;
namespace v1
{
 class CCDUserParametr
 {
     public static unsafe List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
     {
         List<String> values = new List<String>();
         if (*((byte*)((IntPtr)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0) + 24)) == ((Byte)1))
             return values;
         values.Add("CDUSE()");
         return values;
     }
 }
}
