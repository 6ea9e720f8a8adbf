/*
 * Fills empty CData entries of day, month or year archives. GetDayDataXX finds the oldest
 * requested period and reads the archive date list once, either record by record or in group
 * requests. For each entry it then finds the record of that period and writes either the slice
 * itself or, by date, the difference to the next period's slice or to the current readings. Record
 * values are cached per request name in a dictionary that GetRecordValue and GetValueFrom share
 * for one call. The PLC variant first tries the old GROUP reading for days and months and then
 * always runs the normal path. GetMonthDateFix40 reads monthly records by record number instead of
 * by date.
 */
using System;
using System.Collections.Generic;
using GroupIecOld;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    // Чтение архивов (суточных, месячных, годовых).
    // Список дат архива LSTnn(i), i = 1 - последняя запись: "dd.mm.yy" - день записи, срез относится к началу
    // следующего дня (ReadDataTools.GetLSTValue). Значения записи i канала: {EMD|EMM|EMY}{PE|PI|QE|QI}(i) ->
    // (сумма)(T1)...(T10)(по фазе)(по нейтрали). Энергия за период - разность срезов следующего периода и этого,
    // для текущего периода - текущие показания ENT{канал}() минус срез (флаг 2: период не закончен).
    partial class ReadDataArhiv
    {
        // начало периода архива: сутки, месяц, год
        private static DateTime PeriodOf(DateTime dt, int valueType)
        {
            // valueType 1 is month and 2 is year; any other value, 0 included, is treated as day.
            // For example, a month period turns the 15th at 13:40 into the 1st at 00:00.
            if (valueType == 1)
                return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
            if (valueType == 2)
                return new DateTime(dt.Year, 1, 1, 0, 0, 0);
            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
        }

        /// <summary>
        /// Uses the same valueType coding as PeriodOf. Given a period start, it returns the start
        /// of the following period.
        /// </summary>
        private static DateTime NextPeriod(DateTime dt, int valueType)
        {
            if (valueType == 1)
                return dt.AddMonths(1);
            if (valueType == 2)
                return dt.AddYears(1);
            return dt.AddDays(1);
        }

        private unsafe void GetDayDataXXNormal(SESSION Session, int listNumb, bool isByDate, int maxRetroLength, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType)
        {
            GetDayDataXX(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType, false);
        }

        // групповое чтение: список дат одним запросом LSTnn(1,n), значения записи по всем каналам одним запросом
        private unsafe void GetDayDataXXGroup(SESSION Session, int listNumb, bool isByDate, int maxRetroLength, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType)
        {
            GetDayDataXX(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType, true);
        }

        /// <summary>
        /// group selects ReadListGroup and grouped value requests; otherwise the list and the
        /// values are read one by one.
        /// </summary>
        private unsafe void GetDayDataXX(SESSION Session, int listNumb, bool isByDate, int maxRetroLength, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType, bool group)
        {
            // Only entries that ReadDataTools.IsEmpty accepts are read; when there are none, no
            // session is opened and nothing is requested.
            List<CData> empty = datas.FindAll(ReadDataTools.IsEmpty);
            if (empty.Count == 0)
                return;

            ReadDataTools.OpenSes(Session, IsOpenSes);
            DateTime DTcurr;
            string param;
            // Gets the meter's current time and the value prefix that GetRecordValue puts before
            // the channel name and the record number.
            GetDTCurrAndParamName(Session, valueType, out DTcurr, out param);
            DateTime current = PeriodOf(DTcurr, valueType);

            // Starting from the current period means entries dated after it cannot push the stop
            // point of the list reading forward.
            DateTime oldest = current;
            for (int i = 0; i < empty.Count; i++)
            {
                DateTime p = PeriodOf(empty[i].DT, valueType);
                if (p < oldest)
                    oldest = p;
            }

            // The date list is read only back to the oldest period any entry needs, so fewer
            // records are requested.
            List<DateTime> labels = group ? ReadListGroup(Session, listNumb, maxRetroLength, oldest, valueType) : ReadList(listNumb, maxRetroLength, oldest, valueType);
            // The cache maps a request name such as param + channel + "(3)" to its value list,
            // which TariffID indexes; every GetRecordValue and GetValueFrom call below shares it.
            Dictionary<string, List<string>> cache = new Dictionary<string, List<string>>();
            List<string> chanels = GetChanels(empty);

            for (int i = 0; i < empty.Count; i++)
            {
                CData data = empty[i];
                DateTime label = PeriodOf(data.DT, valueType);
                // Periods after the current one have no record yet. MCID must index the four-entry
                // ReadDataTools.Chanels.
                if (label > current || data.MCID < 0 || data.MCID > 3)
                    continue;

                // Label positions start at 0 for record 1 (the latest), hence the +1. More than
                // one match means the list holds that period twice, and the count later marks the
                // value invalid.
                List<int> idx = ReadDataTools.GetIndexes(labels, label);
                string v0 = idx.Count > 0 ? GetRecordValue(Session, cache, param, data.MCID, idx[0] + 1, data.TariffID, chanels, group) : null;
                // Without isByDate the slice itself is stored. The flag for an unfinished period
                // is never set on this path.
                if (!isByDate)
                {
                    if (v0 != null)
                        SetValueToDayData(v0, data, current, idx.Count, false, pProcessCallBack);
                    continue;
                }

                string v1;
                int cnt = idx.Count;
                // The current period has no closing slice yet, so its end value is the current
                // total ENT{channel}(), read singly through the cache.
                if (label == current)
                {
                    v1 = GetValueFrom(cache, string.Format("ENT{0}()", ReadDataTools.Chanels[data.MCID]), data.TariffID);
                }
                else
                {
                    // A period ends where the next one starts. For a day D, v1 is the slice
                    // labelled D+1 and the energy is v1 minus v0, rounded to 6 decimals.
                    List<int> idx1 = ReadDataTools.GetIndexes(labels, NextPeriod(label, valueType));
                    v1 = idx1.Count > 0 ? GetRecordValue(Session, cache, param, data.MCID, idx1[0] + 1, data.TariffID, chanels, group) : null;
                    // If either record is duplicated in the list, the stored value is marked
                    // invalid.
                    cnt = Math.Max(cnt, idx1.Count);
                }
                if (v0 != null && v1 != null)
                    SetValueToDayData(Math.Round(Tools.ToDouble(v1) - Tools.ToDouble(v0), 6), data, current, cnt, true, pProcessCallBack);
            }
        }

        // даты записей списка от последней к ранним, пока не встретится период раньше нужного
        private static List<DateTime> ReadList(int listNumb, int maxRetroLength, DateTime oldest, int valueType)
        {
            List<DateTime> labels = new List<DateTime>();
            bool all = true;
            // i = 1 is the latest record. The loop stops at the first record ReadLSTValue cannot
            // read.
            for (int i = 1; i <= maxRetroLength; i++)
            {
                DateTime dt;
                if (!ReadDataTools.ReadLSTValue(listNumb, i, out dt))
                    break;
                labels.Add(PeriodOf(dt, valueType));
                // The first period older than oldest is still added before the loop stops.
                if (labels[labels.Count - 1] < oldest)
                {
                    all = false;
                    break;
                }
            }
            // The monthly list (2) stores its record count in Module1.MonthArchiveLastIndex only
            // when the loop never met a period older than oldest.
            if (listNumb == 2 && all)
                Module1.MonthArchiveLastIndex = (uint)labels.Count;
            return labels;
        }

        // тот же список групповым запросом LSTnn(i,n): ERR22 - ответ не поместился, спросить дальше
        private static List<DateTime> ReadListGroup(SESSION Session, int listNumb, int maxRetroLength, DateTime oldest, int valueType)
        {
            List<DateTime> labels = new List<DateTime>();
            bool all = true;
            int from = 1;
            while (from <= maxRetroLength)
            {
                // Asks for all remaining records from the current position. For example, with
                // maxRetroLength 40 and from 26, the request is for 15 records.
                dll.ReadGroup(Session, string.Format("LST{0:D2}({1:D},{2:D})", listNumb, from, maxRetroLength - from + 1));
                bool more = false;
                int got = 0;
                for (int i = 0; i < dll.valuesArr.Count; i++)
                {
                    string s = dll.valuesArr[i];
                    if (s.StartsWith("ERR"))
                    {
                        // ERR22 means the reply did not fit, so reading continues. Any other ERR
                        // ends the list.
                        more = s.Contains("ERR22");
                        break;
                    }
                    // The date splits into day, month and two-digit year. A zero day or month
                    // becomes 1 so that the DateTime can be built.
                    string[] str = s.Split(':', '-', '.', ',');
                    int numb = int.Parse(str[0]);
                    int month = int.Parse(str[1]);
                    DateTime dt = new DateTime(int.Parse(str[2]) + 2000, month == 0 ? 1 : month, numb == 0 ? 1 : numb, 0, 0, 0);
                    // A slice belongs to the start of the day after the listed date, so one day is
                    // added before taking the period.
                    labels.Add(PeriodOf(dt.AddDays(1), valueType));
                    got++;
                    if (labels[labels.Count - 1] < oldest)
                    {
                        all = false;
                        break;
                    }
                }
                // Stops when an older period was reached, when there was no ERR22, or when nothing
                // was parsed; the last case prevents repeating the same request.
                if (!all || !more || got == 0)
                    break;
                // The next request starts right after the records already received. For example,
                // 25 records from position 1 give from = 26.
                from += got;
            }
            if (listNumb == 2 && all)
                Module1.MonthArchiveLastIndex = (uint)labels.Count;
            return labels;
        }

        /// <summary>
        /// Collects distinct channel names in first-seen order, so one grouped request per record
        /// number covers every channel the entries need.
        /// </summary>
        private static List<string> GetChanels(List<CData> datas)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < datas.Count; i++)
            {
                int mc = datas[i].MCID;
                if (mc >= 0 && mc < 4 && list.IndexOf(ReadDataTools.Chanels[mc]) < 0)
                    list.Add(ReadDataTools.Chanels[mc]);
            }
            return list;
        }

        // значение тарифа записи index канала mc; null - значения нет
        private static string GetRecordValue(SESSION Session, Dictionary<string, List<string>> cache, string param, int mc, int index, int tarif, List<string> chanels, bool group)
        {
            string name = string.Format("{0}{1}({2:D})", param, ReadDataTools.Chanels[mc], index);
            // In group mode, the first request for a record number reads every needed channel at
            // once and caches each one.
            if (group && !cache.ContainsKey(name))
            {
                string request = "";
                for (int i = 0; i < chanels.Count; i++)
                    request += string.Format("{0}{1}({2:D})", param, chanels[i], index);
                dll.ReadGroup(Session, request);
                for (int i = 0; i < chanels.Count; i++)
                {
                    string[] values;
                    List<string> list = new List<string>();
                    if (dll.groupValues.TryGetValue(param + chanels[i], out values))
                    {
                        // Values are kept up to the first ERR, so the tariffs after it are absent
                        // and come back as null.
                        for (int j = 0; j < values.Length && !values[j].StartsWith("ERR"); j++)
                            list.Add(values[j]);
                    }
                    // A channel missing from the reply is cached as an empty list, so GetValueFrom
                    // returns null for it instead of reading it again.
                    cache[string.Format("{0}{1}({2:D})", param, chanels[i], index)] = list;
                }
            }
            return GetValueFrom(cache, name, tarif);
        }

        private static string GetValueFrom(Dictionary<string, List<string>> cache, string name, int tarif)
        {
            List<string> values;
            if (!cache.TryGetValue(name, out values))
            {
                values = ReadDataTools.ReadValues(name);
                cache[name] = values;
            }
            // A tariff outside the received list gives null, and the callers then store nothing.
            if (tarif >= 0 && tarif < values.Count)
                return values[tarif];
            return null;
        }

        // PLC: старое групповое чтение GROUP(...) командами 11/12 (месяц) и 13/14 (сутки) с маской каналов и
        // датой с маской тарифов (Module1.FormatArchiveCommand / FormatArchiveDate); ответ - значения по каналам, в
        // каждом по тарифам. Чего так не прочитать (годы, тарифы с 6-го, по фазе/нейтрали) - читается обычно.
        private unsafe void GetDayDataXXGroupPLC(SESSION Session, int listNumb, bool isByDate, int maxRetroLength, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType)
        {
            // Only day (0) and month (1) archives use the old group reading; years go straight to
            // the normal path.
            if (valueType == 0 || valueType == 1)
            {
                ReadDataTools.OpenSes(Session, IsOpenSes);
                DateTime DTcurr;
                string param;
                GetDTCurrAndParamName(Session, valueType, out DTcurr, out param);
                DateTime current = PeriodOf(DTcurr, valueType);
                DateInArhiv dateInArhiv = valueType == 0 ? DateInArhiv.DateInDm : DateInArhiv.DateInDw;
                EnergyInArhiv energy = isByDate ? EnergyInArhiv.EnergyDw : EnergyInArhiv.EnergyDm;

                // Distinct periods up to the current one, each read as one old-group date.
                List<DateTime> dates = new List<DateTime>();
                for (int i = 0; i < datas.Count; i++)
                {
                    DateTime label = PeriodOf(datas[i].DT, valueType);
                    if (label <= current && dates.IndexOf(label) < 0)
                        dates.Add(label);
                }

                for (int d = 0; d < dates.Count; d++)
                {
                    List<CData> list = datas.FindAll(delegate (CData data)
                    {
                        // Tariffs 0..5 and channels 0..3 are the only bits that ReadOldGroup walks
                        // in its masks.
                        return ReadDataTools.IsEmpty(data) && PeriodOf(data.DT, valueType) == dates[d] && data.TariffID >= 0 && data.TariffID < 6 && data.MCID >= 0 && data.MCID < 4;
                    });
                    if (list.Count == 0)
                        continue;
                    ReadOldGroup(Session, OldGroupReading.GrouppingByTarifsAndChanels(Session, list),
                        delegate (int chanels) { return Module1.FormatArchiveCommand(dateInArhiv, energy, chanels); },
                        delegate (int tarifs) { return Module1.FormatArchiveDate(dateInArhiv, dates[d], tarifs); },
                        delegate (int mc, int t, string value)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                // An empty value string is skipped. The count 1 marks a stored
                                // value as valid.
                                if (list[i].MCID == mc && list[i].TariffID == t && value.Length > 0)
                                    SetValueToDayData(value, list[i], current, 1, isByDate, pProcessCallBack);
                            }
                        });
                }
            }
            // Always runs afterwards and fills whatever ReadDataTools.IsEmpty still accepts,
            // including years and tariffs from 6 up.
            GetDayDataXXNormal(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType);
        }

        // старое групповое чтение одной даты (также у v2.DataArhiv): по группе тарифов и каналов команда
        // "{command(маска каналов)}({date(маска тарифов)})", ответ - значения по каналам маски, в каждом по тарифам маски;
        // значение канала mc тарифа t - в set(mc, t, value)
        internal static void ReadOldGroup(SESSION Session, List<GroupTarifsChanels> groups, Func<int, string> command, Func<int, string> date, Action<int, int, string> set)
        {
            OldGroupReading read = new OldGroupReading();
            for (int g = 0; g < groups.Count; g++)
            {
                // The number of values the group returns is tariffs × channels. count * 12 + 6 is
                // passed to AddToList as this command's size, and CreateCommandList packs commands
                // up to OldGroupReading.GetMaxLength.
                int count = Tools.GetSetBitsCount(groups[g].Tarifs) * Tools.GetSetBitsCount(groups[g].Chanels);
                read.AddToList(string.Format("{0}({1})", command(groups[g].Chanels), date(groups[g].Tarifs)), count * 12 + 6);
            }
            List<string> commands = read.CreateCommandList(OldGroupReading.GetMaxLength(Session));
            for (int i = 0; i < commands.Count; i++)
            {
                // Each packed list is sent as one GROUP(...) request, and the replies are appended
                // in order.
                dll.GroupReadIecOld(Session, string.Format("GROUP({0})", commands[i]));
                read.GroupValuesIECOld.AddRange(dll.GroupValuesIECOld);
            }

            // Several groups can share a command key (same channel mask, other tariffs). k resumes
            // where the previous group with that key stopped: for example, channels 0b11 with
            // tariffs 0b1 use k 0 and 1, and a later group with the same channels and tariffs
            // 0b110 starts at 2.
            Dictionary<string, int> offsets = new Dictionary<string, int>();
            for (int g = 0; g < groups.Count; g++)
            {
                string key = command(groups[g].Chanels);
                int k;
                if (!offsets.TryGetValue(key, out k))
                    k = 0;
                // Channel in the outer loop and tariff in the inner, both by ascending bit; this
                // is the order the values are taken from the reply.
                for (int mc = 0; mc < 4; mc++)
                {
                    if ((groups[g].Chanels & (1 << mc)) == 0)
                        continue;
                    for (int t = 0; t < 6; t++)
                    {
                        if ((groups[g].Tarifs & (1 << t)) == 0)
                            continue;
                        // An erroneous value is not passed on, but k still advances so the
                        // following values stay aligned.
                        if (!read.GroupValuesIECOld.IsErrorInValue(key, k))
                            set(mc, t, read.GroupValuesIECOld.GetValues(key, k));
                        k++;
                    }
                }
                offsets[key] = k;
            }
        }

        // месячный архив по номерам записей (DATA40.Index, 1 - последний месяц): дата записи идёт в DT
        private unsafe void GetMonthDateFix40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataTools.OpenSes(Session, IsOpenSes);
            DateTime DTcurr;
            string param;
            GetDTCurrAndParamName(Session, 1, out DTcurr, out param);
            DateTime current = PeriodOf(DTcurr, 1);

            // Each distinct record number is read once from the monthly list LST02.
            List<int> indexes = ReadDataTools.GetIndexesInDtaArr(datas);
            for (int i = 0; i < indexes.Count; i++)
            {
                DateTime dt;
                if (indexes[i] < 1 || !ReadDataTools.ReadLSTValue(2, indexes[i], out dt))
                    continue;
                dt = PeriodOf(dt, 1);
                for (int mc = 0; mc < 4; mc++)
                {
                    // Values are read once per record and channel, and only when some entry
                    // actually needs them.
                    List<string> values = null;
                    for (int j = 0; j < datas.Count; j++)
                    {
                        CData40 data = datas[j];
                        if (data.Index != (uint)indexes[i] || data.MCID != mc)
                            continue;
                        if (values == null)
                            values = ReadDataTools.ReadValues(string.Format("{0}{1}({2:D})", param, ReadDataTools.Chanels[mc], indexes[i]));
                        // The list date is stored in DT even when the tariff is outside the value
                        // list.
                        data.DT = dt;
                        if (data.TariffID >= 0 && data.TariffID < values.Count)
                            SetValueToDayData40(values[data.TariffID], data, current, 1, false, pProcessCallBack);
                    }
                }
            }
        }

        // значение среза или энергии за период в запись; запись списка не одна (часы переводились назад) -
        // недостоверно; период не закончен - флаг 2
        private static unsafe void SetValueToDayData(double val, CData data, DateTime DTcurr, int cntInLST, bool isByDate, void* pProcessCallBack)
        {
            *(double*)((byte*)data.pdata + 16) = val;
            // More than one list record for the period marks the value invalid.
            if (cntInLST > 1)
                Module1.SetDataFlagsInvalid(data);
            else
                Module1.SetDataFlagsValid(data);
            // Only energy by date can get flag bit 2 at offset 12; DTcurr here is the start of the
            // current period, so only the unfinished period gets it.
            if (isByDate && data.DT >= DTcurr)
                *(int*)((byte*)data.pdata + 12) |= 2;
        }

        private static unsafe void SetValueToDayData40(double val, CData40 data, DateTime DTcurr, int cntInLST, bool isByDate, void* pProcessCallBack)
        {
            // Wraps the DATA pointer in a CData, so the same offsets and flag setters apply to
            // both entry types.
            SetValueToDayData(val, new CData((DATA*)data.pdata), DTcurr, cntInLST, isByDate, pProcessCallBack);
        }
    }
}
