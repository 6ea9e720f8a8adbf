using System;
using System.Collections.Generic;
using dlms_vers;
using TPO.Config;

namespace dlms_vers_v1
{
    /// <summary>
    /// The tariff program of a DLMS meter: the activity calendar 0.0.13.0.0.255 (IC20), active program in attributes
    /// 3 (seasons), 4 (weeks), 5 (day schedules), passive one in 7, 8, 9; attribute 10 = when the passive one becomes
    /// active, method 1 = make it active now.
    ///   season:       {name octet-string, start date-time (year not specified), week name octet-string}
    ///   week:         {name octet-string, day_id Monday .. day_id Sunday (unsigned)}
    ///   day schedule: {day_id unsigned, array of {start time octet-string(4), script 0.0.10.0.100.255 octet-string(6),
    ///                  script selector long-unsigned = tariff}}
    /// Names the driver writes are the number of the season/week in ASCII ("1", "2", ...).
    /// </summary>
    static unsafe class DlmsCalendar
    {
        public const string Obis = "0.0.13.0.0.255";
        public const int ClassId = 20;
        public const int SeasonsActive = 3, WeeksActive = 4, DaysActive = 5;
        public const int SeasonsPassive = 7, WeeksPassive = 8, DaysPassive = 9;
        public const int ActivatePassiveTime = 10, ActivatePassiveMethod = 1;
        /// <summary>
        /// Pairs per day parameter, taking 32 values: time at even offsets, tariff at odd ones.
        /// </summary>
        public const int SwitchCount = 16;
        // tariffication script table: the script selector is the tariff
        static readonly byte[] TarifScript = { 0, 0, 10, 0, 100, 255 };

        //----------------------------------------------------------------
        // Day schedules

        public static VARVALUE_CS FindDay(VARVALUE_CS table, int dayId)
        {
            foreach (VARVALUE_CS day in table.Items)
            {
                // Entries without a switch array (fewer than two items) are skipped. Null when
                // dayId is absent.
                if (day.Items.Count >= 2 && day.Items[0].IntValue == dayId)
                    return day;
            }
            return null;
        }

        /// <summary>Switches of a day schedule into the parameter's (time, tariff) value pairs from firstValue on;
        /// pairs after the last switch get 00:00 and tariff 0 (none).</summary>
        public static void DayToValues(VARVALUE_CS day, ConfigRequest request, int parameterID, int firstValue)
        {
            // A missing day gives an empty list, so every pair is reset to 00:00 with tariff 0.
            List<VARVALUE_CS> switches = day != null && day.Items.Count >= 2 ? day.Items[1].Items : new List<VARVALUE_CS>();
            for (int j = 0; j < SwitchCount; j++)
            {
                // Pair j uses values firstValue+2j and firstValue+2j+1. For example, j=3 with
                // firstValue 0 uses values 6 and 7.
                VALUE* time = request.GetValue(parameterID, firstValue + 2 * j);
                VALUE* tarif = request.GetValue(parameterID, firstValue + 2 * j + 1);
                bool has = j < switches.Count && switches[j].Items.Count >= 3;
                byte[] t = has ? switches[j].Items[0].Bytes : null;
                if (DlmsConfigTools.IsUsed(time))
                {
                    // The date is fixed. Only hour and minute come from the switch's time bytes,
                    // and seconds are always 0.
                    DlmsConfigTools.SetDate(time, 2000, 1, 1, t != null && t.Length > 0 ? t[0] : 0, t != null && t.Length > 1 ? t[1] : 0, 0);
                    DlmsConfigTools.SetError(time, false);
                }
                if (DlmsConfigTools.IsUsed(tarif))
                {
                    tarif->Value = has ? switches[j].Items[2].IntValue : 0;
                    DlmsConfigTools.SetError(tarif, false);
                }
            }
        }

