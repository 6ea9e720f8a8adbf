using System;
using System.Collections.Generic;
using System.Text;
using dlms_vers;
using TPO.Config;

namespace dlms_vers_v1
{
    /// <summary>
    /// What the configuration handlers of the DLMS meters share.
    /// Session: ConfigGroup.ExecuteValue opens the IEC session only; a handler opens the DLMS session (Open) before
    /// its requests and closes it (Close) after them. A session that cannot be opened throws ProtocolException to
    /// the export; a GET/SET/ACTION the meter refuses marks the values concerned.
    /// Values (VALUE, byte 24): the host sets 1 on a value that is not to be read or written (IsUsed = false);
    /// the handler sets 1 on a value the meter refused or lacks, 0 on success (SetError).
    /// DLMS dates travel as octet strings: date-time 12 bytes (year hi, year lo, month, day, day of week, hour,
    /// minute, second, hundredths, deviation hi, deviation lo, status), date 5 bytes, time 4 bytes; 0xFF (year
    /// 0xFFFF) = not specified.
    /// </summary>
    static unsafe class DlmsConfigTools
    {
        /// <summary>
        /// Marks a one-byte date or time field as not specified. Day of week takes this value when
        /// the date is invalid.
        /// </summary>
        public const int NotSpecified = 0xFF;

        /// <summary>
        /// Not wrapped, so a failure to open reaches the caller as ProtocolException.
        /// </summary>
        public static void Open(SESSION Session)
        {
            Prot.dll.dlms_OpenSession(Session);
        }

        /// <summary>
        /// Close failures are swallowed. This keeps a close error in the finally blocks below from
        /// replacing the result already written to the values.
        /// </summary>
        public static void Close(SESSION Session)
        {
            try
            {
                Prot.dll.dlms_CloseSession(Session);
            }
            catch (ce308.ProtocolException)
            {
            }
        }

        /// <summary>One attribute (throws ProtocolException when the meter refuses or lacks it).</summary>
        public static VARVALUE_CS Get(SESSION Session, string obis, int classId, int attribute)
        {
            // Throws rather than returning null, so every caller must catch ProtocolException.
            return new VARVALUE_CS(Prot.dll.dlms_GetData(Session, obis, classId, attribute)->Variable);
        }

        /// <summary>
        /// True only when the library returns 0. Any other code counts as a refusal.
        /// </summary>
        public static bool Set(SESSION Session, string obis, int classId, int attribute, VARVALUE_CS value)
        {
            return Prot.dll.dlms_SetData(Session, obis, classId, attribute, value) == 0;
        }

        public static bool Action(SESSION Session, string obis, int classId, int method, VARVALUE_CS parameter)
        {
            return Prot.dll.dlms_Action(Session, obis, classId, method, parameter) == 0;
        }

        //----------------------------------------------------------------
        public static bool IsUsed(VALUE* v)
        {
            // A null value counts as not used. A value the handler has already flagged with 1 also
            // counts as not used, so later helpers in the same request skip it.
            return v != null && v->Error == 0;
        }

        public static void SetError(VALUE* v, bool error)
        {
            // Null is ignored, so callers may pass values that are absent from the request.
            if (v != null)
                v->Error = (byte)(error ? 1 : 0);
        }

        /// <summary>Flag on every value of the parameter.</summary>
        public static void SetParamError(ConfigRequest request, int parameterID, bool error)
        {
            foreach (KeyValuePair<string, IntPtr> kvp in request.ValueList)
            {
                if (ConfigSection.IsKeyValueContane(kvp.Key, request.ConfigID, request.GroupID, parameterID, -1))
                    SetError((VALUE*)kvp.Value.ToPointer(), error);
            }
        }

        /// <summary>The parameter has a value to read or write (value 0 present and not flagged by the host).</summary>
        public static bool IsParamUsed(ConfigRequest request, int parameterID)
        {
            return IsUsed(request.GetValue(parameterID, 0));
        }

        /// <summary>Parameters of the request's group that have values in the request, in ascending order.</summary>
        public static List<int> GetParams(ConfigRequest request)
        {
            List<int> list = new List<int>();
            foreach (KeyValuePair<string, IntPtr> kvp in request.ValueList)
            {
                if (!ConfigSection.IsKeyValueContane(kvp.Key, request.ConfigID, request.GroupID, -1, -1))
                    continue;
                // The parameter ID is the third comma-separated field of the key. int.Parse throws
                // if that field is not a number.
                int p = int.Parse(kvp.Key.Split(',')[2]);
                // Each parameter has several values, so a parameter may appear more than once.
                if (!list.Contains(p))
                    list.Add(p);
            }
            // IsFirstParam depends on this sort: list[0] must be the smallest ID.
            list.Sort();
            return list;
        }

