/*
 * Routes journal calls to the meter's journal section and builds the SPODES journal descriptions.
 * Each builder makes a JJournal whose caption is 12000 + 100 * N and adds its event value columns
 * in display order. It then adds one source that reads buffer 0.0.99.98.N.255. Six journals show
 * only event and time and go through CreateSpodesEventJournal. The voltage, on/off, data
 * correction and communication journals have their own columns and source classes. Only the
 * event-reading calls catch ProtocolException; the description calls always return 0.
 */
using TPO;
using TPO.Journal;
using dlms_vers_v3;

internal partial class Module1
{
	internal unsafe static int GetJournalSourceCount(int DeviceID, int JournalID, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetJournalSourceCount(JournalID, pCount);
		return 0;
	}

	internal unsafe static int GetJournalSourceDesc(int DeviceID, int JournalID, int Index, JOURNAL_SOURCE_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetJournalSourceDesc(JournalID, Index, pDesc);
		return 0;
	}

	internal unsafe static int GetEventValueCount(int DeviceID, int JournalID, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetEventValueCount(JournalID, pCount);
		return 0;
	}

	internal unsafe static int GetEventValueDesc(int DeviceID, int JournalID, int ValueID, EVENT_VALUE_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetEventValueDesc(JournalID, ValueID, pDesc);
		return 0;
	}

