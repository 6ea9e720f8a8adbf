namespace dlms_vers_v2
{
    partial class Journal_SMP
    {
        /// <summary>
        /// Only Init and an empty list are set up here. The buffer and column count are fixed in
        /// GetJournalEvents.
        /// </summary>
        public Journal_SMP(int CaptionID, int SourceID)
        {
            Init(CaptionID, SourceID);
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
        }

        /// <summary>
        /// События журнала СМП - буфер 0.0.99.98.0.255 (IC7) за интервал: запись {дата-время, код, значение},
        /// Values[0] - код, TextValue - значение (десятичное)
        /// </summary>
        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            // Three columns per record: date-time, code and value. They end up in DT, Values[0]
            // and TextValue.
            TPO.Journal.DlmsJournalRecords.ReadEvents(Session, "0.0.99.98.0.255", 3, StartDT, EndDT, list, pCount);
        }
    }

    partial class Journal_308SMP
    {
        public Journal_308SMP(int CaptionID, int SourceID)
        {
            Init(CaptionID, SourceID);
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
        }

        /// <summary>
        /// События журнала СМП CE308 - буфер 0.0.99.98.0.255 (IC7) за интервал: запись {дата-время, код, значение},
        /// Values[0] - код (201..272 - с расшифровкой значения), TextValue - значение (десятичное)
        /// </summary>
        public unsafe override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            // Same buffer and three-column layout as Journal_SMP.
            TPO.Journal.DlmsJournalRecords.ReadEvents(Session, "0.0.99.98.0.255", 3, StartDT, EndDT, list, pCount);
        }

        // события 213 и 214: расшифровка значения не известна, показывается прочитанное значение события
        private unsafe void GetJournal_213_EventDesc(TPO.Journal.JournalEvent ev, long eventValue, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            // Only slot 1 is written, so pValue must hold at least two entries. The raw value text
            // is shown as read.
            TPO.Tools.StrToWchar(ev.TextValue, pValue[1].pText);
        }

        private unsafe void GetJournal_214_EventDesc(TPO.Journal.JournalEvent ev, long eventValue, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            // Same as event 213: the raw value text goes to slot 1.
            TPO.Tools.StrToWchar(ev.TextValue, pValue[1].pText);
        }
    }
}