        /// <summary>
        /// A table (all the parameters of a group in one attribute) is read or written once, by the handler of the
        /// first parameter of the group in the request; the handlers of the others do nothing.
        /// </summary>
        public static bool IsFirstParam(ConfigRequest request)
        {
            List<int> list = GetParams(request);
            // An empty request returns false, so no handler reads or writes the table.
            return list.Count > 0 && list[0] == request.ParameterID;
        }

        /// <summary>
        /// The requests of a table (body) in a DLMS session; when the meter refuses one (ProtocolException), the
        /// parameters' values are flagged.
        /// </summary>
        public static void RunTable(SESSION Session, ConfigRequest request, List<int> parameters, Action body)
        {
            // Open is outside the try. If the session cannot open, the exception reaches the
            // caller, nothing is flagged and Close is not called.
            Open(Session);
            try
            {
                body();
            }
            catch (ce308.ProtocolException)
            {
                // One refusal flags every listed parameter, including any written before the
                // failing request.
                foreach (int p in parameters)
                    SetParamError(request, p, true);
            }
            finally
            {
                Close(Session);
            }
        }

        //----------------------------------------------------------------
        // Scalar attributes

        /// <summary>Reads an integer attribute into Value.</summary>
        public static void ReadLong(SESSION Session, VALUE* v, string obis, int classId, int attribute)
        {
            if (!IsUsed(v))
                return;
            // Each scalar helper opens and closes its own DLMS session, so one helper call costs
            // one full session.
            Open(Session);
            try
            {
                v->Value = Get(Session, obis, classId, attribute).IntValue;
                // The value is cleared to 0 only after the GET succeeds.
                SetError(v, false);
            }
            catch (ce308.ProtocolException)
            {
                SetError(v, true);
            }
            finally
            {
                Close(Session);
            }
        }

        /// <summary>Writes Value as an integer attribute of the given type (null: of the type the meter has now).</summary>
        public static void WriteLong(SESSION Session, VALUE* v, string obis, int classId, int attribute, DlmsType? type)
        {
            if (!IsUsed(v))
                return;
            Open(Session);
            try
            {
                // A null type costs an extra GET to learn the meter's current type. If that GET is
                // refused, the value is flagged and nothing is written.
                DlmsType t = type ?? Get(Session, obis, classId, attribute).Type;
                SetError(v, !Set(Session, obis, classId, attribute, new VARVALUE_CS(t, v->Value)));
            }
            catch (ce308.ProtocolException)
            {
                SetError(v, true);
            }
            finally
            {
                Close(Session);
            }
        }

        /// <summary>Reads a register (value attribute 2 scaled by 10^scaler of attribute 3) into DoubleValue.</summary>
        public static void ReadRegister(SESSION Session, VALUE* v, string obis, int classId)
        {
            if (!IsUsed(v))
                return;
            Open(Session);
            try
            {
                VARVALUE_CS value = Get(Session, obis, classId, 2);
                // The scaler is the first item of attribute 3.
                int scaler = (int)Get(Session, obis, classId, 3).Items[0].IntValue;
                // Example: raw 12345 with scaler -2 gives 123.45.
                v->DoubleValue = value.DoubleValue * Math.Pow(10, scaler);
                SetError(v, false);
            }
            catch (ce308.ProtocolException)
            {
                SetError(v, true);
            }
            finally
            {
                Close(Session);
            }
        }

        /// <summary>Writes DoubleValue to a register: divided by 10^scaler, rounded, of the type the meter has now.</summary>
        public static void WriteRegister(SESSION Session, VALUE* v, string obis, int classId)
        {
            if (!IsUsed(v))
                return;
            Open(Session);
            try
            {
                // The meter's current type decides both the encoding and whether the value is
                // rounded.
                DlmsType type = Get(Session, obis, classId, 2).Type;
                int scaler = (int)Get(Session, obis, classId, 3).Items[0].IntValue;
                // Example: 123.45 with scaler -2 gives raw 12345. With scaler 1, 1234 gives 123.4.
                double raw = v->DoubleValue / Math.Pow(10, scaler);
                VARVALUE_CS value = type == DlmsType.Float32 || type == DlmsType.Float64
                    ? new VARVALUE_CS(type, raw) : new VARVALUE_CS(type, (long)Math.Round(raw));
                SetError(v, !Set(Session, obis, classId, 2, value));
            }
            catch (ce308.ProtocolException)
            {
                SetError(v, true);
            }
            finally
            {
                Close(Session);
            }
        }

