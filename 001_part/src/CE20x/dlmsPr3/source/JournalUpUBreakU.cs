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

        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            *pCode = SourceID << 8;
            JournalEventDifU eventDifU = _list.GetEvent(EventID); 
            Tools.SetDateToBuffer(pEventDT, eventDifU.StartDT);
        }
    }
}
