/*
 * Builds the tariff configuration item 2170. InitTarif registers five editors once and passes
 * their IDs to three group builders, so the same time, date, schedule, tariff and check editors
 * serve every row. The schedule group holds 36 rows of twelve time/tariff editor pairs. The season
 * group holds twelve rows, each with a check, a date and seven schedule choices. The holiday group
 * holds 32 rows, each with a check, a date and a schedule choice. Each group uses its own handler
 * class with read, write and pre-write steps.
 */
using TPO;
using TPO.Config;
using System.Windows.Forms;


namespace v2
{
    internal unsafe class CTarif208Item : ConfigItem
    {
        public CTarif208Item(int ID)
            : base()
        {
            Init(ID, 2170, true);
            this.OldGroup = true;
            InitTarif();
        }

        public ConfigGroup CreateGroupGRF(int CaptionID, int EditorTime, int EditorTarif)
        {
            ConfigGroup NewGroup = new ConfigGroup(CaptionID);
            ConfigParametr grfConvivve;
            int node = 821;
            // Adds eight value pairs, node - 21 then node, for node 821..828: (800, 821) through
            // (807, 828).
            for (uint i = 8; i > 0; --i, ++node)
            {
                NewGroup.AddValue(node - 21);
                NewGroup.AddValue(node);
            }
            for (int i = 0; i < 36; ++i)
            {
                // Row captions run 310..345, and the schedule combo in InitTarif lists the same
                // captions as choices 1..36.
                grfConvivve = new ConfigParametr(310 + i, (byte)UNITS.BYTE, -1, "");
                grfConvivve.OnRead += new ConfigParametr.ExecuteValueHandler(CGrfParameter.ReadValue);
                grfConvivve.OnWrite += new ConfigParametr.ExecuteValueHandler(CGrfParameter.WriteValue);
                grfConvivve.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CGrfParameter.BeforeWrite);
                // Twelve passes give 24 editor slots per row, alternating time and tariff.
                for (uint j = 12; j > 0; j--)
                {
                    grfConvivve.AddEditor(EditorTime);
                    grfConvivve.AddEditor(EditorTarif);
                }
                NewGroup.AddParametr(grfConvivve);
            }

            return NewGroup;
        }

        public ConfigGroup CreateGroupSeson(int CaptionID, int check, int EditorDT, int EditorGrf)
        {
            ConfigGroup NewGroup = new ConfigGroup(CaptionID);
            ConfigParametr param;

            NewGroup.AddValue(6003);
            for (int i = 0; i < 8; ++i)
            {
                NewGroup.AddValue(600 + i);
            }

            // All twelve rows share caption 346 and differ only by position.
            for (uint i = 12; i > 0; i--)
            {
                param = new ConfigParametr(346, (byte)UNITS.BYTE, 1, "");
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CSesParameter.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CSesParameter.WriteValue);
                param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CSesParameter.BeforeWrite);
                // Each row's editors are check, date, then seven schedule combos: nine slots for
                // the nine values added above.
                param.AddEditor(check);
                param.AddEditor(EditorDT);

                for (uint j = 7; j > 0; j--)
                {
                    param.AddEditor(EditorGrf); 
                }
                NewGroup.AddParametr(param);
            }

            return NewGroup;
        }
        public ConfigGroup CreateGroupHoliday(int CaptionID, int check, int EditorTime, int EditorTarif, int priznak_ID)
        {
            ConfigGroup NewGroup = new ConfigGroup(CaptionID);
            ConfigParametr param;

            NewGroup.AddValue(6003);
            NewGroup.AddValue(881);
            NewGroup.AddValue(882);
            for (uint i = 32; i >0 ; i--)
            {
                // The three-argument constructor is used here, so no device name is given.
                param = new ConfigParametr(346, (byte)UNITS.BYTE, 2);
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CExdayParam.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CExdayParam.WriteValue);
                param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CExdayParam.BeforeWrite);
                param.AddEditor(check);
                param.AddEditor(EditorTime);
                param.AddEditor(EditorTarif);
                
                NewGroup.AddParametr(param);
            }

            return NewGroup;
        }

        public void InitTarif()
        {
            int editTime;
            DateTimeEditor timeEd = new DateTimeEditor("HH:mm");
            editTime = AddEditor(timeEd);

            int comboNumGrf;

            CValueCombo combo = new CValueCombo();
            // Captions 700..704 store 0..4.
            for (int i = 0; i < 5; i++)
            {
                combo.AddItem(700 + i, i);
            }

            comboNumGrf = AddEditor(combo);

            int editDT;

            DateTimeEditor DateEdit = new DateTimeEditor("dd.MM");
            editDT = AddEditor(DateEdit);

            int comboGrf;
            CValueCombo comboGraph = new CValueCombo();
            // Caption 700 stores 0 and caption 310 + i stores i + 1, so schedule 1 is caption 310
            // and schedule 36 is caption 345.
            comboGraph.AddItem(700, 0);
            for (int i = 0; i < 36; i++)
            {
                comboGraph.AddItem(310 + i, i + 1);
            }
            comboGrf = AddEditor(comboGraph);

            int check;

            CheckEditor checkBox = new CheckEditor();
            check = AddEditor(checkBox);

            AddGroup(CreateGroupGRF(883, editTime, comboNumGrf));
            AddGroup(CreateGroupSeson(884, check, editDT, comboGrf));
            // The date editor and schedule combo are passed as EditorTime and EditorTarif, so
            // holiday rows get a dd.MM date and a schedule choice.
            AddGroup(CreateGroupHoliday(2173, check, editDT, comboGrf, check));
            
        }

    }
}
