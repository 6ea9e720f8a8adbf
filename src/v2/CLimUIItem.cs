/*
 * Builds a configuration item with two groups read and written through CGeneralParametr. Group
 * 0x427 holds LEVUP and LEVDN, which share a 0..255 editor; group 0x1c98 holds LECUP, limited to
 * 0..65535, and TIMAX, limited to 0..255 by an editor of its own. If any step throws, the item
 * disposes itself before the exception leaves the constructor.
 */
using ce308;
using TPO.Config;

namespace v2
{
    class CLimUIItem : ConfigItem
    {
        public unsafe CLimUIItem(int idItem)
        {
            bool flag1 = false;
            try
            {
                this.Init(idItem, 0x428, true);
                this.OldGroup = true;
                ConfigGroup group1 = new ConfigGroup(0x427);
                group1.AddValue(0x1772);
                NumbLimitEditor editor1 = new NumbLimitEditor(0L, 0xffL);
                int num1 = this.AddEditor(editor1);
                for (int num2 = 0; num2 < 2; num2++)
                {
                    // num2 = 0 gives id 0x424 named LEVUP, num2 = 1 gives id 0x425 named LEVDN.
                    string text1 = ((num2 == 0) ? "LEVUP" : "LEVDN");
                    ConfigParametr parametr1 = new ConfigParametr(num2 + 0x424, 2, -1, text1);
                    parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                    parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                    parametr1.AddEditor(num1);
                    group1.AddParametr(parametr1);
                }
                this.AddGroup(group1);
                ConfigGroup group2 = new ConfigGroup(0x1c98);
                // Unlike group1, this group is added to the item before it is filled.
                this.AddGroup(group2);
                group2.AddValue(0x1772);
                NumbLimitEditor editor3 = new NumbLimitEditor(0L, 0xffffL);
                int num3 = this.AddEditor(editor3);
                ConfigParametr parametr2 = new ConfigParametr(0x1c99, 2, -1, "LECUP");
                parametr2.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr2.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                parametr2.AddEditor(num3);
                group2.AddParametr(parametr2);
                // TIMAX gets a separate 0..255 editor rather than reusing num1, which has the same
                // range.
                NumbLimitEditor editor4 = new NumbLimitEditor(0L, 0xffL);
                int num5 = this.AddEditor(editor4);
                ConfigParametr parametr3 = new ConfigParametr(0x1c9a, 2, -1, "TIMAX");
                parametr3.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr3.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                parametr3.AddEditor(num5);
                group2.AddParametr(parametr3);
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
