using System;
using System.Collections.Generic;
using TPO;
using TPO.Journal;

namespace dlms_vers_v3
{
    //журнал внутренних DiffProfile
    class JournalDifU : JSource
    {
        protected JournalEventDiffList _list;

        public JournalDifU(int CaptionID, int SourceID)
        {
            Init(CaptionID, SourceID);
            _list = new JournalEventDiffList();
        }

        /// <summary>
        /// Отклонения напряжения: буферы 0.0.99.98.20.255 .. 0.0.99.98.25.255 (IC7) - вид отклонения 0..5 (список 20018),
        /// запись {дата-время, маркер (список 20019), значения (6 у CE208 / 7 у CE308)}; события всех видов по времени
        /// </summary>
        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            // Cleared first so that a new query does not keep the events of the last one.
            _list.ClearList();
            dlms_vers.Protocol.CloseByError = true;
            // One session covers all six buffers.
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            // index is both the buffer (20 + index, e.g. 3 → "0.0.99.98.23.255") and the deviation
            // kind kept in the event.
            for (int index = 0; index < 6; index++)
            {
                List<dlms_vers.VARVALUE_CS> entries = DlmsJournalRecords.ReadBuffer(Session, string.Format("0.0.99.98.{0}.255", 20 + index), StartDT, EndDT, 0);
                for (int i = 0; i < entries.Count; i++)
                {
                    // An entry needs a date and a marker; shorter entries are skipped.
                    if (entries[i].Items.Count < 2)
                        continue;
                    _list.AddEvent(new JournalEventDifU(i + 1, entries[i].Items[0].DateTimeValue, index, (int)entries[i].Items[1].IntValue,
                        DlmsJournalRecords.GetDoubles(entries[i], 2, 10)));
                }
            }
            dlms_vers.Prot.dll.dlms_CloseSession(Session);
            // Sorting merges the six buffers into one time order, and Revers then flips it.
            _list.Sort();
            _list.Revers();
            *pCount = (uint)_list.GetCount();
        }

        /// <summary>Время, [вид отклонения Index - список 20018 у CE308], маркер (список 20019), значения</summary>
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEventDifU je = _list.GetEvent(EventID);
            int k = 1;

            Tools.SetDateToBuffer(pEventDT, je.StartDT);
            Tools.SetDateToBuffer((DATETIME*)pValue[0].pText, je.StartDT);
            // More than 8 slots means the layout with the kind column: date, kind, marker and 7
            // values make 10. Without it, date, marker and 6 values make 8.
            if (Count > 8)
                Tools.IntToBin(1u << je.Index, (byte*)pValue[k].pText, pValue[k++].nTextLength);
            Tools.IntToBin((uint)je.Marker, (byte*)pValue[k].pText, pValue[k++].nTextLength);
            // The remaining slots take the values in order, so je.Values needs at least Count - k
            // entries.
            for (int i = 0; k < Count; i++)
                *(double*)pValue[k++].pText = je.Values[i];
        }

        /// <summary>
        /// Only the source id goes into the code, shifted left 8 bits; e.g. SourceID 11 → 2816.
        /// </summary>
        public unsafe override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;

            // Получить информацию о событии
            JournalEventDifU je = _list.GetEvent(EventID);
            // Записать время начала события
            Tools.SetDateToBuffer(pEventDT, je.StartDT);
        }
    }

    class JournalYearBreak : TPO.Journal.JSource
    {
        protected int _id;
        protected string _obis;
        protected JournalEventYearBreakList _list;

        /// <param name="id">0 - время прерываний (текст), 1 - число прерываний</param>
        public JournalYearBreak(int CaptionID, int SourceID, string obis, int id)
        {
            Init(CaptionID, SourceID);
            _obis = obis;
            _id = id;
            _list = new JournalEventYearBreakList();
        }

        /// <summary>
        /// Прерывания по периодам: буфер _obis (IC7) за интервал, запись {дата-время начала периода, суммарное время
        /// прерываний (сек), число прерываний}
        /// </summary>
        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            _list.ClearList();
            List<dlms_vers.VARVALUE_CS> entries = DlmsJournalRecords.Read(Session, _obis, StartDT, EndDT, 3);
            for (int i = 0; i < entries.Count; i++)
            {
                // An entry needs a date, the break time and the break count; shorter entries are
                // skipped.
                if (entries[i].Items.Count < 3)
                    continue;
                DateTime dt = entries[i].Items[0].DateTimeValue;
                // The text label is the month and the two-digit year.
                _list.AddEvent(new JournalEventYearBreak(i + 1, dt, entries[i].Items[1].IntValue, entries[i].Items[2].IntValue, dt.ToString("MM.yy")));
            }
            // The list is not sorted; the buffer order is only reversed.
            _list.Revers();
            *pCount = (uint)_list.GetCount();
        }

        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEventYearBreak ev = _list.GetEvent(EventID);

            Tools.SetDateToBuffer(pEventDT, ev.Dt);
            // _id 0 writes the break time as text built from seconds. Any other value writes the
            // count as a 64-bit integer.
            if (_id == 0)
                Tools.StrToWchar(Tools.SecToDT(ev.BreakTime), pValue[0].pText);
            else
                *(long*)pValue[0].pText = ev.BreakCount;
        }

        /// <summary>
        /// Реализация для формы описания журнала: заполняет по индексу даты и коды событий
        /// </summary>
        /// <param name="EventID">Порядковый индекс записи в списке событий (собственный атрибут событияв в данном случае (при отсутствии своих событий используется смещение в списке элементов))</param>
        /// <param name="pEventDT">Дата события</param>
        /// <param name="pCode">Кодв события</param>
        public unsafe override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;
            Tools.SetDateToBuffer(pEventDT, _list.GetEvent(EventID).Dt);
        }
    }
}
