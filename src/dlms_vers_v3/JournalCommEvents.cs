/*
 * Formats one stored journal record into four display fields. The event type becomes a caption
 * only when it lies in 1..MaxEvent; otherwise field 0 is left as the caller gave it. Values[1] is
 * offset by 4109 into the caption table, Values[2] is printed as a number and Values[3] as
 * hours:minutes:seconds, so records need four values.
 */
using System;
using TPO.Journal;
using TPO;

namespace dlms_vers_v3
{
	class JournalCommEvents : JournalSpodes
	{
		public JournalCommEvents(int CaptionID, int SourceID, string obis, int valCnt, int maxEvents, int captID)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.obis = obis;
			ValueCnt = valCnt;
			MaxEvent = maxEvents;
			CaptEventId = captID;
		}


		public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent ev = list.GetEvent(EventID);
			TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
			int eventType = (int)ev.Values[0];
			if (eventType >= 1 && eventType <= MaxEvent)
			{
				TPO.Tools.StrToWchar(TPO.Tools.GetCaption(eventType + CaptEventId - 1), pValue[0].pText);
			}
			TPO.Tools.StrToWchar(TPO.Tools.GetCaption((int)ev.Values[1]+4109), pValue[1].pText);
			Int64 l = ev.Values[2];
			TPO.Tools.StrToWchar(l.ToString(), pValue[2].pText);
			TPO.Tools.StrToWchar(SecToDT(ev.Values[3]), pValue[3].pText);
}
	};
}
