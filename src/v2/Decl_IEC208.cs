/*
 * Factory methods for the journals of logs LOG01 to LOG03 and for a register-based journal. Each
 * log source pairs a log command with the pointer command LGPTR(k) and one list column of
 * consecutive caption ids. Unlike Decl_IEC, all three log sources get source caption 9486 and code
 * caption 4011, while the journals use 9486, 9487 and 9488.
 */
namespace v2
{
	class JJournals208IEC
	{
		static public TPO.Journal.JJournal CreateJournalLogU(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 9486, true);
			TPO.Journal.JEventValue eventValue;

			//9490 - Техническое событие
			eventValue = new TPO.Journal.JEventValue(4011, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

			// Six list items, captions 9490 to 9495. The source uses group 17 and depth 100.
			for (int i = 0; i < 6; i++)
				eventValue.AddItem(i + 9490);

			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC208_LOGU(9486, idItem, 4011, "LOG01", "LGPTR(1)", 17, 100));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalLogProgr(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 9487, true);
			TPO.Journal.JEventValue eventValue;

			//9500 - ПТС для ЛОГ02(Время у контроллера и у УСПД не синхронизированы или шкала  не согласована)
			eventValue = new TPO.Journal.JEventValue(9489, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

			// Eight list items, captions 9500 to 9507. The source uses group 1 and depth 100.
			for (int i = 0; i < 8; i++)
				eventValue.AddItem(i + 9500);

			
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC208_LOGProgr(9486, idItem, 4011, "LOG02", "LGPTR(2)", 1, 100));
			return jJournal;
		}
		static public TPO.Journal.JJournal CreateJournalLogI(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 9488, true);
			TPO.Journal.JEventValue eventValue;

			//9510 - ПТС для ЛОГ03 (Ошибка целостности данных журнала)
			eventValue = new TPO.Journal.JEventValue(5203, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

			// Seventeen list items, captions 9510 to 9526. The source uses group 18 and depth 100.
			for (int i = 0; i < 17; i++)
				eventValue.AddItem(i + 9510);


			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC208_LOGI(9486, idItem, 4011, "LOG03", "LGPTR(3)", 18, 100));
			return jJournal;
		}
		
		static public TPO.Journal.JJournal CreateJournalDKVZ(int idItem)
		{
			TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 9495, true);
			TPO.Journal.JEventValue eventValue;

			//Регистр 12(0)/13(1) ПТС Щита КВЗ 
			eventValue = new TPO.Journal.JEventValue(9474, "", TPO.Journal.JEventValue.ViewerTypes.Int64TextBox);

			// One Int64 column fed by two sources in the same journal, built with 9470, index 0,
			// REG12 and with 9471, index 1, REG13.
			jJournal.AddJEventValue(eventValue);
			jJournal.AddJSource(new Journal_IEC208_DKVZ(9470, 0, "REG12"));
			jJournal.AddJSource(new Journal_IEC208_DKVZ(9471, 1, "REG13"));
			return jJournal;
		}
	}
}
