/*
 * Builds the configuration item that edits seven meter parameters, arranged in three groups. The
 * constructor first initialises the base item. For each group it then attaches the group to the
 * item and creates a ConfigParametr with the shared CGeneralParametr read and write handlers. It
 * registers an editor on the item and links the parameter to that editor by the index AddEditor
 * returns. Editors live on the item and parameters live in their group, so a parameter reaches its
 * editor only through that index.
 */
using TPO;
using TPO.Config;
using TPO.Data;
using static ce308.Prot;

namespace v2
{
    unsafe partial class CGsmItem : ConfigItem
    {
        /// <summary>
        /// If any step of the build throws, the finally block disposes the partly built base item,
        /// and the exception still propagates. needDispose is cleared only as the last statement of
        /// the try block, so a completed build keeps the item.
        /// </summary>
        public CGsmItem(int idItem)
            : base()
        {
            bool needDispose = true;
            try
            {
                this.Init(idItem, 6501, true);
                OldGroup = true;

                ConfigGroup group;
                // The group is attached to the item right after creation and filled later through
                // the held reference. The same holds for the other two groups.
                ConfigGroup group4 = new ConfigGroup(6504);
                group4.AddValue(6002);
                this.AddGroup(group4);
                ConfigParametr parametr = new ConfigParametr(6504,
                    2, -1, "MCOND");
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                // This two-entry list editor maps caption 6514 to stored value 0 and caption 6515
                // to stored value 1, so MCOND is written as 0 or 1.
                TPO.Config.ListEditor enumOnOff = new TPO.Config.ListEditor();
                enumOnOff.AddItem(6514, 0L);
                enumOnOff.AddItem(6515, 1L);
                int editorIndexParamOnOFF = this.AddEditor(enumOnOff);
                parametr.AddEditor(editorIndexParamOnOFF);
                group4.AddParametr(parametr);

                ConfigGroup group3 = new ConfigGroup(6512);
                group3.AddValue(6002);
                this.AddGroup(group3);
                parametr = new ConfigParametr(6505,
                    2, -1, "MPAPN");
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                TPO.Config.TextEditor apnEditor = new TPO.Config.TextEditor(0L, 31L);
                // editorIndexParamOnOFF is reused for every later editor index. Each AddEditor
                // result is consumed by the next statement before it is overwritten.
                editorIndexParamOnOFF = this.AddEditor(apnEditor);
                parametr.AddEditor(editorIndexParamOnOFF);
                group3.AddParametr(parametr);

                parametr = new ConfigParametr(6506,
                    2, -1, "MPLOG");
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                TPO.Config.TextEditor loginEditor = new TPO.Config.TextEditor(0L, 15L);
                editorIndexParamOnOFF = this.AddEditor(loginEditor);
                parametr.AddEditor(editorIndexParamOnOFF);
                group3.AddParametr(parametr);

                parametr = new ConfigParametr(6507,
                    2, -1, "MPPAS");
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                // The MPPAS parameter uses CPasswordEditor instead of TextEditor, with the same
                // bounds, 0 and 15, as MPLOG.
                TPO.Config.CPasswordEditor passwordEditor = new TPO.Config.CPasswordEditor(0L, 15L);
                editorIndexParamOnOFF = this.AddEditor(passwordEditor);
                parametr.AddEditor(editorIndexParamOnOFF);
                group3.AddParametr(parametr);

                group = new ConfigGroup(6511);
                group.AddValue(6002);
                this.AddGroup(group);
                parametr = new ConfigParametr(6508,
                    2, -1, "MIPSR");
                // Only MIPSR gets an OnBeforeExecute handler, BeforeWriteDNSName, on top of the
                // shared read and write handlers.
                parametr.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(BeforeWriteDNSName);
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                TPO.Config.TextEditor dnsNameEditor = new TPO.Config.TextEditor(0L, 47L);
                int maskedTextDNSName = this.AddEditor(dnsNameEditor);
                parametr.AddEditor(maskedTextDNSName);
                group.AddParametr(parametr);
                
                parametr = new ConfigParametr(6509,
                    2, -1, "MPOSR");
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                // The limits 0 and 65535 span the full unsigned 16-bit range.
                TPO.Config.NumbLimitEditor portEditor = new TPO.Config.NumbLimitEditor(0L, 65535L);
                int maskedTextPort = this.AddEditor(portEditor);
                parametr.AddEditor(maskedTextPort);
                group.AddParametr(parametr);
                
                parametr = new ConfigParametr(6510,
                    2, -1, "MTISR");
                parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                // MTISR uses the same kind of editor as MPOSR, but its lower limit is 2 instead of
                // 0.
                TPO.Config.NumbLimitEditor timeSendEditor = new TPO.Config.NumbLimitEditor(2L, 65535L);
                int numTimeSend = this.AddEditor(timeSendEditor);
                parametr.AddEditor(numTimeSend);
                group.AddParametr(parametr);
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
