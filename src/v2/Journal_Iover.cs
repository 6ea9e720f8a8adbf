/*
 * Journal source built by CreateJournalIover that keeps the base reading. Its description writes
 * event value 0 into three bytes, followed by a fourth byte that marks whether that value is zero.
 */
using System;
using TPO;
using TPO.Config;
using TPO.Journal;
using static ce308.Prot;

namespace v2
{
	class Journal_IEC_Iover : Journal_IEC
	{
		public Journal_IEC_Iover(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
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

		public Journal_IEC_Iover()
		{
			list = new JournalEventList();
			list.ClearList();
			this.readCSCD = false;
		}

		public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT,
										EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent journalEvent = list.GetEvent(EventID);
			DateTime dt = journalEvent.GetDT();

			Tools.SetDateToBuffer(pEventDT, dt);

			byte* tmp;

			tmp = (byte*)pValue->pText;

            // Bytes 0 to 2 take value 0, and byte 3 is 1 when value 0 is 0 and 0 otherwise, so the
            // text buffer needs at least four bytes.
            Tools.IntToBin((uint)journalEvent.GetValues()[0], tmp, 3);

			byte tmp2;

			tmp2 = (journalEvent.GetValues()[0] == 0) ? (byte)1 : (byte)0;

			*(byte*)(tmp + 3) = tmp2;
		}


	}
}
