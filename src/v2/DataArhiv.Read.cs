/*
 * Fills empty CData records from the meter archives. Day and month energy go through GetData,
 * which may first try the old group request and then reads whatever is still empty, per channel
 * and per archive label. Maxima go through GetMaximum and DataCurrent.SetMaximum, and profiles go
 * through ReadProfile, which splits each day into TAVER intervals. Requests are grouped by label,
 * so each day or month is asked once per channel. Energy labels later than DTcurr are not
 * requested, and with summed energy the current period is marked with flag 2.
 */
using System;
using System.Collections.Generic;
using GroupIecOld;
using TPO;
using TPO.Data;
using v1;
using static ce308.Prot;

namespace v2
{
    // Архивы ЦЭ308 IEC по каналам MC 0..3 = PE, PI, QE, QI:
    // срезы на начало суток / месяца END{канал}(дд.мм.гг) / ENM{канал}(мм.гг), энергия за сутки / месяц
    // EAD{канал}(дд.мм.гг) / EAM{канал}(мм.гг) -> (сумма)(T1)...(T5); фактическая мощность месяца APH{канал}(мм.гг);
    // максимумы месяца MAX{канал}(мм.гг) (как DataCurrent.GetCurrentMaximum);
    // профиль за сутки PR1{канал}(дд.мм.гг) (профиль 25: PR2{канал}(дд.мм.гг)) -> по значению "значение,статус" на
    // интервал TAVER() (минуты), от интервала, кончающегося в 00:TAVER.
    // При групповом чтении или PLC срезы и энергия читаются старым групповым запросом GROUP(...) командами
    // Module1.FormatArchiveCommand / FormatArchiveDate, остальное - обычно.
    unsafe partial class DataArhiv
    {
        private void GetData(SESSION Session, EnergyInArhiv energyInInterval, DateInArhiv dateInArhiv, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Nothing is empty, so the method returns before a session is opened.
            if (datas.FindAll(ReadDataTools.IsEmpty).Count == 0)
                return;
            ReadDataTools.OpenSes(Session, IsOpenSes);
            DateTime DTcurr;
            string param = "";
            // DTcurr and param are outputs, used below as the upper label limit and as the request
            // name for GetReadParam.
            GetDTCurrAndParamName(Session, energyInInterval, dateInArhiv, &DTcurr, ref param);

            // Fact energy never uses the group request. ReadArchive still runs afterwards and
            // reads only records the group answer left empty, so values it missed are requested
            // one by one.
            if ((dll.IsGroupRead || dll.IsPLC) && energyInInterval != EnergyInArhiv.EIA_fact)
            {
                // bySumm is true only for fixed energy, which is the case where the current period
                // gets the incomplete flag.
                ReadArchiveOldGroup(Session, datas, dateInArhiv, DTcurr, energyInInterval == EnergyInArhiv.EIA_fixed,
                    delegate (int chanels) { return Module1.FormatArchiveCommand(dateInArhiv, energyInInterval, chanels); },
                    delegate (DateTime dt, int tarifs) { return Module1.FormatArchiveDate(dateInArhiv, dt, tarifs); });
            }

            ReadArchive(datas, dateInArhiv, DTcurr, energyInInterval == EnergyInArhiv.EIA_fixed,
                delegate (DateTime dt, int mcid) { return GetReadParam(dateInArhiv, param, dt, mcid); });
        }

        internal static DateTime ArchiveLabel(DateInArhiv dateInArhiv, DateTime dt)
        {
            // Month archives are labelled by the first of the month at midnight, all others by the
            // day at midnight. For example, a record of the 17th at 14:30 gets the 1st at 00:00
            // for dia_fixed and the 17th at 00:00 otherwise.
            if (dateInArhiv == DateInArhiv.dia_fixed)
                return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
        }

