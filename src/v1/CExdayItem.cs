/*
 * Builds the exceptional-days configuration item for one tariff set. It registers a date editor, a
 * daily-schedule number list and a check editor, then adds one group of 16 identical rows. Each
 * row uses all three editors in the order switch, date, number. The set number decides the two
 * flag arguments passed to every row.
 */
using TPO;
using TPO.Config;

namespace v1
{
    // Исключительные дни набора тарификации (0 - действующий, только чтение; 1 - записываемый):
    // 16 строк EXDAY(набор,первая,количество), в строке признак дня, дата (дд.ММ) и номер суточного графика
    internal class CExdayItem : ConfigItem
    {
        /// <summary>
        /// The set number passed to the constructor; below it decides d and dd.
        /// </summary>
        private int tarificationNumb;
        public unsafe CExdayItem(int ID, int tarificationNumb)
        {
            bool bDestroyBase = false;
            try
            {
                this.tarificationNumb = tarificationNumb;
                this.Init(ID, 886, true);
                ConfigParametr param;
                DateTimeEditor dateEditor = new DateTimeEditor("dd.MM");
                int nDateEditor_ID = base.AddEditor(dateEditor);
                XComboBoxEditor numEditor = new XComboBoxEditor();
                numEditor.AddItem(700, 0L);
                // Caption 700 maps to 0. Captions 0x136..0x155 (310..341) map to values 1..32,
                // because i - 309 turns 310 into 1 and 341 into 32.
                for (int i = 0x136; i < 0x156; i++)
                    numEditor.AddItem(i, i - 309);
                int nNumEditor_ID = base.AddEditor(numEditor);
                int eSWITCH_ID = base.AddEditor(new CheckEditor());
                ConfigGroup group = new ConfigGroup(886);
                group.AddValue(6003);
                group.AddValue(881);
                group.AddValue(882);
                // Set 0 gives d = 1 and dd = 0. Any other set gives d = 0 and dd = 2. The two
                // flags are always opposite in this way.
                int d = (tarificationNumb == 0) ? 1 : 0;
                int dd = (d == 0) ? 2 : 0;
                // Runs 16 times. Every row has the same id 346 and the same arguments, so rows
                // differ only by their position in the group.
                for (uint i = 16; i > 0; i--)
                {
                    // dd goes into the byte argument and d into the last argument, so both are
                    // fixed for the whole item.
                    param = new ConfigParametr(346, (byte)dd, 1, "", d);
                    param.OnRead += new ConfigParametr.ExecuteValueHandler(CExdayParameter.ReadValue);
                    param.OnWrite += new ConfigParametr.ExecuteValueHandler(CExdayParameter.WriteValue);
                    param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CExdayParameter.BeforeWrite);
                    param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CExdayParameter.GetToReadParam);
                    param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CExdayParameter.SetReadValue);
                    param.AddEditor(eSWITCH_ID);
                    param.AddEditor(nDateEditor_ID);
                    param.AddEditor(nNumEditor_ID);
                    group.AddParametr(param);
                }
                AddGroup(group);
                // Despite its name, this flag marks success: it stays false only when an exception
                // skipped this line, and then finally disposes the base item.
                bDestroyBase = true;
            }
            finally
            {
                if (!bDestroyBase)
                    base.Dispose(true);
            }
        }
    }
}
