/*
 * Maps a configuration parameter onto one hex field of the reply to "NAME()", where NAME is
 * sender.paramName. GetToReadParam queues the command. ReadValue and SetReadValue read field
 * FieldIndex(sender) as hex, and WriteValue writes that field back under the bare name.
 * paramIndex0 picks the field, with -1 standing for field 0.
 */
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
            // When the CFG_PARAM has 1 in the byte at offset 24, the parameter stays out of the
            // read list.
            if (((byte)*(byte*)((byte*)pCfgParam + 24)) == 1) return list;
           
            list.Add(string.Format("{0}()", sender.paramName));
        
            return list;
        }

        // Права записи CMDDI(): "флаги,число" (hex); поле = paramIndex0 (-1 - поле 0)
        static int FieldIndex(ConfigParametr sender)
        {
            // Example: paramIndex0 -1 and 0 both give field 0, and 1 gives field 1.
            return sender.paramIndex0 < 0 ? 0 : sender.paramIndex0;
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", FieldIndex(sender), IecParamTools.Fmt.Hex, 0, false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", FieldIndex(sender), IecParamTools.Fmt.Hex, 0, true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The command with parentheses addresses the reply, while the write uses the bare
            // paramName and an empty address.
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", FieldIndex(sender), IecParamTools.Fmt.Hex, 0);
        }
    };
};
