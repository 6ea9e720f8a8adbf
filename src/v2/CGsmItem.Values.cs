using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;

namespace v2
{
    partial class CGsmItem
    {
        // Перед записью MIPSR: адрес сервера - IP-адрес или DNS-имя (метки из букв, цифр и "-", через точку,
        // "-" не в начале и не в конце метки), до 47 знаков; иначе значение не пишется (признак ошибки)
        private static unsafe void BeforeWriteDNSName(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* pValue = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Skipped values are not checked.
            if (ConfigParamTools.IsSkipped(pValue))
                return;
            if (!IsDNSName(ConfigParamTools.GetText(pValue)))
                pValue->Error = 1;
        }

        private static bool IsDNSName(string name)
        {
            // Total length must be 1..47. Labels are also limited to 63, but the 47 limit is
            // reached first.
            if (name.Length == 0 || name.Length > 47)
                return false;
            foreach (string label in name.Split('.'))
            {
                if (label.Length == 0 || label.Length > 63 || label[0] == '-' || label[label.Length - 1] == '-')
                    return false;
                foreach (char c in label)
                {
                    // Only ASCII letters, digits and '-' pass; '_' and non-ASCII letters fail.
                    if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-'))
                        return false;
                }
            }
            return true;
        }
    }
}
