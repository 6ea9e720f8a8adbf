/*
 * Base journal source that keeps a buffer OBIS code, the value count per record and a
 * JournalEventList. GetJournalEvents fills that list from the meter for a time interval.
 * GetJournalEventDesc and GetJournalEventCode then look records up in it by EventID, so they
 * depend on a prior fill. The subclasses here override only GetJournalEventDesc.
 */
using System;
using TPO.Journal;
using TPO;

namespace dlms_vers_v3
{
	// базовый класс для журналов
	class JournalSpodes : JSource
	{
		protected string obis;
		protected uint lastIndex;
		protected JournalEventList list;
		protected int ValueCnt;
		protected int MaxEvent;				// максимальное кол. событий, поддерживаемых счетчиком
		protected int CaptEventId;			// captionId -- первого события журнала

		public JournalSpodes()
		{
		}

		public JournalSpodes(int CaptionID, int SourceID, string obis, int valCnt, int maxEvents, int captID)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.obis = obis;
			ValueCnt = valCnt;
			MaxEvent = maxEvents;
			CaptEventId = captID;
		}

		// события буфера obis (IC7) за интервал: запись {дата-время, значение1 .. значениеValueCnt}
		// (Values[0] - код события, далее - значения журнала по его описанию)
		public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
		{
			DlmsJournalRecords.ReadEvents(Session, obis, ValueCnt + 1, StartDT, EndDT, list, pCount);
		}

		public static string SecToDT(long sec)
		{
			// Example: 3725 s gives 1, 2 and 5, printed "1:02:05". Hours do not wrap, so 90000 s
			// gives "25:00:00".
			long h = sec / 3600;
			long m = (sec - h * 3600) / 60;
			long s = (sec - sec / 60 * 60);
			string S1 = ((ulong)h) + ":" + ((ulong)m).ToString("D2") + ":" + ((ulong)s).ToString("D2");
			return S1;
		}


		public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent ev = list.GetEvent(EventID);

			TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
			int i = (int)ev.Values[0];
			if (i >= 1 && i <= MaxEvent)
			{
				TPO.Tools.StrToWchar(TPO.Tools.GetCaption(i + CaptEventId - 1), pValue[0].pText);
			}
			else
			{
				TPO.Tools.StrToWchar(i.ToString(), pValue[0].pText);
			}
			TPO.Tools.StrToWchar(SecToDT(ev.Values[1]), pValue[1].pText);		}

		// функция выдачи кода значения 
		public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, Int64* pCode)
		{
			// The code is Values[0] plus SourceID shifted left by 8. Source 2 with event 5 gives
			// 517, so codes from different sources stay apart while event codes lie in 0..255.
			JournalEvent ev = list.GetEvent(EventID);

			TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
			*pCode = ev.Values[0] + (SourceID <<8);
		}
	}

}
