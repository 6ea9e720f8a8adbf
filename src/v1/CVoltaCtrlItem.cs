/*
 * Builds a configuration item holding one group of two parameters. Both are read and written
 * through CHexParametr and edited with one shared numeric editor. The constructor runs InitBuff
 * inside the try, so a failure there disposes the item.
 */
using System.Windows.Forms;
using TPO.TPOComponents;
using TPO;
using TPO.Config;
namespace v1
{
    partial class CVoltaCtrlItem : ConfigItem
    {
        public CVoltaCtrlItem(int idItem)
        {
            bool bDestroyBase = false;
            try
            {
                base.Init(idItem, 898, true);

                this.InitBuff();

                bDestroyBase = true;
            }
            finally
            {
                if (!bDestroyBase)
                    base.Dispose(true);
            }
        }

        // Контроль напряжения: верхний и нижний пределы HVOLT/LVOLT (В)
        public unsafe void InitBuff()
        {
            XNumericBuff voltaEditor = new XNumericBuff(172L, 300L);
            int eVolta_ID = base.AddEditor(voltaEditor);

            ConfigGroup group = new ConfigGroup(9100);
            group.AddValue(6002);

            string[] names = { "HVOLT", "LVOLT" };
            // names[i] and the ID 9101 + i are paired by index: i = 0 gives 9101 HVOLT and i = 1
            // gives 9102 LVOLT, so both must change together.
            for (int i = 0; i < 2; i++)
            {
                ConfigParametr param = new ConfigParametr(9101 + i, (byte)2, -1, names[i], -1);
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
                param.AddEditor(eVolta_ID);
                group.AddParametr(param);
            }
            base.AddGroup(group);
        }
    }
}
