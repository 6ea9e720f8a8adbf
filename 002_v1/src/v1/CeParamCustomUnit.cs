using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class CDataActivParameter
    {
        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> toRead = new List<String>();
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)->isError() == 1)
            {
                return toRead;
            }

            Int32 index = sender.paramIndex0;
            if (index < 0)
                toRead.Add(String.Format("{0}()", sender.paramName));
            else
                toRead.Add(String.Format("{0}({1})", sender.paramName, index));
            return toRead;

        }
    }
}
