/*
 * Provides a journal source that reads the records of one class 7 buffer for a time range and
 * turns them into events with a start, an end and a list of measured values. GetJournalEvents must
 * run first. It refills _list, and the description and code methods then look events up by id in
 * that list.
 */
using System.Collections.Generic;
using TPO.Journal;
using TPO;
using TPO.Config;
using dlms_vers_v1;

namespace dlms_vers_v3
{
    class JournalUpUBreakU : JSource
    {
        protected string _obis;
        protected JournalEventDiffList _list;

        public JournalUpUBreakU(int CaptionID, int SourceID, string obis)
        {
            Init(CaptionID, SourceID);
            _obis = obis;
            _list = new JournalEventDiffList();
        }

        /// <summary>
        /// События буфера _obis (IC7) за интервал: запись {начало, окончание, значения}, по времени начала
        /// </summary>
        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            // Clears the list on each call, so events from an earlier range never mix with the new
            // one.
            _list.ClearList();
            List<dlms_vers.VARVALUE_CS> entries = DlmsJournalRecords.Read(Session, _obis, StartDT, EndDT, 0);
            for (int i = 0; i < entries.Count; i++)
            {
                // Records with fewer than two items have no start and end time and are skipped.
                // The ids still come from the record position i + 1, so skipped records leave gaps
                // in the ids.
                if (entries[i].Items.Count < 2)
                    continue;
                // Items 0 and 1 are the start and end times. The values are the doubles GetDoubles
                // takes from position 2 onward.
                _list.AddEvent(new JournalEventDifU(i + 1, entries[i].Items[0].DateTimeValue, entries[i].Items[1].DateTimeValue,
                    DlmsJournalRecords.GetDoubles(entries[i], 2, 10)));
            }
            _list.Sort();
            _list.Revers();
            *pCount = (uint)_list.GetCount();
        }

        /// <summary>Окончание события, значения</summary>
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            // The event time is the start. Slot 0 receives the end time, and slots 1 to Count - 1
            // receive Values[0] to Values[Count - 2], so the event must hold at least Count - 1
            // values.
            JournalEventDifU ev = _list.GetEvent(EventID);

            Tools.SetDateToBuffer(pEventDT, ev.StartDT);
            Tools.SetDateToBuffer((DATETIME*)pValue[0].pText, ev.EndDT);
            for (int k = 1; k < Count; k++)
                *(double*)pValue[k].pText = ev.Values[k - 1];
        }

        /// <summary>
        /// The code is SourceID shifted left by 8 bits with a zero low byte. For example, SourceID
        /// 5 gives 1280, and every event of this source gets the same code.
        /// </summary>
        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;
            JournalEventDifU eventDifU = _list.GetEvent(EventID); 
            Tools.SetDateToBuffer(pEventDT, eventDifU.StartDT);
        }
    }
}
