using System;
using System.Collections.Generic;
using System.Globalization;
using TPO.Config;

namespace v1
{
    partial class TechCoefParametr
    {
        // Ответ "a,b,c": коэффициент по фазам A, B, C (десятичные числа с точкой) - значения 0..2 параметра
        static unsafe void AddReadValue(string value, ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            string[] parts = value.StartsWith("ERR") ? new string[0] : value.Split(',');
            for (int i = 0; i < 3; i++)
            {
                VALUE* pValue = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
                if (ConfigParamTools.IsSkipped(pValue)) continue;
                double x;
                if (i < parts.Length && double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                {
                    pValue->DoubleValue = x;
                    pValue->Error = 0;
                }
                else pValue->Error = 1;
            }
        }
    };
};
