/*
 * Configuration item for the power averaging time TAVER: one group with one parameter whose value
 * is picked from a fixed list of minute values and is read and written through CGeneralParametr.
 * The constructor builds everything inside try/finally. If any step throws, Dispose(true) releases
 * the partly built item and the exception still propagates.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    // Время усреднения мощности TAVER (минуты)
    class CTAVERItem : ConfigItem
    {
        public unsafe CTAVERItem(int idItem)
        {
            bool flag1 = false;
            try
            {
                this.Init(idItem, 9103, true);
                this.OldGroup = true;
                ListEditor r1 = new ListEditor();
                // Parallel arrays: minutes[i] is stored under caption captions[i], so both must
                // keep the same length and order.
                int[] minutes = { 3, 5, 10, 15, 30, 60 };
                int[] captions = { 9130, 9131, 9132, 9133, 9134, 9136 };
                for (int num1 = 0; num1 < minutes.Length; num1++)
                {
                    r1.AddItem(captions[num1], minutes[num1]);
                }
                int num2 = this.AddEditor(r1);
                ConfigGroup group1 = new ConfigGroup(9103);
                // 0x1772 is 6002, the same value the relay groups add.
                group1.AddValue(0x1772);
                ConfigParametr parametr1 = new ConfigParametr(9103, 2, -1, "TAVER");
                parametr1.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr1.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                parametr1.AddEditor(num2);
                group1.AddParametr(parametr1);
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
