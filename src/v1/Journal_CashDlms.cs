/*
 * Turns journal records read from a metering device into caption text and event codes for a
 * journal viewer. Records reach the shared JournalEventList `list` through SetReadData.
 * GetJournalEventCode and GetJournalEventDesc later pick a record by its index, and numbCash
 * decides whether the write-journal or the event-journal description path is used. Read commands
 * go through `dll`, with OpenSession opening the identified session only once. A journal number
 * from 1 to 34 selects a caption ID and a formatter that decodes the event byte hex8 and the A32
 * text hex32. The two static factories build the write-journal and event-journal definitions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using static TPO.Tools;
using TPO.Journal;
using static ce308.Prot;

namespace v1
{
    partial class JournalCashDlms : JSource
    {
        protected uint lastIndex;
        /// <summary>
        /// Holds the events added by SetReadData. GetJournalEventCode indexes into it by EventID,
        /// so it must be filled before any code or description is requested.
        /// </summary>
        protected JournalEventList list;

        /// <summary>
        /// Picks the description path in GetJournalEventDesc and is also the two-digit number in
        /// the GEL read command; for example, 2 gives "GEL02(1,1,1)".
        /// </summary>
        protected int numbCash;//колличество массивов кеш

        protected uint IndexXX;
        protected uint COUNTXX;

        /// <summary>
        /// Only the value 1 takes the write-journal path; 0, 2 or any other value falls through to
        /// the event-journal formatter.
        /// </summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            if (numbCash == 1)
            {
                GetWriteJournalEventDesc(EventID, pEventDT, pValue, Count);
            }
            else
            {
                GetEventJournalEventDesc(EventID, pEventDT, pValue, Count);
            }
        }

        /// <summary>
        /// The code packs the event byte under the source as hex8 + SourceID * 256. For example,
        /// hex8 5 with SourceID 2 gives 517; the sum is cut to 32 bits before it is written into
        /// the 64-bit slot.
        /// </summary>
        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            JournalEvent _event = list.GetEvent(EventID);
            DateTime _DT = _event.GetDT();
            SetDateToBuffer(pEventDT, _DT);
            *(UInt64*)(pCode) = (uint)(_event.Gethex8() + SourceID * 256);
        }


        public override unsafe void GetJournalEvents40(SESSION Session, UInt32* pCount, UInt32* pIndex, void* pProcessCallBack)
        {
        }

        public override unsafe void GetJournalEventDesc40(UInt32 EventIndex, DATETIME* pEventDT, EVENT_VALUE* pValue, UInt32 Count)
        {
        }

        /// <summary>
        /// Opens the session with identification at most once while isOpenSes stays true. The flag
        /// is set only after OpenSesWhithIdentif returns, so a call that throws leaves it false and
        /// the next call tries again.
        /// </summary>
        protected void OpenSession(SESSION session)
        {
            if (!isOpenSes)
            {
                dll.OpenSesWhithIdentif(session, true);
                isOpenSes = true;
            }
        }

        /// <summary>
        /// Sends the GEL read for journal numbCash with arguments (1,1,1), then parses the first
        /// dash-separated field of the first returned value with HexParse. dll.valuesArr must hold
        /// at least one value with a non-empty first field, or the indexing throws.
        /// </summary>
        protected int GetFirstCashNumber()
        {
            dll.Read("GEL" + string.Format("{0:D2}", numbCash) + "(1,1,1)");
            return ParseCashNumber(dll.valuesArr[0].Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries)[0]);
        }

        /// <summary>
        /// This is the only place in this class that adds to list; the arguments go to
        /// JournalEventList.AddEvent unchanged.
        /// </summary>
        protected void SetReadData(uint cashhex, int journalNumber, DateTime dt, int recordNumber, int hex8, string hex32)
        {
            list.AddEvent(cashhex, journalNumber, dt, recordNumber, hex8, hex32);
        }

        /// <summary>
        /// Used for records after the first. The cash number is not read from the text but counted
        /// up by one, the first dash field becomes the journal number, and the second field, if
        /// present, becomes the record number. For example, "3-5" with *cashhex at 7 leaves 8, 3
        /// and 5. With a single field, *rechex keeps its old value.
        /// </summary>
        protected unsafe void ParseNumbers(string numbers, uint* cashhex, int* loghex, int* rechex)
        {
            string[] numbersParts = numbers.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            *cashhex += 1; *loghex = HexParse(numbersParts[0]); if (numbersParts.Length > 1) *rechex = HexParse(numbersParts[1]);
        }

        /// <summary>
        /// Used for the first record, where the text carries cash, journal and record fields. For
        /// example, "2-3-5" sets 2, 3 and 5 and replaces *cashhex outright. Missing trailing fields
        /// leave *loghex or *rechex as they were, and an empty string makes the [0] index throw.
        /// </summary>
        protected unsafe void ParseNumbersFirst(string numbersPart, uint* cashhex, int* loghex, int* rechex)
        {
            string[] numbersParts = numbersPart.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            string buffer = numbersParts[0];
            *cashhex = (uint)HexParse(buffer);

            if (numbersParts.Length > 1) *loghex = HexParse(numbersParts[1]);
            if (numbersParts.Length > 2) *rechex = HexParse(numbersParts[2]);
        }

        protected int ParseCashNumber(string str)
        {
            return HexParse(str);
        }

        /// <summary>
        /// Maps journal numbers 1 to 34 to the caption ID shown for that journal in the write view.
        /// Any other number, zero and negatives included, yields 32000 + journalID; for example, 40
        /// gives 32040 and 0 gives 32000.
        /// </summary>
        private int GetJournalWriteCaption(int journalID)
        {
            switch (journalID)
            {
                case 1: return 4800;
                case 2: return 4801;
                case 3: return 4802;
                case 4: return 4803;
                case 5: return 4804;
                case 6: return 3415;
                case 7: return 3416;
                case 8: return 3417;
                case 9: return 3418;
                case 10: return 4807;
                case 11: return 4808;
                case 12: return 4809;
                case 13: return 3422;
                case 14: return 3423;
                case 15: return 3424;
                case 16: return 3425;
                case 17: return 3426;
                case 18: return 3427;
                case 19: return 3428;
                case 20: return 3429;
                case 21: return 3430;
                case 22: return 3431;
                case 23: return 3432;
                case 24: return 3433;
                case 25: return 3434;
                case 26: return 3435;
                case 27: return 3436;
                case 28: return 3437;
                case 29: return 3438;
                case 30: return 3439;
                case 31: return 3440;
                case 32: return 3441;
                case 33: return 3442;
                case 34: return 3443;
                default:
                    return (int)(32000 + journalID);
            }

        }

        private string GetJournalEventA32Transcript(int journalID, byte hex8, string hex32)
        {
            switch (journalID)
            {
                case 1: return GetSelfTestCaption(hex8, hex32, 3560, 5341);
                case 2: return EvNum(hex8, hex32, 3550);
                case 3: return (GetCaption(5342));
                case 4: return (EvNum(hex8, hex32, 5380));
                case 5: return (EvNum(hex8, hex32, 7830));
                case 6: return (GetEventCaption(hex8, hex32, 7800, 100));
                case 7: return (EvNum(hex8, hex32, 7820));
                case 8: return (GetDeviantVolta(hex8));
                case 9: return (GetDeviantCurre(hex8));
                case 10: return (GetEventCaption(hex8, hex32, 7844, 7849));
                case 11: return (GetTextCaption(hex8, hex32, 7850, 7851));
                case 12: return (GetTextCaption(hex8, hex32, 7850, 7852));
                case 13: return (GetBreakVoltaCaption(hex8, hex32));
                case 14: return (EvNum(hex8, hex32, 7830));
                case 15:
                case 16: return (EvNum(hex8, hex32, 5350));
                case 17: return (EvNum(hex8, hex32, 7880));
                case 18: return (GetEventCaption(hex8, hex32, 7870, 100));
                case 19: return (GetEventCaption(hex8, hex32, 7860, 7859));
                case 20: return (EvNum(hex8, hex32, 5351));
                case 21: return (EvNum(hex8, hex32, 5350));
                case 22: return (EvNum(hex8, hex32, 3570));
                case 23: return (EvNum(hex8, hex32, 5370));
                case 24:
                case 25:
                case 26:
                case 27: return (GetReleCaption(hex8));
                case 28:
                case 29: return (ElplCaption(hex8, hex32));
                case 30: return (EvNum(hex8, hex32, 3575));
                case 31: return (GetCaption(5342));
                case 32: return (GetEventCaption(hex8, hex32, 5377, 100));
                case 33:
                // The top two bits of hex8 select one of four captions, 5001 to 5004; for example,
                // 0xC0 gives 3 and so 5004. This is the same rule as GetPswCaption.
                case 34: return (GetCaption((hex8 >> 6) + 5001));
                default: return "";
            }
        }

        /// <summary>
        /// Same shape as GetJournalWriteCaption but with the captions of the event view. Numbers
        /// outside 1 to 34 also fall back to 32000 + journalID.
        /// </summary>
        private int GetJournalEventCaption(int journalID)
        {
            switch (journalID)
            {
                case 1: return 3460 /*0D84*/;
                case 2: return 3461 /*0D85*/;
                case 3: return 3462 /*0D86*/;
                case 4: return 3463 /*0D87*/;
                case 5: return 3464 /*0D88*/;
                case 6: return 3465 /*0D89*/;
                case 7: return 4867;
                case 8: return 4836;
                case 9: return 4837;
                case 10: return 4838;
                case 11: return 4839;
                case 12: return 4840;
                case 13: return 4841;
                case 14: return 4842;
                case 15: return 4843;
                case 16: return 4844;
                case 17: return 4845;
                case 18: return 4846;
                case 19: return 4847;
                case 20: return 4848;
                case 21: return 4849;
                case 22: return 3481;
                case 23: return 4913;
                case 24: return 4852;
                case 25: return 4853;
                case 26: return 4854;
                case 27: return 4855;
                case 28: return 3487;
                case 29: return 3488;
                case 30: return 3489;
                case 31: return 3490;
                case 32: return 3491;
                case 33: return 3492;
                case 34: return 3493;
                default: return (int)(32000 + journalID);
            }
        }

        #region common
        /// <summary>
        /// Treats the HexParse value of hex32 as seconds added to the start of the year 2000; for
        /// example, 86400 moves it one day forward. The result is rendered with DateTime's
        /// culture-dependent default format after caption 5030.
        /// </summary>
        private static string GetWroteDateTime(string hex32)
        {
            DateTime start = new DateTime(2000, 1, 1, 0, 0, 0);
            DateTime dt = start;
            dt = dt.AddSeconds(HexParse(hex32));
            return GetCaption(5030) + " " + dt;
        }

        /// <summary>
        /// This three-argument form uses caption 100 for the case where no bit is set.
        /// </summary>
        private static string GetEventCaption(byte hex8, string hex32, int capt_V0)
        {
            return GetEventCaption(hex8, hex32, capt_V0, 100);
        }

        /// <summary>
        /// Lists one caption per set bit of hex8, bit 0 first, using caption capt_V0 + bit, and
        /// joins them with "; ". Captions equal to a single space count as blanks and are dropped.
        /// For example, hex8 5 with capt_V0 7800 gives captions 7800 and 7802. hex8 0 yields
        /// caption capt_none instead. A non-empty hex32 is appended after "; " in both cases.
        /// </summary>
        private static string GetEventCaption(byte hex8, string hex32, int capt_V0, int capt_none)
        {
            string str = "", cap;
            if (hex8 == 0) 
                str += GetCaption(capt_none);
            else
            {
                int[] arr = new int[1]; arr[0] = hex8;
                // A BitArray built from an int holds 32 bits, least significant first; only
                // indexes 0 to 7 are read because the value came from a byte.
                BitArray bitArray = new BitArray(arr); bool[] bools = new bool[bitArray.Count]; bitArray.CopyTo(bools, 0);
                int i = 0;
                do
                {
                    if (bools[i])
                    {
                        cap = GetCaption(i + capt_V0); if (cap != " ")
                        {
                            if (str != "")
                                str += "; ";
                            str += cap;
                        }
                    }
                    i++;
                } while (i < 8);
            }
            return hex32 == "" ? str : str + "; " + hex32;
        }

        private static string GetPswCaption(byte hex8) // пароли
        {
            return GetCaption((hex8 >> 6) + 5001);
        }

        /// <summary>
        /// Returns caption capt_V0 + hex8, for example hex8 3 with 3550 gives 3553, followed by ";
        /// " and hex32 when hex32 is not empty.
        /// </summary>
        private static string EvNum(byte hex8, string hex32, int capt_V0)
        {
            if (hex32 == "")
                return GetCaption(hex8 + capt_V0);
            else return GetCaption(hex8 + capt_V0) + "; " + hex32;
        }

        /// <summary>
        /// Bits 0 and 1 select caption 5113 to 5116, bit 2 adds caption 5117, and caption 5121 with
        /// the HexParse value of hex32 always ends the text. For example, hex8 6 gives captions
        /// 5115, 5117 and 5121 followed by the number.
        /// </summary>
        private static string ElplCaption(byte hex8, string hex32)
        {
            string str;
            int nn = hex8 & 3;
            bool nn3 = (hex8 & 4) != 0;
            str = GetCaption(nn + 5113);
            if (nn3)
            {
                if (str != "")
                    str += "; ";
                str += GetCaption(5117);
            }
            if (str != "")
                str += "; ";
            str += GetCaption(5121);
            str += ": " + HexParse(hex32);
            return str;
        }

        /// <summary>
        /// Bit 7 picks between two caption sets. With bit 7 set, it is cleared in the local copy;
        /// then 0x40 gives 5365, 0 gives 5359, and any other value gives caption 5360 followed by
        /// caption 5600 + value, so 0x83 gives 5360: 5603. With bit 7 clear, 0x40 gives 5366 and
        /// other values give 5361 + value.
        /// </summary>
        private static string GetReleCaption(byte hex8)
        {
            if ((hex8 & 0x80) > 0)
            {
                hex8 &= 0x7F;
                if (hex8 == 0x40) return GetCaption(5365);
                if (hex8 == 0x00) return GetCaption(5359);
                else return GetCaption(5360) + ": " + GetCaption(hex8 + 5600);
            }
            else
            {
                if (hex8 == 0x40) return GetCaption(5366);
                return GetCaption(hex8 + 5361);
            }
        }

        /// <summary>
        /// Bit 0 of hex8 selects caption 7853 or 7854. A non-empty hex32 adds caption 7865 and the
        /// HexParse value of hex32 formatted by SecToDT as hours:minutes:seconds.
        /// </summary>
        private static string GetBreakVoltaCaption(byte hex8, string hex32)
        {
            string str;
            if ((hex8 & 1) > 0)
                str = GetCaption(7853);
            else str = GetCaption(7854);
            if (hex32 == "")
                return str;
            else return str + "; " + GetCaption(7865) + " " + SecToDT((ulong)HexParse(hex32));
        }

        /// <summary>
        /// Works like GetEventCaption, but bits 4 and 5 share one caption placed where bit 4 would
        /// appear. Both bits set gives 3568, bit 4 alone gives 3564, and bit 5 alone gives 3565.
        /// For example, hex8 0x31 with capt_V0 3560 gives captions 3560 and 3568.
        /// </summary>
        private static string GetSelfTestCaption(byte hex8, string hex32, int capt_V0, int capt_none)
        {
            int i, captNo23 = -1;
            string str = "", cap;
            if (hex8 == 0)
                str += GetCaption(capt_none);
            else
            {
                int[] arr = new int[1]; arr[0] = hex8;
                BitArray bitArray = new BitArray(arr); bool[] bools = new bool[bitArray.Count]; bitArray.CopyTo(bools, 0);

                if (bools[4] && bools[5]) captNo23 = 3568;
                else if (bools[4]) captNo23 = 3564;
                else if (bools[5]) captNo23 = 3565;

                i = 0;
                do
                {
                    switch (i)
                    {
                        case 4: 
                            if (captNo23 >= 0)
                            {
                                var capNoS = GetCaption(captNo23); if (capNoS != " ")
                                {
                                    if (str != "") str += "; ";
                                    str += capNoS;
                                }
                            }
                            // In a do-while loop, continue jumps to the ++i < 8 test, so the index
                            // still advances and bits 4 and 5 never reach the generic caption step
                            // below.
                            continue;
                        case 5: 
                            continue;
                    }
                    if (bools[i])
                    {
                        cap = GetCaption(i + capt_V0); if (cap != " ")
                        {
                            if (str != "") str += "; ";
                            str += cap;
                        }
                    }
                } while (++i < 8);
            }
            return hex32 == "" ? str : str + "; " + hex32;
        }

        /// <summary>
        /// Bits 0 and 1 of hex8 select caption 7840 to 7843 after label caption 1215; higher bits
        /// are ignored.
        /// </summary>
        private static string GetDeviantVolta(byte hex8)
        {
            return String.Format("{0}: {1}", GetCaption(1215), GetCaption((hex8 & 0x3) + 7840));
        }

        /// <summary>
        /// Decodes two 2-bit fields: bits 0 and 1 under label 1215 and bits 2 and 3 under label
        /// 1216, each mapped to 7840 plus its value. For example, hex8 6 gives 7842 and 7841.
        /// </summary>
        private static string GetDeviantCurre(byte hex8)
        {
            return String.Format("{0}: {1}; {2}: {3}",
                GetCaption(1215), GetCaption((hex8 & 0x3) + 7840),
                GetCaption(1216), GetCaption(((hex8 >> 2) & 0x3) + 7840));
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds. Hours are neither padded nor wrapped at
        /// 24, so 3725 gives 1:02:05 and 90000 gives 25:00:00.
        /// </summary>
        private static string SecToDT(ulong sec)
        {
            ulong ss = sec / 3600;
            return String.Format("{0}:{1:D2}:{2:D2}", ss, (sec - ss * 3600) / 60, sec - (sec / 60) * 60);
        }
        #endregion common

        /// <summary>
        /// Builds the write-journal definition captioned 10700 with one JournalCashDlms source
        /// whose third constructor argument is 1. Value columns are added in this order: a text,
        /// two lists, a text and two 64-bit numbers.
        /// </summary>
        public static JJournal GetWiteJournal(int id)
        {
            JJournal JournalWrite = new JJournal(id, 10700);

            JournalWrite.AddJSource(new JournalCashDlms(10700, 0, 1));

            JournalWrite.AddJEventValue(new JEventValue(10702, "", JEventValue.ViewerTypes.StringTextBox));

            // The six list items take captions 5001 to 5006, a range that starts where
            // GetPswCaption's captions start.
            JEventValue JBitField = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            {
                for (int i = 0; i < 6; i++)
                {
                    JBitField.AddItem(5001 + i);
                }
            }
            JournalWrite.AddJEventValue(JBitField);

            JBitField = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            {
                for (int i = 0; i < 4; i++)
                {
                    JBitField.AddItem(5020 + i);
                }
            }
            JournalWrite.AddJEventValue(JBitField);
            JournalWrite.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            JournalWrite.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JournalWrite.AddJEventValue(new JEventValue(10703, "", JEventValue.ViewerTypes.Int64TextBox));
            return JournalWrite;
        }

        /// <summary>
        /// Builds the event-journal definition captioned 10701. Its source gets 2 as the third
        /// argument, and its four value columns come in a different order from the write journal:
        /// number, text, number, text.
        /// </summary>
        public static JJournal GetEventJournal(int id)
        {
            JJournal JournalWrite = new JJournal(id, 10701);
            
            JournalWrite.AddJSource(new JournalCashDlms(10701, 0, 2));

            JournalWrite.AddJEventValue(new JEventValue(10703, "", JEventValue.ViewerTypes.Int64TextBox));
            JournalWrite.AddJEventValue(new JEventValue(10702, "", JEventValue.ViewerTypes.StringTextBox));
            JournalWrite.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JournalWrite.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            return JournalWrite;
        }
    }
}
