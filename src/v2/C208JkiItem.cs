/*
 * Builds configuration item 9032 from four groups, added in constructor order. Editors are
 * registered on the item first, and the IDs they return are attached to parameters, so one editor
 * can serve several parameters. Every parameter here is a byte. The EXTRA parameters use the
 * CPwlmtParametr extra handlers, and DSPTI, DSPMO and DSPDA use the general read/write handlers.
 */
using TPO.Config;
using TPO;

namespace v2
{
    internal unsafe partial class C208JkiItem : ConfigItem
    {
        public C208JkiItem(int ID)
            : base()
        {
            Init(ID, 9032, true);
            OldGroup = true;
            AddCondiGroup();
            AddCntGroup();
            AddITimeGroup();
            AddOtherGroup();
        }
        private void AddOtherGroup()
        {
            // All eight parameters in this group share the device name EXTRA and the same handler
            // pair, so only their caption and their order in the group differ.
            ConfigGroup Group = new ConfigGroup(9330);
            AddGroup(Group);

            Group.AddValue(6002);

            ConfigParametr Parametr;
            int ControlID;
            int ControlWorkMode;
            int ControlDate;

            // This two-entry choice stores 0 for caption 9301 and 1 for caption 9302; the first
            // five parameters use it.
            CValueCombo comboKeyb = new CValueCombo();
            comboKeyb.AddItem(9301, 0);
            comboKeyb.AddItem(9302, 1);
            ControlID = AddEditor(comboKeyb);

            // Five entries, each stored as value 1: caption 9269, then captions 9258 to 9261.
            CBitValueCombo comboMode = new CBitValueCombo();
            comboMode.AddItem(9269, 1);
            for (int i = 0; i < 4; i++)
            {
                comboMode.AddItem(9258 + i, 1);
            }

            ControlWorkMode = AddEditor(comboMode);

            CValueCombo comboDate = new CValueCombo();
            comboDate.AddItem(9339, 0);
            comboDate.AddItem(9340, 1);
            ControlDate = AddEditor(comboDate);


            // Captions 9331 to 9335 (i = 0..4) use the two-value combo.
            for (int i = 0; i < 5; i++)
            {
                Parametr = new ConfigParametr(9331 + i, (byte)UNITS.BYTE, 0, "EXTRA");
                Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.ReadExtraValue);
                Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.WriteExtraValue);
                Parametr.AddEditor(ControlID);
                Group.AddParametr(Parametr);
            }

            // The caption sequence continues: i = 5 gives 9336 and i = 6 gives 9337, and both are
            // bound to the bit combo.
            for (int i = 5; i < 7; i++)
            {
                Parametr = new ConfigParametr(9331 + i, (byte)UNITS.BYTE, 0, "EXTRA");
                Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.ReadExtraValue);
                Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.WriteExtraValue);
                Parametr.AddEditor(ControlWorkMode);
                Group.AddParametr(Parametr);
            }
            // The last parameter, caption 9338, takes the date combo (9339 stores 0, 9340 stores
            // 1).
            Parametr = new ConfigParametr(9338, (byte)UNITS.BYTE, 0, "EXTRA");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.ReadExtraValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.WriteExtraValue);
            Parametr.AddEditor(ControlDate);
            Group.AddParametr(Parametr);

        }
        private void AddITimeGroup()
        {

            ConfigParametr Parametr;
            int EditorID;

            ConfigGroup Group = new ConfigGroup(9328);
            AddGroup(Group);

            Group.AddValue(6002);

            // This editor limits DSPTI to 3..30.
            CLongNumEditor num = new CLongNumEditor(3, 30);
            EditorID = AddEditor(num);

            Parametr = new ConfigParametr(9329, (byte)UNITS.BYTE, 0, "DSPTI");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(EditorID);
            Group.AddParametr(Parametr);
        }
        private void AddCntGroup()
        {
            ConfigParametr Parametr;
            int ControlID, EditorID;

            ConfigGroup Group = new ConfigGroup(9325);
            AddGroup(Group);

            Group.AddValue(6002);

            // There are two separate range editors. EditorID holds the 0..36 editor used by DSPMO,
            // and ControlID holds the 0..128 editor used by DSPDA.
            CLongNumEditor num = new CLongNumEditor(0, 36);
            EditorID = AddEditor(num);

            num = new CLongNumEditor(0, 128);
            ControlID = AddEditor(num);



            Parametr = new ConfigParametr(9326, (byte)UNITS.BYTE, 0, "DSPMO");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(EditorID);
            Group.AddParametr(Parametr);

            Parametr = new ConfigParametr(9327, (byte)UNITS.BYTE, 0, "DSPDA");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(ControlID);
            Group.AddParametr(Parametr);

        }
    }
}
