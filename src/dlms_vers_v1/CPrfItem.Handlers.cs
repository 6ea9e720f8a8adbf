/*
 * Reads and writes a meter's profile settings, which are held in one 7-byte octet string: byte 0
 * is the averaging time and bytes 1..6 each pack three bit fields for one channel. The
 * averaging-time handlers touch byte 0 only. The channel handlers unpack the fields from the
 * active object on read and pack them into the passive object on write. Every write first reads
 * the passive string and then sends back all of it, so bytes the request does not cover keep their
 * values. The activation handlers read the last activation date and set when the passive settings
 * take effect.
 */
using System;
using System.Collections.Generic;
using dlms_vers;
using TPO;
using TPO.Config;

namespace dlms_vers_v1
{
    // Profile settings of the DLMS v1 meters, as their IEC twin's PROFI(): one octet string (IC1, attribute 2) of
    // 7 bytes: averaging time in minutes, then one byte per channel 1..6 (COND_PROF_PART: bits 0-3 the value,
    // bits 4-5 the phase, bits 6-7 the condition). The active settings are read; the passive ones are written (the
    // averaging time also read back) and become active at the date of 0.0.96.2.6.255.
    partial class CPrfItem
    {
        const string ActivePrfObis = "1.0.131.99.0.255";
        const string PassivePrfObis = "1.0.131.99.1.255";
        const int ChannelCount = 6;
        /// <summary>
        /// Index i picks a channel field: 0 is bits 0-3 (mask 0x0F), 1 is bits 4-5 and 2 is bits
        /// 6-7 (mask 0x03 each). Example: the byte 0xA5 gives value 5, phase (0xA5 &gt;&gt; 4)
        /// &amp; 3 = 2 and condition (0xA5 &gt;&gt; 6) &amp; 3 = 2.
        /// </summary>
        static readonly int[] shifts = { 0, 4, 6 };
        static readonly int[] masks = { 0x0F, 0x03, 0x03 };
        const int ActivateAtDate = 0, ActivateNow = 1;

        int AddEditorTaver()
        {
            // The averaging-time editor is bounded to 1..60.
            return AddEditor(new NumbLimitEditor(1, 60));
        }

        int AddEditorPrfName()
        {
            // The bound comes from the value field's mask, so the editor allows 0..15.
            return AddEditor(new NumbLimitEditor(0, masks[0]));
        }

        int AddEditorCond()
        {
            // Uses the condition mask, 0..3; the phase field has the same range.
            return AddEditor(new NumbLimitEditor(0, masks[2]));
        }

        static unsafe byte[] ReadSettings(SESSION Session, string obis)
        {
            // A null result becomes an empty array. Padding to 7 bytes with zeros keeps indexes
            // 0..6 valid for the callers. A longer string is kept whole and goes back to the meter
            // unchanged on write.
            byte[] b = DlmsConfigTools.Get(Session, obis, 1, 2).Bytes ?? new byte[0];
            if (b.Length < ChannelCount + 1)
                Array.Resize(ref b, ChannelCount + 1);
            return b;
        }

        // The passive item's parameters are the write-only ones (CreateGroupTAVERPassive).
        static unsafe string SettingsObis(ConfigParametr sender)
        {
            PARAMETER_DESC desc;
            sender.GetParameterDesc(&desc);
            // Because the read handler also goes through this, the averaging time of the passive
            // item is read back from the passive object rather than the active one.
            return desc.ParamType == (byte)ParameterAccessType.Write ? PassivePrfObis : ActivePrfObis;
        }