        // значение тарифов записи; энергия за текущий (незаконченный) период - флаг 2, будущие периоды не читаются
        internal static void ReadArchive(List<CData> datas, DateInArhiv dateInArhiv, DateTime DTcurr, bool bySumm, Func<DateTime, int, string> readParam)
        {
            for (int mc = 0; mc < 4; mc++)
            {
                List<CData> empty = ReadDataTools.GetDatasByMCCD(datas, mc).FindAll(ReadDataTools.IsEmpty);
                List<DateTime> dates = new List<DateTime>();
                for (int i = 0; i < empty.Count; i++)
                {
                    DateTime label = ArchiveLabel(dateInArhiv, empty[i].DT);
                    // Labels after DTcurr are future periods and are not requested; duplicates are
                    // dropped, so each label is asked once per channel.
                    if (label <= DTcurr && dates.IndexOf(label) < 0)
                        dates.Add(label);
                }
                for (int d = 0; d < dates.Count; d++)
                {
                    List<CData> list = empty.FindAll(delegate (CData data) { return ArchiveLabel(dateInArhiv, data.DT) == dates[d]; });
                    // One answer serves all empty records of this channel and label and is split
                    // among them by tariff.
                    ReadDataTools.SetValuesByTariff(list, ReadDataTools.ReadValues(readParam(dates[d], mc)));
                    // Only the period equal to DTcurr is unfinished, so only its records get flag
                    // 2, and only when bySumm.
                    if (bySumm && dates[d] == DTcurr)
                        SetIncomplete(list);
                }
            }
        }