	internal unsafe static int GetEventValueItemDesc(int DeviceID, int JournalID, int ValueID, int ItemID, int* pCaptionID)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetEventValueItemDesc(JournalID, ValueID, ItemID, pCaptionID);
		return 0;
	}

	/// <summary>
	/// Reads the events of one source between StartDT and EndDT, and the count comes back in
	/// *pCount. The description calls that follow take no session and are given an EventID.
	/// </summary>
	internal unsafe static int GetJournalEvents(SESSION Session, int DeviceID, int JournalID, int SourceID, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Journal.GetJournalEvents(Session, JournalID, SourceID, StartDT, EndDT, pCount, pProcessCallBack);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}

	internal unsafe static int GetJournalEventDesc(int DeviceID, int JournalID, int SourceID, int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetJournalEventDesc(JournalID, SourceID, EventID, pEventDT, pValue, Count);
		return 0;
	}

	internal unsafe static int GetJournalEventCode(int DeviceID, int JournalID, int SourceID, int EventID, DATETIME* pEventDT, long* pCode)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetJournalEventCode(JournalID, SourceID, EventID, pEventDT, pCode);
		return 0;
	}

	/// <summary>
	/// The "40" interface has no date range. It returns a count and an index through pCount and
	/// pIndex. GetJournalEventDesc40 is then addressed by a uint EventIndex instead of an int
	/// EventID.
	/// </summary>
	internal unsafe static int GetJournalEvents40(SESSION Session, int DeviceID, int JournalID, int SourceID, uint* pCount, uint* pIndex, void* pProcessCallBack)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Journal.GetJournalEvents40(Session, JournalID, SourceID, pCount, pIndex, pProcessCallBack);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}

	internal unsafe static int GetJournalEventDesc40(int DeviceID, int JournalID, int SourceID, uint EventIndex, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Journal.GetJournalEventDesc40(JournalID, SourceID, EventIndex, pEventDT, pValue, Count);
		return 0;
	}

	/// <summary>Текст события с длительностью: надпись capt_Info; длительность hex32 (сек, hex) с надписью capt_V0</summary>
	internal static string FormatText(byte hex8, string hex32, int capt_V0, int capt_Info)
	{
		string text = Tools.GetCaption(capt_Info);
		// An empty duration text means the event has no duration, so only the capt_Info caption is
		// returned.
		if (hex32 == "")
		{
			return text;
		}
		// hex32 is parsed as a hexadecimal number of seconds and cast to ulong for FormatDuration.
		// For example, "3C" gives 60 seconds, shown after "; " and the capt_V0 caption.
		return text + "; " + Tools.GetCaption(capt_V0) + " " + FormatDuration((ulong)Tools.HexParse(hex32));
	}

	// Журналы СПОДЭС (буферы 0.0.99.98.N.255, чтение - по DLMS). Надписи журналов 12000 + 100 * N,
	// событий - 12001 + 100 * N и далее (код события 1..99); значения: 10200 событие, 10204 время, 12901.. прочие.

	/// <summary>Журнал напряжения (0.0.99.98.0.255)</summary>
	internal static JJournal CreateJournalU(int idItem)
	{
		// Voltage journal, N = 0. Its columns are event (10200), five values and time (10204), in
		// that order.
		JJournal journal = new JJournal(idItem, 12000, true);
		journal.AddJEventValue(new JEventValue(10200, "", JEventValue.ViewerTypes.StringTextBox));
		// i runs from 0 to 4, giving captions 12901 to 12905. Captions 12906 and up are used by
		// the on/off and other journals.
		for (int i = 0; i < 5; i++)
		{
			journal.AddJEventValue(new JEventValue(12901 + i, "", JEventValue.ViewerTypes.StringTextBox));
		}
		journal.AddJEventValue(new JEventValue(10204, "", JEventValue.ViewerTypes.StringTextBox));
		// JournalVolta takes the first event caption (12001) before 99. The other source classes
		// here take 99 before the caption, so keep the order per class.
		journal.AddJSource(new JournalVolta(12000, 0, "0.0.99.98.0.255", 7, 12001, 99));
		return journal;
	}

	/// <summary>Журнал тока (0.0.99.98.1.255)</summary>
	internal static JJournal CreateJournalQ(int idItem)
	{
		return CreateSpodesEventJournal(idItem, 1);
	}

	/// <summary>Журнал включений / выключений (0.0.99.98.2.255)</summary>
	internal static JJournal CreateJournalAkb(int idItem)
	{
		// On/off journal, N = 2. It has three list columns with captions 12906 to 12908, each
		// offering item 8106 and then 8105, followed by time.
		JJournal journal = new JJournal(idItem, 12200, true);
		for (int i = 0; i < 3; i++)
		{
			JEventValue state = new JEventValue(12906 + i, "", JEventValue.ViewerTypes.ListBox);
			state.AddItem(8106);
			state.AddItem(8105);
			journal.AddJEventValue(state);
		}
		journal.AddJEventValue(new JEventValue(10204, "", JEventValue.ViewerTypes.StringTextBox));
		// JournalInOutEvents takes 99 first and then the first event caption, 12201 = 12001 + 100
		// * 2.
		journal.AddJSource(new JournalInOutEvents(12200, 0, "0.0.99.98.2.255", 2, 99, 12201));
		return journal;
	}

	/// <summary>Журнал коррекции данных (0.0.99.98.3.255): объект, атрибут, время</summary>
	internal static JJournal CreateJournalG(int idItem)
	{
		// Data correction journal, N = 3. Its columns are captions 12909 and 12910, then time.
		// JournalWrite gets no event caption base, only 99.
		JJournal journal = new JJournal(idItem, 12300, true);
		journal.AddJEventValue(new JEventValue(12909, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJEventValue(new JEventValue(12910, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJEventValue(new JEventValue(10204, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJSource(new JournalWrite(12300, 0, "0.0.99.98.3.255", 3, 99));
		return journal;
	}

	/// <summary>Журнал внешних воздействий (0.0.99.98.4.255)</summary>
	internal static JJournal CreateJournalEc(int idItem)
	{
		return CreateSpodesEventJournal(idItem, 4);
	}

	/// <summary>Журнал коммуникационных событий (0.0.99.98.5.255): событие, интерфейс, значение, время</summary>
	internal static JJournal CreateJournalCl(int idItem)
	{
		// Communication journal, N = 5. Its columns are event, captions 12911 and 12912, then
		// time. Its events start at caption 12501.
		JJournal journal = new JJournal(idItem, 12500, true);
		journal.AddJEventValue(new JEventValue(10200, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJEventValue(new JEventValue(12911, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJEventValue(new JEventValue(12912, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJEventValue(new JEventValue(10204, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJSource(new JournalCommEvents(12500, 0, "0.0.99.98.5.255", 4, 99, 12501));
		return journal;
	}

	/// <summary>Журнал контроля доступа (0.0.99.98.6.255)</summary>
	internal static JJournal CreateJournalG2(int idItem)
	{
		return CreateSpodesEventJournal(idItem, 6);
	}

	/// <summary>Журнал самодиагностики (0.0.99.98.7.255)</summary>
	internal static JJournal CreateJournalApparat(int idItem)
	{
		return CreateSpodesEventJournal(idItem, 7);
	}

	/// <summary>Журнал превышения тангенса (0.0.99.98.8.255)</summary>
	internal static JJournal CreateJournalQ2(int idItem)
	{
		return CreateSpodesEventJournal(idItem, 8);
	}

	/// <summary>Журнал событий 0.0.99.98.10.255</summary>
	internal static JJournal CreateJournalCl2(int idItem)
	{
		return CreateSpodesEventJournal(idItem, 10);
	}

	/// <summary>Журнал событий СПОДЭС N: событие и время</summary>
	static JJournal CreateSpodesEventJournal(int idItem, int N)
	{
		// For N = 4 this gives caption 12400, buffer "0.0.99.98.4.255" and event captions from
		// 12401. The columns are only event (10200) and time (10204).
		JJournal journal = new JJournal(idItem, 12000 + 100 * N, true);
		journal.AddJEventValue(new JEventValue(10200, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJEventValue(new JEventValue(10204, "", JEventValue.ViewerTypes.StringTextBox));
		journal.AddJSource(new JournalSpodes(12000 + 100 * N, 0, string.Format("0.0.99.98.{0}.255", N), 2, 99, 12001 + 100 * N));
		return journal;
	}

	// Те же журналы счётчика CE208 СПОДЭС (Ce208Spodes: 6 - напряжение, 1..5, 7..10 - по порядку CE308)
	internal static JJournal CreateSpodesJournal1(int idItem) { return CreateJournalApparat(idItem); }
	/// <summary>
	/// Traced through the builders, CE208 journals 1..10 use buffers N = 7, 2, 4, 1, 5, 0, 8, 3, 6,
	/// 10. For example, journal 2 is the on/off journal on 0.0.99.98.2.255.
	/// </summary>
	internal static JJournal CreateSpodesJournal2(int idItem) { return CreateJournalAkb(idItem); }
	internal static JJournal CreateSpodesJournal3(int idItem) { return CreateJournalEc(idItem); }
	internal static JJournal CreateSpodesJournal4(int idItem) { return CreateJournalQ(idItem); }
	internal static JJournal CreateSpodesJournal5(int idItem) { return CreateJournalCl(idItem); }
	internal static JJournal CreateSpodesJournal6(int idItem) { return CreateJournalU(idItem); }
	internal static JJournal CreateSpodesJournal7(int idItem) { return CreateJournalQ2(idItem); }
	internal static JJournal CreateSpodesJournal8(int idItem) { return CreateJournalG(idItem); }
	internal static JJournal CreateSpodesJournal9(int idItem) { return CreateJournalG2(idItem); }
	internal static JJournal CreateSpodesJournal10(int idItem) { return CreateJournalCl2(idItem); }
}
