/*
 * Builds a configuration item with one group of twelve identical parameters handled by
 * CSesParameter. Each parameter is edited as an on/off check, a dd.MM date and seven picks from a
 * numbered list. As in CGrfItem, tarificationNumb sets the byte and index arguments of every
 * parameter, and the finally block disposes the item if construction throws.
 */
using TPO;
using TPO.Config;

namespace v1
{
    internal class CSesonsItem : ConfigItem
    {
        private int tarificationNumb;
        public unsafe CSesonsItem(int ID, int tarificationNumb)
        {
            bool bDestroyBase = false;
            try
            {
                this.tarificationNumb = tarificationNumb;
                this.Init(ID, 0x374, true);
                ConfigParametr param;
                DateTimeEditor timeEditor = new DateTimeEditor("dd.MM");
                int nTimeEditor_ID = base.AddEditor(timeEditor);
                XComboBoxEditor numEditor = new XComboBoxEditor();
                numEditor.AddItem(700, 0L);
                // Loops over 0x136 to 0x155 (310 to 341) and maps each item to i - 309, so after
                // the 700 item with value 0, the values run from 1 to 32.
                for (int i = 0x136; i < 0x156; i++)
                    numEditor.AddItem(i, i - 309);
                int nNumEditor_ID = base.AddEditor(numEditor);
                CheckEditor checkOn = new CheckEditor();
                int eSWITCH_ID = base.AddEditor(checkOn);
                ConfigGroup group = new ConfigGroup(0x374);
                group.AddValue(6003);
                // Adds 0x258 to 0x25F, eight values after 6003, nine in all.
                for (int j = 0; j < 8; j++)
                {
                    group.AddValue(j + 0x258);
                }
                int d;
                int dd;
                for (uint i = 12; i > 0; i--)
                {
                    // Same loop-invariant choice as in CGrfItem: tarificationNumb 0 gives index 1
                    // and byte 0, anything else gives index 0 and byte 2.
                    if (tarificationNumb == 0)
                        d = 1;
                    else
                        d = 0;
                    switch (d)
                    {
                        case 0:
                            dd = 2;
                            break;
                        default:
                            dd = 0;
                            break;
                    }
                    param = new ConfigParametr(346, (byte)dd, 1, "", d);
                    param.OnRead += new ConfigParametr.ExecuteValueHandler(CSesParameter.ReadValue);
                    param.OnWrite += new ConfigParametr.ExecuteValueHandler(CSesParameter.WriteValue);
                    param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CSesParameter.BeforeWrite);
                    param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CSesParameter.GetToReadParam);
                    param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CSesParameter.SetReadValue);
                    // Each parameter gets nine editors in this order: check, date, then seven
                    // numbered-list editors, matching the nine values added to the group.
                    param.AddEditor(eSWITCH_ID);
                    param.AddEditor(nTimeEditor_ID);
                    for (uint oo = 7; oo > 0; oo--)
                    {
                        param.AddEditor(nNumEditor_ID);
                    }
                    group.AddParametr(param);
                }
                AddGroup(group);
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
