using TPO.Journal;

namespace v2
{
	partial class Journal_IEC208
	{
		/// <summary>Групповое чтение записей журнала (logName(i,n)), события интервала - в список</summary>
		protected unsafe void GetJournalEventsByGroup(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
		{
			// The session is opened, and CSCD read when readCSCD is set, before the group
			// requests.
			IecJournalRecords.OpenSession(Session, readCSCD);
			// The list is rebuilt for this call. pCount reports only the events kept for the
			// interval.
			IecJournalRecords.ReadByGroup(Session, logName, depth, StartDT, EndDT, list, ref lastIndex);
			*pCount = (uint)list.GetCount();
		}

		/// <summary>Чтение записей журнала от указателя pointerName (без указателя - от logName(1)) назад до начала интервала</summary>
		protected unsafe void GetJournalEventsByInterval(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
		{
			// The session is opened before the pointer or the first record is read.
			IecJournalRecords.OpenSession(Session, readCSCD);
			// lastIndex receives the pointer, or 0 when pointerName is null.
			IecJournalRecords.ReadByInterval(logName, pointerName, depth, StartDT, EndDT, list, ref lastIndex);
			*pCount = (uint)list.GetCount();
		}
	}

	/// <summary>
	/// Журнал регистра ПТС щита КВЗ (REG12 / REG13): записи REGnn(1) - последняя, REGnn(2) - предыдущая ...,
	/// "dd.mm.yy,hh:mm:ss,RRRRRRRR" (значение регистра шестнадцатеричное)
	/// </summary>
	class Journal_IEC208_DKVZ : Journal_IEC208
	{
		/// <summary>
		/// There is no pointer and depth is fixed at 100. Interval reading goes through regName(1),
		/// regName(2), and so on, and stops at the first empty record or the first one older than
		/// the interval start.
		/// </summary>
		public Journal_IEC208_DKVZ(int CaptionID, int SourceID, string regName)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.logName = regName;
			this.pointerName = null;
			this.depth = 100;
			this.readCSCD = false;
		}

		public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent journalEvent = list.GetEvent(EventID);

			// The text buffer receives eight bytes: v0 as unsigned 32 bits widened to long, so
			// 0xFFFFFFFF stays 4294967295.
			TPO.Tools.SetDateToBuffer(pEventDT, journalEvent.GetDT());
			*(long*)pValue->pText = (uint)journalEvent.GetValues()[0];
		}
	}
}
