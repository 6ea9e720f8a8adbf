/*
 * Read and write handlers for a limiter object named by sender.ObisCode. Each handler builds a
 * ConfigRequest from the IDs and value list it receives and passes the value pointers on. The
 * numeric handlers hand each value to DlmsConfigTools.ReadLong or WriteLong. The text handler
 * opens the session itself, fills the text buffer, and closes it in a finally block. Value 0 of a
 * request is the threshold or the over duration, and value 1 is the under duration.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using dlms_vers;
using dlms_vers_v1;
using static dlms_vers.Prot;

namespace dlms_vers_v3
{
    // Limiters 0.0.17.0.n.255 (IC71, sender.ObisCode): normal threshold (attribute 4, of the type of the monitored
    // value), minimal durations over and under the threshold in seconds (attributes 6 and 7, double-long-unsigned).
    class LimPParam
    {
        const int LimiterClass = 71;
        const int ThresholdNormal = 4;
        const int MinOverDuration = 6;
        const int MinUnderDuration = 7;

        public LimPParam()
		{
        }

        public static unsafe void ReadNormalValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, LimiterClass, ThresholdNormal);
        }

        public static unsafe void WriteNormalValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // No DLMS type is given for the threshold, unlike the two durations below, which are
            // forced to DoubleLongUnsigned.
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, LimiterClass, ThresholdNormal, null);
        }

        // The normal threshold as the meter shows it (number or digits), read only, into a text editor's value.
        public static unsafe void ReadNormalValueString(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            // A value the caller does not use is skipped before any session is opened.
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                // Whatever Get returns is turned into text with ToString, trimmed, and copied as a
                // wide string into v->pText.
                TPO.Tools.StrToWchar(DlmsConfigTools.Get(Session, sender.ObisCode, LimiterClass, ThresholdNormal).ToString().Trim(), v->pText);
                DlmsConfigTools.SetError(v, false);
            }
            catch (ce308.ProtocolException)
            {
                DlmsConfigTools.SetError(v, true);
            }
            finally
            {
                DlmsConfigTools.Close(Session);
            }
        }

        // values 0 and 1: minimal duration over and under the threshold
        public static unsafe void ReadThresholdValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // The two durations are read by separate ReadLong calls, into value 0 and value 1 of
            // the same request.
            DlmsConfigTools.ReadLong(Session, request.GetValue(0), sender.ObisCode, LimiterClass, MinOverDuration);
            DlmsConfigTools.ReadLong(Session, request.GetValue(1), sender.ObisCode, LimiterClass, MinUnderDuration);
        }

        public static unsafe void WriteThresholdValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // Both durations are written as double-long-unsigned, matching the attribute types
            // named above.
            DlmsConfigTools.WriteLong(Session, request.GetValue(0), sender.ObisCode, LimiterClass, MinOverDuration, DlmsType.DoubleLongUnsigned);
            DlmsConfigTools.WriteLong(Session, request.GetValue(1), sender.ObisCode, LimiterClass, MinUnderDuration, DlmsType.DoubleLongUnsigned);
        }
    }
}
