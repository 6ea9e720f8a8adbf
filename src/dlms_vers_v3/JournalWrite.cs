/*
 * Renders a journal record as an object caption, an attribute caption and a time. An object code
 * of 1 or more gets caption code + 10449; below 1, field 0 is left untouched. An attribute code
 * above 0 gets caption code + 4109, attribute 0 on object 68 gets 7971, and anything else shows
 * "---".
 */
using TPO.Journal;
using TPO;

namespace dlms_vers_v3
{
	class JournalWrite : JournalSpodes
	{
		public JournalWrite(int CaptionID, int SourceID, string obis, int valCnt, int maxEvents)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.obis = obis;
			ValueCnt = valCnt;
			this.MaxEvent = maxEvents; ;
		}

		public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent ev = list.GetEvent(EventID);
			TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
			int obj= (int)ev.Values[0];
			if (obj >= 1)
				TPO.Tools.StrToWchar(TPO.Tools.GetCaption(obj + 10449), pValue[0].pText);

			int atr = (int)ev.Values[1];
			if (atr > 0)
				TPO.Tools.StrToWchar(TPO.Tools.GetCaption(atr + 4109), pValue[1].pText);
			// от имени микропрограммы
			else if (atr == 0 && obj == 68)
				TPO.Tools.StrToWchar(TPO.Tools.GetCaption(7971), pValue[1].pText);
			else
				TPO.Tools.StrToWchar("---", pValue[1].pText);
			TPO.Tools.StrToWchar(SecToDT(ev.Values[2]), pValue[2].pText);
		}
	};
}
