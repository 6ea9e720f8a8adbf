/*
 * Journal source whose description fills two text buffers from Values[0]: the low byte and the
 * next byte. It then overwrites the first byte of each buffer with a flag derived from those
 * bytes.
 */
using System;
using TPO.Journal;
using dlms_vers_v1;
using TPO.Data;

namespace dlms_vers_v2
{
    class Journal_IEC_Stat : Journal_IEC
    {
        public Journal_IEC_Stat(int CaptionID, int SourceID, String obis, int valCnt)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            readCSCD = false;
        }

        public Journal_IEC_Stat()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent ev = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
            Int64 val = ev.Values[0];
            // Splits the value into two bytes: 0x0120 gives resQual 0x20 and resStatus 0x01.
            int resQual = (int)val & 0xff;
            int resStatus = (int)((val >> 8) & 0xff);
            TPO.Tools.IntToBin((uint)resQual, (byte*)pValue->pText, 8, 1);
            // pValue is indexed as an array here, so the caller must supply at least two
            // EVENT_VALUE entries.
            TPO.Tools.IntToBin((uint)resStatus, (byte*)pValue[1].pText, 8, 1);

            // x is true only for resQual 0. t is 1 only when resStatus has no bits set other than
            // bit 5 (mask 0xdf), so 0x20 gives 1 and 0x01 gives 0.
            Boolean x = (resQual == 0);
            int t;
            t = ((resStatus & 0xdf) == 0) ? 1 : 0;
            *(bool*)(pValue->pText) = x;
            *(sbyte*)(pValue[1].pText) = (sbyte)t;
            
        }
    }
}
