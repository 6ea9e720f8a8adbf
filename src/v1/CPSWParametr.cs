/*
 * Reads and writes a text setting through a command made of sender.paramName followed by
 * sender.paramIndex0 in format D1, and checks values before they are written. GetToReadParam
 * queues the command, ReadValue and SetReadValue decode the reply as text, and WriteValue sends
 * the text under the same name. BeforeWritePassw and BeforeWriteIdpas mark a used value as an
 * error when its text fails IsNumericString or IsUTF7String. Both checks scan the string one
 * character at a time.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	class CPSWParametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string>  list  = new List<string>();

            CFG_PARAM* pCfgParam = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // A CFG_PARAM with 1 in the byte at offset 24 queues no command.
            if (((byte)*(byte*)((byte*)pCfgParam + 24)) == 1) return list;

            // With paramName "PSW0", index 1 gives "PSW01()" and index 2 gives "PSW02()"; D1 only
            // sets a minimum of one digit, so index 12 would give "PSW012()".
            list.Add(string.Format("{0}{1:D1}()", sender.paramName, sender.paramIndex0));

            return list;
        }

        // Пароль "PSW0n()" (n = paramIndex0: 1 - администратора, 2 - пользователя) - текст
        static string GetName(ConfigParametr sender)
        {
            // Same text as the read command without the parentheses; it names the command for
            // reading and for writing.
            return string.Format("{0}{1:D1}", sender.paramName, sender.paramIndex0);
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetName(sender) + "()", IecParamTools.Fmt.Text, 0, false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetName(sender) + "()", IecParamTools.Fmt.Text, 0, true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, GetName(sender), "", IecParamTools.Fmt.Text, 0);
        }

        // пароль: непустая строка цифр, иначе не пишется
        public static unsafe void BeforeWritePassw(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Values not in use are left untouched.
            if (!IecParamTools.IsUsed(v))
                return;
            string text = ConfigParamTools.GetText(v);
            // IsNumericString accepts an empty string, so the length test is what rejects it;
            // "1234" passes, while "12a4" or "" is flagged.
            IecParamTools.SetError(v, text.Length == 0 || !IsNumericString(text));
        }

        // идентификатор: только символы, допустимые в скобках команды, иначе не пишется
        public static unsafe void BeforeWriteIdpas(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (!IecParamTools.IsUsed(v))
                return;
            // An empty identifier passes, since the scan finds no rejected character.
            IecParamTools.SetError(v, !IsUTF7String(ConfigParamTools.GetText(v)));
        }

        /// <summary>
        /// Проверка строки на UTF7
        /// </summary>
        public static Boolean IsUTF7String(String writeValue)
        {
            for (int i = 0; i < writeValue.Length; i++)
            {
                // Rejects control characters below 0x20, anything above 0x7F, and the characters
                // '"', '(', ')' and '/'; 0x7F itself passes.
                if (writeValue[i] < 0x20 || writeValue[i] > 0x7F || writeValue[i] == '\"' || 
                    writeValue[i] == '(' || writeValue[i] == ')' || writeValue[i] == '/')
                    return  false;
            }
            return true;
        }

        /// <summary>
        /// Проверка строки на число
        /// </summary>
        public static Boolean IsNumericString(String writeValue)
        {
            for (int i = 0; i < writeValue.Length; i++)
            {
                // Only the digits '0' to '9' (0x30 to 0x39) are accepted; signs, spaces and
                // separators fail.
                if (writeValue[i] < 0x30 || writeValue[i] > 0x39)
                    return false;
            }
            return true;
        }
    };
};