        //----------------------------------------------------------------
        private static unsafe void ReadTaverValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            // An unused value does no meter traffic at all.
            if (!DlmsConfigTools.IsUsed(v))
                return;
            // Open comes before the try block; Close in finally runs after either a read or a
            // protocol error.
            DlmsConfigTools.Open(Session);
            try
            {
                // Only byte 0 is taken; the channel bytes are read but not used here.
                v->Value = ReadSettings(Session, SettingsObis(sender))[0];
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

        private static unsafe void WriteTaverValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                // This is a read-modify-write: the passive channel bytes are fetched so that they
                // are sent back unchanged. The cast keeps only the low 8 bits of the value.
                byte[] b = ReadSettings(Session, PassivePrfObis);
                b[0] = (byte)v->Value;
                // A false result from Set flags the value, just as a protocol exception does.
                DlmsConfigTools.SetError(v, !DlmsConfigTools.Set(Session, PassivePrfObis, 1, 2, new VARVALUE_CS(DlmsType.OctetString, b)));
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

        // Channel p = parameter p: values 0 value, 1 phase, 2 condition.
        private static unsafe void ReadPrfValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // Only the call that passes IsFirstParam does any work, and it fills every parameter
            // GetParams returns. The other calls return at once, so the object is read once per
            // table.
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            List<int> parameters = DlmsConfigTools.GetParams(request);
            DlmsConfigTools.RunTable(Session, request, parameters, () =>
            {
                // The channel values are always read from the active object, whatever the sender's
                // access type.
                byte[] b = ReadSettings(Session, ActivePrfObis);
                foreach (int p in parameters)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        VALUE* v = request.GetValue(p, i);
                        // Parameters from 6 up have no channel byte and are left unchanged.
                        if (!DlmsConfigTools.IsUsed(v) || p >= ChannelCount)
                            continue;
                        // The channel p is stored at byte p + 1 because byte 0 holds the averaging
                        // time.
                        v->Value = (b[p + 1] >> shifts[i]) & masks[i];
                        DlmsConfigTools.SetError(v, false);
                    }
                }
            });
        }

        private static unsafe void WritePrfValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            // Only channels 0..5 that are in use are written; if none are, nothing is sent to the
            // meter.
            List<int> used = DlmsConfigTools.GetParams(request).FindAll(p => p < ChannelCount && DlmsConfigTools.IsParamUsed(request, p));
            if (used.Count == 0)
                return;
            DlmsConfigTools.RunTable(Session, request, used, () =>
            {
                // The passive string is fetched first so the averaging time and the channels not
                // in the request keep their bytes.
                byte[] b = ReadSettings(Session, PassivePrfObis);
                foreach (int p in used)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        VALUE* v = request.GetValue(p, i);
                        // The field's bits are cleared, then the new value is masked and ORed in,
                        // so a value too large for its field cannot spill into the next field.
                        // Example: with b = 0xA5 and phase 1, 0xA5 & ~0x30 = 0x85, then 0x85 |
                        // 0x10 = 0x95.
                        if (v != null)
                            b[p + 1] = (byte)((b[p + 1] & ~(masks[i] << shifts[i])) | ((v->Value & masks[i]) << shifts[i]));
                    }
                }
                // One Set writes all the channels, so its single result flags or clears every
                // channel in use.
                bool ok = DlmsConfigTools.Set(Session, PassivePrfObis, 1, 2, new VARVALUE_CS(DlmsType.OctetString, b));
                foreach (int p in used)
                    DlmsConfigTools.SetParamError(request, p, !ok);
            });
        }

        // A channel is refused (its values flagged) when a value is out of its bits' range.
        private static unsafe void BeforeWritePrfValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // Runs for each parameter on its own, before the write.
            if (!DlmsConfigTools.IsParamUsed(request, ParameterID))
                return;
            bool error = false;
            for (int i = 0; i < 3; i++)
            {
                VALUE* v = request.GetValue(ParameterID, i);
                // The allowed ranges are 0..15 for the value and 0..3 for the phase and the
                // condition. Values that are missing are not counted as errors.
                if (v != null && (v->Value < 0 || v->Value > masks[i]))
                    error = true;
            }
            DlmsConfigTools.SetParamError(request, ParameterID, error);
        }

        //----------------------------------------------------------------
        // date of the last activation of profile settings (sender.ObisCode, IC1 date-time)
        private static unsafe void ReadDataLastActivate(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Uses the same date reader as the tariff activation.
            CActivateTarifItem.ReadDate(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode);
        }

        // Activation of the passive settings (sender.ObisCode, IC1 date-time): values 0 how (0 = at the date,
        // 1 = now: the meter's clock time), 1 the date.
        private static unsafe void ReadActivate(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            VALUE* how = request.GetValue(0);
            if (DlmsConfigTools.IsUsed(how))
            {
                // A read always reports "at the date"; whether the date came from the meter's
                // clock cannot be told from the object.
                how->Value = ActivateAtDate;
                DlmsConfigTools.SetError(how, false);
            }
            CActivateTarifItem.ReadDate(Session, request.GetValue(1), sender.ObisCode);
        }

        private static unsafe void WriteActivate(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            VALUE* how = request.GetValue(0);
            VALUE* date = request.GetValue(1);
            if (!DlmsConfigTools.IsUsed(how))
                return;
            // A date is needed unless the mode is 1; any other mode counts as "at the date".
            // Example: mode 0 with no date set flags the parameter and sends nothing.
            if (how->Value != ActivateNow && (date == null || date->pDateTime == null || !CActivateTarifItem.IsDate(*date->pDateTime)))
            {
                DlmsConfigTools.SetParamError(request, ParameterID, true);
                return;
            }
            DlmsConfigTools.Open(Session);
            try
            {
                byte[] time;
                // For "now", the meter's own clock (0.0.1.0.0.255, IC8) is read and its bytes are
                // written back as the activation time. The activation then uses the meter's time,
                // not the computer's.
                if (how->Value == ActivateNow)
                    time = new VARVALUE_CS(Prot.dll.dlms_ReaIC8(Session, "0.0.1.0.0.255")).Bytes;
                else
                {
                    DATETIME dt = *date->pDateTime;
                    // Zeroing the time of day makes the settings take effect at the start of the
                    // chosen day.
                    dt.Hour = 0;
                    dt.Minute = 0;
                    dt.Second = 0;
                    time = DlmsConfigTools.DateTimeBytes(dt);
                }
                // The mode and the date share one outcome, so the whole parameter is flagged or
                // cleared.
                bool ok = DlmsConfigTools.Set(Session, sender.ObisCode, 1, 2, new VARVALUE_CS(DlmsType.OctetString, time));
                DlmsConfigTools.SetParamError(request, ParameterID, !ok);
            }
            catch (ce308.ProtocolException)
            {
                DlmsConfigTools.SetParamError(request, ParameterID, true);
            }
            finally
            {
                DlmsConfigTools.Close(Session);
            }
        }
    }
}
