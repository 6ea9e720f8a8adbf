/*
 * Read and write handlers for the relay settings of the meter's disconnect control and limiters.
 * Two static flags cache whether the load relay exists. CheckReleАvailability clears the cache,
 * and the first IsReleAvailable call after that asks the meter again. The private ReadLong and
 * WriteLong wrap one attribute access in IsUsed, Open, availability check, and Close in a finally
 * block. The event handlers read the limiter's action structure and map its selectors to yes/no
 * values. Writing rebuilds the whole structure, keeping the meter's selectors for values the
 * caller does not send. Without the relay, the value or whole parameter is flagged as an error.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using dlms_vers;
using static dlms_vers.Prot;
using dlms_vers_v1;

namespace dlms_vers_v3
{
    class ReleParameters
    {
        /// <summary>
        /// Static, so one result is shared by every session until CheckReleАvailability clears it.
        /// The name's first letter is a Cyrillic А, as in CheckReleАvailability.
        /// </summary>
        static bool АvailabilityChecked = false;
        static bool LoadReleAvailable = false;
        public static unsafe void CheckReleАvailability(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            АvailabilityChecked = false;
        }

        // Relay settings of the SPODES meters (CReleItem). The load relay is there when the meter has its disconnect
        // control object (control mode readable); that is asked once per request (CheckReleАvailability resets it
        // before), and without the relay every value is flagged.
        const string DisconnectControl = "0.0.96.3.10.255";
        const int DisconnectControlClass = 70;
        const int ControlMode = 4;
        // disconnect control script table: 1 = disconnect, 2 = reconnect
        static readonly byte[] DisconnectScript = { 0, 0, 10, 0, 106, 255 };

        /// <summary>
        /// The first call after a reset reads the control mode. Success marks the relay as present.
        /// A ProtocolException marks it absent and reopens the session, so the caller's own
        /// Open/Close pair can continue. Later calls return the cached answer without talking to
        /// the meter.
        /// </summary>
        static unsafe bool IsReleAvailable(SESSION Session)
        {
            if (!АvailabilityChecked)
            {
                try
                {
                    DlmsConfigTools.Get(Session, DisconnectControl, DisconnectControlClass, ControlMode);
                    LoadReleAvailable = true;
                }
                catch (ce308.ProtocolException)
                {
                    LoadReleAvailable = false;
                    DlmsConfigTools.Open(Session);
                }
                АvailabilityChecked = true;
            }
            return LoadReleAvailable;
        }

        /// <summary>
        /// valueID picks the value in the request, and classId/attribute address sender.ObisCode.
        /// Without the relay, the value is flagged and the meter is not read.
        /// </summary>
        static unsafe void ReadLong(SESSION Session, ConfigParametr sender, ConfigRequest request, int valueID, int classId, int attribute)
        {
            VALUE* v = request.GetValue(valueID);
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                if (IsReleAvailable(Session))
                {
                    v->Value = DlmsConfigTools.Get(Session, sender.ObisCode, classId, attribute).IntValue;
                    DlmsConfigTools.SetError(v, false);
                }
                else
                    DlmsConfigTools.SetError(v, true);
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

        static unsafe void WriteLong(SESSION Session, ConfigParametr sender, ConfigRequest request, int valueID, int classId, int attribute, DlmsType type)
        {
            VALUE* v = request.GetValue(valueID);
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                // Short-circuit: when the relay is absent, Set is never called and the value is
                // flagged as an error.
                DlmsConfigTools.SetError(v, !IsReleAvailable(Session)
                    || !DlmsConfigTools.Set(Session, sender.ObisCode, classId, attribute, new VARVALUE_CS(type, v->Value)));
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

        // relay kind (IC1 sender.ObisCode, unsigned)
        public static unsafe void IC1Unsigned8ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Value 0 is read from attribute 2 of the IC1 object.
            ReadLong(Session, sender, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), 0, 1, 2);
        }

        public static unsafe void IC1Unsigned8WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteLong(Session, sender, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), 0, 1, 2, DlmsType.Unsigned);
        }

        // control mode 0..6 of the disconnect control (IC70 sender.ObisCode, attribute 4, enum)
        public static unsafe void ReadReleModeValueExp(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ReadLong(Session, sender, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), 0, DisconnectControlClass, ControlMode);
        }

        public static unsafe void WriteReleModeValueExp(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteLong(Session, sender, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), 0, DisconnectControlClass, ControlMode, DlmsType.Enum);
        }

        // relay mode of interface n = parameter n (0..2): the disconnect control's manufacturer-specific attribute
        // -(n + 1) (enum)
        public static unsafe void ReadReleModeValue2(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The attribute is derived from the parameter ID. Example: ParameterID 0 gives
            // attribute -1, and ParameterID 2 gives -3.
            ReadLong(Session, sender, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), 0, DisconnectControlClass, -(ParameterID + 1));
        }

        public static unsafe void WriteReleModeValue2(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteLong(Session, sender, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), 0, DisconnectControlClass, -(ParameterID + 1), DlmsType.Enum);
        }

        // Relay on the limiter's events (IC71 sender.ObisCode, attribute 11 actions): value 0 = the over-threshold
        // action disconnects, value 1 = the under-threshold action reconnects (1 = yes, 0 = no action).
        public static unsafe void ReadEventsValues(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Whole-parameter check: if the parameter is unused nothing happens. If the relay is
            // absent, every value of the parameter is flagged together.
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsParamUsed(request, ParameterID))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                if (!IsReleAvailable(Session))
                {
                    DlmsConfigTools.SetParamError(request, ParameterID, true);
                    return;
                }
                // Attribute 11 holds two actions (over and under threshold). Each is a structure
                // whose second element is the script selector.
                VARVALUE_CS actions = DlmsConfigTools.Get(Session, sender.ObisCode, 71, 11);
                for (int i = 0; i < 2; i++)
                {
                    VALUE* v = request.GetValue(i);
                    if (!DlmsConfigTools.IsUsed(v))
                        continue;
                    // A missing action, or one with fewer than two elements, gives value 0 with
                    // the error flag. Otherwise any nonzero selector is shown as 1.
                    bool ok = actions.Items.Count > i && actions.Items[i].Items.Count >= 2;
                    v->Value = ok && actions.Items[i].Items[1].IntValue != 0 ? 1 : 0;
                    DlmsConfigTools.SetError(v, !ok);
                }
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

        /// <summary>
        /// The current actions are read first so that a value the caller does not use keeps the
        /// meter's selector. Both actions are always written back together in one Set.
        /// </summary>
        public static unsafe void WriteEventsValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsParamUsed(request, ParameterID))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                bool ok = IsReleAvailable(Session);
                if (ok)
                {
                    VARVALUE_CS actions = DlmsConfigTools.Get(Session, sender.ObisCode, 71, 11);
                    VARVALUE_CS[] items = new VARVALUE_CS[2];
                    for (int i = 0; i < 2; i++)
                    {
                        VALUE* v = request.GetValue(i);
                        // Example: action 1 (under threshold) used with value 1 gives selector 2
                        // (reconnect), with value 0 gives selector 0. An unused action keeps its
                        // current selector, or 0 when the meter's structure is short.
                        long selector = actions.Items.Count > i && actions.Items[i].Items.Count >= 2 ? actions.Items[i].Items[1].IntValue : 0;
                        if (DlmsConfigTools.IsUsed(v))
                            selector = v->Value != 0 ? i + 1 : 0;
                        // Each action is rebuilt as the disconnect script name plus the selector
                        // as long-unsigned. Any other contents of the meter's actions are
                        // replaced.
                        items[i] = new VARVALUE_CS(DlmsType.Structure, new VARVALUE_CS(DlmsType.OctetString, DisconnectScript),
                            new VARVALUE_CS(DlmsType.LongUnsigned, selector));
                    }
                    ok = DlmsConfigTools.Set(Session, sender.ObisCode, 71, 11, new VARVALUE_CS(DlmsType.Structure, items));
                }
                // One error flag for the whole parameter: set when the relay is absent or Set
                // fails.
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
