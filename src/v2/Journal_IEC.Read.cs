/*
 * Builds an IEC journal reader and fills its event list from the meter in one of two ways: group
 * reads over logName, or a walk back from pointerName to the start of the interval. Both read
 * methods open the session with readCSCD and pass lastIndex by reference so the reader can update
 * it. They then report the size of the whole list through pCount.
 */
using TPO.Journal;

namespace v2
{
    partial class Journal_IEC
    {
        public Journal_IEC()
        {
        }

        public Journal_IEC(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            // readCSCD starts false. Both read methods pass this flag to OpenSession.
            readCSCD = false;
            this.groupNumbCommand = groupNumbCommand;
        }

        /// <summary>Групповое чтение записей журнала (logName(i,n)), события интервала - в список</summary>
        protected unsafe void GetJournalEventsByGroup(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            IecJournalRecords.OpenSession(Session, readCSCD);
            IecJournalRecords.ReadByGroup(Session, logName, depth, StartDT, EndDT, list, ref lastIndex);
            *pCount = (uint)list.GetCount();
        }

        /// <summary>Чтение записей журнала от указателя pointerName назад до начала интервала</summary>
        protected unsafe void GetJournalEventsByInterval(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            IecJournalRecords.OpenSession(Session, readCSCD);
            IecJournalRecords.ReadByInterval(logName, pointerName, depth, StartDT, EndDT, list, ref lastIndex);
            *pCount = (uint)list.GetCount();
        }
    }
}
