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

		public static JJournal CreateJournal(int idItem)
		{
			JJournal qual = new JJournal(idItem, 10009, true);
			JEventValue v1 = new JEventValue(10200, "", JEventValue.ViewerTypes.ListBox);
			v1.AddItem(10419);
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
