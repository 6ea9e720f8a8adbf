/*
 * Builds a configuration item of six list groups, 0x401 through 0x406, added in that order by
 * AddGroup1..AddGroup6. Each group creates its own editor and a run of parameters that share it:
 * LIST1, LIST4 and LIST6 use a flag-list editor and the hex-field handlers, while LIST2, LIST3 and
 * LIST5 use a two-choice list and the bit handlers from CListsJkiPatameters. Each parameter
 * carries its list number as the last constructor argument, and ids run consecutively from a base
 * per group. If any builder throws, the constructor disposes the item.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    class CJkiLists : ConfigItem
    {
        public CJkiLists(int ID)
        {
            bool flag1 = false;
            try
            {
                this.Init(ID, 0xdad, true);
                this.OldGroup = true;
                // Call order fixes the group order in the item: list 1 first, list 6 last.
                this.AddGroup1();
                this.AddGroup2();
                this.AddGroup3();
                this.AddGroup4();
                this.AddGroup5();
                this.AddGroup6();
                flag1 = true;
            }
            finally
            {
                if (!flag1)
                {
                    this.Dispose(true);
                }
            }
        }

        private unsafe void AddGroup1()
        {
            ConfigParametr parametr1;
            int num1;
            ConfigGroup group1 = new ConfigGroup(0x401);
            // The group is attached before it is filled, a pattern every builder in this class
            // follows.
            this.AddGroup(group1);
            group1.AddValue(0x1774);
            FlagListEditor q1 = new FlagListEditor();
            // Flag editor with seven entries, captions 0x5e6..0x5ec, each added with value 1; the
            // four LIST1 parameters below, ids 0x5dc..0x5df, share it.
            for (uint num2 = 0x5e6; num2 < 0x5ed; num2 += (uint) 1)
            {
                q1.AddItem((int) num2, (long) 1L);
            }
            int num3 = this.AddEditor(q1);
            for (num1 = 0; num1 < 4; num1++)
            {
                parametr1 = new ConfigParametr(num1 + 0x5dc, 2, 1, "LIST1", 1);
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.ReadValue1_4_6);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.WriteValue1_4_6);
                parametr1.AddEditor(num3);
                group1.AddParametr(parametr1);
            }
        }

        private unsafe void AddGroup2()
        {
            ConfigParametr parametr1;
            int num1;
            ConfigGroup group1 = new ConfigGroup(0x402);
            this.AddGroup(group1);
            group1.AddValue(0x1774);
            ListEditor r1 = new ListEditor();
            // Two choices, captions 0xab5 and 0x157b, mapping to 0 and 1; the same pair is rebuilt
            // as a separate editor in AddGroup3 and AddGroup5.
            r1.AddItem(0xab5, 0L);
            r1.AddItem(0x157b, 1L);
            int num2 = this.AddEditor(r1);
            // 0x23 = 35 parameters, ids 0x58c..0x5ae.
            for (num1 = 0; num1 < 0x23; num1++)
            {
                // Each LIST2 parameter goes through the bit handlers, which pick a bit of the hex
                // mask by ParameterID.
                parametr1 = new ConfigParametr(num1 + 0x58c, 2, 1, "LIST2", 2);
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.ReadValue2);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.WriteValue2);
                parametr1.AddEditor(num2);
                group1.AddParametr(parametr1);
            }
        }

        private unsafe void AddGroup3()
        {
            ConfigParametr parametr1;
            int num1;
            ConfigGroup group1 = new ConfigGroup(0x403);
            this.AddGroup(group1);
            group1.AddValue(0x1774);
            ListEditor r1 = new ListEditor();
            r1.AddItem(0xab5, 0L);
            r1.AddItem(0x157b, 1L);
            int num2 = this.AddEditor(r1);
            // Five LIST3 parameters, ids 0x582..0x586.
            for (num1 = 0; num1 < 5; num1++)
            {
                parametr1 = new ConfigParametr(num1 + 0x582, 2, 1, "LIST3", 3);
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.ReadValue3_5);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.WriteValue3_5);
                parametr1.AddEditor(num2);
                group1.AddParametr(parametr1);
            }
        }

        private unsafe void AddGroup4()
        {
            ConfigParametr parametr1;
            int num1;
            ConfigGroup group1 = new ConfigGroup(0x404);
            this.AddGroup(group1);
            group1.AddValue(0x1774);
            FlagListEditor q1 = new FlagListEditor();
            // Six flag entries, captions 0x5e6..0x5eb: one fewer than the LIST1 editor, which runs
            // to 0x5ec.
            for (uint num2 = 0x5e6; num2 < 0x5ec; num2 += (uint) 1)
            {
                q1.AddItem((int) num2, (long) 1L);
            }
            int num3 = this.AddEditor(q1);
            // Eight LIST4 parameters, ids 0x5b9..0x5c0.
            for (num1 = 0; num1 < 8; num1++)
            {
                parametr1 = new ConfigParametr(num1 + 0x5b9, 2, 1, "LIST4", 4);
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.ReadValue1_4_6);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.WriteValue1_4_6);
                parametr1.AddEditor(num3);
                group1.AddParametr(parametr1);
            }
        }

        private unsafe void AddGroup5()
        {
            ConfigParametr parametr1;
            int num1;
            ConfigGroup group1 = new ConfigGroup(0x405);
            this.AddGroup(group1);
            group1.AddValue(0x1774);
            ListEditor r1 = new ListEditor();
            r1.AddItem(0xab5, 0L);
            r1.AddItem(0x157b, 1L);
            int num2 = this.AddEditor(r1);
            // Twelve LIST5 parameters, ids 0x5c1..0x5cc, directly following the LIST4 range.
            for (num1 = 0; num1 < 12; num1++)
            {
                parametr1 = new ConfigParametr(num1 + 0x5c1, 2, 1, "LIST5", 5);
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.ReadValue3_5);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.WriteValue3_5);
                parametr1.AddEditor(num2);
                group1.AddParametr(parametr1);
            }
        }

        private unsafe void AddGroup6()
        {
            ConfigParametr parametr1;
            int num1;
            ConfigGroup group1 = new ConfigGroup(0x406);
            this.AddGroup(group1);
            group1.AddValue(0x1774);
            FlagListEditor q1 = new FlagListEditor();
            // Ten flag entries, captions 0x5cd..0x5d6, a range separate from the LIST1 and LIST4
            // editors.
            for (uint num2 = 0x5cd; num2 < 0x5d7; num2 += (uint) 1)
            {
                q1.AddItem((int) num2, (long) 1L);
            }
            int num3 = this.AddEditor(q1);
            // Ids 0x5dc..0x5df are the same as LIST1's; only the group, the name LIST6 and list
            // number 6 differ.
            for (num1 = 0; num1 < 4; num1++)
            {
                parametr1 = new ConfigParametr(num1 + 0x5dc, 2, 1, "LIST6", 6);
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.ReadValue1_4_6);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CListsJkiPatameters.WriteValue1_4_6);
                parametr1.AddEditor(num3);
                group1.AddParametr(parametr1);
            }
        }
    }
}
