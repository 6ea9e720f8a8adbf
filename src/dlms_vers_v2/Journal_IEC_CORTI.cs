/*
 * Journal source whose event description is the low byte of Values[0], written as a signed decimal
 * number.
 */
using System;
using TPO.Journal;
using dlms_vers_v1;
using TPO.Data;

namespace dlms_vers_v2
{
    class Journal_IEC_CORTI : Journal_IEC
    {
        public Journal_IEC_CORTI(int CaptionID, int SourceID, String obis, int valCnt)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            readCSCD = false;
        }

        /// <summary>
        /// Does not call Init, so CaptionID, SourceID, obis and valCnt are not set by this
        /// constructor.
        /// </summary>
        public Journal_IEC_CORTI()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent ev = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
            // The cast keeps the low 8 bits as a signed value: 200 becomes -56, and 255 becomes
            // -1.
            sbyte arr = (sbyte)ev.Values[0];
            TPO.Tools.StrToWchar((arr).ToString(), pValue->pText);
        }
    }
}
