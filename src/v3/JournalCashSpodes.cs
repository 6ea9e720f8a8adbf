/*
 * Reads and interprets event journals. GetJournal assembles a journal with one JournalCashSpodes
 * source and its value columns, and the source answers per-event queries from an in-memory event
 * list that SetReadData fills. Raw replies are split on '-', '~' and '=' and parsed with
 * Tools.HexParse into cash, log and record numbers. Journal IDs are 1-based: the three caption and
 * transcript switches subtract one, and they fall back to journalID + 32000 or an empty string for
 * IDs outside 1–34. OpenSession checks a shared static flag, so repeated calls open the session
 * only once.
 */
using System;
using static ce308.Prot;
using TPO;
using TPO.Journal;
using TPO.Journal;

namespace v3
{
    partial class JournalCashSpodes : TPO.Journal.JSource
    {
        protected uint lastIndex;

        /// <summary>
        /// Receives records through SetReadData; GetJournalEventCode looks events up here by ID.
        /// </summary>
        protected JournalEventList list;

        protected int numbCash;

        protected uint IndexXX;

        protected uint COUNTXX;

        /// <summary>
        /// Looks up the event by ID, writes its date into the caller's DATETIME buffer and builds
        /// the code as hex8 + SourceID * 256. With hex8 18 and SourceID 3 the code is 786, so while
        /// hex8 stays below 256, the low byte holds hex8 and the higher bits hold the source ID.
        /// </summary>
        unsafe public override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            JournalEvent journalEvent = this.list.GetEvent(EventID);
            DateTime dT = journalEvent.GetDT();
            Tools.SetDateToBuffer(pEventDT, dT);
            *pCode = (uint)((int)journalEvent.Gethex8() + this.SourceID * 256);
        }

        unsafe public override void GetJournalEvents40(SESSION Session, uint* pCount, uint* pIndex, void* pProcessCallBack)
        {
        }

        unsafe public override void GetJournalEventDesc40(uint EventIndex, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
        }

        /// <summary>
        /// The flag is set only after OpenSesWhithIdentif returns, so if that call throws, the flag
        /// stays false and the next call tries again.
        /// </summary>
        protected void OpenSession(SESSION session)
        {
            if (JournalSection.isOpenSes)
            {
                return;
            }
            dll.OpenSesWhithIdentif(session, true);
            JournalSection.isOpenSes = true;
        }

        /// <summary>
        /// Sends a read request, then takes only the first reply, splits it on '-', '~' and '='
        /// with empty pieces dropped, and parses the first piece; a reply such as 1A-05 yields the
        /// value of 1A. A reply with no pieces makes the [0] index throw IndexOutOfRangeException.
        /// </summary>
        protected int GetFirstCashNumber()
        {
            dll.Read(string.Format("GLLUP(1,1)", this.numbCash));
            return Tools.HexParse(dll.valuesArr[0].Split(new char[]
            {
                '-',
                '~',
                '='
            }, StringSplitOptions.RemoveEmptyEntries)[0]);
        }

        /// <summary>
        /// Pass-through that appends one parsed record to the event list read by
        /// GetJournalEventCode.
        /// </summary>
        protected void SetReadData(uint cashhex, int journalNumber, DateTime dt, int recordNumber, int hex8, string hex32)
        {
            this.list.AddEvent(cashhex, journalNumber, dt, recordNumber, hex8, hex32);
        }

        /// <summary>
        /// Expects one or two pieces: the first becomes the log number and the second, if present,
        /// the record number, so with one piece rechex keeps its previous value. cashhex is not
        /// read from the string but advanced by one on each call, e.g. 4 becomes 5.
        /// </summary>
        unsafe protected void ParseNumbers(string numbers, uint* cashhex, int* loghex, int* rechex)
        {
            string[] array = numbers.Split(new char[]
            {
                '-',
                '~',
                '='
            }, StringSplitOptions.RemoveEmptyEntries);
            *cashhex += 1;
            *loghex = Tools.HexParse(array[0]);
            if (array.Length > 1)
            {
                *rechex = Tools.HexParse(array[1]);
            }
        }

