/*
 * Builds a configuration item from whatever AddCondiGroup adds, followed by a group holding the
 * single ITIME parameter, limited to 3..60 and handled by CGeneralParametr; a failure at any step
 * disposes the item.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    partial class CJkiItem : ConfigItem
    {
        public unsafe CJkiItem(int ID)
        {
            bool flag1 = false;
            try
            {
                this.Init(ID, 0xdb0, true);
                this.OldGroup = true;
                // Runs before the ITIME group is added, so anything it adds comes first in the
                // item.
                this.AddCondiGroup();
                NumbLimitEditor editor1 = new NumbLimitEditor(3L, 60L);
                ConfigParametr parametr1;
                ConfigGroup group1 = new ConfigGroup(0xac8);
                this.AddGroup(group1);
                group1.AddValue(0x1772);
                parametr1 = new ConfigParametr(0xace, 2, -1, "ITIME");
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                // The editor is registered and its handle attached in one step; no other parameter
                // here shares it.
                parametr1.AddEditor(this.AddEditor(editor1));
                group1.AddParametr(parametr1);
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
    }
}
