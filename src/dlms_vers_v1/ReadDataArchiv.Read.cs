/*
 * Fills daily or monthly archive records of a DLMS meter from one read of the archive buffer,
 * taken by entry number. The daily/period method reads from the oldest needed entry to the last
 * one. It stores either each period's snapshot or, by date, the difference between consecutive
 * snapshots. For the running period it uses current registers instead. The index method counts
 * entries back from the newest. Both store the monthly entry count in
 * Module1.DlmsMonthArchiveLastIndex and pass results to SetValueToDayData.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using System.Runtime.InteropServices;

namespace dlms_vers_v1
{
    // Архивы счётчиков DLMS v1 (ReadDataDLMS): listNumb 2 - месячный архив 1.0.98.1.0.255, 1 - суточный 1.0.98.2.0.255;
    // канал MC k - показания k+1 (A+, A-, R+, R-), тариф - столбец EnergyObis(k+1, TariffID). Записи архива читаются по
    // номерам: от записи самого раннего нужного периода (не глубже maxRetroLength) до последней.
    // isByDate - энергия за период: срез следующего периода минус срез этого, за текущий период - текущие показания
    // минус срез (флаг 2: период не закончен); иначе - срез на начало периода.
    partial class ReadDataArhiv
    {
        private unsafe void GetDayDataXXDLMS(SESSION Session, int listNumb, [MarshalAs(UnmanagedType.U1)]bool isByDate, int maxRetroLength, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType)
        {
            // Only records whose State is int.MinValue are handled. When there are none, no
            // session is opened and nothing is read.
            List<CData> empty = datas.FindAll(ReadDataDLMS.IsEmpty);
            if (empty.Count == 0)
                return;

            bool day = valueType == 0;
            string obis = listNumb == 2 ? ReadDataDLMS.MonthArchiv : ReadDataDLMS.DayArchiv;
            ReadDataDLMS.OpenSes(Session, IsOpenSes);
            DateTime current = ReadDataDLMS.PeriodOf(ReadDataTools.GetCurrentDTTime(Session), day);
            int entries = ReadDataDLMS.EntriesInUse(Session, obis);
            if (listNumb == 2)
                Module1.DlmsMonthArchiveLastIndex = entries;
            // For example, if the current month is March and the oldest empty record is in
            // December, back is 3. Reading then starts at entries - 3, which gives four entries,
            // December to March. A maxRetroLength of 3 caps back at 2.
            int back = ReadDataDLMS.PeriodsBetween(ReadDataDLMS.OldestPeriod(empty, current, day), current, day);
            if (back >= maxRetroLength)
                back = maxRetroLength - 1;
            ReadDataDLMS.Buffer buffer = ReadDataDLMS.ReadArchivByEntries(Session, obis, day, entries - back);
            Dictionary<string, double> registers = new Dictionary<string, double>();

            for (int i = 0; i < empty.Count; i++)
            {
                CData data = empty[i];
                DateTime label = ReadDataDLMS.PeriodOf(data.DT, day);
                // Records in future periods, channels outside 0..3 and negative tariffs are
                // skipped.
                if (label > current || data.MCID < 0 || data.MCID > 3 || data.TariffID < 0)
                    continue;
                string energy = ReadDataDLMS.EnergyObis(data.MCID + 1, data.TariffID);
                int column = ReadDataDLMS.FindColumn(buffer.Columns, energy, 2);
                // idx holds every buffer row of this period. More than one row makes the value
                // invalid. No row, or a null cell, leaves the record empty.
                List<int> idx = ReadDataTools.GetIndexes(buffer.Times, label);
                double? v0 = idx.Count > 0 ? ReadDataDLMS.ColumnValue(Session, buffer.Columns, buffer.Rows[idx[0]], column) : null;
                if (v0 == null)
                    continue;
                if (!isByDate)
                {
                    SetValueToDayData((double)v0, data, current, idx.Count, false, pProcessCallBack);
                    continue;
                }

                double? v1;
                int cnt = idx.Count;
                // The running period has no next snapshot, so the current register is used. It is
                // read at most once per OBIS through registers, and the result gets flag 2.
                if (label == current)
                {
                    double value;
                    if (!registers.TryGetValue(energy, out value))
                    {
                        value = ReadDataDLMS.ReadRegister(Session, energy, 3, 2, 0, true);
                        registers[energy] = value;
                    }
                    v1 = value;
                }
                else
                {
                    // Otherwise the next period's snapshot closes the interval; for example, the
                    // energy of day 5 is the snapshot of day 6 minus that of day 5. The larger row
                    // count of the two periods decides validity.
                    List<int> idx1 = ReadDataTools.GetIndexes(buffer.Times, ReadDataDLMS.NextPeriod(label, day));
                    v1 = idx1.Count > 0 ? ReadDataDLMS.ColumnValue(Session, buffer.Columns, buffer.Rows[idx1[0]], column) : null;
                    cnt = Math.Max(cnt, idx1.Count);
                }
                if (v1 != null)
                    SetValueToDayData(Math.Round((double)v1 - (double)v0, 6), data, current, cnt, true, pProcessCallBack);
            }
        }

        // месячный архив по номерам записей (DATA40.Index, 1 - последняя запись): дата записи идёт в DT
        private unsafe void GetMonthDateFix40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Records are addressed by Index, where 1 is the newest entry, whatever their State.
            ReadDataDLMS.OpenSes(Session, IsOpenSes);
            DateTime current = ReadDataDLMS.PeriodOf(ReadDataTools.GetCurrentDTTime(Session), false);
            int entries = ReadDataDLMS.EntriesInUse(Session, ReadDataDLMS.MonthArchiv);
            Module1.DlmsMonthArchiveLastIndex = entries;

            List<int> indexes = ReadDataTools.GetIndexesInDtaArr(datas);
            // max is the deepest Index that still exists in the archive. If no Index qualifies,
            // nothing is read.
            int max = 0;
            for (int i = 0; i < indexes.Count; i++)
            {
                if (indexes[i] > max && indexes[i] <= entries)
                    max = indexes[i];
            }
            if (max == 0)
                return;
            // With entries 20 and max 3, entries 18..20 are read. Then row = Rows.Count - Index
            // maps Index 1 to row 2 and Index 3 to row 0.
            ReadDataDLMS.Buffer buffer = ReadDataDLMS.ReadArchivByEntries(Session, ReadDataDLMS.MonthArchiv, false, entries - max + 1);

            for (int i = 0; i < datas.Count; i++)
            {
                CData40 data = datas[i];
                int row = buffer.Rows.Count - (int)data.Index;
                if (data.Index < 1 || row < 0 || data.MCID < 0 || data.MCID > 3 || data.TariffID < 0)
                    continue;
                // DT is replaced with the entry's first-of-month period start.
                data.DT = buffer.Times[row];
                int column = ReadDataDLMS.FindColumn(buffer.Columns, ReadDataDLMS.EnergyObis(data.MCID + 1, data.TariffID), 2);
                double? value = ReadDataDLMS.ColumnValue(Session, buffer.Columns, buffer.Rows[row], column);
                if (value != null)
                    SetValueToDayData40((double)value, data, current, 1, false, pProcessCallBack);
            }
        }

        // значение среза или энергии за период в запись; запись архива не одна (часы переводились назад) -
        // недостоверно; период не закончен - флаг 2
        private static unsafe void SetValueToDayData(double val, CData data, DateTime DTcurr, int cntInLST, [MarshalAs(UnmanagedType.U1)]bool isByDate, void* pProcessCallBack)
        {
            data.Value = val;
            if (cntInLST > 1)
                Module1.SetDataFlagsInvalid(data);
            else
                Module1.SetDataFlagsValid(data);
            // Flag 2 is added after the validity flags, and only for differences whose period has
            // not ended yet.
            if (isByDate && data.DT >= DTcurr)
                data.State |= 2;
        }

        private static unsafe void SetValueToDayData40(double val, CData40 data, DateTime DTcurr, int cntInLST, [MarshalAs(UnmanagedType.U1)]bool isByDate, void* pProcessCallBack)
        {
            SetValueToDayData(val, new CData((DATA*)data.pdata), DTcurr, cntInLST, isByDate, pProcessCallBack);
        }
    }
}
