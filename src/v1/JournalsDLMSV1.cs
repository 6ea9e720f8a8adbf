/*
 * Builds journal descriptors. Each public static factory takes an id from the caller and creates a
 * JJournal with a fixed numeric code. It then adds display columns as JEventValue objects, and
 * after that attaches Journal_* source objects, each configured only by numeric and boolean
 * arguments. The factories share no state and can be called in any order, and each call constructs
 * new objects. Column and source arguments are literals, and many factories repeat the same column
 * set and source arguments, so a change to one journal's layout may need repeating in its sibling
 * factories.
 */
using TPO.Journal;
 
namespace v1
{
    /// <summary>
    /// A stateless holder of factory methods with no fields or caching. Every call builds fresh
    /// JJournal, JEventValue and source instances.
    /// </summary>
    class JJournalsDlmsV1
    {
        /// <summary>
        /// Takes idItem where the other factories take id. Its two Journal_ElPL sources pass 56 and
        /// 57 as their second argument. Most other factories use a counter that starts at 0 there.
        /// </summary>
        public static JJournal CreateJournalElPl(int idItem)
        {
            // Uses the three-argument constructor with true. Only some factories pass this flag,
            // and the rest use the two-argument form.
            JJournal oJournal = new JJournal(idItem, 5110, true);
            JEventValue jEventValue;
            JEventValue jEventValue4;
            // Columns are declared as 5120, then 6002, then 5121. The AddJEventValue calls below
            // add them in that same order, and it is the order of those calls that fixes their
            // sequence in the journal.
            JEventValue jEventValue3 = new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox);
            jEventValue4 = new JEventValue(6002, "", JEventValue.ViewerTypes.ListBox);
            // Five list items are built as 5113 + i for i = 0..4, giving 5113 through 5117.
            for (int i = 0; i < 5; i++)
            {
                jEventValue4.AddItem(5113 + i);
            }
            jEventValue = new JEventValue(5121, "", JEventValue.ViewerTypes.Int64TextBox);
            // Every factory in this class adds a 5120 Int64TextBox column before any other column.
            oJournal.AddJEventValue(jEventValue3);
            oJournal.AddJEventValue(jEventValue4);
            oJournal.AddJEventValue(jEventValue);
            // The two sources differ only by one in their first three arguments (5111/5112, 56/57,
            // 28/29). Both share false and 4.
            oJournal.AddJSource(new Journal_ElPL(5111, 56, 28, false, 4));
            oJournal.AddJSource(new Journal_ElPL(5112, 57, 29, false, 4));
            return oJournal;
        } // CreateJournalElPl
 
