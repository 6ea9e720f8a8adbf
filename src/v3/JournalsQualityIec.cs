/*
 * Reads GOST quality journals over IEC and turns their comma-separated records into journal
 * events. QualityJournalRecords opens the session, pages through a list ten records per request,
 * splits each record into fields and parses decimals with the invariant culture. JournalDifU
 * merges six voltage-deviation lists, JournalUpUBreakU reads one overvoltage or interruption list,
 * and JournalMonthsViolation reads monthly interruption totals. Each of the three clears its list,
 * skips records whose dates do not parse, keeps those in the interval and reports the count; the
 * first two also sort and then reverse their lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TPO;
using TPO.Journal;
using static ce308.Prot;

namespace v3
{
    /// <summary>
    /// Чтение журналов качества ГОСТ по IEC: список NAME(i,n) - n записей начиная с i (1 - последняя),
    /// по 10 за запрос, до ответа с ERR или короче запроса.
    /// </summary>
    static class QualityJournalRecords
    {
        public static List<string[]> ReadList(SESSION Session, string name)
        {
            List<string[]> records = new List<string[]>();

            v2.IecJournalRecords.OpenSession(Session, false);
            // index starts at 1, the latest record, and steps by 10. A page shorter than 10 ends
            // the loop, so a list of exactly 20 records needs a third, empty request.
            for (int index = 1; ; index += 10)
            {
                List<string> part = v2.IecJournalRecords.ReadList(name, index, 10);
                foreach (string value in part)
                    records.Add(value.Split(','));
                if (part.Count < 10)
                    return records;
            }
        }

        public static double[] ParseValues(string[] record, int first)
        {
            // Math.Max keeps the length at zero, not negative, when nothing follows first. For
            // example, a 9-field record with first 4 gives 5 values.
            double[] values = new double[Math.Max(0, record.Length - first)];
            for (int i = 0; i < values.Length; i++)
                values[i] = double.Parse(record[first + i], CultureInfo.InvariantCulture);
            return values;
        }

        public static unsafe void SetDouble(EVENT_VALUE* pValue, double value)
        {
            *(double*)pValue->pText = value;
        }
    }

    /// <summary>
    /// Журнал отклонений напряжения: LLQ01..LLQ06 (вид отклонения 0..5, список 20018),
    /// запись "N,dd.mm.yy,hh:mm:ss,M,v1,...": номер, время фиксации, маркер M (hex: биты 0-1 - список 20019,
    /// биты 2-4 - список 20028), значения (десятичные, 6 у CE208 / 7 у CE308)
    /// </summary>
    class JournalDifU : JSource
    {
        protected JournalEventDiffList _list;

        public JournalDifU(int CaptionID, int SourceID)
        {
            Init(CaptionID, SourceID);
            _list = new JournalEventDiffList();
        }

        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            DateTime start = Tools.ToDateTime(StartDT);
            DateTime end = Tools.ToDateTime(EndDT);

            _list.ClearList();
            // index 0..5 selects LLQ01..LLQ06 and becomes the event's deviation kind.
            for (int index = 0; index < 6; index++)
            {
                foreach (string[] record in QualityJournalRecords.ReadList(Session, string.Format("LLQ{0:D2}", index + 1)))
                {
                    DateTime dt;
                    // Records with fewer than four fields or an unreadable date or time are
                    // skipped rather than failing the whole read.
                    if (record.Length < 4 || !v2.IecJournalRecords.ParseDateTime(record[1], record[2], out dt))
                        continue;
                    JournalEventDifU ev = new JournalEventDifU(int.Parse(record[0]), dt, index, Tools.HexParse(record[3]),
                        QualityJournalRecords.ParseValues(record, 4));
                    if (ev.InInterval(start, end))
                        _list.AddEvent(ev);
                }
            }
            // Events from six separate lists arrive grouped by list, so they are sorted together
            // and the result reversed.
            _list.Sort();
            _list.Revers();
            *pCount = (uint)_list.GetCount();
        }

        /// <summary>Время, [вид отклонения 20018 - CE308], маркер 20019, значения, маркер 20028, номер записи</summary>
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEventDifU ev = _list.GetEvent(EventID);
            // k walks the output slots. The deviation-kind slot exists only when Count exceeds 10,
            // and every later slot shifts by one when it is present.
            int k = 1;

            Tools.SetDateToBuffer(pEventDT, ev.StartDT);
            Tools.SetDateToBuffer((DATETIME*)pValue[0].pText, ev.StartDT);
            if (Count > 10)
                Tools.IntToBin(1u << ev.Index, (byte*)pValue[k].pText, pValue[k++].nTextLength);
            Tools.IntToBin((uint)ev.Marker & 3, (byte*)pValue[k].pText, pValue[k++].nTextLength);
            // Values fill the slots up to Count - 2, leaving the last two for the marker shifted
            // right by two and for the record number. For example, Count 10 puts marker bits 0-1
            // in slot 1, six values in slots 2..7, the shifted marker in 8 and the number in 9.
            for (int i = 0; k < Count - 2; i++)
                QualityJournalRecords.SetDouble(&pValue[k++], ev.Values[i]);
            Tools.IntToBin((uint)ev.Marker >> 2, (byte*)pValue[k].pText, pValue[k++].nTextLength);
            *(long*)pValue[k].pText = ev.NumberItem;
        }

        public unsafe override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;
            Tools.SetDateToBuffer(pEventDT, _list.GetEvent(EventID).StartDT);
        }
    }

    /// <summary>
    /// Журналы перенапряжений (LLQ07) и прерываний напряжения (LLQ08):
    /// запись "N,dd.mm.yy,hh:mm:ss,dd.mm.yy,hh:mm:ss[,v1,...,v5]": номер, начало, окончание, значения (десятичные)
    /// </summary>
    class JournalUpUBreakU : JSource
    {
        protected string _name;
        protected JournalEventDiffList _list;

        public JournalUpUBreakU(int CaptionID, int SourceID, string name)
        {
            Init(CaptionID, SourceID);
            _name = name;
            _list = new JournalEventDiffList();
        }

        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            DateTime start = Tools.ToDateTime(StartDT);
            DateTime end = Tools.ToDateTime(EndDT);

            _list.ClearList();
            foreach (string[] record in QualityJournalRecords.ReadList(Session, _name))
            {
                DateTime dtStart, dtEnd;
                // A record needs both a start and an end date-time pair, and the fields from the
                // sixth one on are values.
                if (record.Length < 5 || !v2.IecJournalRecords.ParseDateTime(record[1], record[2], out dtStart)
                    || !v2.IecJournalRecords.ParseDateTime(record[3], record[4], out dtEnd))
                    continue;
                JournalEventDifU ev = new JournalEventDifU(int.Parse(record[0]), dtStart, dtEnd, QualityJournalRecords.ParseValues(record, 5));
                if (ev.InInterval(start, end))
                    _list.AddEvent(ev);
            }
            _list.Sort();
            _list.Revers();
            *pCount = (uint)_list.GetCount();
        }

        /// <summary>Окончание события, значения</summary>
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEventDifU ev = _list.GetEvent(EventID);

            Tools.SetDateToBuffer(pEventDT, ev.StartDT);
            Tools.SetDateToBuffer((DATETIME*)pValue[0].pText, ev.EndDT);
            // Slot k receives value k - 1, so Count 6 writes five values after the end time in
            // slot 0.
            for (int k = 1; k < Count; k++)
                QualityJournalRecords.SetDouble(&pValue[k], ev.Values[k - 1]);
        }

        public unsafe override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;
            Tools.SetDateToBuffer(pEventDT, _list.GetEvent(EventID).StartDT);
        }
    }

    /// <summary>
    /// Помесячные нарушения (LLQ09): запись "N,mm.yy,S,C" - номер, месяц, суммарное время прерываний S (сек)
    /// и их число C (десятичные); mode 0 - время, 1 - число
    /// </summary>
    class JournalMonthsViolation : JSource
    {
        protected string _name;
        protected int _mode;
        protected JournalEventYearBreakList _list;

        public JournalMonthsViolation(int CaptionID, int SourceID, string name, int mode)
        {
            Init(CaptionID, SourceID);
            _name = name;
            _mode = mode;
            _list = new JournalEventYearBreakList();
        }

        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            DateTime start = Tools.ToDateTime(StartDT);
            DateTime end = Tools.ToDateTime(EndDT);

            _list.ClearList();
            foreach (string[] record in QualityJournalRecords.ReadList(Session, _name))
            {
                int month, year;
                // A record shorter than four fields gets an empty period and fails the length
                // check below.
                string[] period = record.Length < 4 ? new string[0] : record[1].Split('.');
                if (period.Length != 2 || !int.TryParse(period[0], out month) || !int.TryParse(period[1], out year)
                    || month < 1 || month > 12)
                    continue;
                // The two-digit year is offset by 2000 and the day is set to 1, so InInterval
                // compares the first day of the record's month.
                JournalEventYearBreak ev = new JournalEventYearBreak(int.Parse(record[0]), new DateTime(2000 + year, month, 1),
                    long.Parse(record[2]), long.Parse(record[3]), record[1]);
                if (ev.InInterval(start, end))
                    _list.AddEvent(ev);
            }
            *pCount = (uint)_list.GetCount();
        }

        /// <summary>Время прерываний (текст ч:мм:сс) или их число, месяц, номер записи</summary>
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEventYearBreak ev = _list.GetEvent(EventID);

            Tools.SetDateToBuffer(pEventDT, ev.Dt);
            // Mode 0 writes the interruption time as text from SecToDT; any other mode writes the
            // count as a number.
            if (_mode == 0)
                Tools.StrToWchar(Tools.SecToDT(ev.BreakTime), pValue[0].pText);
            else
                *(long*)pValue[0].pText = ev.BreakCount;
            Tools.StrToWchar(ev.Period, pValue[1].pText);
            *(long*)pValue[2].pText = ev.NumberItem;
        }

        public unsafe override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;
            Tools.SetDateToBuffer(pEventDT, _list.GetEvent(EventID).Dt);
        }
    }
}
