/*
 * Journal source for the relay journal whose description fills up to three event-value buffers
 * from the event's first three values.
 */
using TPO;
using TPO.Config;
using TPO.Journal;
using static ce308.Prot;

namespace v2
{
	class Journal_IEC_Rele : Journal_IEC
	{
		public Journal_IEC_Rele(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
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

		public Journal_IEC_Rele()
		{
			list = new JournalEventList();
			list.ClearList();
			this.readCSCD = false;
		}

		/// <summary>Флаги входов/выходов, выходов и сигналов (значения записи v0, v1, v2)</summary>
		public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent journalEvent = list.GetEvent(EventID);

			Tools.SetDateToBuffer(pEventDT, journalEvent.GetDT());
			// Stops at Count or three, whichever is smaller. With Count 2, only values 0 and 1 are
			// written, each into its own buffer up to its length.
			for (int i = 0; i < Count && i < 3; i++)
				Tools.IntToBin((uint)journalEvent.GetValues()[i], (byte*)pValue[i].pText, pValue[i].nTextLength);
		}
	}
}
