/*
 * Describes fixed exception days and builds their configuration item. ExDateFixed holds one entry
 * (day, month, year, group) and decides whether it is empty, missing its group, or missing part of
 * its date. The config item registers list editors for group number, flag, day of month, month and
 * year, and keeps their indices. It then creates one group of 48 identical read/write parameters.
 * Each parameter uses those editors, and its read, write and before-write events go to
 * CExdayFixedParameter. If construction fails part way, the item is disposed.
 */
using TPO.Config;
using dlms_vers;
using static dlms_vers.Prot;
using CEditorDay = TPO.Config.ListEditor;
using CEditorTime = TPO.Config.ListEditor;

namespace dlms_vers_v3
{
    class ExDateFixed
    {
        public int dd;
        public int mm;
        public int yy;

        public int gr;

        public ExDateFixed(int week, int dd, int mm, int yy, int gr)
        {
            this.dd = dd;
            this.yy = yy;
            this.mm = mm;
            this.gr = gr;
        }

        public ExDateFixed()
        {

        }

        /// <summary>
        /// Year 2000 is used as the empty year. IsNull accepts it along with 0 and 65535, so an
        /// entry reset here tests as empty.
        /// </summary>
        public void SetNull()
        {
            this.dd = 0;
            this.mm = 0;
            this.yy = 2000;
            this.gr = 0;
        }

        public bool IsNull()
        {
            // Example: dd 0, mm 0, yy 65535, gr 0 is empty. The same entry with gr 1 is not.
            return (this.dd == 0) && (this.mm == 0) && ((this.yy == 0) || (this.yy == 65535) || (this.yy == 2000))
                && (this.gr == 0);
        }

        /// <summary>
        /// An empty entry is never an error. A filled entry is an error only when its group is 0.
        /// </summary>
        public bool isError()
        {
            if (this.IsNull())
                return false;

            return (this.gr == 0);
        }

        public bool isDateError()
        {
            if (this.IsNull())
                return false;

            // Year 2000 counts as a missing year, like 0, but 65535 does not. Example: dd 5, mm 3,
            // yy 65535 is not a date error.
            return (this.dd == 0) || (this.mm == 0) || (this.yy == 0) || (this.yy == 2000);
        }
    }

    partial class CExdayFixedParameter
    {
        /// <summary>
        /// Static, so the value is shared by every CExdayFixedParameter user in the process.
        /// </summary>
        public static int firstIndex = 1;
    }

    class CExdaysItemSPODES : ConfigItem
    {
        /// <summary>
        /// flag becomes true only after the group is added. Any exception before that reaches the
        /// finally block with flag false, and the half-built item is disposed.
        /// </summary>
        public unsafe CExdaysItemSPODES(int ID)
        {
            bool flag = false;
            try
            {
                this.Init(ID, 890, true);
                DateTimeEditor tempDateString = new DateTimeEditor("dd.MM");
                this.AddEditor(tempDateString);

                // Group list: value 0 with text 4276, then 32 entries with text IDs 310 to 341 for
                // values 1 to 32 (i - 309).
                CEditorDay grEd = new CEditorDay();
                grEd.AddItem(4276, 0);

                uint count = 32;
                int i = 310;
                while (count > 0)
                {
                    grEd.AddItem(i, i - 309);
                    i++;
                    count--;
                }
                int grEdInd = AddEditor(grEd);

                CheckEditor bEd = new CheckEditor();
                int boolInd = this.AddEditor(bEd);

                // Day list: 0, then 1 to 31 with text IDs 40001 to 40031, then 255 with its own
                // text 4270.
                CEditorDay dayMonthPlus = new CEditorDay();
                dayMonthPlus.AddItem(4276, 0);

                count = 31;
                i = 40001;
                while (count > 0)
                {
                    dayMonthPlus.AddItem(i, i - 40000);
                    i++;
                    count--;
                }
                dayMonthPlus.AddItem(4270, 255);
                int dMonthedInd = AddEditor(dayMonthPlus);

                // Month list: 0, then 1 to 12 with text IDs 1640 to 1651, then 255 with text 4271.
                CEditorTime timeEd = new CEditorTime();
                timeEd.AddItem(4276, 0);

                count = 12;
                i = 1640;
                while (count > 0)
                {
                    timeEd.AddItem(i, i - 1639);
                    i++;
                    count--;
                }
                timeEd.AddItem(4271, 255);
                int timeEdInd = this.AddEditor(timeEd);

                // Year list: 2000 (text 4276) and 65535 (text 4272) first. It is filled with 2001
                // to 2067 after being registered: i - 40000 maps 42001 to 2001 and 42067 to 2067.
                CEditorDay editorDay = new CEditorDay();
                editorDay.AddItem(4276, 2000);
                editorDay.AddItem(4272, 65535);

                int dedInd = AddEditor(editorDay);

                count = 67;
                i = 42001;
                while (count > 0)
                {
                    editorDay.AddItem(i, i - 40000);
                    i++;
                    count--;
                }

                ConfigGroup group = new ConfigGroup(890);
                group.AddValue(6003);
                group.AddValue(4273);
                group.AddValue(4274);
                group.AddValue(4275);
                group.AddValue(882);

                // Creates 48 parameters, all with ID 346 and the same handlers. Editors are
                // attached in the order flag, day, month, year, group.
                count = 48;
                while (count > 0)
                {
                    ConfigParametr parametr = new ConfigParametr(346, ParameterAccessType.ReadWrite, 0);
                    parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CExdayFixedParameter.ReadValueSPODES);
                    parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CExdayFixedParameter.WriteValueSPODES);
                    parametr.OnBeforeExecute += CExdayFixedParameter.BeforeWrite;
                    parametr.AddEditor(boolInd);
                    parametr.AddEditor(dMonthedInd);
                    parametr.AddEditor(timeEdInd);
                    parametr.AddEditor(dedInd);
                    parametr.AddEditor(grEdInd);
                    group.AddParametr(parametr);
                    count--;
                }

                this.AddGroup(group);
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }

        }
    }
}
