/*
 * Fills the group's VALUE slots from a comma-separated hex reply. Field i goes to parameter i. A
 * field that cannot be parsed gets Error = 1, and skipped slots are left untouched. An ERR reply
 * marks only the requested ParameterID as failed.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    partial class ModelSPODESParametr
    {
        // Ответ "f0,f1,..." (шестнадцатеричные поля): поле i - значение параметра i группы
        static unsafe void AddReadValue(string value, ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            string[] parts = value.StartsWith("ERR") ? new string[0] : value.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                // The slot is chosen by the field position i, not by ParameterID; ParameterID is
                // used only on the ERR path below.
                VALUE* pValue = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0);
                if (ConfigParamTools.IsSkipped(pValue)) continue;
                long x;
                if (ConfigParamTools.TryParse(parts[i], 16, out x))
                {
                    pValue->Value = x;
                    pValue->Error = 0;
                }
                else pValue->Error = 1;
            }
            // This is reached only for an ERR reply, because Split on any string returns at least
            // one element.
            if (parts.Length == 0)
            {
                VALUE* pValue = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
                if (!ConfigParamTools.IsSkipped(pValue)) pValue->Error = 1;
            }
        }
    };
};
