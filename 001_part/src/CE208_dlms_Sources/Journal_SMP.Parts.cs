namespace dlms_vers_v2
{
    partial class Journal_SMP
    {
        public Journal_SMP(int CaptionID, int SourceID)
        {
            Init(CaptionID, SourceID);
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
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

        // события 213 и 214: расшифровка значения не известна, показывается прочитанное значение события
        private unsafe void GetJournal_213_EventDesc(TPO.Journal.JournalEvent ev, long eventValue, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            TPO.Tools.StrToWchar(ev.TextValue, pValue[1].pText);
        }

        private unsafe void GetJournal_214_EventDesc(TPO.Journal.JournalEvent ev, long eventValue, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            TPO.Tools.StrToWchar(ev.TextValue, pValue[1].pText);
        }
    }
}
