/*
 * Base for journal event sources: holds a caption and a source ID, writes them into a source
 * descriptor, and leaves every event query as a virtual no-op for subclasses.
 */
namespace TPO.Journal
{
	class JSource
	{
		public JSource(int CaptionID, int SourceID)
		{
			this.CaptionID = CaptionID;
			this.SourceID = SourceID;
		}
		/// <summary>
		/// For two-step setup; both fields stay 0 until Init runs.
		/// </summary>
		public JSource()
		{

		}

		/// <summary>
		/// This ID is the key JJournal uses to route its SourceID calls.
		/// </summary>
		public int GetID()
		{
			return this.SourceID;
		}
		public void Init(int CaptionID, int SourceID)
		{
			this.CaptionID = CaptionID;
			this.SourceID = SourceID;
		}

		public unsafe void GetJournalSourceDesc(JOURNAL_SOURCE_DESC* pDesc)
		{
			pDesc->captionID = this.CaptionID;
			pDesc->sourceID = this.SourceID;
		}

		public virtual unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
		{
			
		}

		public virtual unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			
		}

		public virtual unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
		{
			
		}

		public virtual unsafe void GetJournalEvents40(SESSION Session, uint* pCount, uint* pIndex, void* pProcessCallBack)
		{
			
		}

		public virtual unsafe void GetJournalEventDesc40(uint EventIndex, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			
		}

		protected int CaptionID;
		protected int SourceID;
	}
}
