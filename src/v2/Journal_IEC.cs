/*
 * Journal sources that read a meter's event journals and hand each event to the host through
 * JSource overrides. GetJournalEvents picks group or interval reading from
 * ce308.Prot.dll.IsGroupRead, and both fill the shared JournalEventList. The host then asks for
 * each event by EventID, which is an index into that list; an index past the end yields
 * JournalEventList's placeholder event. Subclasses differ only in constructor settings and in how
 * GetJournalEventDesc packs an event's values into the EVENT_VALUE buffers. The full
 * Journal_IEC_Elock constructor is the only one that sets readCSCD to true.
 */
using System;
using TPO.Journal;
using ce308;
using TPO;

namespace v2
{
    partial class Journal_IEC : JSource
    {
        protected uint lastIndex; // последний индекс до которого добавлены уже записи
        protected JournalEventList list;
        protected string logName = "";
        protected string pointerName = "";
        protected int groupNumbCommand = 0;
        /// <summary>
        /// The default of 50 holds only for parameterless construction; the full constructors
        /// overwrite it.
        /// </summary>
        protected int depth = 50;
        protected bool readCSCD = false;
        protected int codeCaption = 0;

        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            if (ce308.Prot.dll.IsGroupRead)
                this.GetJournalEventsByGroup(Session, StartDT, EndDT, pCount, pProcessCallBack);
            else
                this.GetJournalEventsByInterval(Session, StartDT, EndDT, pCount, pProcessCallBack);
        }

