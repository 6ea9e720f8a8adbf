using System;
using TPO.Journal;
using dlms_vers_v1;
using TPO.Data;

namespace dlms_vers_v2
{
    class Journal_IEC : JSource
    {
        protected String obis;
        protected uint lastIndex;
        protected JournalEventList list;
        protected int valCnt;
        protected int codeCaption;
        protected bool readCSCD;

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent ev = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
            TPO.Tools.StrToWchar(TPO.Tools.GetCaption(codeCaption), *(((int*)pValue) + 3));
        }

        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, Int64* pCode)
        {
            JournalEvent ev = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
            *pCode = ev.Values[0] + (SourceID << 8);
        }
    }
}
