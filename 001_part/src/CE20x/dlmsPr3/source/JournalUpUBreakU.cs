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

        /// <summary>Окончание события, значения</summary>
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEventDifU ev = _list.GetEvent(EventID);

            Tools.SetDateToBuffer(pEventDT, ev.StartDT);
            Tools.SetDateToBuffer((DATETIME*)pValue[0].pText, ev.EndDT);
            for (int k = 1; k < Count; k++)
                *(double*)pValue[k].pText = ev.Values[k - 1];
        }

        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;
            JournalEventDifU eventDifU = _list.GetEvent(EventID); 
            Tools.SetDateToBuffer(pEventDT, eventDifU.StartDT);
        }
    }
}
