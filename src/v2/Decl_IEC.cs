/*
 * Factory methods that each build one IEC journal. Each creates a JJournal with a caption id, one
 * or more event-value columns, and one source object. List columns get consecutive caption ids as
 * items. By position, the source arguments match the Journal_IEC_Iover and Journal_IEC_Rele
 * constructors: caption id, source id, code caption, log command, pointer command, group command
 * number and depth. Every factory passes the journal's caption id as the source caption and the
 * item id as the source id, so journal and source share both. The log and pointer names are the
 * command texts the source uses.
 */
namespace v2
{
	class JJournalsDlmsV1IEC
	{
		static public TPO.Journal.JJournal CreateJournalDenia(int idItem)
		{
			// A single free-text column. Code caption 2466 differs from the other sources in this
			// class, which pass 1 or 2. The source uses group 7 and depth 100.
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2455, true);
			TPO.Journal.JEventValue eventValue;

			eventValue = new TPO.Journal.JEventValue(8159, "", TPO.Journal.JEventValue.ViewerTypes.StringTextBox);
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC(2455, idItem, 2466, "DENIA", "PDENI", 7, 100));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalCorti(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2456, true);
			TPO.Journal.JEventValue eventValue;

			// 2465 Источник корреции времени
			eventValue = new TPO.Journal.JEventValue(2465, "", TPO.Journal.JEventValue.ViewerTypes.StringTextBox);

			jJournal.AddJEventValue(eventValue);
			// The time-correction source is its own class Journal_IEC_CORTI and uses group 6 and
			// depth 100.
			jJournal.AddJSource(new Journal_IEC_CORTI(2456, idItem, 2, "JCORT", "PJCOR", 6, 100));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalWrite(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2457, true);
			TPO.Journal.JEventValue eventValue;

			eventValue = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			// Eight list items, captions 390 to 397. The source uses group 1 and depth 100.
			for (int i = 0; i < 8; i++)
				eventValue.AddItem(i + 390);
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC_Write(2457, idItem, 2, "ACCES", "PACCE", 1, 100));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalPhase(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2458, true);
			TPO.Journal.JEventValue eventValue;

			eventValue = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			// Twelve list items, captions 458 to 469. Depth is 200 here, as it is for JOVER.
			for (int i = 0; i < 12; i++)
				eventValue.AddItem(i + 458);
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC_Phase(2458, idItem, 2, "PHASE", "PPHAS", 3, 200));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalJover(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2459, true);
			TPO.Journal.JEventValue eventValue;

			eventValue = new TPO.Journal.JEventValue(400, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			// Seven list items, captions 481 to 487. The source uses group 2 and depth 200.
			for (int i = 0; i < 7; i++)
				eventValue.AddItem(i + 481);

			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC_Jover(2459, idItem, 2, "JOVER", "POVER", 2, 200));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalStat(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2460, true);
			TPO.Journal.JEventValue eventValue;
			TPO.Journal.JEventValue eventValueType;
			int i;
			int se;

			eventValue = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			eventValueType = new TPO.Journal.JEventValue(399, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			eventValue.AddItem(429);
			eventValueType.AddItem(428);
			// Both columns share captions 430 to 437 after their own first item, 429 and 428, so
			// each list has nine entries.
			for (i = 430, se = 8; se > 0; se--, i++)
			{
				eventValue.AddItem(i);
				eventValueType.AddItem(i);
			}
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJEventValue(eventValueType);
			jJournal.AddJSource(new Journal_IEC_Stat(2460, idItem, 2, "JSTAT", "PSTAT", 4, 100));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalElock(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2461, true);
			TPO.Journal.JEventValue eventValue;


			// Two list items, 401 and 402, under column caption 8159, the same caption the DENIA
			// text column uses. The source uses code caption 1, group 8 and depth 50.
			eventValue = new TPO.Journal.JEventValue(8159, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			eventValue.AddItem(401);
			eventValue.AddItem(402);

			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC_Elock(2461, idItem, 1, "ELOCK", "PLOCK", 8, 50));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalElock2(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2462, true);
			TPO.Journal.JEventValue eventValue;

			eventValue = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			// Six list items, captions 2200 to 2205. The source uses group 9 and depth 50.
			for (int i = 0; i < 6; i++)
				eventValue.AddItem(i + 2200);
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC_Elock2(2462, idItem, 2, "ELOC2", "PLOC2", 9, 50));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalIover(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2464, true);
			TPO.Journal.JEventValue eventValue;

			eventValue = new TPO.Journal.JEventValue(2220, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			// Four list items, captions 2200 to 2203, which are the first four of the ELOC2 range.
			// Depth is 20.
			for (int i = 0; i < 4; i++)
				eventValue.AddItem(i + 2200);
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC_Iover(2464, idItem, 2, "JIOVE", "PIOVE", 11, 20));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalRele(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2463, true);
			TPO.Journal.JEventValue eventValueIO;
			TPO.Journal.JEventValue eventValueOut;
			TPO.Journal.JEventValue eventValueSignal;
			int i;

			eventValueIO = new TPO.Journal.JEventValue(4010, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			eventValueOut = new TPO.Journal.JEventValue(4011, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			eventValueSignal = new TPO.Journal.JEventValue(4012, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
			// The three columns get 4 items (4002 to 4005), 8 items (4030 to 4037) and 22 items
			// (1730 to 1751). They are added in the order in which
			// Journal_IEC_Rele.GetJournalEventDesc fills event values 0, 1 and 2.
			for (i = 0; i < 4; i++)
			{
				eventValueIO.AddItem(i + 4002);
			}

			for (i = 0; i < 8; i++)
			{
				eventValueOut.AddItem(i + 4030);
			}

			for (i = 0; i < 22; i++)
			{
				eventValueSignal.AddItem(i + 1730);
			}


			jJournal.AddJEventValue(eventValueIO);
			jJournal.AddJEventValue(eventValueOut);
			jJournal.AddJEventValue(eventValueSignal);
			jJournal.AddJSource(new Journal_IEC_Rele(2463, idItem, 2, "JRELE", "PRELE", 5, 100));
			return jJournal;
		}
	}
}
