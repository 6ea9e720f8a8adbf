/*
 * Reads and writes when the passive tariff program becomes active, using the activity calendar's
 * activation-time attribute or its activate method. Each handler builds a ConfigRequest from the
 * host's value list and returns early when its values are unused. It then opens a session, makes
 * its requests and closes the session in finally, so a ProtocolException flags values as errors
 * without leaving the session open. BeforeWriteValue checks the date ahead of a write, and
 * ReadDate is shared with the last-change date parameter.
 */
using System;
using System.Collections.Generic;
using dlms_vers;
using TPO.Config;

namespace dlms_vers_v1
{
    // Activation of the passive tariff program (activity calendar attribute 10 and method 1, DlmsCalendar).
    // Values: 0 how (0 = at the date, 1 = now, 2 = not to be activated), 1 the date. Read: a date set gives 0 and
    // the date, none gives 2.
    partial class CActivateTarifItem
    {
        const int ActivateAtDate = 0, ActivateNow = 1, ActivateNone = 2;
        // date of the last change of the tariff program (IC1, date-time)
        const string LastActivateObis = "0.0.96.2.2.255";

        private static unsafe void ReadActivateValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            VALUE* how = request.GetValue(0);
            VALUE* date = request.GetValue(1);
            if (!DlmsConfigTools.IsUsed(how) && !DlmsConfigTools.IsUsed(date))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                // The activation time is a 12-byte date-time. A not-specified date means no
                // activation is pending, so a read yields only AtDate or None, never Now.
                byte[] time = DlmsConfigTools.Get(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.ActivatePassiveTime).Bytes;
                if (DlmsConfigTools.IsUsed(how))
                {
                    how->Value = DlmsConfigTools.IsDateNotSpecified(time) ? ActivateNone : ActivateAtDate;
                    DlmsConfigTools.SetError(how, false);
                }
                if (DlmsConfigTools.IsUsed(date))
                {
                    DlmsConfigTools.SetDate(date, time);
                    DlmsConfigTools.SetError(date, false);
                }
            }
            catch (ce308.ProtocolException)
            {
                // A failed request here marks the whole parameter, not just one value.
                DlmsConfigTools.SetParamError(request, ParameterID, true);
            }
            finally
            {
                DlmsConfigTools.Close(Session);
            }
        }

        // SPODES: now = method 1 of the calendar, at the date / not = attribute 10.
        private static unsafe void WriteActivateValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteActivate(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), true);
        }

        // DLMS v1: attribute 10 only; now = the meter's clock time.
        private static unsafe void WriteActivateValueDlmsV1(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteActivate(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), false);
        }

        private static unsafe void WriteActivate(SESSION Session, ConfigRequest request, bool byMethod)
        {
            VALUE* how = request.GetValue(0);
            VALUE* date = request.GetValue(1);
            if (!DlmsConfigTools.IsUsed(how))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                bool ok;
                // Only the SPODES handler calls the activate method, with integer 0 as its
                // parameter; the DLMS v1 handler takes the attribute branch for every choice.
                if (how->Value == ActivateNow && byMethod)
                {
                    ok = DlmsConfigTools.Action(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.ActivatePassiveMethod, new VARVALUE_CS(DlmsType.Integer, 0L));
                }
                else
                {
                    // time becomes the meter's clock for Now, midnight of the chosen date for
                    // AtDate, and year 0xFFFF with every other field not specified for None, or
                    // for AtDate without a date.
                    byte[] time;
                    if (how->Value == ActivateNow)
                        time = new VARVALUE_CS(Prot.dll.dlms_ReaIC8(Session, "0.0.1.0.0.255")).Bytes;
                    else if (how->Value == ActivateAtDate && date != null && date->pDateTime != null)
                    {
                        // Copies the host's date and clears the time, so activation is set for
                        // 00:00:00 of that day.
                        DATETIME dt = *date->pDateTime;
                        dt.Hour = 0;
                        dt.Minute = 0;
                        dt.Second = 0;
                        time = DlmsConfigTools.DateTimeBytes(dt);
                    }
                    else
                        time = DlmsConfigTools.DateTimeBytes(0xFFFF, DlmsConfigTools.NotSpecified, DlmsConfigTools.NotSpecified,
                            DlmsConfigTools.NotSpecified, DlmsConfigTools.NotSpecified, DlmsConfigTools.NotSpecified, DlmsConfigTools.NotSpecified);
                    ok = DlmsConfigTools.Set(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.ActivatePassiveTime, new VARVALUE_CS(DlmsType.OctetString, time));
                }
                // A false result from the set or the action flags the parameter, just as an
                // exception does.
                DlmsConfigTools.SetParamError(request, request.ParameterID, !ok);
            }
            catch (ce308.ProtocolException)
            {
                DlmsConfigTools.SetParamError(request, request.ParameterID, true);
            }
            finally
            {
                DlmsConfigTools.Close(Session);
            }
        }

        // Activation at a date needs a date.
        private static unsafe void BeforeWriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            VALUE* how = request.GetValue(0);
            VALUE* date = request.GetValue(1);
            // Only activation at a date needs checking; Now and None pass without a date.
            if (!DlmsConfigTools.IsUsed(how) || how->Value != ActivateAtDate)
                return;
            // The date must be present and be a real calendar day from 2000 through 2099.
            bool error = date == null || date->pDateTime == null || !IsDate(*date->pDateTime);
            DlmsConfigTools.SetParamError(request, ParameterID, error);
        }

        internal static bool IsDate(DATETIME dt)
        {
            // DaysInMonth rejects impossible days: 2024-02-30 fails because February 2024 has 29
            // days.
            return dt.Year >= 2000 && dt.Year <= 2099 && dt.Month >= 1 && dt.Month <= 12 && dt.Day >= 1 && dt.Day <= DateTime.DaysInMonth(dt.Year, dt.Month);
        }

        private static unsafe void ReadDataLastActivateValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Reads the date of the last tariff-program change from its data object into value 0.
            ReadDate(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), LastActivateObis);
        }

        /// <summary>A date-time of a data object (IC1) into a date editor's value.</summary>
        internal static unsafe void ReadDate(SESSION Session, VALUE* v, string obis)
        {
            if (!DlmsConfigTools.IsUsed(v))
                return;
            DlmsConfigTools.Open(Session);
            try
            {
                // Attribute 2 of the data object holds the date-time, and its bytes go straight
                // into the date value.
                DlmsConfigTools.SetDate(v, DlmsConfigTools.Get(Session, obis, 1, 2).Bytes);
                DlmsConfigTools.SetError(v, false);
            }
            catch (ce308.ProtocolException)
            {
                // Unlike the activation read, a failure here marks only this one value.
                DlmsConfigTools.SetError(v, true);
            }
            finally
            {
                DlmsConfigTools.Close(Session);
            }
        }
    }
}
