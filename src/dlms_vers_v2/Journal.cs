/*
 * Defines four journal sources that turn stored meter events into the byte buffers of value
 * columns, plus factory methods that assemble ten journals. Each source constructor that takes
 * arguments calls Init, creates an empty JournalEventList and stores the OBIS code and value
 * count. The parameterless constructors only create the list and clear readCSCD.
 * GetJournalEventDesc finds an event by its id, copies the event's date and encodes values into
 * each column's text buffer, so its byte layout must agree with the list items the matching
 * factory adds to that column. Each factory creates a JJournal, adds its value columns and
 * attaches one source that reads OBIS 0.0.99.98.N.255, with N from 0 to 9 across the ten journals.
 */
namespace dlms_vers_v2
{
    /// <summary>
    /// Source for the journal built by CreateJournalElock. Its description ignores the event's
    /// values and sets one of two flag bytes according to the meter model.
    /// </summary>
    class Journal_IEC_Elock : Journal_IEC
    {
        public Journal_IEC_Elock(int CaptionID, int SourceID, string obis, int valCnt)
            : base()
        {
            Init(CaptionID, SourceID);
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            // Only this constructor sets readCSCD to true; every other constructor in this file
            // sets it to false, including the parameterless one of this class.
            readCSCD = true;
        }
        /// <summary>
        /// This parameterless form skips Init and sets no OBIS code or value count; it only
        /// prepares an empty list.
        /// </summary>
        public Journal_IEC_Elock()
            : base()
        {
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            readCSCD = false;
        }
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            TPO.Journal.JournalEvent jEv = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, jEv.DT);
            // pText is treated as raw bytes. The two bytes match the two list items that
            // CreateJournalElock adds (401 and 402), and both are zeroed first so that exactly one
            // of them ends up set.
            byte* ptr = (byte*)pValue->pText;
            *ptr = 0;
            *(ptr + 1) = 0;

