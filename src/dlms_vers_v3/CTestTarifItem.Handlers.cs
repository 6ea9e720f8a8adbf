/*
 * Moves tariff program tables between request parameters and activity calendar attributes. Every
 * handler acts only on the request's first parameter and treats all its parameters in one RunTable
 * call. The writers read the passive attribute, put the request's entries at their positions, drop
 * empty ones and Set the whole array, so one result flags every used parameter. Day schedules are
 * handled as VARVALUE_CS through DlmsCalendar helpers. Seasons and weeks are rebuilt as
 * SesonDlmsValue and WeekSheduleValue records from the raw dlms_GetData result. ApplyReadSeson and
 * ApplyReadWeek fill only the used values of one parameter from one such record.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    // The tariff program as the activity calendar keeps it (DlmsCalendar), one parameter per table entry:
    //   day schedules (group 0): 0 day_id, 1.. 16 pairs (start time, tariff);
    //   seasons (group 1):       0 in use, 1 start (day.month), 2 week name (number);
    //   weeks (group 2):         0 in use, 1 week name (number), 2..8 day_id of Monday .. Sunday.
    // The active program is read, the passive one read and written (each table at once, see IsFirstParam).
    partial class CTestTarifItem
    {
        private static unsafe void ReadActivGrfValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The active and passive reads differ only in the attribute passed to ReadGrf.
            ReadGrf(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), DlmsCalendar.DaysActive);
        }

        private static unsafe void ReadPassiveGrfValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ReadGrf(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), DlmsCalendar.DaysPassive);
        }

        private static unsafe void ReadGrf(SESSION Session, ConfigRequest request, int daysAttribute)
        {
            // Only the first parameter of a request does the work, for all of its parameters.
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            List<int> parameters = DlmsConfigTools.GetParams(request);
            DlmsConfigTools.RunTable(Session, request, parameters, () =>
            {
                VARVALUE_CS table = DlmsConfigTools.Get(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, daysAttribute);
                foreach (int p in parameters)
                {
                    // Parameter p is position p of the array. A position past the end gives day_id
                    // 0, and a null day is passed to DayToValues.
                    VARVALUE_CS day = p < table.Items.Count ? table.Items[p] : null;
                    VALUE* name = request.GetValue(p, 0);
                    if (DlmsConfigTools.IsUsed(name))
                    {
                        name->Value = day != null && day.Items.Count > 0 ? day.Items[0].IntValue : 0;
                        DlmsConfigTools.SetError(name, false);
                    }
                    // The switch pairs start at value 1, after the day_id in value 0.
                    DlmsCalendar.DayToValues(day, request, p, 1);
                }
            });
        }

        // Passive day schedules: those of the request take their places (day_id 0 without switches: removed).
        private static unsafe void WriteGrfValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            // Only used parameters take part; the schedules at other positions keep what the meter
            // holds.
            List<int> used = DlmsConfigTools.GetParams(request).FindAll(p => DlmsConfigTools.IsParamUsed(request, p));
            if (used.Count == 0)
                return;
            DlmsConfigTools.RunTable(Session, request, used, () =>
            {
                List<VARVALUE_CS> days = new List<VARVALUE_CS>(DlmsConfigTools.Get(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.DaysPassive).Items);
                foreach (int p in used)
                {
                    int dayId = (int)request.GetValue(p, 0)->Value;
                    List<GRAF_DLMS_V1> switches = DlmsCalendar.GetSwitches(request, p, 1);
                    // Only day_id 0 with every switch null removes a schedule; a non-zero id with
                    // no switches still makes a day.
                    VARVALUE_CS day = dayId == 0 && switches.TrueForAll(g => g.isnull()) ? null : DlmsCalendar.MakeDay(dayId, switches);
                    // The list is padded with nulls so that days[p] exists: with 3 days read and p
                    // = 5, nulls fill positions 3 and 4.
                    while (days.Count <= p)
                        days.Add(null);
                    days[p] = day;
                }
                // Removing the nulls closes up the gaps, so a schedule written at position p can
                // end up at a lower position in the array sent.
                days.RemoveAll(d => d == null);
                bool ok = DlmsConfigTools.Set(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.DaysPassive, new VARVALUE_CS(DlmsType.Array, days.ToArray()));
                foreach (int p in used)
                    DlmsConfigTools.SetParamError(request, p, !ok);
            });
        }

        // Passive seasons: those of the request take their places (not in use: removed).
        private static unsafe void WriteSesValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            // Parameters at or beyond CSesParameter.count are left out, since the season list
            // built below has exactly that length.
            List<int> used = DlmsConfigTools.GetParams(request).FindAll(p => p < CSesParameter.count && DlmsConfigTools.IsParamUsed(request, p));
            if (used.Count == 0)
                return;
            DlmsConfigTools.RunTable(Session, request, used, () =>
            {
                DLMSClasses* record = Prot.dll.dlms_GetData(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.SeasonsPassive);
                List<SesonDlmsValue> sesons = new List<SesonDlmsValue>();
                // Each position starts from the read passive seasons, so seasons of unused
                // parameters are sent back as read.
                for (int i = 0; i < CSesParameter.count; i++)
                    sesons.Add(new SesonDlmsValue(record, i, true));
                foreach (int p in used)
                {
                    VALUE* use = request.GetValue(p, 0);
                    VALUE* date = request.GetValue(p, 1);
                    VALUE* week = request.GetValue(p, 2);
                    SesonDlmsValue seson = new SesonDlmsValue();
                    // A season is taken only when it is in use and has a date with pDateTime and a
                    // week value; otherwise the new default SesonDlmsValue is stored. Only the day
                    // and month of the date are kept.
                    if (use->Value != 0 && date != null && date->pDateTime != null && week != null)
                    {
                        seson.IsNull = false;
                        seson.Day = date->pDateTime->Day;
                        seson.Month = date->pDateTime->Month;
                        // The week name is set from the decimal text of the number, the inverse of
                        // NameNumber in ApplyReadSeson.
                        seson.WeekName.SetFromString(week->Value.ToString());
                    }
                    sesons[p] = seson;
                }
                VARVALUE_CS table = new VARVALUE_CS(DlmsType.Array);
                for (int i = 0; i < sesons.Count; i++)
                {
                    if (!sesons[i].IsNull)
                        table.Items.Add(DlmsCalendar.MakeSeason(DlmsCalendar.Name(i + CSesParameter.firstIndex), sesons[i].Day, sesons[i].Month, DlmsCalendar.Name(sesons[i].WeekName)));
                }
                bool ok = DlmsConfigTools.Set(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.SeasonsPassive, table);
                foreach (int p in used)
                    DlmsConfigTools.SetParamError(request, p, !ok);
            });
        }

        // Passive weeks: those of the request take their places (not in use: removed).
        private static unsafe void WriteWeekValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            List<int> used = DlmsConfigTools.GetParams(request).FindAll(p => DlmsConfigTools.IsParamUsed(request, p));
            if (used.Count == 0)
                return;
            DlmsConfigTools.RunTable(Session, request, used, () =>
            {
                DLMSClasses* record = Prot.dll.dlms_GetData(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.WeeksPassive);
                // The list length is the larger of the read array length and the last used
                // parameter plus one: with 2 weeks read and last used parameter 4, there are 5
                // positions, so weeks[p] exists.
                int count = Math.Max(new VARVALUE_CS(record->Variable).Items.Count, used[used.Count - 1] + 1);
                List<WeekSheduleValue> weeks = new List<WeekSheduleValue>();
                for (int i = 0; i < count; i++)
                    weeks.Add(new WeekSheduleValue(record, i, true));
                foreach (int p in used)
                {
                    VALUE* use = request.GetValue(p, 0);
                    VALUE* name = request.GetValue(p, 1);
                    WeekSheduleValue week = new WeekSheduleValue();
                    // A week not in use, or without a name value, stays the default
                    // WeekSheduleValue.
                    if (use->Value != 0 && name != null)
                    {
                        week.WeekName.SetFromString(name->Value.ToString());
                        for (int i = 0; i < 7; i++)
                        {
                            VALUE* day = request.GetValue(p, i + 2);
                            // Values 2..8 hold Monday..Sunday; a missing value gives day_id 0.
                            week.DailyShedules[i] = day == null ? 0 : (int)day->Value;
                        }
                    }
                    weeks[p] = week;
                }
                VARVALUE_CS table = new VARVALUE_CS(DlmsType.Array);
                foreach (WeekSheduleValue week in weeks)
                {
                    // Weeks for which IsNull is true are left out of the array sent, so positions
                    // after them close up.
                    if (!week.IsNull())
                        table.Items.Add(DlmsCalendar.MakeWeek(DlmsCalendar.Name(week.WeekName), week.DailyShedules));
                }
                bool ok = DlmsConfigTools.Set(Session, DlmsCalendar.Obis, DlmsCalendar.ClassId, DlmsCalendar.WeeksPassive, table);
                foreach (int p in used)
                    DlmsConfigTools.SetParamError(request, p, !ok);
            });
        }

        // Season index into the values of parameter index: in use, start, week name.
        private static unsafe void ApplyReadSeson(int index, SesonDlmsValue seson, ConfigRequest configRequest, void* pProcessCallBack)
        {
            VALUE* v = configRequest.GetValue(index, 0);
            if (DlmsConfigTools.IsUsed(v))
            {
                v->Value = seson.IsNull ? 0 : 1;
                DlmsConfigTools.SetError(v, false);
            }
            v = configRequest.GetValue(index, 1);
            if (DlmsConfigTools.IsUsed(v))
            {
                // Only month and day carry meaning; year 2000 and time 00:00:00 are fixed.
                DlmsConfigTools.SetDate(v, 2000, seson.Month, seson.Day, 0, 0, 0);
                DlmsConfigTools.SetError(v, false);
            }
            v = configRequest.GetValue(index, 2);
            if (DlmsConfigTools.IsUsed(v))
            {
                // The week name is shown as its number, the form that WriteSesValue parses back.
                v->Value = DlmsCalendar.NameNumber(seson.WeekName);
                DlmsConfigTools.SetError(v, false);
            }
        }

        // Week index into the values of parameter index: in use, week name, day_id of Monday .. Sunday.
        private static unsafe void ApplyReadWeek(int index, WeekSheduleValue week, ConfigRequest configRequest, void* pProcessCallBack)
        {
            VALUE* v = configRequest.GetValue(index, 0);
            if (DlmsConfigTools.IsUsed(v))
            {
                v->Value = week.IsNull() ? 0 : 1;
                DlmsConfigTools.SetError(v, false);
            }
            v = configRequest.GetValue(index, 1);
            if (DlmsConfigTools.IsUsed(v))
            {
                v->Value = DlmsCalendar.NameNumber(week.WeekName);
                DlmsConfigTools.SetError(v, false);
            }
            for (int i = 0; i < 7; i++)
            {
                v = configRequest.GetValue(index, i + 2);
                if (!DlmsConfigTools.IsUsed(v))
                    continue;
                // The day ids are copied as stored, Monday first.
                v->Value = week.DailyShedules[i];
                DlmsConfigTools.SetError(v, false);
            }
        }
    }
}
