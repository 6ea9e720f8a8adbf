/*
 * Static factories that each build one JJournal with a given item ID, a journal ID and a true
 * flag, add one value column per event field, and attach a single data source. The two
 * differential journals share JournalDifU and differ in an extra list column and their count of
 * double columns. CreateJournalUpU and CreateJournalBreakU share JournalUpUBreakU with the string
 * arguments LLQ07 and LLQ08. The two monthly journals share JournalMonthsViolation and differ only
 * in its last argument and one column type.
 */
using TPO;
using TPO.Journal;
using TPO.Journal;
using TPO.Journal;

namespace v3
{
    class JournalsQualityNewGost
    {
        /// <summary>
        /// Column order: date picker, two-item list 20019, six double columns 20009–20014 using the
        /// first six formats (F2, then F3 five times), three-item list 20028, and the Int64 column
        /// 5120.
        /// </summary>
        public static JJournal CreateJournalDiffU_208(int idItem)
        {
            JJournal jJournal = new JJournal(idItem, 20000, true);
            jJournal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));
            JEventValue jEventValue = new JEventValue(20019, "", JEventValue.ViewerTypes.ListBox);
            jEventValue.AddItem(20020);
            jEventValue.AddItem(20021);
            jJournal.AddJEventValue(jEventValue);
            string[] array = new string[7];
            array[0] = "F2";
            array[1] = "F3";
            array[2] = "F3";
            array[3] = "F3";
            array[4] = "F3";
            array[5] = "F3";
            array[6] = "F2";
            for (int i = 0; i < 6; i++)
            {
                jJournal.AddJEventValue(new JEventValue(20009 + i, array[i], JEventValue.ViewerTypes.DoubleTextBox));
            }
            JEventValue jEventValue2 = new JEventValue(20028, "", JEventValue.ViewerTypes.ListBox);
            jEventValue2.AddItem(20029);
            jEventValue2.AddItem(20030);
            jEventValue2.AddItem(20031);
            jJournal.AddJEventValue(jEventValue2);
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jJournal.AddJSource(new JournalDifU(20000, 0));
            return jJournal;
        }
        /// <summary>
        /// Like the 208 variant, but it adds list 20018 with items 20003–20008 before list 20019
        /// and builds seven double columns 20009–20015, so the last column takes format F2.
        /// </summary>
        public static JJournal CreateJournalDiffU_308(int idItem)
        {
            JJournal jJournal = new JJournal(idItem, 20000, true);
            jJournal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));
            JEventValue jEventValue = new JEventValue(20018, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                jEventValue.AddItem(20003 + i);
            }
            jJournal.AddJEventValue(jEventValue);
            JEventValue jEventValue2 = new JEventValue(20019, "", JEventValue.ViewerTypes.ListBox);
            jEventValue2.AddItem(20020);
            jEventValue2.AddItem(20021);
            jJournal.AddJEventValue(jEventValue2);

            string[] array = new string[7];
            array[0] = "F2";
            array[1] = "F3";
            array[2] = "F3";
            array[3] = "F3";
            array[4] = "F3";
            array[5] = "F3";
            array[6] = "F2";
            for (int i = 0; i < 7; i++)
            {
                jJournal.AddJEventValue(new JEventValue(20009 + i, array[i], JEventValue.ViewerTypes.DoubleTextBox));
            }
            JEventValue jEventValue3 = new JEventValue(20028, "", JEventValue.ViewerTypes.ListBox);
            jEventValue3.AddItem(20029);
            jEventValue3.AddItem(20030);
            jEventValue3.AddItem(20031);
            jJournal.AddJEventValue(jEventValue3);
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));
            jJournal.AddJSource(new JournalDifU(20000, 0));
            return jJournal;
        }

        /// <summary>
        /// Four double columns 20010–20013 take the F3 formats at array positions 0–3, and then
        /// column 20022 is added with F2.
        /// </summary>
        public static JJournal CreateJournalUpU(int idItem)
        {
            JJournal jJournal = new JJournal(idItem, 20001, true);
            jJournal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));
            string[] array = new string[7];
            array[0] = "F3";
            array[1] = "F3";
            array[2] = "F3";
            array[3] = "F3";
            array[4] = "F3";
            array[5] = "F2";
            for (int i = 0; i < 4; i++)
            {
                jJournal.AddJEventValue(new JEventValue(20010 + i, array[i], JEventValue.ViewerTypes.DoubleTextBox));
            }
            jJournal.AddJEventValue(new JEventValue(20022, "F2", JEventValue.ViewerTypes.DoubleTextBox));
            jJournal.AddJSource(new JournalUpUBreakU(20001, 0, "LLQ07"));
            return jJournal;
        }
        /// <summary>
        /// Has only the date column; its source uses ID 20002 and LLQ08, where CreateJournalUpU
        /// uses 20001 and LLQ07.
        /// </summary>
        public static JJournal CreateJournalBreakU(int idItem)
        {
            JJournal jJournal = new JJournal(idItem, 20002, true);
            jJournal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));

            jJournal.AddJSource(new JournalUpUBreakU(20002, 0, "LLQ08"));
            return jJournal;
        }
        /// <summary>
        /// Text columns 4576 and 20024, then the Int64 column 5120; the source's last argument is 0
        /// here and 1 in the count variant, which passes otherwise identical source arguments.
        /// </summary>
        public static JJournal CreateJournalMonthsViolationTime(int idItem)
        {
            JJournal jJournal = new JJournal(idItem, 20023, true);
            jJournal.AddJEventValue(new JEventValue(4576, "", JEventValue.ViewerTypes.StringTextBox));
            jJournal.AddJEventValue(new JEventValue(20024, "", JEventValue.ViewerTypes.StringTextBox));
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));


            jJournal.AddJSource(new JournalMonthsViolation(20002, 0, "LLQ09", 0));
            return jJournal;
        }
        /// <summary>
        /// Same as the time variant, except that the first column is 4577 as an Int64 box and the
        /// source gets 1 as its last argument.
        /// </summary>
        public static JJournal CreateJournalMonthsViolationCount(int idItem)
        {
            JJournal jJournal = new JJournal(idItem, 20025, true);
            jJournal.AddJEventValue(new JEventValue(4577, "", JEventValue.ViewerTypes.Int64TextBox));
            jJournal.AddJEventValue(new JEventValue(20024, "", JEventValue.ViewerTypes.StringTextBox));
            jJournal.AddJEventValue(new JEventValue(5120, "", JEventValue.ViewerTypes.Int64TextBox));

            jJournal.AddJSource(new JournalMonthsViolation(20002, 0, "LLQ09", 1));
            return jJournal;
        }
    }
}
