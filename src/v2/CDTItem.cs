/*
 * Builds a configuration item with two groups of meter settings: a single Y_CAL value limited to
 * -1400..1400, and a TRSUM group of five list-driven parameters. The constructor initialises the
 * item, then InitGeneral creates each group through its factory method and adds them in that
 * order, so the Y_CAL group comes first. Editors are registered on the item once and referred to
 * by the integer handle AddEditor returns, which lets several parameters share one editor.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    class CDTItem : ConfigItem
    {
        public CDTItem(int idItem, int captionID)
        {
            // Stays false until every step has run; if Init or a group builder throws, the finally
            // block disposes the half-built item before the exception leaves the constructor.
            bool flag1 = false;
            try
            {
                this.Init(idItem, 0xe24, true);
                this.InitGeneral();
                this.OldGroup = true;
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

        private unsafe ConfigGroup CreateCORTIGroup()
        {
            ConfigParametr parametr1;
            ConfigGroup group1 = new ConfigGroup(0xa28);
            group1.AddValue(0x1772);
            int num1 = this.AddEditor(new NumbLimitEditor(-1400L, 1400L));
            parametr1 = new ConfigParametr(0xa28, 2, -1, "Y_CAL");
            parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parametr1.AddEditor(num1);
            group1.AddParametr(parametr1);
            return group1;
        }

        private unsafe ConfigGroup CreateTRSUMGroup()
        {
            ConfigParametr parametr1, parametr2;
            ConfigParametr parametr3;
            ConfigGroup group1 = new ConfigGroup(0xa29);
            group1.AddValue(0x1772);
            ListEditor r1 = new ListEditor();
            // Two entries: captions 0x674 and 0x675 map to values 0 and 1.
            for (int num1 = 0; num1 < 2; num1++)
            {
                r1.AddItem(num1 + 0x674, (uint) num1);
            }
            int num2 = this.AddEditor(r1);
            ListEditor r2 = new ListEditor();
            // Twelve entries: captions 0x668..0x673 map to values 1..12, e.g. 0x668 - 0x667 = 1
            // and 0x673 gives 12.
            for (uint num3 = 0x668; num3 < 0x674; num3 += (uint) 1)
            {
                r2.AddItem((int) num3, num3 - 0x667);
            }
            int num4 = this.AddEditor(r2);
            ListEditor r3 = new ListEditor();
            // 24 entries: captions 0x84c..0x863 map to values 0..23.
            for (int num5 = 0; num5 < 0x18; num5++)
            {
                r3.AddItem(num5 + 0x84c, (uint) num5);
            }
            int num6 = this.AddEditor(r3);
            parametr1 = new ConfigParametr(0xa32, 2, -1, "TRSUM");
            parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parametr1.AddEditor(num2);
            group1.AddParametr(parametr1);
            // MOSUM here and MOWIN below both attach handle num4, so they offer the same 1..12
            // list.
            parametr2 = new ConfigParametr(0xa33, 2, -1, "MOSUM");
            parametr2.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parametr2.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parametr2.AddEditor(num4);
            group1.AddParametr(parametr2);
            parametr3 = new ConfigParametr(0xa34, 2, -1, "MOWIN");
            parametr3.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parametr3.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parametr3.AddEditor(num4);
            group1.AddParametr(parametr3);
            // The two HOURS parameters differ only in their first argument and both use the 0..23
            // list; they go through CHourParametr instead of CGeneralParametr.
            ConfigParametr parametr4 = new ConfigParametr(0xa36, 2, 1, "HOURS");
            parametr4.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CHourParametr.ReadValue);
            parametr4.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CHourParametr.WriteValue);
            parametr4.AddEditor(num6);
            group1.AddParametr(parametr4);
            ConfigParametr parametr5 = new ConfigParametr(0xa37, 2, 1, "HOURS");
            parametr5.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CHourParametr.ReadValue);
            parametr5.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CHourParametr.WriteValue);
            parametr5.AddEditor(num6);
            group1.AddParametr(parametr5);
            return group1;
        }

        private void InitGeneral()
        {
            this.AddGroup(this.CreateCORTIGroup());
            this.AddGroup(this.CreateTRSUMGroup());
        }
    }
}
