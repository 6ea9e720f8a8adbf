using TPO.Journal;

namespace v1
{
    /// <summary>
    /// Журнал напряжения и мощности (10650) и основа журнала отключений напряжения Journal_BreakVoltaQ___ (10666).
    /// Ни один счётчик не строит эти журналы (JJournalsDlmsV1.CreateJournalVoltaPow / CreateJournalUSwitchOff
    /// не вызываются), поэтому чтение событий не задано: журнал возвращает пустой список.
    /// </summary>
    class Journal_VOLTAPOW : JSource
    {
        /// <summary>
        /// Protected so Journal_BreakVoltaQ___ can clear and reverse it.
        /// </summary>
        protected JournalEventList list;

        public Journal_VOLTAPOW(int CaptionID, int SourceID)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
        }

        /// <summary>
        /// Opens no session and reads nothing; the list is cleared, so the count is always 0.
        /// </summary>
        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            list.ClearList();
            *pCount = (uint)list.GetCount();
        }
    }

    /// <summary>Журнал напряжений (10659, JJournalsDlmsV1.CreateJournalVoltUUUUU, не вызывается ни одним счётчиком)</summary>
    class Journal_UUU : JSource
    {
        protected JournalEventList list;

        public Journal_UUU(int CaptionID, int SourceID)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
        }

        /// <summary>
        /// Like Journal_VOLTAPOW, this always reports 0 events.
        /// </summary>
        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            list.ClearList();
            *pCount = (uint)list.GetCount();
        }
    }
}
