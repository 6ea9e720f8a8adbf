/*
 * Reads and writes a per-phase coefficient whose device reply to "NAME()" is a comma-separated
 * list of real numbers, one per parameter value. GetToReadParam queues the command. SetReadValue
 * takes the reply from ce308.Prot.dll.groupValues, while ReadValue fetches it with a direct
 * request. Both pass the first entry to AddReadValue, which splits it and sets each used value or
 * marks it as an error. WriteValue sends all fields back in Double format.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	partial class TechCoefParametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string>  list       = new List<string>();
            CFG_PARAM*    pCFG_PARAM = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            
            // No command is queued when the byte at offset 24 of the CFG_PARAM is 1.
            if (((byte)*(byte*)((byte*)pCFG_PARAM + 24)) == 1) return list;
               
            list.Add(string.Format("{0}()", sender.paramName));
            return list;                
        }


		public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            CFG_PARAM* pCFG_PARAM   = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            
            if (((byte)*(byte*)((byte*)pCFG_PARAM + 24)) != 1)
            {
                string paramName    = sender.paramName;
                string[] values     = null;
                // The reply is looked up under the bare paramName; with no entry, the values are
                // left as they were.
                if (ce308.Prot.dll.groupValues.TryGetValue(paramName, out values))
                    AddReadValue(values[0], sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
            }

            return;            
        }

        // Технологический коэффициент NAME(): "фазаA,фазаB,фазаC" (вещественные) -> значения 0..2
        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // A parameter with no used value triggers no request.
            if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
                return;
            List<string> values;
            // A failed request marks the parameter's values as errors through SetParamError.
            if (IecParamTools.Read(sender.paramName + "()", out values))
                AddReadValue(values[0], sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
            else
                IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteParamFields(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", sender.paramName, "", IecParamTools.Fmt.Double, 0);
        }

        // значение ответа в значения параметра
        static unsafe void AddReadValue(string value, ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            string[] fields = value.Split(',');
            // Every value slot up to IecParamTools.MaxValues is visited, but only used ones are
            // set.
            for (int i = 0; i < IecParamTools.MaxValues; i++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
                // A value is set only when its field exists, the whole reply is not an error text,
                // and SetValue accepts the field. The checks run in that order, so SetValue is
                // called only after the first two pass. Example: "1.02,0.98" fills values 0 and 1
                // and marks a used value 2 as an error.
                if (IecParamTools.IsUsed(v))
                    IecParamTools.SetError(v, !(i < fields.Length && !IecParamTools.IsErr(value) && IecParamTools.SetValue(v, fields[i], IecParamTools.Fmt.Double, 0)));
            }
        }
    }; 
};