        static void SetIncomplete(List<CData> datas)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // Records still empty are not flagged; the bit is ORed into the int at offset 12
                // of the record data, so other flag bits are kept.
                if (!ReadDataTools.IsEmpty(datas[i]))
                    *(int*)((byte*)datas[i].pdata + 12) |= 2;
            }
        }

        // старое групповое чтение: по каждой дате команды "{команда с маской каналов}({дата с маской тарифов})",
        // ответ - значения по каналам маски, в каждом по тарифам маски (тарифы 0..5, каналы 0..3)
        internal static void ReadArchiveOldGroup(SESSION Session, List<CData> datas, DateInArhiv dateInArhiv, DateTime DTcurr, bool bySumm, Func<int, string> command, Func<DateTime, int, string> date)
        {
            // Labels are collected from all records, empty or not; a date whose filter below finds
            // nothing is skipped.
            List<DateTime> dates = new List<DateTime>();
            for (int i = 0; i < datas.Count; i++)
            {
                DateTime label = ArchiveLabel(dateInArhiv, datas[i].DT);
                if (label <= DTcurr && dates.IndexOf(label) < 0)
                    dates.Add(label);
            }
            for (int d = 0; d < dates.Count; d++)
            {
                List<CData> list = datas.FindAll(delegate (CData data)
                {
                    // Only empty records with tariff 0..5 and channel 0..3 fit the tariff and
                    // channel masks of the group request.
                    return ReadDataTools.IsEmpty(data) && ArchiveLabel(dateInArhiv, data.DT) == dates[d] && data.TariffID >= 0 && data.TariffID < 6 && data.MCID >= 0 && data.MCID < 4;
                });
                if (list.Count == 0)
                    continue;
                // The answer callback receives channel, tariff and text, and copies the text to
                // every record of this date with that channel and tariff.
                v1.ReadDataArhiv.ReadOldGroup(Session, OldGroupReading.GrouppingByTarifsAndChanels(Session, list), command,
                    delegate (int tarifs) { return date(dates[d], tarifs); },
                    delegate (int mc, int t, string value)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].MCID == mc && list[i].TariffID == t)
                                ReadDataTools.SetValue(list[i], value);
                        }
                    });
                // Same incomplete marking as in ReadArchive, applied after the group answer.
                if (bySumm && dates[d] == DTcurr)
                    SetIncomplete(list);
            }
        }

        private void GetMaximum(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            for (int mc = 0; mc < 4; mc++)
            {
                List<CData> empty = ReadDataTools.GetDatasByMCCD(datas, mc).FindAll(ReadDataTools.IsEmpty);
                List<DateTime> months = new List<DateTime>();
                for (int i = 0; i < empty.Count; i++)
                {
                    // Maxima are kept per month, so records are grouped by month label; unlike the
                    // energy archives, future months are not filtered out here.
                    DateTime month = ArchiveLabel(DateInArhiv.dia_fixed, empty[i].DT);
                    if (months.IndexOf(month) < 0)
                        months.Add(month);
                }
                for (int m = 0; m < months.Count; m++)
                {
                    ReadDataTools.OpenSes(Session, IsOpenSes);
                    List<CData> list = empty.FindAll(delegate (CData data) { return ArchiveLabel(DateInArhiv.dia_fixed, data.DT) == months[m]; });
                    // The request is MAX{channel}(MM.YY), with the year minus 2000 in two digits,
                    // so month 3 gives 03. byMonth true makes SetMaximum skip records whose month
                    // and year differ from those in the answer.
                    DataCurrent.SetMaximum(list, ReadDataTools.ReadValues(string.Format("MAX{0}({1:D2}.{2:D2})", ReadDataTools.Chanels[mc], months[m].Month, months[m].Year - 2000)), true);
                }
            }
        }

        private void GetPRF(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadProfile(Session, "PR1", ReadDataTools.Chanels, datas, IsOpenSes);
        }

        /// <summary>
        /// Same as GetPRF, with the PR2 request prefix.
        /// </summary>
        private void GetPRF25(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadProfile(Session, "PR2", ReadDataTools.Chanels, datas, IsOpenSes);
        }

        // профиль по суткам: записи канала, у которых (DT - TAVER) приходится на эти сутки (Module1.FindEmptyByDay)
        internal static void ReadProfile(SESSION Session, string param, string[] chanels, List<CData> datas, bool* IsOpenSes)
        {
            if (datas.FindAll(ReadDataTools.IsEmpty).Count == 0)
                return;
            ReadDataTools.OpenSes(Session, IsOpenSes);
            // TAVER is read from the meter on each call. With no answer or a value that is not
            // positive, no profile is read, because the interval length drives the indexing; a
            // non-numeric answer makes int.Parse throw.
            List<string> tav = ReadDataTools.ReadValues("TAVER()");
            int taver = tav.Count > 0 ? int.Parse(tav[0]) : 0;
            if (taver <= 0)
                return;
            // Meter time limits which days are requested and marks intervals that are not over
            // yet.
            DateTime now = ReadDataTools.GetDateTimeAs303(Session);

            for (int mc = 0; mc < chanels.Length; mc++)
            {
                List<DateTime> days = new List<DateTime>();
                for (int i = 0; i < datas.Count; i++)
                {
                    // A record stamps the end of its interval, so its day is the day of DT minus
                    // TAVER; with TAVER 30, the record at 00:00 belongs to the previous day.
                    DateTime day = ReadDataTools.GetDay(datas[i].DT.AddMinutes(-taver));
                    if (datas[i].MCID == mc && ReadDataTools.IsEmpty(datas[i]) && day <= now && days.IndexOf(day) < 0)
                        days.Add(day);
                }
                for (int d = 0; d < days.Count; d++)
                {
                    // Request such as PR1 plus channel plus (DD.MM.YY), with a two-digit year; one
                    // answer holds the intervals of that day in order.
                    List<string> values = ReadDataTools.ReadValues(string.Format("{0}{1}({2:D2}.{3:D2}.{4:D2})", param, chanels[mc], days[d].Day, days[d].Month, days[d].Year - 2000));
                    List<CData> list = Module1.FindEmptyByDay(datas, days[d], mc, taver);
                    for (int i = 0; i < list.Count; i++)
                    {
                        // k counts intervals from the day label, and the first interval ends at
                        // 00:TAVER. With TAVER 30, DT 00:30 gives 30/30-1 = 0, and next-day 00:00
                        // gives 1440/30-1 = 47, the last of 48.
                        int k = (int)((list[i].DT - days[d]).TotalMinutes / taver) - 1;
                        // An index outside the answer or a blank value leaves the record empty.
                        if (k >= 0 && k < values.Count && values[k].Trim().Length > 0)
                            SetProfileValue(list[i], new PrfValue(values[k], false), now);
                    }
                }
            }
        }

        // значение профиля и флаги его статуса (как ReadDataPrf.SetValue): запись без событий - достоверна,
        // автокоррекция времени, события (вскрытие, магнит, ручная коррекция), интервал ещё не закончен - флаг 2
        static void SetProfileValue(CData data, PrfValue val, DateTime now)
        {
            *(double*)((byte*)data.pdata + 16) = val.Value;
            // The value is stored as a double at offset 16. Status bit 1 or 16 selects Doors or
            // AutoCorr, and neither bit selects DoorsCloseOpen; bits 4 and 8 are copied to the
            // same bits of the flag int at offset 12.
            if ((val.State & 1) == 0 && (val.State & 16) == 0)
                data.DoorsCloseOpen();
            if ((val.State & 1) != 0)
                data.Doors();
            if ((val.State & 16) != 0)
                data.AutoCorr();
            if ((val.State & 4) != 0)
                *(int*)((byte*)data.pdata + 12) |= 4;
            if ((val.State & 8) != 0)
                *(int*)((byte*)data.pdata + 12) |= 8;
            // An interval ending after meter time gets flag 2 even when a value came back.
            if (data.DT > now)
                *(int*)((byte*)data.pdata + 12) |= 2;
        }
    }
}