        /// <summary>
        /// Reads up to three pieces in the order cash, log, record, and missing pieces leave their
        /// targets unchanged. Returns true only for a single piece: 0A returns true with only
        /// cashhex set, while 0A=02-7F fills all three and returns false.
        /// </summary>
        unsafe protected bool ParseNumbersAndReturnIsLast(string numbers, uint* cashhex, int* loghex, int* rechex)
        {
            string[] array = numbers.Split(new char[]
            {
                '-',
                '~',
                '='
            }, StringSplitOptions.RemoveEmptyEntries);
            string s = array[0];
            *cashhex = (uint)Tools.HexParse(s);
            if (array.Length > 1)
            {
                *loghex = Tools.HexParse(array[1]);
            }
            if (array.Length > 2)
            {
                *rechex = Tools.HexParse(array[2]);
            }
            return array.Length == 1;
        }

        protected int ParseCashNumber(string str)
        {
            return Tools.HexParse(str);
        }

        /// <summary>
        /// Maps 1-based journal IDs to caption IDs in runs: 1–5 give 4800–4804, 6–9 give 3415–3418,
        /// 10–12 give 4807–4809, 13–21 give 3422–3430 and 22–34 give 4886–4898. Any other ID,
        /// including 0 and negatives, returns journalID + 32000; e.g. 40 gives 32040.
        /// </summary>
        private int GetJournalWriteCaption(int journalID)
        {
            switch (journalID - 1)
            {
                case 0:
                    return 4800;
                case 1:
                    return 4801;
                case 2:
                    return 4802;
                case 3:
                    return 4803;
                case 4:
                    return 4804;
                case 5:
                    return 3415;
                case 6:
                    return 3416;
                case 7:
                    return 3417;
                case 8:
                    return 3418;
                case 9:
                    return 4807;
                case 10:
                    return 4808;
                case 11:
                    return 4809;
                case 12:
                    return 3422;
                case 13:
                    return 3423;
                case 14:
                    return 3424;
                case 15:
                    return 3425;
                case 16:
                    return 3426;
                case 17:
                    return 3427;
                case 18:
                    return 3428;
                case 19:
                    return 3429;
                case 20:
                    return 3430;
                case 21:
                    return 4886;
                case 22:
                    return 4887;
                case 23:
                    return 4888;
                case 24:
                    return 4889;
                case 25:
                    return 4890;
                case 26:
                    return 4891;
                case 27:
                    return 4892;
                case 28:
                    return 4893;
                case 29:
                    return 4894;
                case 30:
                    return 4895;
                case 31:
                    return 4896;
                case 32:
                    return 4897;
                case 33:
                    return 4898;
                default:
                    return journalID + 32000;
            }
        }

