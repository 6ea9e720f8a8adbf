/*
 * CPRF_Parametr maps each of the six channel bytes in the PROFI reply to one parameter holding
 * three bit fields. CPRF_TAVER_Parametr maps the first field, the time, of the same reply. The
 * reply is split on ':', and parameter N uses field N+1. Reading decodes a channel byte into its
 * three values. Writing first fetches the current fields, changes only the bits of used values and
 * sends the whole record back, so the other channels and the time field are resent unchanged.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;
using System;

namespace v1
{
    class CPRF_Parametr
    {
        // Профиль PROFI(): "TT:c1:c2:c3:c4:c5:c6" (hex: время усреднения и байты каналов 1..6).
        // Канал ParameterID+1: значение 0 - величина (биты 0-3), 1 - фаза (биты 4-5), 2 - условие (биты 6-7)
        internal static string GetCmd(ConfigParametr sender)
        {
            // Index 0 gives PROFI(), and index 2 gives PROFI(2).
            return sender.paramIndex0 == 0 ? "PROFI()" : string.Format("PROFI({0})", sender.paramIndex0);
        }

        /// <summary>
        /// Entry i describes slot i of a channel, and reading, writing and the range check all
        /// share these tables. Slot 0 is 4 bits starting at bit 0; slots 1 and 2 are 2 bits
        /// starting at bits 4 and 6.
        /// </summary>
        static readonly int[] shifts = { 0, 4, 6 };
        static readonly int[] masks = { 0x0F, 0x03, 0x03 };

        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Nothing is sent when the parameter is not in use.
            if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
                return;
            string[] fields;
            long channel = 0;
            // The current record is fetched so that unchanged channels keep their bytes. The
            // length check stops a short reply from being indexed past its end; ParameterID 5, for
            // example, needs at least 7 fields.
            bool ok = IecParamTools.GetFields(GetCmd(sender), false, out fields, ':') && ParameterID + 1 < fields.Length
                      && IecParamTools.ParseHex(fields[ParameterID + 1], out channel);
            if (ok)
            {
                for (int i = 0; i < 3; i++)
                {
                    VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
                    // Clears the slot's bits and inserts the new value, while unused slots keep
                    // their current bits. On channel 0x9A, setting slot 1 to 3 clears 0x30 to give
                    // 0x8A, then ORs in 0x30 to give 0xBA.
                    if (IecParamTools.IsUsed(v))
                        channel = (channel & ~(masks[i] << shifts[i])) | ((v->Value & masks[i]) << shifts[i]);
                }
                // Only this channel's field is replaced before all the fields are joined again
                // with ':'.
                fields[ParameterID + 1] = IecParamTools.Hex(channel);
                ok = IecParamTools.Write(IecParamTools.WriteCmd("PROFI", sender.paramIndex0 == 0 ? "" : sender.paramIndex0.ToString(), string.Join(":", fields)));
            }
            // A failure in fetching, parsing or sending marks the whole parameter as erroneous.
            IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, !ok);
        }

        // Проверка канала перед записью: величина 0..15, фаза и условие 0..3
        public unsafe static void BeforeWriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Stops at the first out-of-range slot. A negative value, 16 in slot 0, or 4 in slot 1
            // or 2 sets the parameter error.
            for (int i = 0; i < 3; i++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
                if (IecParamTools.IsUsed(v) && (v->Value < 0 || v->Value > masks[i]))
                {
                    IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Shared by ReadValue (isGroup false) and SetReadValue (isGroup true), which differ only
        /// in the flag passed to GetFields.
        /// </summary>
        unsafe static void Read(ConfigParametr sender, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, bool isGroup)
        {
            if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
                return;
            string[] fields;
            long channel = 0;
            bool ok = IecParamTools.GetFields(GetCmd(sender), isGroup, out fields, ':') && ParameterID + 1 < fields.Length
                      && IecParamTools.ParseHex(fields[ParameterID + 1], out channel);
            for (int i = 0; i < 3; i++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
                if (!IecParamTools.IsUsed(v))
                    continue;
                // Decoding 0x9A gives slot 0 = 10, slot 1 = 1 and slot 2 = 2. If fetching or
                // parsing failed, the values stay as they were and each used slot is marked with
                // an error.
                if (ok)
                    v->Value = (channel >> shifts[i]) & masks[i];
                IecParamTools.SetError(v, !ok);
            }
        }

        public unsafe static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID,
                                                         int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> retVal = new List<string>();
            // A non-null value at group 0, parameter 0, slot 0 of this config suppresses the
            // request entirely.
            TPOValue* pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID,0,0,0);

            if (pNewVal != null)
            {
                return retVal;
            }
            pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID);
            if (pNewVal->ValueType == 1)
            {
                return retVal;
            }
            // Only parameter 0 requests PROFI; the other channels reuse the same reply.
            if (ParameterID > 0)
            {
                return retVal;
            }

            int iValue = sender.paramIndex0;
            if (iValue == 0)
            {
                retVal.Add(string.Format("PROFI()"));
            }
            else
            {
                retVal.Add(string.Format("{0}({1})", "PROFI", iValue));
            }


            return retVal;
        }
    }

    class CPRF_TAVER_Parametr
    {
        // Время усреднения профиля: первое поле PROFI (hex, минуты)
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Field 0 is the time value, read as hex with ':' as the separator.
            IecParamTools.ReadField(v, CPRF_Parametr.GetCmd(sender), 0, IecParamTools.Fmt.Hex, 0, false, ':');
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            IecParamTools.ReadField(v, CPRF_Parametr.GetCmd(sender), 0, IecParamTools.Fmt.Hex, 0, true, ':');
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // WriteField rewrites only field 0 of PROFI, addressed with an empty string for index
            // 0 or with the index as text.
            IecParamTools.WriteField(v, CPRF_Parametr.GetCmd(sender), "PROFI", sender.paramIndex0 == 0 ? "" : sender.paramIndex0.ToString(), 0, IecParamTools.Fmt.Hex, 0, ':');
        }

        public unsafe static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID,
                                                         int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> retVal = new List<string>();
            TPOValue* pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID);

            if (pNewVal->ValueType == 1)
            {
                return retVal;
            }

            // As in CPRF_Parametr, parameters with an ID above 0 request nothing, but there is no
            // config-wide check first.
            if (ParameterID > 0)
            {
                return retVal;
            }

            int iValue = sender.paramIndex0;
            if (iValue == 0)
            {
                retVal.Add(string.Format("PROFI()"));
            }
            else
            {
                retVal.Add(string.Format("{0}({1})", "PROFI", iValue));
            }


            return retVal;
        }
    }

}
