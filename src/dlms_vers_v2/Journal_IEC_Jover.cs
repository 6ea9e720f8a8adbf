/*
 * Journal source that writes each event's Values[0] as binary flags into the description text
 * buffer.
 */
using System;
using TPO.Journal;
using dlms_vers_v1;
using TPO.Data;

namespace dlms_vers_v2
{
    class Journal_IEC_Jover : Journal_IEC
    {
        public Journal_IEC_Jover(int CaptionID, int SourceID, String obis, int valCnt)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            readCSCD = false;
        }

        /// <summary>
        /// Like the other parameterless constructors here, it skips Init and leaves obis and valCnt
        /// unset.
        /// </summary>
        public Journal_IEC_Jover()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        /// <summary>Флаги значения события (по байту на пункт списка)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent ev = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
            // The uint cast keeps the low 32 bits of Values[0]; nTextLength is passed as the
            // length for IntToBin.
            TPO.Tools.IntToBin((uint)ev.Values[0], (byte*)pValue->pText, pValue->nTextLength);
        }
    }
}
