/*
 * Reads and writes one daylight-saving setting of the meter clock for each configuration
 * parameter. The enabled flag goes straight to the shared DlmsConfigTools long read and write
 * helpers. A begin or end byte is handled inside its own Open/Close pair. Reading picks one byte
 * out of the date-time octet string. Writing is read-modify-write: it fetches the current
 * date-time, changes the chosen byte or bytes, and sends the whole string back.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using dlms_vers;
using dlms_vers_v1;
using static dlms_vers.Prot;

namespace dlms_vers_v3
{
    // Daylight saving time of the clock 0.0.1.0.0.255 (IC8): attribute 8 = enabled (boolean), attributes 5 and 6 =
    // begin and end (date-time, year not specified). sender.paramIndex0 = attribute, sender.paramIndex1 = byte of the
    // date-time (2 month, 3 day, 5 hour). Day 0 = the last Sunday of the month (day 0xFE, day of week 7).
    internal class CDTParametr
    {
        const string ClockObis = "0.0.1.0.0.255";
        const int ClockClass = 8;
        const int EnabledAttribute = 8;
        /// <summary>
        /// Offsets in the date-time octet string. Writing the day also rewrites the day-of-week
        /// byte next to it, because "last Sunday" needs both.
        /// </summary>
        const int DayByte = 3, DayOfWeekByte = 4;
        const int LastDayOfMonth = 0xFE, Sunday = 7;

        public CDTParametr()
		{
        }

        /// <summary>
        /// The enabled attribute is passed whole to DlmsConfigTools.ReadLong. For the begin and end
        /// attributes, paramIndex1 picks the byte to return. An unused value is left untouched and
        /// the session is not opened.
        /// </summary>
        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            if (sender.paramIndex0 == EnabledAttribute)
            {
                DlmsConfigTools.ReadLong(Session, v, ClockObis, ClockClass, EnabledAttribute);
                return;
            }
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                byte[] b = DlmsConfigTools.Get(Session, ClockObis, ClockClass, sender.paramIndex0).Bytes;
                // A date-time octet string is 12 bytes long, so a shorter or missing reply is
                // flagged as an error rather than indexed.
                if (b == null || b.Length < 12)
                {
                    DlmsConfigTools.SetError(v, true);
                    return;
                }
                int value = b[sender.paramIndex1];
                // Day values 0xFD to 0xFF are all shown as 0. For example, 0xFE (last day of
                // month) reads back as 0, and WriteValue turns 0 back into last Sunday.
                if (sender.paramIndex1 == DayByte && value >= 0xFD)
                    value = 0;
                // A byte equal to NotSpecified is also shown as 0, so a field the meter leaves
                // open reads the same as "last day".
                v->Value = value == DlmsConfigTools.NotSpecified ? 0 : value;
                DlmsConfigTools.SetError(v, false);
            }
            catch (ce308.ProtocolException)
            {
                DlmsConfigTools.SetError(v, true);
            }
            finally
            {
                // Runs on every path, including the early return for a short reply, so each Open
                // here is matched by one Close.
                DlmsConfigTools.Close(Session);
            }
        }

        /// <summary>
        /// Read-modify-write keeps the other bytes of the stored date-time, for example the hour
        /// when only the month is changed. The enabled flag is written as a DLMS boolean through
        /// WriteLong.
        /// </summary>
        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            if (sender.paramIndex0 == EnabledAttribute)
            {
                DlmsConfigTools.WriteLong(Session, v, ClockObis, ClockClass, EnabledAttribute, DlmsType.Boolean);
                return;
            }
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                byte[] b = DlmsConfigTools.Get(Session, ClockObis, ClockClass, sender.paramIndex0).Bytes;
                // When the meter returns nothing usable, the value is built on a template instead.
                // The template has year 0xFFFF, the next three fields NotSpecified and the last
                // three 0, so only the byte set below carries a value.
                if (b == null || b.Length < 12)
                    b = DlmsConfigTools.DateTimeBytes(0xFFFF, DlmsConfigTools.NotSpecified, DlmsConfigTools.NotSpecified, DlmsConfigTools.NotSpecified, 0, 0, 0);
                if (sender.paramIndex1 == DayByte)
                {
                    // Example: value 0 writes day 0xFE and day of week 7 (last Sunday of the
                    // month). Value 15 writes day 15 and clears the day of week to NotSpecified.
                    b[DayByte] = (byte)(v->Value == 0 ? LastDayOfMonth : v->Value);
                    b[DayOfWeekByte] = (byte)(v->Value == 0 ? Sunday : DlmsConfigTools.NotSpecified);
                }
                else
                    b[sender.paramIndex1] = (byte)v->Value;
                // A false result from Set is flagged as an error, the same as a protocol
                // exception.
                DlmsConfigTools.SetError(v, !DlmsConfigTools.Set(Session, ClockObis, ClockClass, sender.paramIndex0, new VARVALUE_CS(DlmsType.OctetString, b)));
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
