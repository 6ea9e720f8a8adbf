/*
 * Fills empty CData items from SPODES archives and registers through ReadDataSMPQual's sibling
 * helper ReadDataDLMS. The archive readers take the current period from meter time and read the
 * archive by time from the oldest needed period to the current one. SetArchivValues then places
 * the rows into the items, using a delegate that picks the column for each item. The profile is
 * read day by day, only over ranges that have items. Maximum and average power come from
 * registers, except monthly maxima of past months, which come from the month archive.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using dlms_vers;
using dlms_vers_v1;

namespace dlms_vers_v3
{
    // Архивы СПОДЭС (ReadDataDLMS): месячный 1.0.98.1.0.255 и суточный 1.0.98.2.0.255 - срезы показаний на начало
    // периода, читаются выборкой по времени; без тарифов - канал MC k: сумма показаний k+1 (1.0.k+1.8.0.255), по
    // тарифам - A+ тарифа TariffID (1.0.1.8.t.255).
    // Максимумы мощности (кВт, время максимума - в DT): текущий - регистр IC4 1.0.1.6.0.255 (атрибуты 2, 3, 5); за месяц
    // - столбец 1.0.1.6.t.255 (атрибуты 2 и 5) записи начала следующего месяца, за текущий месяц - текущий регистр.
    // Средняя мощность - последнее среднее (атрибут 3, scaler - атрибут 4) регистров IC5 1.0.1.4.0.255 (P) и
    // 1.0.3.4.0.255 (Q). Профиль 1.0.99.1.0.255 - по суткам выборкой по времени, канал MC k - k-й столбец значений.
    partial class SpodesDataArchiv
    {
        unsafe void GetMonthDataAll_(bool byTariffs, bool day, SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Only empty items are filled; with none, the method returns before any session is
            // opened.
            List<CData> empty = datas.FindAll(ReadDataDLMS.IsEmpty);
            if (empty.Count == 0)
                return;
            ReadDataDLMS.OpenSes(Session, IsOpenSes);
            // The current period start is by day or by month, according to the flag.
            DateTime current = ReadDataDLMS.PeriodOf(ReadDataTools.GetCurrentDTTime(Session), day);
            ReadDataDLMS.Buffer buffer = ReadDataDLMS.ReadArchivByTime(Session, day ? ReadDataDLMS.DayArchiv : ReadDataDLMS.MonthArchiv,
                day, ReadDataDLMS.OldestPeriod(empty, current, day), current);
            ReadDataDLMS.SetArchivValues(Session, buffer, day, empty, current, delegate (CData data)
            {
                // With tariffs, every item takes the A+ column of its tariff; without them, MCID 2
                // takes EnergyObis(3, 0), the 1.0.3.8.0.255 sum. Attribute 2 selects the value
                // column.
                if (byTariffs)
                    return ReadDataDLMS.FindColumn(buffer.Columns, ReadDataDLMS.EnergyObis(1, data.TariffID), 2);
                return ReadDataDLMS.FindColumn(buffer.Columns, ReadDataDLMS.EnergyObis(data.MCID + 1, 0), 2);
            });
        }

        unsafe void GetProfMCInfo(object sender, SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            ReadDataDLMS.SetProfileMCInfo(Session, IsOpenSes, pDesc);
        }

        // записи интервалов, что ещё не кончились, - состояние 3; остальные - по суткам
        unsafe void GetProfData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // A period of 0 or less reads nothing.
            int taver = this.ReadTaver(Session, IsOpenSes);
            if (taver <= 0)
                return;
            DateTime DTcurr = ReadDataTools.GetCurrentDTTime(Session);
            SetAllStateMaxCurrentDateTime(datas, DTcurr);
            // The column list is read once and reused for every day.
            List<ReadDataDLMS.Column> columns = ReadDataDLMS.ReadColumns(Session, ReadDataDLMS.Profile);
            // One read per day, from the day before the earliest item up to the current meter
            // time.
            for (DateTime day = FindMin(datas).AddDays(-1); day <= DTcurr; day = day.AddDays(1))
            {
                DateTime first = GetFirstIndexInDay(datas, day);
                DateTime last = GetLastIndexInDay(datas, day);
                // Days without items in range are skipped, so no empty request is sent.
                if (first == DateTime.MaxValue || last < first)
                    continue;
                List<VARVALUE_CS> rows = ReadDataDLMS.ReadRowsByTime(Session, ReadDataDLMS.Profile, first, last);
                ReadDataDLMS.SetProfileRows(Session, columns, rows, datas, 0, null);
            }
        }

        unsafe void GetPowepMCInfo(object sender, SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            pDesc->PQGroup = 3;
            pDesc->PQType = pDesc->MC == 0 ? 57 : 470;
            pDesc->PQMSU = 10;
        }

        unsafe void GetMidPowepData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            string[] obis = { "1.0.1.4.0.255", "1.0.3.4.0.255" };
            for (int mc = 0; mc < obis.Length; mc++)
            {
                // Channel 0 is P and channel 1 is Q; each register is read once and its value is
                // copied to all empty items of that channel.
                List<CData> list = datas.FindAll(delegate (CData data) { return data.MCID == mc && ReadDataDLMS.IsEmpty(data); });
                if (list.Count == 0)
                    continue;
                ReadDataDLMS.OpenSes(Session, IsOpenSes);
                double value = ReadDataDLMS.ReadRegister(Session, obis[mc], 5, 3, 0, true);
                for (int i = 0; i < list.Count; i++)
                    ReadDataDLMS.SetValue(list[i], value);
            }
        }

        // текущий максимум: значение и время максимума
        static unsafe void SetMax(SESSION Session, CData data, string obis)
        {
            // The capture time keeps the item's DT when the meter returns DateTime.MinValue.
            data.Value = ReadDataDLMS.ReadRegister(Session, obis, 4, 2, 0, true);
            Module1.SetDataFlagsValid(data);
            DateTime dt = ReadDataDLMS.Get(Session, obis, 4, 5).DateTimeValue;
            if (dt != DateTime.MinValue)
                data.DT = dt;
        }

        unsafe void GetMaxData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> empty = datas.FindAll(ReadDataDLMS.IsEmpty);
            // Every empty item reads the same current register, and OpenSes is called before each
            // read.
            for (int i = 0; i < empty.Count; i++)
            {
                ReadDataDLMS.OpenSes(Session, IsOpenSes);
                SetMax(Session, empty[i], "1.0.1.6.0.255");
            }
        }

        unsafe void GetMaxDataFromMonth(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> empty = datas.FindAll(ReadDataDLMS.IsEmpty);
            if (empty.Count == 0)
                return;
            ReadDataDLMS.OpenSes(Session, IsOpenSes);
            DateTime current = ReadDataDLMS.PeriodOf(ReadDataTools.GetCurrentDTTime(Session), false);
            // The read starts one period after the oldest label, because a month's maximum sits in
            // the record that starts the next month.
            ReadDataDLMS.Buffer buffer = ReadDataDLMS.ReadArchivByTime(Session, ReadDataDLMS.MonthArchiv, false,
                ReadDataDLMS.NextPeriod(ReadDataDLMS.OldestPeriod(empty, current, false), false), current);
            for (int i = 0; i < empty.Count; i++)
            {
                CData data = empty[i];
                DateTime label = ReadDataDLMS.PeriodOf(data.DT, false);
                string obis = string.Format("1.0.1.6.{0}.255", data.TariffID);
                // Items for future months and items with a negative tariff are skipped and stay
                // empty.
                if (label > current || data.TariffID < 0)
                    continue;
                // The running month has no closing record yet, so its value comes from the
                // register of its tariff.
                if (label == current)
                {
                    SetMax(Session, data, obis);
                    continue;
                }
                // The record is looked up by the start of the month after the item's label.
                List<int> idx = ReadDataTools.GetIndexes(buffer.Times, ReadDataDLMS.NextPeriod(label, false));
                if (idx.Count == 0)
                    continue;
                VARVALUE_CS row = buffer.Rows[idx[0]];
                double? value = ReadDataDLMS.ColumnValue(Session, buffer.Columns, row, ReadDataDLMS.FindColumn(buffer.Columns, obis, 2));
                // When the column or value is missing, the item stays empty.
                if (value == null)
                    continue;
                data.Value = (double)value;
                // More than one record with the same time gives the first record's value but marks
                // it invalid.
                if (idx.Count > 1)
                    Module1.SetDataFlagsInvalid(data);
                else
                    Module1.SetDataFlagsValid(data);
                int time = ReadDataDLMS.FindColumn(buffer.Columns, obis, 5);
                // The time comes from the attribute 5 column when that column exists and holds a
                // set time.
                if (time >= 0 && time < row.Items.Count && row.Items[time].DateTimeValue != DateTime.MinValue)
                    data.DT = row.Items[time].DateTimeValue;
            }
        }
    }
}
