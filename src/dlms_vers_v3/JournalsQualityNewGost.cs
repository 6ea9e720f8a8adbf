/*
 * Static factories that each describe one power-quality journal. A journal gets a date-time
 * column, then in some cases list columns and numeric columns. Numeric columns take their display
 * format from a parallel format array indexed with the column position. The journal ID passed to
 * JJournal matches the ID given to its data source. The break journals differ only in the meter
 * profile object each source reads and, for the two year journals, the final source argument.
 */
using TPO.Journal;

namespace dlms_vers_v3
{
    class JournalsQualityNewGost
    {
        /// <summary>
        /// Columns: date, a two-item list (20020/20021), then six numbers 20009 to 20014. These
        /// take the first six formats: F2, then five F3.
        /// </summary>
        public static JJournal CreateJournalDiffU_208(int idItem)
        {
            JJournal journal = new JJournal(idItem, 20000, true);

            journal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));

            JEventValue listB = new JEventValue(20019, "", JEventValue.ViewerTypes.ListBox);
            listB.AddItem(20020);
            listB.AddItem(20021);
            journal.AddJEventValue(listB);

            string[] format = new string[] { "F2", "F3", "F3", "F3", "F3", "F3", "F2" };

            for (int i = 0; i < 6; i++)
            {
                journal.AddJEventValue(new JEventValue(i + 20009, format[i], JEventValue.ViewerTypes.DoubleTextBox));
            }

            journal.AddJSource(new JournalDifU(20000, 0));

            return journal;
        }

        /// <summary>
        /// Adds a six-item list (20003 to 20008) before the two-item list, and has seven numeric
        /// columns 20009 to 20015. The seventh takes F2.
        /// </summary>
        public static JJournal CreateJournalDiffU_308(int idItem)
        {
            JJournal journal = new JJournal(idItem, 20000, true);
            journal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));

            JEventValue listT = new JEventValue(20018, "", JEventValue.ViewerTypes.ListBox);
            for (int i = 0; i < 6; i++)
            {
                listT.AddItem(i + 20003);
            }
            journal.AddJEventValue(listT);

            JEventValue listB = new JEventValue(20019, "", JEventValue.ViewerTypes.ListBox);
            listB.AddItem(20020);
            listB.AddItem(20021);
            journal.AddJEventValue(listB);

            string[] format = new string[] { "F2", "F3", "F3", "F3", "F3", "F3", "F2" };

            for (int i = 0; i < 7; i++)
            {
                journal.AddJEventValue(new JEventValue(i + 20009, format[i], JEventValue.ViewerTypes.DoubleTextBox));
            }

            journal.AddJSource(new JournalDifU(20000, 0));

            return journal;
        }

        public static JJournal CreateJournalUpU(int idItem)
        {
            JJournal journal = new JJournal(idItem, 20001, true);
            journal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));

            string[] format = new string[] { "F3", "F3", "F3", "F3", "F3", "F2" };
            // Only format[0] to format[3] are read here, so columns 20010 to 20013 all show as F3.
            // The F2 column 20022 is added separately.
            for (int i = 0; i < 4; i++)
            {
                journal.AddJEventValue(new JEventValue(i + 20010, format[i], JEventValue.ViewerTypes.DoubleTextBox));
            }

            journal.AddJEventValue(new JEventValue(20022, "F2", JEventValue.ViewerTypes.DoubleTextBox));

            journal.AddJSource(new JournalUpUBreakU(20001, 0, "0.0.99.98.26.255"));
            return journal;
        }

        /// <summary>
        /// Holds only the date column. Its source reads profile 0.0.99.98.27.255 instead of the .26
        /// used by the UpU journal.
        /// </summary>
        public static JJournal CreateJournalBreakU(int idItem)
        {
            JJournal journal = new JJournal(idItem, 20002, true);
            journal.AddJEventValue(new JEventValue(20017, "", JEventValue.ViewerTypes.DateTimePicker));
            journal.AddJSource(new JournalUpUBreakU(20002, 0, "0.0.99.98.27.255"));

            return journal;
        }

        /// <summary>
        /// This journal and CreateJournalBreakCounts read the same profile 0.0.99.98.28.255. They
        /// differ in the last JournalYearBreak argument (0 here, 1 there) and in their column (text
        /// here, 64-bit integer there).
        /// </summary>
        public static JJournal CreateJournalBreakTimes(int idItem)
        {
            JJournal journal = new JJournal(idItem, 20036, true);
            journal.AddJEventValue(new JEventValue(20038, "", JEventValue.ViewerTypes.StringTextBox));
            journal.AddJSource(new JournalYearBreak(20036, 0, "0.0.99.98.28.255", 0));

            return journal;
        }

        public static JJournal CreateJournalBreakCounts(int idItem)
        {
            JJournal journal = new JJournal(idItem, 20037, true);
            journal.AddJEventValue(new JEventValue(20039, "", JEventValue.ViewerTypes.Int64TextBox));
            journal.AddJSource(new JournalYearBreak(20037, 0, "0.0.99.98.28.255", 1));

            return journal;
        }
    }
}
