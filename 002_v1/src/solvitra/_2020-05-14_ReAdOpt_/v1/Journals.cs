using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TPO.Journal;
using static ce308.Prot;
using static TPO.Tools;

namespace v1
{
    class Journal_ElPL : JSource
    {
        public int logNumber;
        public bool isWriteJournal;

        public int maxCount;

        public uint IndexXX;
        public uint COUNTXX;

        protected uint lastIndex;
        protected JournalEventList list;

        public String GetA32(String readVal)
        {
            int sepIndex = 0;
            for (uint i = 4; i > 0 && sepIndex >= 0; i--)
            {
                sepIndex = readVal.IndexOf(',', sepIndex + 1);
            }
            return sepIndex > 0 ? readVal.Substring(sepIndex + 1) : "";
        }

        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            JournalEvent _event = list.GetEvent(EventID);
            DateTime _DT = _event.GetDT();
            SetDateToBuffer(pEventDT, _DT);
            *(UInt64*)(pCode) = (uint)(_event.Gethex8() + SourceID * 256);
        }
    }

    class Journal_Write : Journal_ElPL
    {
        public bool ignorPort;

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
    }
    class Journal_BreakVoltaQ___ : Journal_VOLTAPOW
    {
        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, UInt32* pCount, void* pProcessCallBack)
        {
            list.ClearList();
            list.Revers();

            *pCount = (uint)list.GetCount();
        }
    }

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
            this.capt_V0 = capt_V0;
            this.isWriteJournal = isWriteJournal;
            this.maxCount = maxCount;
        }
    }
    
	class Journal_WriteWithBitCaptions : Journal_ElPL
	{
		int capt_V0;
        public bool ignorPort;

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
    }
    class Journal_Text : Journal_ElPL
    {
        int capt_V0;
        int capt_Info;
        int capt_fixed;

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
            capt_none = 5341;
            this.maxCount = maxCount;
        }
    }
}
