/*
 * Holds the read, write and check handlers for the text phone numbers TNUM1 and TNUM2. Each
 * handler looks up its value by the config, group and parameter ids, and returns at once if that
 * value is skipped. ReadValue asks the meter for the parameter named by the sender and stores the
 * first answer field as text. BeforeWriteTNUM flags a value that IsPhoneNumber rejects, and
 * WriteValue sends "NAME(number)".
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;

namespace v2
{
    partial class CROKItem
    {
        // Номера телефонов TNUM1/TNUM2: текст, ответ "TNUM1(+79001234567)"; до 12 знаков - цифры, в начале может быть "+"
        private static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* pValue = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (ConfigParamTools.IsSkipped(pValue))
                return;
            string[] fields = ConfigParamTools.ReadFields(ConfigParamTools.Request(sender.paramName, -1));
            // If no fields come back, the value is flagged as an error and its text is left
            // unchanged.
            if (fields == null)
            {
                pValue->Error = 1;
                return;
            }
            // On success the text is taken from the first element of dll.valuesArr and the error
            // flag is cleared.
            ConfigParamTools.SetText(pValue, ce308.Prot.dll.valuesArr[0]);
            pValue->Error = 0;
        }

        private static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* pValue = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (ConfigParamTools.IsSkipped(pValue))
                return;
            string number = ConfigParamTools.GetText(pValue);
            // TNUM1 with "+79001234567" sends "TNUM1(+79001234567)". A failed write sets the error
            // flag.
            if (!ConfigParamTools.Write(string.Format("{0}({1})", sender.paramName, number)))
                pValue->Error = 1;
        }

        // Перед записью: номер, который не годится, не пишется (признак ошибки значения)
        private static unsafe void BeforeWriteTNUM(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* pValue = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (ConfigParamTools.IsSkipped(pValue))
                return;
            if (!IsPhoneNumber(ConfigParamTools.GetText(pValue)))
                pValue->Error = 1;
        }

        private static bool IsPhoneNumber(string number)
        {
            // The length includes the "+", so "+" followed by 11 digits fits. An empty string
            // passes.
            if (number.Length > 12)
                return false;
            for (int i = 0; i < number.Length; i++)
            {
                if (number[i] >= '0' && number[i] <= '9')
                    continue;
                // A "+" is accepted only as the first character, so "+7900" passes and "7+900" is
                // rejected.
                if (number[i] == '+' && i == 0)
                    continue;
                return false;
            }
            return true;
        }
    }
}