        /// <summary>The parameter's (time, tariff) pairs from firstValue on.</summary>
        public static List<GRAF_DLMS_V1> GetSwitches(ConfigRequest request, int parameterID, int firstValue)
        {
            List<GRAF_DLMS_V1> list = new List<GRAF_DLMS_V1>();
            for (int j = 0; j < SwitchCount; j++)
            {
                VALUE* time = request.GetValue(parameterID, firstValue + 2 * j);
                VALUE* tarif = request.GetValue(parameterID, firstValue + 2 * j + 1);
                // Stops at the first pair the parameter lacks, so fewer than 16 pairs yield a
                // shorter list.
                if (time == null || tarif == null)
                    break;
                GRAF_DLMS_V1 grf = new GRAF_DLMS_V1();
                grf.GetFromValue(tarif, time);
                list.Add(grf);
            }
            return list;
        }

        /// <summary>A day schedule of the switches that are set, in the order of their times.</summary>
        public static VARVALUE_CS MakeDay(int dayId, List<GRAF_DLMS_V1> switches)
        {
            List<GRAF_DLMS_V1> set = switches.FindAll(g => !g.isnull());
            // Ordered by minute of day: 07:30 (450) comes before 08:00 (480). List.Sort is not
            // stable, so switches with equal times may swap.
            set.Sort((a, b) => (a.hh * 60 + a.mm).CompareTo(b.hh * 60 + b.mm));
            VARVALUE_CS schedule = new VARVALUE_CS(DlmsType.Array);
            foreach (GRAF_DLMS_V1 g in set)
            {
                schedule.Items.Add(new VARVALUE_CS(DlmsType.Structure,
                    new VARVALUE_CS(DlmsType.OctetString, DlmsConfigTools.TimeBytes(g.hh, g.mm)),
                    new VARVALUE_CS(DlmsType.OctetString, TarifScript),
                    new VARVALUE_CS(DlmsType.LongUnsigned, (long)g.tt)));
            }
            return new VARVALUE_CS(DlmsType.Structure, new VARVALUE_CS(DlmsType.Unsigned, (long)dayId), schedule);
        }

        /// <summary>Replaces the day schedule day_id (none: removes it; not there: adds it), schedules in day_id order.</summary>
        public static void PutDay(List<VARVALUE_CS> days, int dayId, VARVALUE_CS day)
        {
            // Removes every entry with this day_id, so duplicates collapse to at most one before
            // sorting.
            days.RemoveAll(d => d.Items.Count >= 1 && d.Items[0].IntValue == dayId);
            if (day != null)
                days.Add(day);
            days.Sort((a, b) => a.Items[0].IntValue.CompareTo(b.Items[0].IntValue));
        }

        /// <summary>Day schedules numbered by parameter (parameter p = day_id p + 1), 16 (time, tariff) pairs each.</summary>
        public static void ReadDaysById(SESSION Session, ConfigRequest request, int daysAttribute)
        {
            // Only the call for the first parameter does the work, reading the table once for all
            // parameters. Calls for the others return at once.
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            List<int> parameters = DlmsConfigTools.GetParams(request);
            DlmsConfigTools.RunTable(Session, request, parameters, () =>
            {
                VARVALUE_CS table = DlmsConfigTools.Get(Session, Obis, ClassId, daysAttribute);
                foreach (int p in parameters)
                    DayToValues(FindDay(table, p + 1), request, p, 0);
            });
        }