        /// <summary>
        /// Has the same four columns as CreateJournalWrite and reuses that journal's first three
        /// Journal_Write sources with identical arguments. Its 4899 source sits at index 3 here but
        /// at index 4 there.
        /// </summary>
        public static JJournal CreateJournalWriteTime(int id) // Time was written
        {
            JJournal jjournal = new JJournal(id, 4903);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue eventValue = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            // Six list items are built as 5001 + i for i = 0..5, giving 5001 through 5006. Every
            // factory that adds a 5201 column fills it with this same range.
            for (int i = 0; i < 6; i++)
            {
                eventValue.AddItem((5001 + i));
            }
            jjournal.AddJEventValue(eventValue);
            JEventValue je5200 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            // Four list items, 5020 through 5023. Every 5200 column in this class gets exactly
            // this range.
            for (int j = 0; j < 4; j++)
            {
                je5200.AddItem((5020 + j));
            }
            jjournal.AddJEventValue(je5200);
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            // The second argument counts up 0, 1, 2, 3 in the order the sources are added. To keep
            // that sequence, inserting a source in the middle means renumbering the literals after
            // it by hand.
            jjournal.AddJSource(new Journal_Write(4800, 0, 1, true, 20));
            jjournal.AddJSource(new Journal_Write(4802, 1, 3, true, 4));
            jjournal.AddJSource(new Journal_Write(4803, 2, 4, true, 4));
            // Journal_WriteWithBitCaptions takes one more number than Journal_Write, placed just
            // before the boolean; here that number is 5245.
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4899, 3, 6, 5245, true, 4));
            return jjournal;
        } // CreateJournalWriteTime
 
        /// <summary>
        /// Mixes one Journal_SyncWatch source with four Journal_EvNum sources. Its last two sources
        /// repeat the single sources of CreateJournalTimeSUMWIN and CreateJournalRtcFail, with
        /// indices 3 and 4 in place of 0.
        /// </summary>
        public static JJournal CreateJournalTimeSync(int id) // Time was synchronized
        {
            JJournal jjournal = new JJournal(id, 4918);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_SyncWatch(4801, 0, 2, true, 20));
            // The two sources after Journal_SyncWatch pass 5351 and 5350 as their fourth argument,
            // and both end with 12.
            jjournal.AddJSource(new Journal_EvNum(4848, 1, 20, 5351, false, 12));
            jjournal.AddJSource(new Journal_EvNum(4849, 2, 21, 5350, false, 12));
            jjournal.AddJSource(new Journal_EvNum(4913, 3, 23, 5370, false, 4));
            jjournal.AddJSource(new Journal_EvNum(3461, 4, 2, 3550, false, 12));
            return jjournal;
        } // CreateJournalTimeSync
 
        /// <summary>
        /// The journal code 3461 equals the first argument of its only source. That same source,
        /// with index 4, is also part of CreateJournalTimeSync.
        /// </summary>
        public static JJournal CreateJournalRtcFail(int id) // Time hardware failure journal
        {
            JJournal jjournal = new JJournal(id, 3461);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_EvNum(3461, 0, 2, 3550, false, 12));
            return jjournal;
        } // CreateJournalRtcFail
 
        /// <summary>
        /// The only factory here with a 5205 column and the only one using Journal_SelfTestEvents.
        /// </summary>
        public static JJournal CreateJournalSelfTest(int id) // Self-test
        {
            JJournal jjournal = new JJournal(id, 3460);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5205, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_SelfTestEvents(3460, 0, 1, 3560, false, 20));
            return jjournal;
        } // CreateJournalSelfTest
 
        /// <summary>
        /// The journal code is 3462, but its Journal_EventsDo source passes 3460 and 3560, the same
        /// first and fourth values as the self-test source. Only the class, the third argument (3
        /// against 1) and the last argument (4 against 20) differ.
        /// </summary>
        public static JJournal CreateJournalClearRetro(int id) // Retrospective tariff erase
        {
            JJournal jjournal = new JJournal(id, 3462);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_EventsDo(3460, 0, 3, 3560, false, 4));
            return jjournal;
        } // CreateJournalClearRetro
 
        /// <summary>
        /// Three Journal_EvNum sources at indices 0..2 with third arguments 4, 5 and 22. The 4833
        /// source passes 7830, the same fourth value as the 4842 source in
        /// CreateJournalKONTROL_STAT.
        /// </summary>
        public static JJournal CreateJournalStatBattery(int id) // Status of backup power supply
        {
            JJournal jjournal = new JJournal(id, 899);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_EvNum(4832, 0, 4, 5380, false, 20));
            jjournal.AddJSource(new Journal_EvNum(4833, 1, 5, 7830, false, 4));
            jjournal.AddJSource(new Journal_EvNum(3481, 2, 22, 3570, false, 4));
            return jjournal;
        } // CreateJournalStatBattery
 
        /// <summary>
        /// The journal code 3489 equals its single source's first argument. The source passes 3575,
        /// the same fourth value used in CreateJournalSwGrpTar.
        /// </summary>
        public static JJournal CreateJournalExistMagnet(int id) // Magnet field presence
        {
            JJournal jjournal = new JJournal(id, 3489);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_EvNum(3489, 0, 30, 3575, false, 12));
            return jjournal;
        } // CreateJournalExistMagnet
 
        /// <summary>
        /// Built like CreateJournalExistMagnet, with code 3490 and third argument 31, but it uses
        /// Journal_EventsDo rather than Journal_EvNum.
        /// </summary>
        public static JJournal CreateJournalSwGrpTar(int id) // No.1: switching groups of tariffs
        {
            JJournal jjournal = new JJournal(id, 3490);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_EventsDo(3490, 0, 31, 3575, false, 12));
            return jjournal;
        } // CreateJournalSwGrpTar
 
        /// <summary>
        /// Its Journal_Events source passes 5377, the same value given to the 4816 source in
        /// CreateJournalWrite and CreateJournalWriteSpodes.
        /// </summary>
        public static JJournal CreateJournalSwGrpCfg(int id) // No.2: switching configuration groups
        {
            JJournal jjournal = new JJournal(id, 3491);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_Events(3491, 0, 32, 5377, false, 12));
            return jjournal;
        } // CreateJournalSwGrpCfg
 
        /// <summary>
        /// Adds three columns (5120, 5204, 5202) and four sources of three classes, with third
        /// arguments 10 through 13.
        /// </summary>
        public static JJournal CreateJournalTimeQualState(int id)
        {
            JJournal jjournal = new JJournal(id, 5703);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5204, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            // Uses the seven-argument Journal_Events overload, which adds a number (7849) after
            // the boolean. The six-argument form elsewhere has no such value.
            jjournal.AddJSource(new Journal_Events(4838, 0, 10, 7844, false, 7849, 20));
            // Both Journal_Text sources pass 7865 as their fifth argument and differ in the fourth
            // (7866/7867) and sixth (7857/7858).
            jjournal.AddJSource(new Journal_Text(4839, 1, 11, 7866, 7865, 7857, false, 12));
            jjournal.AddJSource(new Journal_Text(4840, 2, 12, 7867, 7865, 7858, false, 12));
            // Journal_BreakVoltaQ takes no number between the third argument and the boolean.
            jjournal.AddJSource(new Journal_BreakVoltaQ(4841, 3, 13, false, 12));
            return jjournal;
        } // CreateJournalTimeQualState
 
        /// <summary>
        /// Shares code 5702 with CreateJournalTimeQualWRBufSpds but builds different columns and
        /// sources. Its 4829 source matches the index-11 source of CreateJournalBuffWrite,
        /// renumbered to 0.
        /// </summary>
        public static JJournal CreateJournalTimeQualWRBuf(int id)
        {
            JJournal jjournal = new JJournal(id, 5702);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5204, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_Events(4829, 0, 33, 5328, true, 12));
            return jjournal;
        } // CreateJournalTimeQualWRBuf
 
        /// <summary>
        /// The journal code and its single source's first argument are both 4913. The same source
        /// appears at index 3 in CreateJournalTimeSync.
        /// </summary>
        public static JJournal CreateJournalTimeSUMWIN(int id)
        {
            JJournal jjournal = new JJournal(id, 4913);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5204, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_EvNum(4913, 0, 23, 5370, false, 4));
            return jjournal;
        } // CreateJournalTimeSUMWIN
 
        /// <summary>
        /// Has the same columns as CreateJournalWrite. Its four Journal_WriteWithBitCaptions
        /// sources repeat that journal's entries for 4807 through 4810, all with 5230, renumbered
        /// from indices 8..11 to 0..3.
        /// </summary>
        public static JJournal CreateJournalWriteRele(int id)
        {
            JJournal jjournal = new JJournal(id, 4906);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue eventValue = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                eventValue.AddItem((5001 + i));
            }
            jjournal.AddJEventValue(eventValue);
            JEventValue je5200 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            for (int j = 0; j < 4; j++)
            {
                je5200.AddItem((5020 + j));
            }
            jjournal.AddJEventValue(je5200);
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4807, 0, 10, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4808, 1, 11, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4809, 2, 12, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4810, 3, 13, 5230, true, 4));
            return jjournal;
        } // CreateJournalWriteRele
 
        /// <summary>
        /// The only factory with a 5203 column. Its four Journal_StatReleAlrm sources take
        /// consecutive first arguments (4852..4855) and third arguments (24..27).
        /// </summary>
        public static JJournal CreateJournalReleState(int id) // Load disconnector state
        {
            JJournal jjournal = new JJournal(id, 4907);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5203, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_StatReleAlrm(4852, 0, 24, false, 12, false));
            jjournal.AddJSource(new Journal_StatReleAlrm(4853, 1, 25, false, 12, false));
            jjournal.AddJSource(new Journal_StatReleAlrm(4854, 2, 26, false, 12, false));
            // The trailing boolean is true only on this last source. The other three pass false.
            jjournal.AddJSource(new Journal_StatReleAlrm(4855, 3, 27, false, 12, true));
            return jjournal;
        } // CreateJournalReleState
 
        /// <summary>
        /// Has the columns of CreateJournalWrite. Its three sources equal that journal's 4811, 4812
        /// and 4813 entries, renumbered from indices 12..14 to 0..2.
        /// </summary>
        public static JJournal CreateJournalKONTROL_W(int id)
        {
            JJournal jjournal = new JJournal(id, 4909);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue eventValue = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                eventValue.AddItem((5001 + i));
            }
            jjournal.AddJEventValue(eventValue);
            JEventValue je5200 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            for (int j = 0; j < 4; j++)
            {
                je5200.AddItem((5020 + j));
            }
            jjournal.AddJEventValue(je5200);
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_Write(4811, 0, 14, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4812, 1, 15, 5238, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4813, 2, 16, 5242, true, 12));
            return jjournal;
        } // CreateJournalKONTROL_W
 
        /// <summary>
        /// Has the same code 4909, columns and first three sources as CreateJournalKONTROL_W, then
        /// adds five sources at indices 3..7. Those five have third arguments 28..32 and fourth
        /// arguments 5280..5320, matching the 4824..4828 sources of CreateJournalKONTROL_WB.
        /// </summary>
        public static JJournal CreateJournalKONTROL_W_Spds(int id)
        {
            JJournal jjournal = new JJournal(id, 4909);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue eventValue = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                eventValue.AddItem((5001 + i));
            }
            jjournal.AddJEventValue(eventValue);
            JEventValue je5200 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            for (int j = 0; j < 4; j++)
            {
                je5200.AddItem((5020 + j));
            }
            jjournal.AddJEventValue(je5200);
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_Write(4811, 0, 14, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4812, 1, 15, 5238, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4813, 2, 16, 5242, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4892, 3, 28, 5280, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4893, 4, 29, 5290, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4894, 5, 30, 5300, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4895, 6, 31, 5310, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4896, 7, 32, 5320, true, 12));
            return jjournal;
        } // CreateJournalKONTROL_W_Spds
 
        /// <summary>
        /// Its five Journal_Events sources also appear in CreateJournalBuffWrite at indices 6..10.
        /// The fourth argument steps by 10, from 5280 to 5320.
        /// </summary>
        public static JJournal CreateJournalKONTROL_WB(int id)
        {
            JJournal jjournal = new JJournal(id, 4910);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5204, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_Events(4824, 0, 28, 5280, true, 12));
            jjournal.AddJSource(new Journal_Events(4825, 1, 29, 5290, true, 12));
            jjournal.AddJSource(new Journal_Events(4826, 2, 30, 5300, true, 12));
            jjournal.AddJSource(new Journal_Events(4827, 3, 31, 5310, true, 12));
            jjournal.AddJSource(new Journal_Events(4828, 4, 32, 5320, true, 12));
            return jjournal;
        } // CreateJournalKONTROL_WB
 
        /// <summary>
        /// Builds ten sources at indices 0..9, drawn from four classes, with third arguments 6
        /// through 19 skipping 10..13.
        /// </summary>
        public static JJournal CreateJournalKONTROL_STAT(int id)
        {
            JJournal jjournal = new JJournal(id, 4911);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5204, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_Events(4834, 0, 6, 7800, false, 12));
            jjournal.AddJSource(new Journal_EvNum(4867, 1, 7, 7820, false, 4));
            // Journal_DeviatVolta and Journal_DeviatCurre, like Journal_BreakVoltaQ, take no
            // number before the boolean.
            jjournal.AddJSource(new Journal_DeviatVolta(4836, 2, 8, false, 20));
            jjournal.AddJSource(new Journal_DeviatCurre(4837, 3, 9, false, 20));
            jjournal.AddJSource(new Journal_EvNum(4842, 4, 14, 7830, false, 20));
            // The 4843 and 4844 sources differ only in index and third argument; both pass 5350.
            jjournal.AddJSource(new Journal_EvNum(4843, 5, 15, 5350, false, 20));
            jjournal.AddJSource(new Journal_EvNum(4844, 6, 16, 5350, false, 20));
            jjournal.AddJSource(new Journal_EvNum(4845, 7, 17, 7880, false, 4));
            jjournal.AddJSource(new Journal_Events(4846, 8, 18, 7870, false, 12));
            // Uses the seven-argument Journal_Events overload with 7859 after the boolean, as the
            // 4838 source does in CreateJournalTimeQualState.
            jjournal.AddJSource(new Journal_Events(4847, 9, 19, 7860, false, 7859, 12));
            return jjournal;
        } // CreateJournalKONTROL_STAT
 
        /// <summary>
        /// Builds twelve Journal_Events sources. For index k = 0..11, the first argument is 4818 +
        /// k and the third is 22 + k; for example, index 5 gives 4823 and 27.
        /// </summary>
        public static JJournal CreateJournalBuffWrite(int id)
        {
            JJournal jjournal = new JJournal(id, 4900, true);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            // The first four sources share 5340, and only the fourth of them ends with 12 rather
            // than 4.
            jjournal.AddJSource(new Journal_Events(4818, 0, 22, 5340, true, 4));
            jjournal.AddJSource(new Journal_Events(4819, 1, 23, 5340, true, 4));
            jjournal.AddJSource(new Journal_Events(4820, 2, 24, 5340, true, 4));
            jjournal.AddJSource(new Journal_Events(4821, 3, 25, 5340, true, 12));
            jjournal.AddJSource(new Journal_Events(4822, 4, 26, 5261, true, 12));
            jjournal.AddJSource(new Journal_Events(4823, 5, 27, 5270, true, 12));
            jjournal.AddJSource(new Journal_Events(4824, 6, 28, 5280, true, 12));
            jjournal.AddJSource(new Journal_Events(4825, 7, 29, 5290, true, 12));
            jjournal.AddJSource(new Journal_Events(4826, 8, 30, 5300, true, 12));
            jjournal.AddJSource(new Journal_Events(4827, 9, 31, 5310, true, 12));
            jjournal.AddJSource(new Journal_Events(4828, 10, 32, 5320, true, 12));
            jjournal.AddJSource(new Journal_Events(4829, 11, 33, 5328, true, 12));
            return jjournal;
        } // CreateJournalBuffWrite
 
        /// <summary>
        /// Builds nineteen sources at indices 0..18 that mix Journal_Write,
        /// Journal_WriteWithBitCaptions and one Journal_PayMent. The third arguments run 1, then 3
        /// through 20, leaving out 2.
        /// </summary>
        public static JJournal CreateJournalWrite(int id) // All other type of setting
        {
            JJournal jjournal = new JJournal(id, 4799, true);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue eventValue = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                eventValue.AddItem((5001 + i));
            }
            jjournal.AddJEventValue(eventValue);
            JEventValue je5200 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            for (int j = 0; j < 4; j++)
            {
                je5200.AddItem((5020 + j));
            }
            jjournal.AddJEventValue(je5200);
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            // Journal_Write takes the index, third argument, boolean and trailing number with no
            // caption value; its 20 here matches the Journal_SyncWatch source's trailing value.
            jjournal.AddJSource(new Journal_Write(4800, 0, 1, true, 20));
            jjournal.AddJSource(new Journal_Write(4802, 1, 3, true, 4));
            jjournal.AddJSource(new Journal_Write(4803, 2, 4, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4804, 3, 5, 5210, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4899, 4, 6, 5245, true, 4));
            // The 4865 and 4866 sources both pass 5249. The four sources for 4807 through 4810
            // likewise all share 5230.
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4865, 5, 7, 5249, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4866, 6, 8, 5249, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4806, 7, 9, 5219, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4807, 8, 10, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4808, 9, 11, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4809, 10, 12, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4810, 11, 13, 5230, true, 4));
            jjournal.AddJSource(new Journal_Write(4811, 12, 14, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4812, 13, 15, 5238, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4813, 14, 16, 5242, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4814, 15, 17, 5250, true, 20));
            jjournal.AddJSource(new Journal_Write(4815, 16, 18, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4816, 17, 19, 5377, true, 12));
            // The trailing boolean is false here and true in CreateJournalWriteSpodes. That is the
            // only difference between the two factories' first nineteen sources.
            jjournal.AddJSource(new Journal_PayMent(4817, 18, 20, true, 12, false));
            return jjournal;
        } // CreateJournalWrite
 
        /// <summary>
        /// Adds only the 5120 and 5201 columns, without 5200 or 5202. Its two Journal_PSW sources
        /// are at indices 0 and 1, with third arguments 33 and 34.
        /// </summary>
        public static JJournal CreateJournalPSW(int id)
        {
            JJournal oJournal = new JJournal(id, 3494, true);
            oJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue jeLevel = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                jeLevel.AddItem(5001 + i);
            }
            oJournal.AddJEventValue(jeLevel);
            oJournal.AddJSource(new Journal_PSW(4861, 0, 33, false, 12));
            oJournal.AddJSource(new Journal_PSW(4862, 1, 34, false, 4));
            return oJournal;
        } // CreateJournalPSW
 
        /// <summary>
        /// Has the columns of CreateJournalWrite, unlike CreateJournalTimeQualWRBuf with the same
        /// code. Its single source repeats the 4897 entry of CreateJournalWriteSpodes, renumbered
        /// from index 30 to 0.
        /// </summary>
        public static JJournal CreateJournalTimeQualWRBufSpds(int id)
        {
            JJournal jjournal = new JJournal(id, 5702);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue eventValue = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                eventValue.AddItem((5001 + i));
            }
            jjournal.AddJEventValue(eventValue);
            JEventValue je5200 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            for (int j = 0; j < 4; j++)
            {
                je5200.AddItem((5020 + j));
            }
            jjournal.AddJEventValue(je5200);
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4897, 0, 33, 5332, true, 12));
            return jjournal;
        } // CreateJournalTimeQualWRBufSpds
 
        /// <summary>
        /// Adds 5120 and then eight string columns, 10651 + i for i = 0..7, giving 10651 through
        /// 10658. The two-argument Journal_VOLTAPOW source reuses the journal code 10650.
        /// </summary>
        public static JJournal CreateJournalVoltaPow(int id)
        {
            int i;
            JJournal jJournal = new JJournal(id, 10650, true);
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            for (i = 0; i < 8; i++)
            {
                jJournal.AddJEventValue(new JEventValue(10651 + i, "", JEventValue.ViewerTypes.StringTextBox));
            }
            jJournal.AddJSource(new Journal_VOLTAPOW(10650, 0));
            return jJournal;
        } // CreateJournalVoltaPow
 
        /// <summary>
        /// Follows the same pattern with journal code 10659 and six columns, 10660 through 10665.
        /// Together with CreateJournalVoltaPow and CreateJournalUSwitchOff, the codes 10650 through
        /// 10668 are each used exactly once across the three factories.
        /// </summary>
        public static JJournal CreateJournalVoltUUUUU(int id)
        {
            int i;
            JJournal jJournal = new JJournal(id, 10659, true);
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            for (i = 0; i < 6; i++)
            {
                jJournal.AddJEventValue(new JEventValue(10660 + i, "", JEventValue.ViewerTypes.StringTextBox));
            }
            jJournal.AddJSource(new Journal_UUU(10659, 0));
            return jJournal;
        } // CreateJournalVoltUUUUU
 
        /// <summary>
        /// Uses the two-argument constructor, unlike its two neighbours, and is the only factory
        /// with a DateTimePicker column (10667). Its source takes just the code and index 0.
        /// </summary>
        public static JJournal CreateJournalUSwitchOff(int id)
        {
            JJournal jJournal = new JJournal(id, 10666);
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jJournal.AddJEventValue(new JEventValue(10667, "", JEventValue.ViewerTypes.DateTimePicker));
            jJournal.AddJEventValue(new JEventValue(10668, "", JEventValue.ViewerTypes.StringTextBox));
            jJournal.AddJSource(new Journal_BreakVoltaQ___(10666, 0));
            return jJournal;
        } // CreateJournalUSwitchOff
 
        /// <summary>
        /// Uses code 4799 like CreateJournalWrite and states the return type fully qualified. It
        /// repeats that journal's columns and nineteen sources, then appends thirteen more at
        /// indices 19..31.
        /// </summary>
        public static TPO.Journal.JJournal CreateJournalWriteSpodes(int id) // All other type of setting
        {
            JJournal jjournal = new JJournal(id, 4799, true);
            jjournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            JEventValue eventValue = new JEventValue(5201, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                eventValue.AddItem((5001 + i));
            }
            jjournal.AddJEventValue(eventValue);
            JEventValue je5200 = new JEventValue(5200, "", JEventValue.ViewerTypes.ListBox);
            for (int j = 0; j < 4; j++)
            {
                je5200.AddItem((5020 + j));
            }
            jjournal.AddJEventValue(je5200);
            jjournal.AddJEventValue(new JEventValue(5202, "", JEventValue.ViewerTypes.StringTextBox));
            jjournal.AddJSource(new Journal_Write(4800, 0, 1, true, 20));
            jjournal.AddJSource(new Journal_Write(4802, 1, 3, true, 4));
            jjournal.AddJSource(new Journal_Write(4803, 2, 4, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4804, 3, 5, 5210, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4899, 4, 6, 5245, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4865, 5, 7, 5249, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4866, 6, 8, 5249, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4806, 7, 9, 5219, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4807, 8, 10, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4808, 9, 11, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4809, 10, 12, 5230, true, 4));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4810, 11, 13, 5230, true, 4));
            jjournal.AddJSource(new Journal_Write(4811, 12, 14, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4812, 13, 15, 5238, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4813, 14, 16, 5242, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4814, 15, 17, 5250, true, 20));
            jjournal.AddJSource(new Journal_Write(4815, 16, 18, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4816, 17, 19, 5377, true, 12));
            jjournal.AddJSource(new Journal_PayMent(4817, 18, 20, true, 12, true));
            // For the appended sources, the first arguments rise from 4886 to 4898 and the third
            // from 22 to 34 together with the index. The third argument 21 is left unused after
            // the PayMent source's 20.
            jjournal.AddJSource(new Journal_Write(4886, 19, 22, true, 4));
            jjournal.AddJSource(new Journal_Write(4887, 20, 23, true, 4));
            jjournal.AddJSource(new Journal_Write(4888, 21, 24, true, 4));
            jjournal.AddJSource(new Journal_Write(4889, 22, 25, true, 12));
            jjournal.AddJSource(new Journal_Write(4890, 23, 26, true, 12));
            jjournal.AddJSource(new Journal_Write(4891, 24, 27, true, 12));
            // The 4892 through 4896 entries here are plain Journal_Write.
            // CreateJournalKONTROL_W_Spds builds the same first and third arguments as
            // Journal_WriteWithBitCaptions with 5280 through 5320.
            jjournal.AddJSource(new Journal_Write(4892, 25, 28, true, 12));
            jjournal.AddJSource(new Journal_Write(4893, 26, 29, true, 12));
            jjournal.AddJSource(new Journal_Write(4894, 27, 30, true, 12));
            jjournal.AddJSource(new Journal_Write(4895, 28, 31, true, 12));
            jjournal.AddJSource(new Journal_Write(4896, 29, 32, true, 12));
            // Only the last two appended sources carry a caption value, 5332 and 5390. The 4897
            // entry is the one CreateJournalTimeQualWRBufSpds builds alone at index 0.
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4897, 30, 33, 5332, true, 12));
            jjournal.AddJSource(new Journal_WriteWithBitCaptions(4898, 31, 34, 5390, true, 4));
            return jjournal;
        } // CreateJournalWriteSpodes
    } // class JJournalsDlmsV1
} // namespace v1
