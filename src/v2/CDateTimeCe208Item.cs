/*
 * Builds configuration item 3620 from two groups. The first holds two range-checked bytes, DELTA
 * and TTOFF. The second is a seasonal-transition group: position 0 is the on/off switch, 1 and 2
 * are months, and 3 and 4 are hours. The switch and months go through CMowinMosumParametr and the
 * hours through CHourParametr, and both pick their device field from the parameter position.
 * Editors are registered on the item while each group is built, and each group is added after its
 * builder returns.
 */
using TPO.Config;
using System.Windows.Forms;
namespace v2
{
    unsafe class CDateTimeCe208Item : ConfigItem
    {

        public CDateTimeCe208Item(int idItem, int captionID)
            : base()
        {
            Init(idItem, 3620, true);
            InitGeneral();
            OldGroup = true;
        }
        private void InitGeneral()
        {
            ConfigGroup Group;

            Group = CreateCORTIGroup();
            this.AddGroup(Group);

            Group = CreateTRSUMGroup();
            this.AddGroup(Group);
        }

        private ConfigGroup CreateCORTIGroup()
        {
            ConfigParametr Parametr;
            ConfigGroup Group;

            Group = new ConfigGroup(9009);

            Group.AddValue(6002);

            int editDelta;
     
            // DELTA accepts -79..79; the TTOFF editor below accepts 0..10.
            CLongNumEditor num = new CLongNumEditor(-79, 79);
            editDelta = AddEditor(num);

            int editTTD;

            num = new CLongNumEditor(0, 10);
            editTTD = AddEditor(num);

            
            Parametr = new ConfigParametr(9010, (byte)UNITS.BYTE, -1, "DELTA");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(editDelta);
            Group.AddParametr(Parametr);

            Parametr = new ConfigParametr(9011, (byte)UNITS.BYTE, -1, "TTOFF");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(editTTD);
            Group.AddParametr(Parametr);

            return Group;
        }

        private ConfigGroup CreateTRSUMGroup()
        {
            // Parameter order in this group is fixed. CMowinMosumParametr treats positions 0, 1
            // and 2 as switch, MOSUM and MOWIN, and CHourParametr subtracts 3 from positions 3 and
            // 4.
            ConfigGroup NewGroup = new ConfigGroup(2601);
            NewGroup.AddValue(6002);

            ConfigParametr Parametr;

            CValueCombo comboConfig = new CValueCombo();
            // Captions 1652 and 1653 store 0 and 1.
            for (int i = 0; i < 2; ++i)
            {
                comboConfig.AddItem(1652 + i, i);
            }
            int editCOnfig = AddEditor(comboConfig);

            CValueCombo comboMonth = new CValueCombo();
            // Caption i stores i - 1639, giving months 1..12: 1640 stores 1 and 1651 stores 12.
            for (int i = 1640; i <= 1651; ++i)
            {
                comboMonth.AddItem(i, i - 1639);
            }
            int editMonth = AddEditor(comboMonth);

            CValueCombo comboHour = new CValueCombo();
            // Caption 2124 + i stores hour i, so 2124 stores 0 and 2147 stores 23.
            for (int i = 0; i < 24; ++i)
            {
                comboHour.AddItem(2124 + i, i);
            }
            int editHour = AddEditor(comboHour);

            // Only this switch parameter has the pre-write check. That check looks at the switch
            // and both month values together and flags all three on failure.
            Parametr = new ConfigParametr(2610, (byte)UNITS.BYTE, (int)0, "");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CMowinMosumParametr.ReadValue);
            Parametr.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CMowinMosumParametr.BeforeWrite);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CMowinMosumParametr.WriteValue);
            Parametr.AddEditor(editCOnfig);
            NewGroup.AddParametr(Parametr);

            // The two months share one month combo. The name is left empty because
            // CMowinMosumParametr builds the device name from the position.
            Parametr = new ConfigParametr(2611, (byte)UNITS.BYTE, (int)0, "");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CMowinMosumParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CMowinMosumParametr.WriteValue);
            Parametr.AddEditor(editMonth);
            NewGroup.AddParametr(Parametr);

            Parametr = new ConfigParametr(2612, (byte)UNITS.BYTE, (int)0, "");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CMowinMosumParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CMowinMosumParametr.WriteValue);
            Parametr.AddEditor(editMonth);
            NewGroup.AddParametr(Parametr);

            // Both hour parameters work on fields of the single HOURS() value: position 3 is field
            // 0 and position 4 is field 1.
            Parametr = new ConfigParametr(2614, (byte)UNITS.BYTE, 1, "HOURS");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CHourParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CHourParametr.WriteValue);
            Parametr.AddEditor(editHour);
            NewGroup.AddParametr(Parametr);

            Parametr = new ConfigParametr(2615, (byte)UNITS.BYTE, 1, "HOURS");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CHourParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CHourParametr.WriteValue);
            Parametr.AddEditor(editHour);
            NewGroup.AddParametr(Parametr);

            return NewGroup;
        }
    }
}