        //----------------------------------------------------------------
        // Texts

        public static string GetText(VALUE* v)
        {
            // A missing text buffer reads as an empty string.
            return v->pText == null ? "" : TPO.Tools.ToString(v->pText);
        }

        public static byte[] Ascii(string text)
        {
            // Characters outside ASCII become '?'.
            return Encoding.ASCII.GetBytes(text);
        }

        //----------------------------------------------------------------
        // Dates

        /// <summary>Date (and time) into the host's DATETIME of a date/time editor's value.</summary>
        public static void SetDate(VALUE* v, int year, int month, int day, int hour, int minute, int second)
        {
            // A value with no date buffer is left as it is.
            if (v->pDateTime == null)
                return;
            v->pDateTime->Year = (short)year;
            v->pDateTime->Month = (short)month;
            v->pDateTime->Day = (short)day;
            v->pDateTime->Hour = (short)hour;
            v->pDateTime->Minute = (short)minute;
            v->pDateTime->Second = (short)second;
        }

        /// <summary>A 12-byte date-time (fields NotSpecified where not given, year 0xFFFF), deviation not specified.</summary>
        public static byte[] DateTimeBytes(int year, int month, int day, int dayOfWeek, int hour, int minute, int second)
        {
            // Each field is cut to its low byte, and the year is written high byte first.
            // Hundredths are 0, deviation is 0x8000 (not specified) and status is 0.
            return new byte[] { (byte)(year >> 8), (byte)year, (byte)month, (byte)day, (byte)dayOfWeek,
                (byte)hour, (byte)minute, (byte)second, 0, 0x80, 0, 0 };
        }

        /// <summary>Date-time of a host DATETIME, day of week from the date.</summary>
        public static byte[] DateTimeBytes(DATETIME dt)
        {
            int dow = NotSpecified;
            // Month is checked before DaysInMonth because DaysInMonth throws on an out-of-range
            // month. Year must also be greater than 0.
            if (dt.Year > 0 && dt.Month >= 1 && dt.Month <= 12 && dt.Day >= 1 && dt.Day <= DateTime.DaysInMonth(dt.Year, dt.Month))
            {
                DayOfWeek d = new DateTime(dt.Year, dt.Month, dt.Day).DayOfWeek;
                // DLMS counts Monday as 1 through Sunday as 7, while .NET counts Sunday as 0.
                // Example: Sunday gives 7, Wednesday gives 3.
                dow = d == DayOfWeek.Sunday ? 7 : (int)d;
            }
            return DateTimeBytes(dt.Year, dt.Month, dt.Day, dow, dt.Hour, dt.Minute, dt.Second);
        }

        /// <summary>The date-time is "not specified" (no year, month and day).</summary>
        public static bool IsDateNotSpecified(byte[] b)
        {
            // Null, or fewer than 4 bytes, also counts as not specified. A year of 0xFFFF with a
            // known month does not.
            return b == null || b.Length < 4 || (b[0] == 0xFF && b[1] == 0xFF && b[2] == 0xFF && b[3] == 0xFF);
        }

        /// <summary>Date-time octet string into a date/time editor's value (not specified: all zero).</summary>
        public static void SetDate(VALUE* v, byte[] b)
        {
            // Fewer than 8 bytes cannot hold the seconds, so such input also gives all zero.
            if (IsDateNotSpecified(b) || b.Length < 8)
            {
                SetDate(v, 0, 0, 0, 0, 0, 0);
                return;
            }
            // The year is big-endian. Example: 0x07, 0xE8 gives 2024.
            int year = (b[0] << 8) | b[1];
            // Day of week (b[4]) is not used. Each field equal to NotSpecified becomes 0.
            SetDate(v, year == 0xFFFF ? 0 : year, b[2] == NotSpecified ? 0 : b[2], b[3] == NotSpecified ? 0 : b[3],
                b[5] == NotSpecified ? 0 : b[5], b[6] == NotSpecified ? 0 : b[6], b[7] == NotSpecified ? 0 : b[7]);
        }

        /// <summary>A 4-byte time (hour, minute, second, hundredths).</summary>
        public static byte[] TimeBytes(int hour, int minute)
        {
            // Seconds and hundredths are always 0.
            return new byte[] { (byte)hour, (byte)minute, 0, 0 };
        }
    }
}
