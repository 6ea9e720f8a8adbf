/*
 * Defines journal readers that fetch one device log through v2.IecJournalRecords and format its
 * records into viewer value slots. In Journal_ElPL, GetJournalEvents resets the per-read state and
 * reads up to maxCount records of the LGW or LGE log numbered logNumber. It parses each record
 * with CashRecords.Parse and passes time, record number, event byte and A32 text to list.AddEvent.
 * GetJournalEventCode and GetJournalEventDesc then look events up by index, so they must follow a
 * read. Each Journal_ElPL subclass overrides only GetJournalEventDesc: it writes the record number
 * into slot 0 through SetEventNumber, then decodes hex8 or A32 into the later slots.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TPO.Journal;
using static ce308.Prot;
using static TPO.Tools;

namespace v1
{
    /// <summary>
    /// This is the base reader and also a journal in its own right: its own GetJournalEventDesc
    /// fills the seal number, state flags and counter.
    /// </summary>
    class Journal_ElPL : JSource
    {
        /// <summary>
        /// The two-digit log number in the read command; for example, 5 gives LGW05 or LGE05.
        /// </summary>
        public int logNumber;
        /// <summary>
        /// True selects the LGW prefix, false selects LGE.
        /// </summary>
        public bool isWriteJournal;

        /// <summary>
        /// The number of records requested per read, starting from index 1.
        /// </summary>
        public int maxCount;

        /// <summary>
        /// The start index and count of the last read; GetJournalEvents sets them to 1 and maxCount
        /// each time.
        /// </summary>
        public uint IndexXX;
        public uint COUNTXX;

        /// <summary>
        /// Counts the records the read loop passed to AddEvent, which need not equal the list count
        /// written to *pCount.
        /// </summary>
        protected uint lastIndex;
        protected JournalEventList list;

        /// <summary>
        /// Returns the text after the fourth comma of a record, which is the A32 field; for
        /// example, "12,01.02.03,10:00:00,05,1A2B" gives "1A2B". The search starts at index 1 and
        /// stops once IndexOf returns -1, which makes the result empty. A comma at index 0 is never
        /// counted.
        /// </summary>
        public String GetA32(String readVal)
        {
            int sepIndex = 0;
            for (uint i = 4; i > 0 && sepIndex >= 0; i--)
            {
                sepIndex = readVal.IndexOf(',', sepIndex + 1);
            }
            return sepIndex > 0 ? readVal.Substring(sepIndex + 1) : "";
        }

        /// <summary>
        /// Packs hex8 + SourceID * 256 into the code slot; for example, hex8 5 with SourceID 2
        /// gives 517. The sum is cut to 32 bits before the 64-bit write.
        /// </summary>
        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            JournalEvent _event = list.GetEvent(EventID);
            DateTime _DT = _event.GetDT();
            SetDateToBuffer(pEventDT, _DT);
            *(UInt64*)(pCode) = (uint)(_event.Gethex8() + SourceID * 256);
        }

        /// <summary>
        /// Does nothing; every derived constructor shown runs Init and creates list itself, and a
        /// new subclass must do the same or list stays null.
        /// </summary>
        public Journal_ElPL()
        {
        }

        /// <summary>
        /// MarshalAs U1 marshals each bool parameter as a single byte for unmanaged callers; the
        /// same attribute appears on every bool parameter in these constructors.
        /// </summary>
        public Journal_ElPL(int CaptionID, int SourceID, int logNumber,
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }

        /// <summary>
        /// Читает журнал logNumber: LGWnn(1,maxCount) (журнал изменений) или LGEnn(1,maxCount) (журнал событий),
        /// записи от последней к ранним "R,dd.mm.yy,hh:mm:ss,HH,A32"; в список - события интервала.
        /// </summary>
        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, UInt32* pCount, void* pProcessCallBack)
        {
            // The interval bounds serve two purposes: start ends the read loop, and both bounds
            // are passed on to AddEvent.
            DateTime start = ToDateTime(StartDT);
            DateTime end = ToDateTime(EndDT);

            v2.IecJournalRecords.OpenSession(Session, false);
            // Resets all per-read state so that a repeated call starts from an empty list and
            // index 1.
            list.ClearList();
            IndexXX = 1;
            COUNTXX = (uint)maxCount;
            lastIndex = 0;
            // Builds the log name from prefix and two-digit number, so write journal 3 gives
            // "LGW03", and reads with start index 1 and count maxCount.
            foreach (String readVal in v2.IecJournalRecords.ReadList(String.Format("{0}{1:D2}", isWriteJournal ? "LGW" : "LGE", logNumber), (int)IndexXX, (int)COUNTXX))
            {
                String numbers, hex32;
                DateTime dt;
                int hex8;

                // Records arrive newest first, so the first record older than start ends the loop,
                // as does the first record Parse rejects; records after either one are never
                // examined.
                if (!CashRecords.Parse(readVal, out numbers, out dt, out hex8, out hex32) || dt < start)
                    break;
                // The event number is the HexParse value of the numbers field, and the A32 text is
                // cut from the raw record by GetA32.
                list.AddEvent(dt, HexParse(numbers), hex8, GetA32(readVal), start, end);
                lastIndex++;
            }
            *pCount = (uint)list.GetCount();
        }

        /// <summary>Номер записи (Int64) в первое значение события, время события</summary>
        protected unsafe JournalEvent SetEventNumber(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue)
        {
            // Slot 0 receives a raw 64-bit write, so its pText must point at 8 writable bytes. The
            // event is returned so that callers can read hex8 and hex32 without a second lookup.
            JournalEvent _event = list.GetEvent(EventID);
            SetDateToBuffer(pEventDT, _event.GetDT());
            *(long*)pValue[0].pText = _event.GetEvNumb();
            return _event;
        }

        /// <summary>Уровень доступа (hex8 >> 6) и интерфейс (hex8 &amp; 3) изменения - флаги списков</summary>
        protected static unsafe void SetLevelPort(uint hex8, EVENT_VALUE* pLevel, EVENT_VALUE* pPort)
        {
            // Turns each field into a one-hot flag: the level is hex8 >> 6 and the port is hex8 &
            // 3. For example, hex8 0x81 gives level 2, flag 0b100, and port 1, flag 0b10. A null
            // pPort skips the port slot and leaves its buffer untouched.
            IntToBin(1u << (int)(hex8 >> 6), (byte*)pLevel->pText, pLevel->nTextLength);
            if (pPort != null)
                IntToBin(1u << (int)(hex8 & 3), (byte*)pPort->pText, pPort->nTextLength);
        }

        /// <summary>Электронная пломба: номер, состояние (hex8 &amp; 3, бит 2 - флаг 5117), счётчик (hex32)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            uint hex8 = _event.Gethex8();
            // The flag word holds a one-hot bit for state hex8 & 3, plus bit 4 when hex8 bit 2 is
            // set; for example, hex8 6 gives 4 | 16 = 20. An empty A32 is written as counter 0.
            IntToBin((1u << (int)(hex8 & 3)) | ((hex8 & 4) << 2), (byte*)pValue[1].pText, pValue[1].nTextLength);
            *(long*)pValue[2].pText = _event.Gethex32() == "" ? 0 : HexParse(_event.Gethex32());
        }
    }

    class Journal_Write : Journal_ElPL
    {
        /// <summary>
        /// When true, descriptions skip the interface slot.
        /// </summary>
        public bool ignorPort;

        /// <summary>
        /// This overload leaves ignorPort false.
        /// </summary>
        public Journal_Write(int CaptionID, int SourceID, int logNumber, 
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
            ignorPort = false;
        }

        public Journal_Write(int CaptionID, int SourceID, int logNumber, 
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount,
            [MarshalAs(UnmanagedType.U1)] bool ignorPort)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
            this.ignorPort = ignorPort;
        }

        /// <summary>Номер, уровень доступа, интерфейс, записанное значение (A32)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            // With ignorPort set, the port slot is skipped but the slots are not shifted: the A32
            // text still goes to slot 3.
            SetLevelPort(_event.Gethex8(), &pValue[1], ignorPort ? null : &pValue[2]);
            StrToWchar(_event.Gethex32(), pValue[3].pText);
        }
    }

	class Journal_PayMent : Journal_ElPL
	{
		public bool spodes;

        public Journal_PayMent(int CaptionID, int SourceID, int logNumber,
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount,
            [MarshalAs(UnmanagedType.U1)] bool spodes)
        {
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.logNumber = logNumber;
			this.isWriteJournal = isWriteJournal;
			this.maxCount = maxCount;
			this.spodes = spodes;
        }

        /// <summary>Номер, уровень доступа, интерфейс, сумма платежа (A32, шестнадцатеричная)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            // Writes level and port flags as in the write journal, but here the port slot is
            // always filled.
            SetLevelPort(_event.Gethex8(), &pValue[1], &pValue[2]);
            // Turns A32 into a decimal string through HexParse. An empty A32 stays an empty string
            // instead of becoming 0, unlike the seal counter in the base class.
            StrToWchar(_event.Gethex32() == "" ? "" : HexParse(_event.Gethex32()).ToString(), pValue[3].pText);
        }
	}

    class Journal_PSW : Journal_ElPL
    {
        public Journal_PSW(int CaptionID, int SourceID, int logNumber, 
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, уровень доступа (пароль) hex8 >> 6</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            // Only the access-level slot is written; the null argument skips the port.
            SetLevelPort(_event.Gethex8(), &pValue[1], null);
        }
    }
    /// <summary>
    /// A reader built on Journal_VOLTAPOW whose GetJournalEvents does not contact the device: it
    /// empties list, reverses it and reports its count.
    /// </summary>
    class Journal_BreakVoltaQ___ : Journal_VOLTAPOW
    {
        public Journal_BreakVoltaQ___(int CaptionID, int SourceID)
            : base(CaptionID, SourceID)
        {
        }

        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, UInt32* pCount, void* pProcessCallBack)
        {
            list.ClearList();
            list.Revers();

            *pCount = (uint)list.GetCount();
        }
    }

    /// <summary>
    /// Writes only slot 1 after the number; no level or port flags are written for this journal.
    /// </summary>
    class Journal_SyncWatch : Journal_ElPL
    {
        public Journal_SyncWatch(int CaptionID, int SourceID, int logNumber, 
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, записанное время (A32 - секунды от 01.01.2000, шестнадцатеричные)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(_event.Gethex32() == "" ? "" : Module1.FormatTimeSince2000(_event.Gethex32()), pValue[1].pText);
        }
    }

    class Journal_StatReleAlrm : Journal_ElPL
    {
        private bool _loadRelay;

        public Journal_StatReleAlrm(int CaptionID, int SourceID, int logNumber,
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount, 
            [MarshalAs(UnmanagedType.U1)] bool loadRelay)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
            _loadRelay = loadRelay;
        }

        /// <summary>Номер, причина срабатывания / возврата реле (hex8)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            // Only the low byte of hex8 reaches FormatCode, through the byte cast.
            StrToWchar(Module1.FormatCode((byte)_event.Gethex8()), pValue[1].pText);
        }
    }

    class Journal_EvNum : Journal_ElPL
    {
        int capt_V0;

        public Journal_EvNum(int CaptionID, int SourceID, int logNumber, int capt_V0,
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            // The base caption is passed, together with hex8 and the A32 text, to
            // Module1.FormatCaption.
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, событие: надпись capt_V0 + hex8 (и A32)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(Module1.FormatCaption((byte)_event.Gethex8(), _event.Gethex32(), capt_V0), pValue[1].pText);
        }
    }
    
	class Journal_WriteWithBitCaptions : Journal_ElPL
	{
		int capt_V0;
        public bool ignorPort;

        /// <summary>
        /// This overload leaves ignorPort false.
        /// </summary>
        public Journal_WriteWithBitCaptions(int CaptionID, int SourceID, int logNumber, 
            int capt_V0, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.logNumber = logNumber;
			this.capt_V0 = capt_V0;
			this.isWriteJournal = isWriteJournal;
			this.maxCount = maxCount;
            ignorPort = false;
        }

        public Journal_WriteWithBitCaptions(int CaptionID, int SourceID, int logNumber, 
            int capt_V0, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount,
            [MarshalAs(UnmanagedType.U1)] bool ignorPort)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
            this.ignorPort = ignorPort;
        }

        /// <summary>Номер, уровень доступа, интерфейс, изменённые параметры: надписи capt_V0 + i установленных битов A32</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            // An empty A32 means no changed parameters; otherwise HexUint32Parse gives a 32-bit
            // mask.
            uint bits = _event.Gethex32() == "" ? 0 : HexUint32Parse(_event.Gethex32());
            String str = "";
            // Each set bit i of the mask adds caption capt_V0 + i, lowest bit first, joined by ";
            // "; for example, mask 5 with capt_V0 6000 gives captions 6000 and 6002. The unsigned
            // shift 1u << i keeps bit 31 testable.
            for (int i = 0; i < 32; i++)
            {
                if ((bits & (1u << i)) != 0)
                    str += (str == "" ? "" : "; ") + GetCaption(capt_V0 + i);
            }
            SetLevelPort(_event.Gethex8(), &pValue[1], ignorPort ? null : &pValue[2]);
            StrToWchar(str, pValue[3].pText);
        }
	}

    class Journal_EventsDo : Journal_ElPL
    {
        int capt_V0;

        public Journal_EventsDo(int CaptionID, int SourceID, int logNumber, 
            int capt_V0, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, выполненное действие (надпись 5342)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            // The record's hex8 and A32 are not decoded: slot 1 always gets caption 5342, the same
            // text GetJournalEventA32Transcript uses for journals 3 and 31.
            SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(GetCaption(5342), pValue[1].pText);
        }
    }
    class Journal_Events : Journal_ElPL
    {
        int capt_V0;
        int capt_none;

        public Journal_Events(int CaptionID, int SourceID, int logNumber, 
            int capt_V0, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, 
            int capt_none, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            this.capt_none = capt_none;
            this.maxCount = maxCount;
        }

        /// <summary>
        /// This shorter overload fixes capt_none at 5341.
        /// </summary>
        public Journal_Events(int CaptionID, int SourceID, int logNumber, 
            int capt_V0, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            capt_none = 5341;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, события: надписи capt_V0 + i установленных битов hex8 (нет - capt_none)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(Module1.FormatFlags((byte)_event.Gethex8(), _event.Gethex32(), capt_V0, capt_none), pValue[1].pText);
        }
    }
    class Journal_Text : Journal_ElPL
    {
        int capt_V0;
        int capt_Info;
        int capt_fixed;

        /// <summary>
        /// capt_fixed fills slot 1 for every record, while capt_V0 and capt_Info only affect the
        /// optional slot 2.
        /// </summary>
        public Journal_Text(int CaptionID, int SourceID, int logNumber, int capt_fixed,
            int capt_V0, int capt_Info, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.capt_V0 = capt_V0;
            this.capt_Info = capt_Info;
            this.capt_fixed = capt_fixed;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, событие (надпись capt_fixed), текст с длительностью A32</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(GetCaption(capt_fixed), pValue[1].pText);
            // Slot 2 is written only when the caller supplies more than two slots, so a two-column
            // viewer gets just the number and the fixed caption.
            if (Count > 2)
                StrToWchar(Module1.FormatText((byte)_event.Gethex8(), _event.Gethex32(), capt_V0, capt_Info), pValue[2].pText);
        }

        /// <summary>
        /// Splits seconds the same way as the other SecToDT helpers: 3725 seconds gives 1:02:05,
        /// and hours grow past 24 without wrapping.
        /// </summary>
        public static string SecToDT(ulong sec)
        {
            ulong ss = sec / 3600;
            return String.Format("{0}:{1:D2}:{2:D2}", ss, (sec - ss * 3600) / 60, sec - (sec / 60) * 60);
        }
    }
    class Journal_BreakVoltaQ : Journal_ElPL
    {
        public Journal_BreakVoltaQ(int CaptionID, int SourceID, int logNumber, 
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, пропадание / появление напряжения (бит 0 hex8) и длительность A32</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(Module1.FormatStateDuration((byte)_event.Gethex8(), _event.Gethex32()), pValue[1].pText);
        }

        /// <summary>
        /// Identical to Journal_Text.SecToDT; for example, 90000 gives 25:00:00.
        /// </summary>
        public static string SecToDT(ulong sec)
        {
            ulong ss = sec / 3600;
            return String.Format("{0}:{1:D2}:{2:D2}", ss, (sec - ss * 3600) / 60, sec - (sec / 60) * 60);
        }
    }
    class Journal_DeviatCurre : Journal_ElPL
    {
        public Journal_DeviatCurre(int CaptionID, int SourceID, int logNumber, 
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }
        /// <summary>Номер, отклонение по фазам (hex8)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            // Calls Module1.FormatPhaseStates, while Journal_DeviatVolta below calls
            // FormatPhaseState; the two classes differ only in this call.
            StrToWchar(Module1.FormatPhaseStates((byte)_event.Gethex8()), pValue[1].pText);
        }
    }
    class Journal_DeviatVolta : Journal_ElPL
    {
        public Journal_DeviatVolta(int CaptionID, int SourceID, int logNumber, 
            [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }
        /// <summary>Номер, отклонение по фазам (hex8)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(Module1.FormatPhaseState((byte)_event.Gethex8()), pValue[1].pText);
        }
    }

    class Journal_SelfTestEvents : Journal_ElPL
    {
        int capt_V0;
        int capt_none  ;

        public Journal_SelfTestEvents(int CaptionID, int SourceID, int logNumber, 
            int capt_V0, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, 
            int capt_none, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            this.capt_none = capt_none;
            this.maxCount = maxCount;
        }

        public Journal_SelfTestEvents(int CaptionID, int SourceID, int logNumber, 
            int capt_V0, [MarshalAs(UnmanagedType.U1)] bool isWriteJournal, int maxCount)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.logNumber = logNumber;
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            // Defaults capt_none to 5341, the same value GetJournalEventA32Transcript passes as
            // the no-bits caption for journal 1.
            capt_none = 5341;
            this.maxCount = maxCount;
        }

        /// <summary>Номер, результат самодиагностики: надписи capt_V0 + i битов hex8 (биты 4, 5 - общая надпись)</summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
            JournalEvent _event = SetEventNumber(EventID, pEventDT, pValue);
            StrToWchar(Module1.FormatFlagsCombined((byte)_event.Gethex8(), _event.Gethex32(), capt_V0, capt_none), pValue[1].pText);
        }
    }
}
