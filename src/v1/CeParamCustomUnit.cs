/*
 * Reads and writes an activation date setting whose device answer is a comma list that ends in the
 * date and may start with a mode. GetToReadParam builds the request. The public callbacks pass on
 * to Read or Write, and both choose the layout by whether a second host value exists. When value 1
 * is present, value 0 is the mode and value 1 the date; otherwise value 0 alone holds the date.
 * Only values the host marks as used are changed.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class CDataActivParameter
    {
        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Nothing is requested when host value 0 is already flagged as an error.
            List<string> toRead = new List<String>();
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)->isError() == 1)
            {
                return toRead;
            }

            // A negative paramIndex0 means the command takes no argument: name "DATPR" gives
            // "DATPR()", and index 2 gives "DATPR(2)".
            Int32 index = sender.paramIndex0;
            if (index < 0)
                toRead.Add(String.Format("{0}()", sender.paramName));
            else
                toRead.Add(String.Format("{0}({1})", sender.paramName, index));
            return toRead;

        }

        // Дата активации (DATPR, DATCF, DATZN): ответ "режим,dd.mm.yy".
        // Параметр с двумя значениями: значение 0 - режим, значение 1 - дата; с одним значением: значение 0 - дата.
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            // ReadValue and ReadValueConf share one path; only SetReadValue passes isGroup true.
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, false);
        }

        public unsafe static void ReadValueConf(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            Write(sender, ConfigID, GroupID, ParameterID, cValueList);
        }

        public unsafe static void WriteValueCnfg(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            Write(sender, ConfigID, GroupID, ParameterID, cValueList);
        }

        internal unsafe static void Read(ConfigParametr sender, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, bool isGroup)
        {
            VALUE* v0 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            VALUE* v1 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1);
            // Returning here leaves both values untouched when the host needs neither of them.
            if (!IecParamTools.IsUsed(v0) && !IecParamTools.IsUsed(v1))
                return;
            string[] fields;
            bool ok = IecParamTools.GetFields(IecParamTools.Cmd(sender.paramName, sender.paramIndex0), isGroup, out fields);
            // The date is taken from the last field, so both layouts find it. For fields
            // ["1","15.03.21"] the mode is "1" and the date "15.03.21".
            string date = ok ? fields[fields.Length - 1] : "";
            if (v1 != null)
            {
                if (IecParamTools.IsUsed(v0))
                    IecParamTools.SetError(v0, !(ok && fields.Length > 1 && IecParamTools.SetValue(v0, fields[0], IecParamTools.Fmt.Dec, 0)));
                if (IecParamTools.IsUsed(v1))
                    IecParamTools.SetError(v1, !(ok && IecParamTools.SetDateValue(v1, date)));
            }
            else
                IecParamTools.SetError(v0, !(ok && IecParamTools.SetDateValue(v0, date)));
        }

        internal unsafe static void Write(ConfigParametr sender, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList)
        {
            VALUE* v0 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            VALUE* v1 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1);
            if (!IecParamTools.IsUsed(v0) && !IecParamTools.IsUsed(v1))
                return;
            string readCmd = IecParamTools.Cmd(sender.paramName, sender.paramIndex0);
            // An empty address pairs with the argumentless form chosen in GetToReadParam.
            string address = sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString();
            bool ok;
            if (v1 != null)
            {
                // Only used values go into the change map, keyed by field position, so an unused
                // mode or date is left as the device has it. Both values then get the same success
                // flag.
                Dictionary<int, string> changes = new Dictionary<int, string>();
                if (IecParamTools.IsUsed(v0))
                    changes[0] = v0->Value.ToString();
                if (IecParamTools.IsUsed(v1))
                    changes[1] = IecParamTools.GetDateValue(v1);
                ok = IecParamTools.WriteFields(readCmd, sender.paramName, address, changes);
                if (IecParamTools.IsUsed(v0))
                    IecParamTools.SetError(v0, !ok);
                if (IecParamTools.IsUsed(v1))
                    IecParamTools.SetError(v1, !ok);
            }
            else
            {
                string[] fields;
                // The current fields are read first, so fields before the date are sent back as
                // read and only the last field is replaced. If this read fails, nothing is written
                // and v0 is flagged.
                ok = IecParamTools.GetFields(readCmd, false, out fields);
                if (ok)
                {
                    fields[fields.Length - 1] = IecParamTools.GetDateValue(v0);
                    ok = IecParamTools.Write(IecParamTools.WriteCmd(sender.paramName, address, string.Join(",", fields)));
                }
                IecParamTools.SetError(v0, !ok);
            }
        }
    }
}