        private string GetJournalEventA32Transcript(int journalID, byte hex8, string hex32)
        {
            switch (journalID - 1)
            {
                case 0:
                    return Module1.FormatFlagsCombined(hex8, hex32, 3560, 5341);
                case 1:
                    return Module1.FormatCaption(hex8, hex32, 3550);
                case 2:
                    return Tools.GetCaption(5342);
                case 3:
                    return Module1.FormatCaption(hex8, hex32, 5380);
                case 4:
                    return Module1.FormatCaption(hex8, hex32, 7830);
                case 5:
                    return Module1.FormatFlags(hex8, hex32, 7800, 100);
                case 6:
                    return Module1.FormatCaption(hex8, hex32, 7820);
                case 7:
                    return Module1.FormatPhaseState(hex8);
                case 8:
                    return Module1.FormatPhaseStates(hex8);
                case 9:
                    return Module1.FormatFlags(hex8, hex32, 7844, 7849);
                case 10:
                    return Module1.FormatText(hex8, hex32, 7865, 7857);
                case 11:
                    return Module1.FormatText(hex8, hex32, 7865, 7858);
                case 12:
                    return Module1.FormatStateDuration(hex8, hex32);
                case 13:
                    return Module1.FormatCaption(hex8, hex32, 7830);
                case 14:
                case 15:
                    return Module1.FormatCaption(hex8, hex32, 5350);
                case 16:
                    return Module1.FormatCaption(hex8, hex32, 7880);
                case 17:
                    return Module1.FormatFlags(hex8, hex32, 7870, 100);
                case 18:
                    return Module1.FormatFlags(hex8, hex32, 7860, 7859);
                case 19:
                    return Module1.FormatCaption(hex8, hex32, 5351);
                case 20:
                    return Module1.FormatCaption(hex8, hex32, 5350);
                case 21:
                    return Module1.FormatCaption(hex8, hex32, 3570);
                case 22:
                    return Module1.FormatCaption(hex8, hex32, 5370);
                case 23:
                case 24:
                case 25:
                case 26:
                    return Module1.FormatCode(hex8);
                case 27:
                case 28:
                    return Module1.FormatCounter(hex8, hex32);
                case 29:
                    return Module1.FormatCaption(hex8, hex32, 3575);
                case 30:
                    return Tools.GetCaption(5342);
                case 31:
                    return Module1.FormatFlags(hex8, hex32, 5377, 100);
                case 32:
                case 33:
                    // For IDs 33 and 34 only the top two bits of hex8 matter: hex8 >> 6 is 0–3 for
                    // a byte, giving captions 5001–5004; e.g. hex8 197 gives 3 and caption 5004.
                    // These are the first four items of the 5201 list built in GetJournal.
                    return Tools.GetCaption((hex8 >> 6) + 5001);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Second 1-based caption table with the same +32000 fallback: 1–6 give 3460–3465, 7 gives
        /// 4867, 8–21 give 4836–4849, 22 and 23 give 3481 and 4913, 24–27 give 4852–4855 and 28–34
        /// give 3487–3493.
        /// </summary>
        private int GetJournalEventCaption(int journalID)
        {
            switch (journalID - 1)
            {
                case 0:
                    return 3460;
                case 1:
                    return 3461;
                case 2:
                    return 3462;
                case 3:
                    return 3463;
                case 4:
                    return 3464;
                case 5:
                    return 3465;
                case 6:
                    return 4867;
                case 7:
                    return 4836;
                case 8:
                    return 4837;
                case 9:
                    return 4838;
                case 10:
                    return 4839;
                case 11:
                    return 4840;
                case 12:
                    return 4841;
                case 13:
                    return 4842;
                case 14:
                    return 4843;
                case 15:
                    return 4844;
                case 16:
                    return 4845;
                case 17:
                    return 4846;
                case 18:
                    return 4847;
                case 19:
                    return 4848;
                case 20:
                    return 4849;
                case 21:
                    return 3481;
                case 22:
                    return 4913;
                case 23:
                    return 4852;
                case 24:
                    return 4853;
                case 25:
                    return 4854;
                case 26:
                    return 4855;
                case 27:
                    return 3487;
                case 28:
                    return 3488;
                case 29:
                    return 3489;
                case 30:
                    return 3490;
                case 31:
                    return 3491;
                case 32:
                    return 3492;
                case 33:
                    return 3493;
                default:
                    return journalID + 32000;
            }
        }

        /// <summary>
        /// Creates the journal with one JournalCashSpodes source, then adds its value columns in a
        /// fixed order: four text boxes, then two list boxes. List 5201 offers captions 5001–5006
        /// and list 5200 offers 5020–5023.
        /// </summary>
        public static JJournal GetJournal(int id)
        {
            JJournal jJournal = new JJournal(id, 10704);
            jJournal.AddJSource(new JournalCashSpodes(10704, 0, 0));
            jJournal.AddJEventValue(new JEventValue(10703, "", JEventValue.ViewerTypes.Int64TextBox));
            jJournal.AddJEventValue(new JEventValue(10702, "", JEventValue.ViewerTypes.StringTextBox));
            jJournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));

            JEventValue jEventValue1 = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                jEventValue1.AddItem(5001 + i);
            }
            jJournal.AddJEventValue(jEventValue1);

            JEventValue jEventValue2 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            for (int j = 0; j < 4; j++)
            {
                jEventValue2.AddItem(5020 + j);
            }
            jJournal.AddJEventValue(jEventValue2);

            return jJournal;
        }
    }
}
