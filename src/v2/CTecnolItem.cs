/*
 * Configuration item for technological parameters. One group holds QUART, read and written as a
 * double. A second group holds six coefficients, LGAIN to ROFFS, handled by TechCoefParametr. Two
 * editors are registered once and shared, both showing three decimals: 0 to 10000 for QUART and 0
 * to 100000 for every coefficient. If any constructor step throws, the finally block disposes the
 * partly built item.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    // Технологические параметры: QUART и коэффициенты LGAIN..ROFFS по фазам A, B, C
    class CTecnolItem : ConfigItem
    {
        public unsafe CTecnolItem(int idItem)
        {
            bool flag1 = false;
            try
            {
                this.Init(idItem, 7600, true);
                this.OldGroup = true;

                int num1 = this.AddEditor(new NumberEditor(0.0, 10000.0, "F3"));
                ConfigGroup group1 = new ConfigGroup(7626);
                group1.AddValue(0x1772);
                ConfigParametr parametr1 = new ConfigParametr(7626, 2, 1, "QUART", -1);
                parametr1.OnRead += new ConfigParametr.ExecuteValueHandler(v1.CDoubleParametr.ReadValue);
                parametr1.OnWrite += new ConfigParametr.ExecuteValueHandler(v1.CDoubleParametr.WriteValue);
                parametr1.AddEditor(num1);
                group1.AddParametr(parametr1);
                this.AddGroup(group1);

                int num2 = this.AddEditor(new NumberEditor(0.0, 100000.0, "F3"));
                ConfigGroup group2 = new ConfigGroup(7627);
                // Three values are added to this group, and each coefficient below receives the
                // shared editor the same number of times.
                group2.AddValue(0x4BB);
                group2.AddValue(0x4BC);
                group2.AddValue(0x4BD);
                string[] names = { "LGAIN", "UGAIN", "IGAIN", "LPHI_", "LOFFS", "ROFFS" };
                for (int i = 0; i < names.Length; i++)
                {
                    // Parameter ids follow the names: 7620 for LGAIN up to 7625 for ROFFS.
                    ConfigParametr parametr2 = new ConfigParametr(7620 + i, 2, -1, names[i], -1);
                    parametr2.OnRead += new ConfigParametr.ExecuteValueHandler(v1.TechCoefParametr.ReadValue);
                    parametr2.OnWrite += new ConfigParametr.ExecuteValueHandler(v1.TechCoefParametr.WriteValue);
                    parametr2.AddEditor(num2);
                    parametr2.AddEditor(num2);
                    parametr2.AddEditor(num2);
                    group2.AddParametr(parametr2);
                }
                this.AddGroup(group2);
                flag1 = true;
            }
            finally
            {
                // flag1 is set only after the last group is added, so any exception before that
                // disposes the item.
                if (!flag1)
                {
                    this.Dispose(true);
                }
            }
        }
    }
}
