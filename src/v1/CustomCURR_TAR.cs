/*
 * Builds the read request for this setting: the fixed command "STAT_()", whatever the sender's
 * name and index, unless host value 0 is already flagged as an error.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class CCurrTarParameter
    {
        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> toRead = new List<String>();
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)->isError() == 1)
            {
                return toRead;
            }

            toRead.Add("STAT_()");
            return toRead;

        }
    }
}
