/*
 * Journal source base for the LOG01 to LOG03 sources, plus those three sources. GetJournalEvents
 * picks group or interval reading from dll.IsGroupRead. GetJournalEventDesc and
 * GetJournalEventCode find an event in list by id and write its time and values into host buffers.
 * The three subclasses share this behaviour; each public constructor passes caption and source id
 * to Init and stores the same settings with an empty list.
 */
using System;
using TPO;
using TPO.Config;
using TPO.Journal;
using static ce308.Prot;

namespace v2
{
	partial class Journal_IEC208 : JSource
	{
		protected uint lastIndex;
		/// <summary>
		/// Events that the desc and code callbacks look up by event id.
		/// </summary>
		protected JournalEventList list;
		protected String logName;
		protected String pointerName;
		protected int groupNumbCommand;
		protected int depth;
		protected Boolean readCSCD;
		protected int codeCaption;

		public unsafe override void GetJournalEvents(SESSION Session,
										  DATETIME StartDT,
										  DATETIME EndDT,
										  uint* pCount, void* pProcessCallBack)
		{
			// The read mode comes from dll.IsGroupRead, not from this source's settings.
			if (dll.IsGroupRead)
			{
				GetJournalEventsByGroup(Session, StartDT, EndDT,
										  pCount, pProcessCallBack);
			}
			else
			{
				GetJournalEventsByInterval(Session, StartDT, EndDT,
										 pCount, pProcessCallBack);
			}
		}
		
		public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT,
										EVENT_VALUE* pValue, uint Count)
		{

			JournalEvent journalEvent = list.GetEvent(EventID);
			DateTime dt = journalEvent.GetDT();

			Tools.SetDateToBuffer(pEventDT, dt);
			// Only event value 0 is written, together with the buffer length.
			Tools.IntToBin((uint)journalEvent.GetValues()[0], (byte*)pValue->pText, pValue->nTextLength);
			
		}

		public unsafe override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
		{
			JournalEvent journalEvent = list.GetEvent(EventID);
			DateTime dt = journalEvent.GetDT();
			long a, aa;

			Tools.SetDateToBuffer(pEventDT, dt);

			// Packs the event into one number: value 0 in the low bits, value 1 shifted left 16,
			// value 2 shifted left 24, and SourceID times 2^32 above them. For example, SourceID 1
			// with values 5, 2, 3 gives 0x103020005.
			aa = (journalEvent.GetValues()[2] << 24);
			a = (journalEvent.GetValues()[1] << 16) + aa;

			*pCode = journalEvent.GetValues()[0] + (this.SourceID * 0x100000000L) + a;
		}
	}


	class Journal_IEC208_LOGU : Journal_IEC208
	{
		public Journal_IEC208_LOGU(int CaptionID, int SourceID, int codeCaption, String logName, String pointerName, int groupNumbCommand, int depth)
		{
			// Init gets the caption and source id, and the remaining arguments are stored for
			// reading.
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.logName = logName;
			this.pointerName = pointerName;
			this.depth = depth;
			this.codeCaption = codeCaption;
			this.readCSCD = false;
			this.groupNumbCommand = groupNumbCommand;
		}

		/// <summary>
		/// The parameterless constructor only prepares an empty list and leaves the other settings
		/// at their defaults.
		/// </summary>
		private Journal_IEC208_LOGU()
		{
			list = new JournalEventList();
			list.ClearList();
			this.readCSCD = false;
		}
	}

	class Journal_IEC208_LOGProgr : Journal_IEC208
	{
		public Journal_IEC208_LOGProgr(int CaptionID, int SourceID, int codeCaption, String logName, String pointerName, int groupNumbCommand, int depth)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.logName = logName;
			this.pointerName = pointerName;
			this.depth = depth;
			this.codeCaption = codeCaption;
			this.readCSCD = false;
			this.groupNumbCommand = groupNumbCommand;
		}

		private Journal_IEC208_LOGProgr()
		{
			list = new JournalEventList();
			list.ClearList();
			this.readCSCD = false;
		}
	}

	class Journal_IEC208_LOGI : Journal_IEC208
	{
		public Journal_IEC208_LOGI(int CaptionID, int SourceID, int codeCaption, String logName, String pointerName, int groupNumbCommand, int depth)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.logName = logName;
			this.pointerName = pointerName;
			this.depth = depth;
			this.codeCaption = codeCaption;
			this.readCSCD = false;
			this.groupNumbCommand = groupNumbCommand;
		}

		private Journal_IEC208_LOGI()
		{
			list = new JournalEventList();
			list.ClearList();
			this.readCSCD = false;
		}
	}
}
