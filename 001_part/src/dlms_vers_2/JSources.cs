using TPO;
using TPO.Journal;

namespace dlms_vers_v3
{
    //журнал внутренних DiffProfile
    class JournalDifU : JSource
    {
        protected JournalEventDiffList _list;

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
