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
                this.AddCondiGroup();
                NumbLimitEditor editor1 = new NumbLimitEditor(3L, 60L);
                ConfigParametr parametr1;
                ConfigGroup group1 = new ConfigGroup(0xac8);
                this.AddGroup(group1);
                group1.AddValue(0x1772);
                parametr1 = new ConfigParametr(0xace, 2, -1, "ITIME");
                TPO.Config.ConfigParametr.ExecuteValueHandler method;
                method = new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr1.OnRead += method;
                TPO.Config.ConfigParametr.ExecuteValueHandler method2;
                method2 = new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                parametr1.OnWrite += method2;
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
