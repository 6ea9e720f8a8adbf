/*
 * Moves one value per call between the configuration request and the meter. Each handler builds a
 * ConfigRequest from the call's ids and value list and takes its first value (GetValue(0)). A
 * setting goes to DlmsConfigTools with the OBIS code of sender, a fixed class and an attribute; a
 * password goes to a secret writer instead. Read and write of a setting use the same class and
 * attribute, and the write adds the DLMS type the attribute holds. BeforeWritePassw only sets or
 * clears the error flag of the password value.
 */
using System;
using System.Collections.Generic;
using dlms_vers;
using dlms_vers_v1;
using TPO.Config;

namespace dlms_vers_v3
{
    // Communication ports of the SPODES meters (CCommItem), one group per port: protocol = default mode (attribute 2,
    // enum) of the port's IEC local port setup (IC19, sender.ObisCode); time-out, address and baud rate = inactivity
    // time-out in seconds (attribute 8, long-unsigned), device address (attribute 9, long-unsigned) and
    // communication speed (attribute 2, enum 0 = 300 .. 9 = 115200 baud) of the port's HDLC setup (0.x.22.0.0.255,
    // class 23, sender.ObisCode).
    // Passwords (write only) of the clients 32 (reader: low level secret, attribute 7 of the association
    // 0.0.40.0.2.255) and 48 (configurator: high level secret, method 2 change_HLS_secret of 0.0.40.0.3.255).
    partial class CCommsParametr
    {
        /// <summary>
        /// These class ids are passed with every read and write below, so changing one moves every
        /// handler of that object.
        /// </summary>
        const int PortSetupClass = 19;
        const int HdlcSetupClass = 23;
        /// <summary>
        /// Only the reader's association goes to CPSWParametr.WriteSecret; the configurator's is
        /// changed by the action call in WritePsw48Value.
        /// </summary>
        const string ReaderAssociation = "0.0.40.0.2.255";
        const string ConfiguratorAssociation = "0.0.40.0.3.255";

        public static unsafe void ReadProtValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, PortSetupClass, 2);
        }

        public static unsafe void WriteProtValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Writes carry the enum type of attribute 2; reads pass no type.
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, PortSetupClass, 2, DlmsType.Enum);
        }

        public static unsafe void ReadTimeOutValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, HdlcSetupClass, 8);
        }

        public static unsafe void WriteTimeOutValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Long-unsigned is a 16-bit type, so a time-out or address must fit in 0..65535; the
            // address write at 89 uses the same type.
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, HdlcSetupClass, 8, DlmsType.LongUnsigned);
        }

        public static unsafe void ReadAddressValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, HdlcSetupClass, 9);
        }

        public static unsafe void WriteAddressValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, HdlcSetupClass, 9, DlmsType.LongUnsigned);
        }

        public static unsafe void ReadBaudRateValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, HdlcSetupClass, 2);
        }

        public static unsafe void WriteBaudRateValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The value is the enum index, not baud: writing 5 selects 9600, since the steps
            // double from 0 = 300 up to 6 = 19200, then 38400, 57600, 115200.
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, HdlcSetupClass, 2, DlmsType.Enum);
        }

        public static unsafe void WritePsw32Value(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Unlike the client 48 path, this handler opens no session itself and sets no error
            // itself.
            CPSWParametr.WriteSecret(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), ReaderAssociation);
        }

        public static unsafe void WritePsw48Value(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            // An unused value sends nothing and leaves the session unopened.
            if (!DlmsConfigTools.IsUsed(v))
                return;
            // The session is opened only for this action; the finally block closes it even when
            // the action throws.
            DlmsConfigTools.Open(Session);
            try
            {
                // The text becomes ASCII bytes sent as one octet-string, the argument of
                // change_HLS_secret.
                VARVALUE_CS secret = new VARVALUE_CS(DlmsType.OctetString, DlmsConfigTools.Ascii(DlmsConfigTools.GetText(v)));
                // Class 15 is the association LN class; a false result from Action flags the
                // value, and a true one clears its flag.
                DlmsConfigTools.SetError(v, !DlmsConfigTools.Action(Session, ConfiguratorAssociation, 15, 2, secret));
            }
            catch (ce308.ProtocolException)
            {
                // A protocol exception is caught and flags the value; other exceptions still
                // propagate after the session is closed.
                DlmsConfigTools.SetError(v, true);
            }
            finally
            {
                DlmsConfigTools.Close(Session);
            }
        }

        // A password is refused (flagged, so not written) when it is empty or has a character the meter does not take.
        public static unsafe void BeforeWritePassw(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            if (!DlmsConfigTools.IsUsed(v))
                return;
            string text = DlmsConfigTools.GetText(v);
            // Valid text has its error cleared, so a flag left by an earlier check does not
            // remain.
            DlmsConfigTools.SetError(v, text.Length == 0 || !IsUTF7String(text));
        }
    }
}
