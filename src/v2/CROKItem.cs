/*
 * Builds a configuration item with four groups: ENUM1 and ENUM2, TNUM1 and TNUM2, a single DURPU,
 * and six values PHAS1 through NBROK. Three editors are registered once on the item, and their
 * indices are shared by several parameters. Most parameters use the CGeneralParametr read and
 * write handlers. TNUM1 and TNUM2 use this class's own ReadValue, WriteValue and BeforeWriteTNUM.
 * As in the other config items, needDispose is cleared only after the last parameter is added, so
 * a failure anywhere disposes the base item.
 */
using TPO;
using TPO.Config;
using TPO.Data;
using static ce308.Prot;


namespace v2
{
    unsafe partial class CROKItem : ConfigItem
    {
        public CROKItem(int idItem)
            : base()
        {
            bool needDispose = true;
            try
            {
                this.Init(idItem, 7100, true);
                OldGroup = true;

                ConfigGroup group;
                ConfigParametr parametr;
                int i = 0;

                // All four groups are created and attached to the item before any parameter
                // exists. Parameters are added later through the held group references.
                group = new ConfigGroup(7110);
                     group.AddValue(6002);
                     this.AddGroup(group);
                    
                ConfigGroup groupInfoRok = new ConfigGroup(3208);
                     groupInfoRok.AddValue(6002);
                     this.AddGroup(groupInfoRok);
                    
                ConfigGroup groupCurVal = new ConfigGroup(7150);
                     groupCurVal.AddValue(6002);
                     this.AddGroup(groupCurVal);
                    
                ConfigGroup group2 = new ConfigGroup(7107);
                     group2.AddValue(6002);
                     this.AddGroup(group2);

                // maskeTextVolCurr limits 0 to 255 and maskeTextAmperGistu limits 1 to 255.
                // enumParamMaskedText is a text editor with bounds 0 and 12, shared by all four
                // ENUM and TNUM parameters.
                TPO.Config.NumbLimitEditor volCurrEditor = new TPO.Config.NumbLimitEditor(0L, 255L);
                int maskeTextVolCurr = this.AddEditor(volCurrEditor);
                TPO.Config.NumbLimitEditor amperGistuEditor = new TPO.Config.NumbLimitEditor(1L, 255L);
                int maskeTextAmperGistu = this.AddEditor(amperGistuEditor);
                TPO.Config.TextEditor enumParamEditor = new TPO.Config.TextEditor(0L, 12L);
                int enumParamMaskedText = this.AddEditor(enumParamEditor);
                int idParameter = 7111;
                // The do-while runs twice, for i = 0 and 1. It creates ENUM1 with ID 7111 and
                // ENUM2 with ID 7112 in group 7110.
                do
                {
                    string paramName;
                    if (i == 0)
                        paramName = "ENUM1";
                    else
                        paramName = "ENUM2";
                    parametr = new ConfigParametr(idParameter, 2, -1, paramName);
                    parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                    parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                    parametr.AddEditor(enumParamMaskedText);
                    idParameter = idParameter + 1;
                    group.AddParametr(parametr);
                    i = i + 1;
                }
                while (i < 2);
                // Both the counter and the ID are reset here, so TNUM1 and TNUM2 reuse IDs 7111
                // and 7112 but sit in group 7107.
                i = 0;
                idParameter = 7111;
                do
                {
                    string paramName;

                    if (i == 0)
                        paramName = "TNUM1";
                    else
                        paramName = "TNUM2";
                    parametr = new ConfigParametr(idParameter, 2, -1, paramName);
                    // ReadValue and WriteValue here resolve to this class's members, not to
                    // CGeneralParametr's.
                    parametr.OnRead += new ConfigParametr.ExecuteValueHandler(ReadValue);
                    parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(WriteValue);
                    parametr.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(BeforeWriteTNUM);
                    parametr.AddEditor(enumParamMaskedText);
                    idParameter = idParameter + 1;
                    group2.AddParametr(parametr);
                    i = i + 1;
                }
                while (i < 2);

                parametr = new ConfigParametr(3209,
                    2, -1, "DURPU");
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                parametr.AddEditor(maskeTextVolCurr);
                groupInfoRok.AddParametr(parametr);

                // A name's array position plus 7120 gives its ID: position 5, NBROK, gets 7125.
                string[] roks_curr = new string[6];
                roks_curr[0] = "PHAS1";
                roks_curr[1] = "PHAS2";
                roks_curr[2] = "NEUT1";
                roks_curr[3] = "NEUT2";
                roks_curr[4] = "GISTU";
                roks_curr[5] = "NBROK";
                i = 0;
                do
                {
                    parametr = new ConfigParametr(i + 7120, 2, -1, roks_curr[i]);
                    parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                    parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                    // Only position 4, GISTU, gets the 1 to 255 editor. The other five values use
                    // 0 to 255.
                    int maskedTextEdit = (i != 4) ? maskeTextVolCurr : maskeTextAmperGistu;
                    parametr.AddEditor(maskedTextEdit);
                    groupCurVal.AddParametr(parametr);
                    i = i + 1;
                }
                while (i < 6);
                needDispose = false;
            }
            finally
            {
                if (needDispose)
                    base.Dispose(true);
            }
        }
    }
}
