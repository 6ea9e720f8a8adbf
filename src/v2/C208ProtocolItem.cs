/*
 * Builds configuration item 9031 from the general, condition and hide groups, in that order. The
 * general group pairs five device parameters with range, identifier, password or choice editors
 * and routes them through the general read/write handlers. IDPAS and PASSW also get a pre-write
 * step. The hide group holds eight HIDEG parameters that share one two-value combo and the
 * CPwlmtParametr HIDEG handlers.
 */
using TPO;
using TPO.Config;

namespace v2
{
    internal unsafe partial class C208ProtocolItem : ConfigItem
    {
        public C208ProtocolItem(int ID)
            : base()
        {
            Init(ID, 9031, true);
            this.OldGroup = true;
            AddGeneralGroup();
            AddCondiGroup();
            AddHideGroup();
        }
        private void AddHideGroup()
        {
            int ControlID;
            ConfigGroup Group;
            ConfigParametr Parametr;

            Group = new ConfigGroup(2702);
            AddGroup(Group);
            Group.AddValue(9300);

            // Caption 9302 stores 0 and caption 9301 stores 1, the reverse of the mapping
            // C208JkiItem uses for these captions. The stored value follows this table, not the
            // caption number.
            CValueCombo hideCombo = new CValueCombo();
            hideCombo.AddItem(9302, 0);
            hideCombo.AddItem(9301, 1);
            ControlID = this.AddEditor(hideCombo);

            // Captions 9303 to 9310 all share the name HIDEG, so only caption and group position
            // differ between them.
            for (int i = 0; i < 8; i++)
            {
                Parametr = new ConfigParametr(9303 + i, (byte)UNITS.BYTE, 0, "HIDEG");
                Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.ReadHIDEGValue);
                Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CPwlmtParametr.WriteHIDEGValue);
                Parametr.AddEditor(ControlID);
                Group.AddParametr(Parametr);
            }
        }
        private void AddGeneralGroup()
        {

            ConfigGroup Group = new ConfigGroup(4100);
            AddGroup(Group);
            Group.AddValue(6002);

            ConfigParametr parPassw;
            ConfigParametr parTimeOut;
            ConfigParametr parProt;
            ConfigParametr parOrate;
            ConfigParametr parActiv;
            int editPackTarif;
            int editID;
            int editTimeOut;
            int editPasw;
            int ControlID;

            // Caption 4170 + i stores i, so 4170 stores 0 and 4177 stores 7.
            CValueCombo comboTimeRate = new CValueCombo();
            for (int i = 0; i < 8; ++i)
            {
                comboTimeRate.AddItem(4170 + i, i);
            }
            ControlID = AddEditor(comboTimeRate);

            ConfigEditor editorLength;

            // Each editor created here is attached to exactly one parameter below.
            editorLength = new CIdpasEditor(0, 21);
            editID = AddEditor(editorLength);

            // Password length must be 1..8; CPasswordEditor passes these as the minimum and
            // maximum length.
            editorLength = new CPasswordEditor(1, 8);
            editPasw = AddEditor(editorLength);

            editorLength = new CLongNumEditor(30, 230);
            editTimeOut = AddEditor(editorLength);

            editorLength = new CLongNumEditor(3, 255);
            editPackTarif = AddEditor(editorLength);

            // Parameters are added in the order ORATE, ACTIV, IDPAS, PASSW, LPACK. Go by the
            // device name string: ACTIV uses editPackTarif (3..255) and LPACK uses editTimeOut
            // (30..230).
            parOrate = new ConfigParametr(4132, (byte)UNITS.BYTE, -1, "ORATE");
            parOrate.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parOrate.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parOrate.AddEditor(ControlID);
            Group.AddParametr(parOrate);

            parActiv = new ConfigParametr(2680, (byte)UNITS.BYTE, -1, "ACTIV");
            parActiv.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parActiv.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parActiv.AddEditor(editPackTarif);
            Group.AddParametr(parActiv);

            parProt = new ConfigParametr(2683, (byte)UNITS.BYTE, -1, "IDPAS");
            parProt.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parProt.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            // Registers a pre-write step for IDPAS alongside its read and write handlers; its
            // editor limits it to 0..21.
            parProt.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.BeforeWriteIdpas);
            parProt.AddEditor(editID);
            Group.AddParametr(parProt);

            // PASSW is the only string-typed parameter here, with its own pre-write step and the
            // 1..8 password editor.
            parPassw =  new ConfigParametr(6507, (byte)UNITS.STRING, -1, "PASSW");
            parPassw.OnRead +=new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parPassw.OnWrite +=new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parPassw.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.BeforeWritePassw);
            parPassw.AddEditor(editPasw);
            Group.AddParametr(parPassw);
            
            parTimeOut = new ConfigParametr(2686, (byte)UNITS.BYTE, -1, "LPACK");
            parTimeOut.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parTimeOut.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parTimeOut.AddEditor(editTimeOut);
            Group.AddParametr(parTimeOut);
        }
    }
}
