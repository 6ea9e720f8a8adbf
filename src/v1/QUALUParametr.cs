/*
 * Maps configuration parameters onto the two fields of the reply to QUALU()/QUALU(i), and
 * separately onto a single hex value of a second command. GetToReadParam queues the command.
 * ReadValue, SetReadValue and WriteValue use ParameterID both as the field index and, through
 * GetFmt, to choose decimal or real format. The Jki handlers read and write the whole reply of
 * their command as one hex scalar.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	class QUALUParametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string>  list          = new List<string>();

            CFG_PARAM*    pCfgParam     = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // A CFG_PARAM with 1 in the byte at offset 24 queues nothing.
            if (((byte)*(byte*)((byte*)pCfgParam + 24)) == 1)           return list;

            int           paramIndex    = sender.paramIndex0;

            // There is no ParameterID check here, so every parameter queues the command.
            if (paramIndex < 0)  list.Add(string.Format("{0}()", sender.paramName));
            else                 list.Add(string.Format("{0}({1})", sender.paramName, paramIndex));

            return list;
        }

        // QUALU()/QUALU(i): "контроль,уставка" - поле 0 десятичное (параметр 0), поле 1 вещественное (параметр 1)
        static IecParamTools.Fmt GetFmt(int ParameterID)
        {
            // Example: the reply "1,230.5" gives parameter 0 the decimal 1 and parameter 1 the
            // real 230.5; any other ParameterID is read as decimal.
            return ParameterID == 1 ? IecParamTools.Fmt.Double : IecParamTools.Fmt.Dec;
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), IecParamTools.Cmd(sender.paramName, sender.paramIndex0), ParameterID, GetFmt(ParameterID), 0, false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), IecParamTools.Cmd(sender.paramName, sender.paramIndex0), ParameterID, GetFmt(ParameterID), 0, true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The command addresses the reply, while the write uses the bare name, an address
            // built from paramIndex0 as in the read command, and field ParameterID.
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), IecParamTools.Cmd(sender.paramName, sender.paramIndex0), sender.paramName,
                sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString(), ParameterID, GetFmt(ParameterID), 0);
        }

        // Признак вывода на ЖКИ (CDWIN(i)) - hex
        public static unsafe void ReadValueJki(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Uses the same "NAME()" or "NAME(i)" form, taking the whole reply as one hex number.
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, false);
        }

        public static unsafe void SetReadValueJki(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, true);
        }

        public static unsafe void WriteValueJki(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The address is empty for a negative paramIndex0, otherwise the index in decimal.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString(), IecParamTools.Fmt.Hex, 0);
        }
    };
};
