/*
 * Maps the seasons of the activity calendar onto editor parameters. A read takes the active or the
 * passive season and week tables and fills each season's in-use flag, start date and seven day
 * schedules. A write reads the passive tables, puts the request's seasons in, then rewrites the
 * whole passive week table and season table. BeforeWrite checks each season on its own before
 * that.
 */
using System;
using System.Collections.Generic;
using dlms_vers;
using TPO.Config;

namespace dlms_vers_v1
{
    // Seasons of the DLMS v1 and SPODES meters (CSesonsItem): parameter p = season p of the activity calendar
    // (DlmsCalendar); values: 0 in use (check), 1 start (day.month), 2..8 day schedule of Monday .. Sunday
    // (0 = none, 1..32). In the meter a season names its week; the driver writes one week per season, both
    // named by the season's number (p + firstIndex).
    partial class CSesParameter
    {
        /// <summary>
        /// The false flag picks the active tables, attributes 3 and 4; the passive handler below
        /// picks attributes 7 and 8.
        /// </summary>
        public static unsafe void ReadActivValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ReadSeasons(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), false);
        }

        public static unsafe void ReadPasivValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ReadSeasons(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteSeasons(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList));
        }

        // The DLMS v1 meters take the same season and week tables.
        public static unsafe void WriteValue_DLMSv1(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            WriteSeasons(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList));
        }

        // A season in use is refused (its values flagged) when its start is not a date, a day has no schedule, or
        // another season of the request starts the same day.
        public static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsParamUsed(request, ParameterID))
                return;
            // GetSeson sets IsNull to false only when the season is checked and has a date.
            SesonDlmsValue seson = GetSeson(request, ParameterID);
            VALUE* use = request.GetValue(ParameterID, 0);
            // A season that is checked but has no date is refused. An unchecked season passes,
            // which lets a write drop it.
            bool error = seson.IsNull && use != null && use->Value != 0;
            if (!seson.IsNull)
            {
                // This line overwrites the earlier result, which could only have been true when
                // the season was IsNull. The month is checked against leap year 2000, so 29.02
                // passes and 30.02 is refused.
                error = seson.Month < 1 || seson.Month > 12 || seson.Day < 1 || seson.Day > DateTime.DaysInMonth(2000, seson.Month);
                for (int i = 0; i < 7; i++)
                {
                    VALUE* day = request.GetValue(ParameterID, i + 2);
                    // Each of the seven days must have a schedule number above 0.
                    if (day == null || day->Value <= 0)
                        error = true;
                }
                foreach (int p in DlmsConfigTools.GetParams(request))
                {
                    // Start dates are compared with IsEqualDate, so two seasons in use with the
                    // same start date are each flagged when their own parameter is checked.
                    if (p != ParameterID && DlmsConfigTools.IsParamUsed(request, p) && seson.IsEqualDate(GetSeson(request, p)))
                        error = true;
                }
            }
            DlmsConfigTools.SetParamError(request, ParameterID, error);
        }

        // use and start of the parameter's values
        static unsafe SesonDlmsValue GetSeson(ConfigRequest request, int parameterID)
        {
            SesonDlmsValue seson = new SesonDlmsValue();
            VALUE* use = request.GetValue(parameterID, 0);
            VALUE* date = request.GetValue(parameterID, 1);
            // Both the check and the date are needed; otherwise the object is returned as it was
            // constructed.
            if (use != null && use->Value != 0 && date != null && date->pDateTime != null)
            {
                seson.IsNull = false;
                seson.Day = date->pDateTime->Day;
                seson.Month = date->pDateTime->Month;
            }
            return seson;
        }

        static unsafe void ReadSeasons(SESSION Session, ConfigRequest request, bool isPassive)
        {
            // Only the first parameter's call does the reading, and it fills every parameter.
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            List<int> parameters = DlmsConfigTools.GetParams(request);
            DlmsConfigTools.RunTable(Session, request, parameters, () =>
            {
                List<WeekSheduleValue> weeks;
                List<SesonDlmsValue> sesons = DlmsCalendar.ReadSeasons(Session,
                    isPassive ? DlmsCalendar.SeasonsPassive : DlmsCalendar.SeasonsActive,
                    isPassive ? DlmsCalendar.WeeksPassive : DlmsCalendar.WeeksActive, isPassive, out weeks);
                foreach (int p in parameters)
                {
                    // Parameters with no place in the season list are left as they are.
                    if (p >= sesons.Count)
                        continue;
                    SesonDlmsValue seson = sesons[p];
                    VALUE* v = request.GetValue(p, 0);
                    if (DlmsConfigTools.IsUsed(v))
                    {
                        v->Value = seson.IsNull ? 0 : 1;
                        DlmsConfigTools.SetError(v, false);
                    }
                    v = request.GetValue(p, 1);
                    if (DlmsConfigTools.IsUsed(v))
                    {
                        // Only the day and the month have meaning; the year is fixed at 2000 and
                        // the time is 00:00:00.
                        DlmsConfigTools.SetDate(v, 2000, seson.Month, seson.Day, 0, 0, 0);
                        DlmsConfigTools.SetError(v, false);
                    }
                    for (int i = 0; i < 7; i++)
                    {
                        v = request.GetValue(p, i + 2);
                        if (!DlmsConfigTools.IsUsed(v))
                            continue;
                        // The day schedule numbers come from the season's linked week; an unused
                        // season shows 0 for every day.
                        v->Value = seson.IsNull ? 0 : weeks[seson.WeekIndex].DailyShedules[i];
                        DlmsConfigTools.SetError(v, false);
                    }
                }
            });
        }

        // The passive seasons as they are, with those of the request put in; then the week table and the season
        // table of the passive program are written anew.
        static unsafe void WriteSeasons(SESSION Session, ConfigRequest request)
        {
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            // Seasons past count, or not in use, are dropped; if none are left, nothing is sent.
            List<int> used = DlmsConfigTools.GetParams(request).FindAll(p => p < count && DlmsConfigTools.IsParamUsed(request, p));
            if (used.Count == 0)
                return;
            DlmsConfigTools.RunTable(Session, request, used, () =>
            {
                List<WeekSheduleValue> weeks;
                // Reading the passive program first lets seasons outside the request keep their
                // start dates and weeks.
                List<SesonDlmsValue> sesons = DlmsCalendar.ReadSeasons(Session, DlmsCalendar.SeasonsPassive, DlmsCalendar.WeeksPassive, true, out weeks);
                List<List<int>> days = new List<List<int>>();
                // Each place gets the day list of its current week, or an empty list if it has no
                // season.
                for (int i = 0; i < count; i++)
                    days.Add(sesons[i].IsNull ? new List<int>() : weeks[sesons[i].WeekIndex].DailyShedules);
                foreach (int p in used)
                {
                    // The request's season replaces the stored one, even when it is unchecked.
                    sesons[p] = GetSeson(request, p);
                    days[p] = new List<int>();
                    for (int i = 0; i < 7; i++)
                    {
                        VALUE* day = request.GetValue(p, i + 2);
                        // A missing day value is written as 0.
                        days[p].Add(day == null ? 0 : (int)day->Value);
                    }
                }
                VARVALUE_CS seasonTable = new VARVALUE_CS(DlmsType.Array);
                VARVALUE_CS weekTable = new VARVALUE_CS(DlmsType.Array);
                // Both tables are rebuilt from scratch: places without a season are left out, and
                // the season at place i names a week with the same name.
                for (int i = 0; i < count; i++)
                {
                    if (sesons[i].IsNull)
                        continue;
                    weekTable.Items.Add(DlmsCalendar.MakeWeek(DlmsCalendar.Name(i + firstIndex), days[i]));
                    seasonTable.Items.Add(DlmsCalendar.MakeSeason(DlmsCalendar.Name(i + firstIndex), sesons[i].Day, sesons[i].Month,
                        DlmsCalendar.Name(i + firstIndex)));
                }
                // The week table goes first, and && skips the season table if it fails. The
                // seasons therefore never name weeks that were not written. One result flags all
                // the seasons in use.
                bool ok = DlmsConfigTools.Set(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.WeeksPassive, weekTable)
                    && DlmsConfigTools.Set(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.SeasonsPassive, seasonTable);
                foreach (int p in used)
                    DlmsConfigTools.SetParamError(request, p, !ok);
            });
        }
    }
}
