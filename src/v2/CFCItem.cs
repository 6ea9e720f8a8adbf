/*
 * Builds a configuration item with one group holding two parameters, FCCUR and FCVOL, both limited
 * to 1..10000 by a shared editor and read and written through CGeneralParametr. If any step of
 * construction throws, the item disposes itself before the exception propagates.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    class CFCItem : ConfigItem
    {
        public unsafe CFCItem(int idItem)
        {
            bool flag1 = false;
            try
            {
                this.Init(idItem, 0x1198, true);
                this.OldGroup = true;
                NumbLimitEditor editor1 = new NumbLimitEditor(1L, 0x2710L);
                ConfigGroup group1 = new ConfigGroup(0x1198);
                group1.AddValue(0x1772);
                int num1 = this.AddEditor(editor1);
                for (int num2 = 0; num2 < 2; num2++)
                {
                    // num2 = 0 yields id 0x421 named FCCUR, num2 = 1 yields id 0x422 named FCVOL.
                    string text1 = ((num2 == 0) ? "FCCUR" : "FCVOL");
                    ConfigParametr parametr2 = new ConfigParametr(num2 + 0x421, 2, -1, text1);
                    parametr2.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                    parametr2.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                    parametr2.AddEditor(num1);
                    group1.AddParametr(parametr2);
                }
                this.AddGroup(group1);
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