            // Models in the listed Skop.V2 cases get the first item flagged; any other model gets
            // the second.
            switch (dlms_vers.Prot.dll.Info.Skop.V2)
            {
                case Skop.CE208SMPA103_CE208SMPA104:
                case Skop.CE208SMPA101:
                case Skop.CE208SMPA102:
                case Skop.CE208SMPA301:
                case Skop.CE208SMPA302:
                case Skop.CE208SMPA303:
                    *ptr = 1;
                    break;
                default:
                    *(ptr + 1) = 1;
                    break;
            }

        }
    }
    /// <summary>
    /// Source for CreateJournalElock2. The text buffer holds flag bytes: nTextLength - 1 of them
    /// are built from Values[0], and a final byte marks a zero value.
    /// </summary>
    class Journal_IEC_Elock2 : Journal_IEC
    {
        public Journal_IEC_Elock2(int CaptionID, int SourceID, string obis, int valCnt)
            : base()
        {
            Init(CaptionID, SourceID);
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            readCSCD = false;
        }
        public Journal_IEC_Elock2()
            : base()
        {
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            readCSCD = false;
        }
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            TPO.Journal.JournalEvent jEv = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, jEv.DT);
            byte* ptr = (byte*)pValue->pText;
            // The length is nTextLength - 1, which leaves the last byte free for the zero flag
            // written below.
            TPO.Tools.IntToBin((uint)jEv.Values[0], ptr, pValue->nTextLength - 1);

            // Example: with Values[0] = 0 the last byte becomes 1, and with Values[0] = 5 it
            // becomes 0, so the final list item stands for a zero code.
            if (jEv.Values[0] == 0)
                *(ptr + (pValue->nTextLength - 1)) = (byte)1;
            else
                *(ptr + (pValue->nTextLength - 1)) = (byte)0;
        }
    }
    /// <summary>
    /// Source for CreateJournalIover. It uses the same scheme as Journal_IEC_Elock2 but with a
    /// fixed width of three value bytes plus the flag byte.
    /// </summary>
    class Journal_IEC_Iover : Journal_IEC
    {
        public Journal_IEC_Iover(int CaptionID, int SourceID, string obis, int valCnt)
            : base()
        {
            Init(CaptionID, SourceID);
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            readCSCD = false;
        }
        public Journal_IEC_Iover()
            : base()
        {
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            readCSCD = false;
        }
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            TPO.Journal.JournalEvent jEv = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, jEv.DT);
            byte* ptr = (byte*)pValue->pText;

            // Three value bytes plus the flag at offset 3 make four bytes, one per item of the
            // four-item list (2200 to 2203) in CreateJournalIover, so the buffer must hold at
            // least four bytes.
            TPO.Tools.IntToBin((uint)jEv.Values[0], ptr, 3);

            if (jEv.Values[0] == 0)
                *(ptr + 3) = (byte)1;
            else
                *(ptr + 3) = (byte)0;
        }
    }
    /// <summary>
    /// Source for CreateJournalRele, whose three list columns have 4, 8 and 22 items.
    /// </summary>
    class Journal_IEC_Rele : Journal_IEC
    {
        public Journal_IEC_Rele(int CaptionID, int SourceID, string obis, int valCnt)
            : base()
        {
            Init(CaptionID, SourceID);
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            this.obis = obis;
            this.valCnt = valCnt;
            readCSCD = false;
        }
        public Journal_IEC_Rele()
            : base()
        {
            list = new TPO.Journal.JournalEventList();
            list.ClearList();
            readCSCD = false;
        }
        /// <summary>Флаги значений события по спискам (значение i - список i; нет значения - пусто)</summary>
        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            TPO.Journal.JournalEvent jEv = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, jEv.DT);
            // Count is the number of value columns passed in. When an event carries fewer values
            // than there are columns, the remaining columns get 0 rather than reading past Values.
            for (int i = 0; i < Count; i++)
                TPO.Tools.IntToBin(i < jEv.Values.Length ? (uint)jEv.Values[i] : 0, (byte*)pValue[i].pText, pValue[i].nTextLength);
        }
    }

    /// <summary>
    /// Factories for the IEC journals. Each caption id and item range here must stay in step with
    /// the byte layout of the source class it attaches.
    /// </summary>
    class JJournalsDlmsV1IEC
    {
        public static TPO.Journal.JJournal CreateJournalDenia(int idItem)
        {
            // The journal's caption id is also passed to the source as its CaptionID in every
            // factory here, so the two must be changed together.
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2455, true);
            TPO.Journal.JEventValue Ev1;
            Ev1 = new TPO.Journal.JEventValue(8159, "", TPO.Journal.JEventValue.ViewerTypes.StringTextBox);
            jJournal.AddJEventValue(Ev1);
            jJournal.AddJSource(new Journal_IEC(2455, idItem, "0.0.99.98.0.255", 1, 2466));
            return jJournal;
        }

        public static TPO.Journal.JJournal CreateJournalCorti(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2456, true);
            TPO.Journal.JEventValue Ev1;
            Ev1 = new TPO.Journal.JEventValue(2465, "", TPO.Journal.JEventValue.ViewerTypes.StringTextBox);
            jJournal.AddJEventValue(Ev1);
            jJournal.AddJSource(new Journal_IEC_CORTI(2456, idItem, "0.0.99.98.1.255", 2));
            return jJournal;
        }

        public static TPO.Journal.JJournal CreateJournalWrite(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2457, true);
            TPO.Journal.JEventValue Ev;
            int i;

            // Eight consecutive captions, 390 to 397, become the list items of the single column.
            Ev = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

            for (i = 0; i < 8; i++)
                Ev.AddItem(i + 390);

            jJournal.AddJEventValue(Ev);
            jJournal.AddJSource(new Journal_IEC_Write(2457, idItem, "0.0.99.98.2.255", 2));
            return jJournal;
        }

        public static TPO.Journal.JJournal CreateJournalPhase(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2458, true);
            TPO.Journal.JEventValue Ev;
            int i;

            Ev = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

            // Twelve items, 458 to 469.
            for (i = 0; i < 12; i++)
                Ev.AddItem(i + 458);

            jJournal.AddJEventValue(Ev);
            jJournal.AddJSource(new Journal_IEC_Phase(2458, idItem, "0.0.99.98.3.255", 2));
            return jJournal;
        }

        public static TPO.Journal.JJournal CreateJournalJover(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2459, true);
            TPO.Journal.JEventValue Ev;
            int i;

            Ev = new TPO.Journal.JEventValue(400, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

            // Seven items, 481 to 487.
            for (i = 0; i < 7; i++)
                Ev.AddItem(i + 481);

            jJournal.AddJEventValue(Ev);
            jJournal.AddJSource(new Journal_IEC_Jover(2459, idItem, "0.0.99.98.4.255", 2));
            return jJournal;
        }

        public static TPO.Journal.JJournal CreateJournalStat(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2460, true);
            TPO.Journal.JEventValue Ev, Ev2;
            int i;
            uint j;

            // Two list columns that differ only in their first item (429 versus 428) and then
            // share the same eight items.
            Ev = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
            Ev2 = new TPO.Journal.JEventValue(399, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

            Ev.AddItem(429);
            Ev2.AddItem(428);

            // j only counts eight passes while i walks from 430 to 437, so both lists end up with
            // nine items.
            for (j = 8, i = 430; j > 0; j--, i++)
            {
                Ev.AddItem(i);
                Ev2.AddItem(i);
            }

            jJournal.AddJEventValue(Ev);
            jJournal.AddJEventValue(Ev2);
            jJournal.AddJSource(new Journal_IEC_Stat(2460, idItem, "0.0.99.98.5.255", 2));
            return jJournal;
        }

        public static TPO.Journal.JJournal CreateJournalElock(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2461, true);
            TPO.Journal.JEventValue Ev;
            Ev = new TPO.Journal.JEventValue(8159, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
            // Exactly two items, matching the two flag bytes that Journal_IEC_Elock writes.
            Ev.AddItem(401);
            Ev.AddItem(402);
            jJournal.AddJEventValue(Ev);
            jJournal.AddJSource(new Journal_IEC_Elock(2461, idItem, "0.0.99.98.6.255", 1));
            return jJournal;
        }
        public static TPO.Journal.JJournal CreateJournalElock2(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2462, true);
            TPO.Journal.JEventValue Ev;
            int i;

            Ev = new TPO.Journal.JEventValue(398, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

            // Six items, 2200 to 2205. Journal_IEC_Elock2 sizes its bytes from nTextLength, not
            // from this count.
            for (i = 0; i < 6; i++)
                Ev.AddItem(i + 2200);

            jJournal.AddJEventValue(Ev);
            jJournal.AddJSource(new Journal_IEC_Elock2(2462, idItem, "0.0.99.98.7.255", 2));
            return jJournal;
        }
        public static TPO.Journal.JJournal CreateJournalIover(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2464, true);
            TPO.Journal.JEventValue Ev;
            int i;

            Ev = new TPO.Journal.JEventValue(2220, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

            // Four items, 2200 to 2203, the same leading captions as the Elock2 list;
            // Journal_IEC_Iover writes exactly four bytes.
            for (i = 0; i < 4; i++)
                Ev.AddItem(i + 2200);

            jJournal.AddJEventValue(Ev);
            jJournal.AddJSource(new Journal_IEC_Iover(2464, idItem, "0.0.99.98.9.255", 2));
            return jJournal;
        }

        public static TPO.Journal.JJournal CreateJournalRele(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 2463, true);
            TPO.Journal.JEventValue Ev1, Ev2, Ev3;

            int i;

            Ev1 = new TPO.Journal.JEventValue(4010, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
            Ev2 = new TPO.Journal.JEventValue(4011, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);
            Ev3 = new TPO.Journal.JEventValue(4012, "", TPO.Journal.JEventValue.ViewerTypes.ListBox);

            // The lists hold 4002 to 4005, 4030 to 4037 and 1730 to 1751. Journal_IEC_Rele fills
            // column i from event value i, so column order must match the order of the event's
            // values.
            for (i = 0; i < 4; i++)
                Ev1.AddItem(i + 4002);

            for (i = 0; i < 8; i++)
                Ev2.AddItem(i + 4030);

            for (i = 0; i < 22; i++)
                Ev3.AddItem(i + 1730);

            jJournal.AddJEventValue(Ev1);
            jJournal.AddJEventValue(Ev2);
            jJournal.AddJEventValue(Ev3);
            // The OBIS index here is 8 while CreateJournalIover uses 9, so the index order does
            // not follow the caption order.
            jJournal.AddJSource(new Journal_IEC_Rele(2463, idItem, "0.0.99.98.8.255", 2));
            return jJournal;
        }
    }
}
