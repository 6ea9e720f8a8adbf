/*
 * Reads and writes general configuration parameters as single values named by the parameter,
 * choosing text or decimal format by name. It also checks passwords and identifiers before they
 * are written.
 */
using static ce308.Prot;
using TPO;
using TPO.Config;
using TPO.State;
using System;
using System.Collections.Generic;

namespace v2
{
    class CGeneralParametr
    {
        /// <summary>
        /// Returns true when every character is printable ASCII from space to 0x7F and none is a
        /// quote, bracket or slash; "ab(c" fails, and an empty string passes.
        /// </summary>
        private static bool IsUTF7String(string writeValue)
        {
            for (int i = 0; i < writeValue.Length; i++)
            {
                if (writeValue[i] < ' ' || writeValue[i] > '\x007f' || writeValue[i] == '"' || writeValue[i] == '(' || writeValue[i] == ')' || writeValue[i] == '/')
                    return false;
            }
            return true;
        }

        // параметры с текстовым значением (редакторы пароля и текста); остальные - десятичное число
        static readonly string[] textParams = { "PASSW", "IDPAS", "MPAPN", "MPLOG", "MPPAS", "MIPSR", "ENUM1", "ENUM2" };

        static IecParamTools.Fmt GetFmt(ConfigParametr sender)
        {
            return Array.IndexOf(textParams, sender.paramName) >= 0 ? IecParamTools.Fmt.Text : IecParamTools.Fmt.Dec;
        }

        // "NAME()" -> значение 0 параметра
        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), GetFmt(sender), 0, false);
        }

        // "NAME(значение)"
        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // A negative paramIndex0 means no address: index 3 is sent as "3", and index -1 as an
            // empty string.
            string address = sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString();
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, address, GetFmt(sender), 0);
        }

        // пароль: непустой, только символы, допустимые в скобках команды
        public static unsafe void BeforeWritePassw(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Values not marked for use are left without a check.
            if (!IecParamTools.IsUsed(v))
                return;
            string text = ConfigParamTools.GetText(v);
            // Marks an error for an empty password or any forbidden character, because
            // IsUTF7String alone accepts empty text.
            IecParamTools.SetError(v, text.Length == 0 || !IsUTF7String(text));
        }

        // идентификатор: только символы, допустимые в скобках команды
        public static unsafe void BeforeWriteIdpas(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (!IecParamTools.IsUsed(v))
                return;
            // An empty identifier passes, unlike the password, because only the character check is
            // applied.
            IecParamTools.SetError(v, !IsUTF7String(ConfigParamTools.GetText(v)));
        }
    }
}