        /// <summary>
        /// The base description writes the caption text chosen by codeCaption rather than the
        /// event's values.
        /// </summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            DateTime dt = this.list.GetEvent(EventID).GetDT();
            Tools.SetDateToBuffer(pEventDT, dt);
            Tools.StrToWchar(Tools.GetCaption(codeCaption), pValue->pText);
        }

        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            JournalEvent EV = this.list.GetEvent(EventID);

            DateTime dt = EV.GetDT();
            Tools.SetDateToBuffer(pEventDT, dt);

            // SourceID fills the bits from 32 up, values[2] bits 24 up, values[1] bits 16 up and
            // values[0] the low bits. SourceID 3 with values 5, 30, 14 gives 12884901888 +
            // 234881024 + 1966080 + 5 = 13121748997.
            long valHour = (long)(EV.GetValues()[2] << 24);
            long valMinut = (long)(EV.GetValues()[1] << 16);
            long valVal = (EV.GetValues()[0]);
            *pCode = (long)(valVal + (long)(SourceID * (long)0x100000000) + valMinut + valHour);
        }

    }

    class Journal_IEC_CORTI : Journal_IEC
    {
        public Journal_IEC_CORTI(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            // Init receives the caption and source IDs; the remaining arguments configure which
            // log is read and how deep.
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            readCSCD = false;
            this.groupNumbCommand = groupNumbCommand;
        }

        /// <summary>
        /// This constructor skips Init and leaves logName, pointerName and depth at their field
        /// defaults.
        /// </summary>
        public Journal_IEC_CORTI()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent EV = this.list.GetEvent(EventID);
            DateTime dt = EV.GetDT();
            Tools.SetDateToBuffer(pEventDT, dt);
            // Writes values[0] as decimal text instead of a caption.
            int numbVal = EV.GetValues()[0];
            string str = numbVal.ToString();
            Tools.StrToWchar(str, pValue->pText);
        }
    }

    class Journal_IEC_Write : Journal_IEC
    {
        public Journal_IEC_Write(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            readCSCD = false;
            this.groupNumbCommand = groupNumbCommand;
        }

        public Journal_IEC_Write()
        {
            list = new JournalEventList();
            list.ClearList();
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent EV = this.list.GetEvent(EventID);
            DateTime dt = EV.GetDT();
            Tools.SetDateToBuffer(pEventDT, dt);
            byte* pData = (byte*)pValue->pText;
            // Writes values[0] as binary filling nTextLength bytes of the text buffer.
            Tools.IntToBin((uint)EV.GetValues()[0], pData, pValue->nTextLength);
        }
    }

    class Journal_IEC_Phase : Journal_IEC
    {
        public Journal_IEC_Phase(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            readCSCD = false;
            this.groupNumbCommand = groupNumbCommand;
        }

        public Journal_IEC_Phase()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent EV = this.list.GetEvent(EventID);
            Tools.SetDateToBuffer(pEventDT, EV.GetDT());
            Tools.IntToBin((uint)EV.GetValues()[0], (byte*)pValue->pText, pValue->nTextLength);
        }
    }

    class Journal_IEC_Jover : Journal_IEC
    {
        public Journal_IEC_Jover(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            readCSCD = false;
            this.groupNumbCommand = groupNumbCommand;
        }

        public Journal_IEC_Jover()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent EV = this.list.GetEvent(EventID);
            Tools.SetDateToBuffer(pEventDT, EV.GetDT());
            Tools.IntToBin((uint)EV.GetValues()[0], (byte*)pValue->pText, pValue->nTextLength);
        }
    }

    class Journal_IEC_Stat : Journal_IEC
    {
        public Journal_IEC_Stat(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            readCSCD = false;
            this.groupNumbCommand = groupNumbCommand;
        }

        public Journal_IEC_Stat()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent EV = this.list.GetEvent(EventID);
            DateTime dt = EV.GetDT();
            Tools.SetDateToBuffer(pEventDT, dt);
            byte* pData = (byte*)pValue->pText;
            // Two EVENT_VALUE entries are written, so the host must supply at least two. Each
            // 8-byte field is filled, then its first byte is overwritten with a flag.
            byte* pData2 = (byte*)pValue[1].pText;
            int valShunt = EV.GetValues()[0];
            int valRack = EV.GetValues()[1];
            Tools.IntToBin((uint)valShunt, pData, 8, 1);
            Tools.IntToBin((uint)valRack, pData2, 8, 1);
            bool valShuntBool = (valShunt == 0 ? true : false);
            // The shunt flag is true when values[0] is 0. Masking with 0xDF ignores bit 0x20: a
            // rack value of 0x20 gives 1, and 0x21 gives 0.
            sbyte valoRackByte = (sbyte)((valRack & 0xDF) == 0 ? 1 : 0);//по маске замыкаем флаг температуры
            *((bool*)pData) = valShuntBool;
            *((sbyte*)pData2) = valoRackByte;
        }
    }

    class Journal_IEC_Elock : Journal_IEC
    {
        public Journal_IEC_Elock(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            readCSCD = true;
            this.groupNumbCommand = groupNumbCommand;
        }

        public Journal_IEC_Elock()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            DateTime dt = this.list.GetEvent(EventID).GetDT();
            Tools.SetDateToBuffer(pEventDT, dt);
            byte* pData = (byte*)pValue->pText;
            *((sbyte*)pData) = (sbyte)0;
            *((sbyte*)pData + 1) = (sbyte)0;
            // Both flag bytes are cleared first, so exactly one of them ends up as 1, chosen by
            // ce308.Prot.dll.Info.Skop.V2 rather than by the event itself.
            int valueRack = ce308.Prot.dll.Info.Skop.V2;

            switch (valueRack)
            {
                case 3030:
                case 3031:
                case 3033:
                case 3034:
                case 3087:
                case 3088:
                    {
                        (*(sbyte*)pData) = 1;
                        break;
                    }
                default:
                    {
                        (*((sbyte*)pData + 1)) = 1;
                        break;
                    }
            }
        }
    }

    class Journal_IEC_Elock2 : Journal_IEC
    {
        public Journal_IEC_Elock2(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
        {
            this.Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logName = logName;
            this.pointerName = pointerName;
            this.depth = depth;
            this.codeCaption = codeCaption;
            readCSCD = false;
            this.groupNumbCommand = groupNumbCommand;
        }

        public Journal_IEC_Elock2()
        {
            list = new JournalEventList();
            list.ClearList();
            readCSCD = false;
        }

        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent EV = list.GetEvent(EventID);
            DateTime dt = EV.GetDT();
            Tools.SetDateToBuffer(pEventDT, dt);
            byte* paraPtr = (byte*)pValue->pText;
            // The first nTextLength - 1 bytes take values[0]. The last byte is 1 when that value
            // is 0, and 0 otherwise. With nTextLength 5, bytes 0-3 hold the value and byte 4 the
            // flag.
            Tools.IntToBin((uint)EV.GetValues()[0], paraPtr, pValue->nTextLength - 1);
            byte valEl = (byte)(EV.GetValues()[0] == 0 ? 1 : 0);
            *(byte*)(((byte*)paraPtr) + (pValue->nTextLength - 1)) = valEl;
        }
    }
}
