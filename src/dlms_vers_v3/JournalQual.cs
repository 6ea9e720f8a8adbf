/*
 * Defines a journal that shows each event code as one selected list item plus a time.
 * CreateJournal builds a nine-item list box and a text box, and attaches a source on buffer
 * 0.0.99.98.9.255 with three values per record.
 */
using TPO.Journal;
using TPO;

namespace dlms_vers_v3
{
	class JournalQual : JournalSpodes
	{
		public JournalQual(int CaptionID, int SourceID, string obis, int valCnt)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.obis = obis;
			ValueCnt = valCnt;
		}

		// код события - пункт списка (1..8; иной - пункт 0), время - SecToDT(Values[1])
		public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent ev = list.GetEvent(EventID);
			TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
			int code = (int)ev.Values[0];
			// Example: code 3 gives mask 1u << 3 = 8, while code 0 or 9 gives mask 1.
			TPO.Tools.IntToBin(1u << (code >= 1 && code <= 8 ? code : 0), (byte*)pValue[0].pText, pValue[0].nTextLength);
			TPO.Tools.StrToWchar(SecToDT(ev.Values.Length > 1 ? ev.Values[1] : 0), pValue[1].pText);
		}

		public static JJournal CreateJournal(int idItem)
		{
			JJournal qual = new JJournal(idItem, 10009, true);
			JEventValue v1 = new JEventValue(10200, "", JEventValue.ViewerTypes.ListBox);
			v1.AddItem(10419);
			// Item 10419 sits at position 0 and items 10400..10407 at positions 1..8, which are
			// the positions the mask bit selects.
			for (int i = 0; i < 8; i++)
			{
				v1.AddItem(10400 + i);
			}
			qual.AddJEventValue(v1);
			JEventValue v2 = new JEventValue(10204, "", JEventValue.ViewerTypes.StringTextBox);
			qual.AddJEventValue(v2);
			qual.AddJSource(new JournalQual(10002, 0, "0.0.99.98.9.255", 3));
			return qual;
		}

	}
}