        /// <summary>Writes the request's day schedules (parameter p = day_id p + 1) into the passive program; the
        /// other day schedules stay as they are; a schedule without switches is removed.</summary>
        public static void WriteDaysById(SESSION Session, ConfigRequest request)
        {
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            // Only parameters in use are written. If none are in use, the device is not accessed.
            List<int> used = DlmsConfigTools.GetParams(request).FindAll(p => DlmsConfigTools.IsParamUsed(request, p));
            if (used.Count == 0)
                return;
            DlmsConfigTools.RunTable(Session, request, used, () =>
            {
                // The passive table is read first so that schedules not in the request survive the
                // Set, which replaces the whole attribute.
                List<VARVALUE_CS> days = new List<VARVALUE_CS>(DlmsConfigTools.Get(Session, Obis, ClassId, DaysPassive).Items);
                foreach (int p in used)
                {
                    List<GRAF_DLMS_V1> switches = GetSwitches(request, p, 0);
                    // If every switch is unset, the schedule is removed rather than written empty.
                    PutDay(days, p + 1, switches.TrueForAll(g => g.isnull()) ? null : MakeDay(p + 1, switches));
                }
                // One Set writes the whole table, and its single result marks the error flag of
                // every written parameter alike.
                bool ok = DlmsConfigTools.Set(Session, Obis, ClassId, DaysPassive, new VARVALUE_CS(DlmsType.Array, days.ToArray()));
                foreach (int p in used)
                    DlmsConfigTools.SetParamError(request, p, !ok);
            });
        }

        //----------------------------------------------------------------
        // Seasons and weeks

        /// <summary>Season or week name as the number the editors show (ASCII digits; else the first byte).</summary>
        public static int NameNumber(WeekLabel label)
        {
            int n;
            // The name "12" gives 12. A non-numeric name gives its first byte, and an empty name
            // gives 0.
            if (int.TryParse(label.ToString(), out n))
                return n;
            return label.Label.Count > 0 ? label.Label[0] : 0;
        }

        public static VARVALUE_CS Name(int number)
        {
            // For example, 3 becomes a one-byte octet-string holding the ASCII digit "3".
            return new VARVALUE_CS(DlmsType.OctetString, DlmsConfigTools.Ascii(number.ToString()));
        }

        public static VARVALUE_CS Name(WeekLabel label)
        {
            return new VARVALUE_CS(DlmsType.OctetString, label.Label.ToArray());
        }

        /// <summary>Season: name, start day.month (year, day of week and time not specified), week name.</summary>
        public static VARVALUE_CS MakeSeason(VARVALUE_CS name, int day, int month, VARVALUE_CS weekName)
        {
            return new VARVALUE_CS(DlmsType.Structure, name,
                new VARVALUE_CS(DlmsType.OctetString, DlmsConfigTools.DateTimeBytes(0xFFFF, month, day, DlmsConfigTools.NotSpecified, 0, 0, 0)),
                weekName);
        }

        /// <summary>Week: name and the day schedules Monday .. Sunday.</summary>
        public static VARVALUE_CS MakeWeek(VARVALUE_CS name, IList<int> days)
        {
            VARVALUE_CS week = new VARVALUE_CS(DlmsType.Structure, name);
            // Always seven day_ids: missing ones become 0 and extra ones are ignored.
            for (int i = 0; i < 7; i++)
                week.Items.Add(new VARVALUE_CS(DlmsType.Unsigned, (long)(i < days.Count ? days[i] : 0)));
            return week;
        }

        /// <summary>Seasons (12 places) of a season table, with their weeks linked (WeekIndex) from a week table.</summary>
        public static List<SesonDlmsValue> ReadSeasons(SESSION Session, int seasonsAttribute, int weeksAttribute, bool isPassive, out List<WeekSheduleValue> weeks)
        {
            List<SesonDlmsValue> seasons = new List<SesonDlmsValue>();
            DLMSClasses* record = Prot.dll.dlms_GetData(Session, Obis, ClassId, seasonsAttribute);
            // Always 12 season places, however many seasons the meter returns. Weeks are read as
            // many as are present.
            for (int i = 0; i < CSesParameter.count; i++)
                seasons.Add(new SesonDlmsValue(record, i, isPassive));
            record = Prot.dll.dlms_GetData(Session, Obis, ClassId, weeksAttribute);
            int weekCount = new VARVALUE_CS(record->Variable).Items.Count;
            weeks = new List<WeekSheduleValue>();
            for (int i = 0; i < weekCount; i++)
                weeks.Add(new WeekSheduleValue(record, i, isPassive));
            // Seasons whose week name matches no week come back nulled.
            CSesParameter.ApplyWeekToSeson(seasons, weeks);
            return seasons;
        }
    }
}
