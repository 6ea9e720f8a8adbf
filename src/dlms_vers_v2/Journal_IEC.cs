/*
 * Base journal source over one buffer object. GetJournalEvents fills the internal JournalEventList
 * for an interval. The later description and code calls read events back by their index in that
 * list. Because the list lives in the object, those calls only make sense after the read that
 * filled it.
 */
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

        public Journal_IEC()
        {
        }

        public Journal_IEC(int CaptionID, int SourceID, String obis, int valCnt, int codeCaption)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            this.codeCaption = codeCaption;
            // Every constructor in these files sets readCSCD to false, so the extra session block
            // in GetJournalEvents runs only where other code sets it true.
            readCSCD = false;
        }

        /// <summary>
        /// События буфера obis (IC7) за интервал: запись {дата-время, значение} - valCnt столбцов вместе со временем
        /// (1 - только время); Values[0] - значение. Для readCSCD сначала читается исполнение счетчика SCSD_() по МЭК
        /// (Info.Skop, нужно описанию событий)
        /// </summary>
        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            if (readCSCD)
            {
                // Opens a separate session for this read and closes it again before ReadEvents is
                // called on Session.
                ce308.Prot.dll.OpenSesWhithIdentif(Session, true);
                ce308.Prot.dll.GetSkop(Session);
                ce308.Prot.dll.CloseSes();
            }
            DlmsJournalRecords.ReadEvents(Session, obis, valCnt, StartDT, EndDT, list, pCount);
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            // EventID is used as a list index; indexes past the end get the placeholder event.
            JournalEvent ev = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
            // The text is the same caption for every event of this journal; only the time differs.
            TPO.Tools.StrToWchar(TPO.Tools.GetCaption(codeCaption), pValue->pText);
        }

        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, Int64* pCode)
        {
            // The event code places SourceID in the bits from 8 upward and adds Values[0]. For
            // example, SourceID 3 and value 5 give 768 + 5 = 773. Values of 256 or more reach into
            // the SourceID bits.
            JournalEvent ev = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
            *pCode = ev.Values[0] + (SourceID << 8);
        }
    }
}
