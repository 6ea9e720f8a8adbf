/*
 * Handles two groups of meter settings, each through one helper call. CProtItem reads and writes
 * the optical port's default mode as a single number, and writes it back with the enum type.
 * CPSWParametr turns password text into an ASCII octet string and writes it as the secret of the
 * administrator or the user association.
 */
using System;
using System.Collections.Generic;
using dlms_vers;
using TPO.Config;

namespace dlms_vers_v1
{
    // Protocol of the optical port: default mode (attribute 2, enum) of the IEC local port setup sender.ObisCode (IC19).
    partial class CProtItem
    {
        private static unsafe void ReadProtValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Reads class 19, attribute 2 of the sender's OBIS code into the first value.
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, 19, 2);
        }

        private static unsafe void WriteProtValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // WriteLong is given DlmsType.Enum so that the value goes out as an enum rather than
            // an integer.
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, 19, 2, DlmsType.Enum);
        }
    }

    // Passwords (write only): the low level security secret (attribute 7) of the association the client logs on
    // with: administrator 0.0.40.0.3.255, user 0.0.40.0.2.255 (Association LN, IC15).
    partial class CPSWParametr
    {
        const string AdminAssociation = "0.0.40.0.3.255";
        const string UserAssociation = "0.0.40.0.2.255";

        public static unsafe void WriteAdminValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteSecret(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), AdminAssociation);
        }

        public static unsafe void WriteUserValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteSecret(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), UserAssociation);
        }

        /// <summary>
        /// Shared by both password handlers; only the association's OBIS code differs. An unused
        /// value causes no traffic. A failed Set or a protocol exception flags the value, and Close
        /// runs in finally.
        /// </summary>
        internal static unsafe void WriteSecret(SESSION Session, VALUE* v, string association)
        {
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                // Each character of the text becomes one byte of the octet string.
                VARVALUE_CS secret = new VARVALUE_CS(DlmsType.OctetString, DlmsConfigTools.Ascii(DlmsConfigTools.GetText(v)));
                DlmsConfigTools.SetError(v, !DlmsConfigTools.Set(Session, association, 15, 7, secret));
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
    }
}
