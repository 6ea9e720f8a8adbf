/*
 * Builds configuration item 9030 by adding six groups in a fixed order. Each group is built by its
 * own method, which registers the needed editors on the item and returns the filled group. In the
 * four builders shown here, every parameter except PWLMT uses the general read/write handlers.
 * PWLMT uses the CPwlmtParametr handlers, and its group carries four values instead of the single
 * 6002.
 */
using TPO.Config;
using System.Windows.Forms;
using TPO;
namespace v2
{
    unsafe partial class CReleLimitsItem : ConfigItem
    {

        public CReleLimitsItem(int idItem)
            : base()
        {
            // The item caption is 9030; OldGroup is set only after all groups have been added.
            Init(idItem, 9030, true);
            InitGeneral();
            this.OldGroup = true;
        }
        private void InitGeneral()
        {
            AddGroup(CreateVoltaLimGroup());
            AddGroup(CreateTaverGroup());
            AddGroup(CreatePWLMTGroup());
            AddGroup(CreateOffReleGroup());
            AddGroup(CreateRelePowUpGroup());
            AddGroup(CreateEspecGroup());
        }
        private ConfigGroup CreateRelePowUpGroup()
        {
            int editATMOD;
            int editMEINT;
            ConfigParametr param;

            ConfigGroup Group = new ConfigGroup(9190);
            Group.AddValue(6002);

            // Caption 9193 stores 0, then caption 32000 + i stores i, so 32001..32030 store 1..30.
            CValueCombo atmod = new CValueCombo();
            atmod.AddItem(9193, 0);
            for (int i = 1; i <= 30; i++)
            {
                atmod.AddItem(32000 + i, i);
            }
            editATMOD = AddEditor(atmod);

            // MEINT accepts 1..120.
            CLongNumEditor num = new CLongNumEditor(1, 120);
            editMEINT = AddEditor(num);

            // ATMOD takes the combo above and MEINT the range editor; both go through the general
            // handlers.
            param = new ConfigParametr(9191, (byte)UNITS.BYTE, -1, "ATMOD");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            param.AddEditor(editATMOD);
            Group.AddParametr(param);
            param = new ConfigParametr(9192, (byte)UNITS.BYTE, -1, "MEINT");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            param.AddEditor(editMEINT);
            Group.AddParametr(param);
            return Group;
        }
        private ConfigGroup CreatePWLMTGroup()
        {
            ConfigParametr param;

            ConfigGroup Group = new ConfigGroup(9107);

            // This group adds four values, 701 to 704, instead of one.
            Group.AddValue(701);
            Group.AddValue(702);
            Group.AddValue(703);
            Group.AddValue(704);

            int ControlID;

            // This single 0..24000 editor is attached four times below, matching the four values
            // added to the group.
            CLongNumEditor num = new CLongNumEditor(0, 24000);
            ControlID = AddEditor(num);


            // Read and write go through the CPwlmtParametr handlers rather than the general ones.
            param = new ConfigParametr(9146, (byte)UNITS.BYTE, -1, "PWLMT");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.WriteValue);
            param.AddEditor(ControlID);
            param.AddEditor(ControlID);
            param.AddEditor(ControlID);
            param.AddEditor(ControlID);
            Group.AddParametr(param);
            return Group;
        }
        private ConfigGroup CreateTaverGroup()
        {
            int comboControl;
            ConfigParametr param;
            CValueCombo combo;

            // The TAVER parameter below reuses the group caption 9103.
            ConfigGroup Group = new ConfigGroup(9103);
            Group.AddValue(6002);
            combo = new CValueCombo();

            // The stored numbers are 3, 5, 10, 15, 30 and 60, not caption offsets. For example,
            // caption 9133 stores 15 and caption 9136 stores 60.
            combo.AddItem(9130, 3);
            combo.AddItem(9131, 5);
            combo.AddItem(9132, 10);
            combo.AddItem(9133, 15);
            combo.AddItem(9134, 30);
            combo.AddItem(9136, 60);

            comboControl = AddEditor(combo);

            param = new ConfigParametr(9103, (byte)UNITS.BYTE, -1, "TAVER");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            param.AddEditor(comboControl);
            Group.AddParametr(param);
            return Group;
        }
        private ConfigGroup CreateVoltaLimGroup()
        {
            ConfigParametr Parametr;
            int control;
            ConfigGroup Group;

            Group = new ConfigGroup(9100);
            Group.AddValue(6002);

            // HVOLT and LVOLT share this one 172..300 editor, so changing its range changes both.
            CLongNumEditor num = new CLongNumEditor(172, 300);
            control = AddEditor(num);

            Parametr = new ConfigParametr(9101, (byte)UNITS.BYTE, -1, "HVOLT");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(control);
            Group.AddParametr(Parametr);

            Parametr = new ConfigParametr(9102, (byte)UNITS.BYTE, -1, "LVOLT");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(control);
            Group.AddParametr(Parametr);

            return Group;
        }
    }

}
