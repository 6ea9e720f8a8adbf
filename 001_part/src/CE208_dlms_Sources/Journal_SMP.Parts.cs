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

    /// <summary>
    /// Исполнения счётчика (CSSD V2, "SCSD_()") с одним датчиком вскрытия (журнал Elock, 002: v2.Journal_IEC_Elock
    /// перечисляет те же значения 3030, 3031, 3033, 3034, 3087, 3088; соответствие имён числам внутри набора не известно)
    /// </summary>
    static class Skop
    {
        public const int CE208SMPA103_CE208SMPA104 = 3030;
        public const int CE208SMPA101 = 3031;
        public const int CE208SMPA102 = 3033;
        public const int CE208SMPA301 = 3034;
        public const int CE208SMPA302 = 3087;
        public const int CE208SMPA303 = 3088;
    }
}
