/*
 * Builds two variants of a configuration item whose one group holds 32 parameters, each edited as
 * a row of alternating HH:mm time editors and nine-choice tariff combo editors. CGrfItem307 uses
 * 12 such pairs per parameter and the CGrf307Parameter handlers. CGrfItem uses 16 pairs and the
 * CGrfParameter handlers, and adds a before-execute hook. In both variants, the constructor's
 * tarificationNumb sets the byte and index arguments of every parameter, and a failure part-way
 * through disposes the item in the finally block.
 */
using TPO;
using TPO.Config;

namespace v1
{
    internal class CGrfItem307 : ConfigItem
    {
        private int tarificationNumb;
        public unsafe CGrfItem307(int ID, int tarificationNumb)
        {
            // Stays false until the group is added; if anything throws before that, the finally
            // block disposes the base item.
            bool bDestroyBase = false;
            try
            {
                this.tarificationNumb = tarificationNumb;
                this.Init(ID, 0x373, true);
                ConfigParametr param;
                DateTimeEditor timeEditor = new DateTimeEditor("HH:mm");
                int nTimeEditor_ID = base.AddEditor(timeEditor);
                XComboBoxEditor tariffEdit = new XComboBoxEditor();
                for (int i = 0; i < 9; i++)
                {
                    // Nine choices, with item IDs 700 to 708 mapped to values 0 to 8.
                    tariffEdit.AddItem(i + 700, i);
                }
                int nTariffEdit_ID = AddEditor(tariffEdit);
                ConfigGroup group = new ConfigGroup(0x373);//883
                int id = 821;
                // Adds twelve value pairs, each being id - 21 followed by id. The first iteration
                // adds 800 and 821; the last adds 811 and 832.
                for (uint j = 12; j > 0; j--)
                {
                    group.AddValue(id - 21);
                    group.AddValue(id);
                    id++;
                }
                int d;
                int dd;

                // Runs 12 + 12 + 8 = 32 times, creating 32 parameters that all get identical
                // constructor arguments.
                for (uint i = 12 + 12 + 8; i > 0; i--)
                {
                    // tarificationNumb does not change inside the loop, so every parameter gets
                    // the same pair: 0 gives d = 1 and byte 0, while any other value gives d = 0
                    // and byte 2.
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
                    param = new ConfigParametr(346, (byte)dd, -1, "", d);
                    param.OnRead += new ConfigParametr.ExecuteValueHandler(CGrf307Parameter.ReadValue);
                    param.OnWrite += new ConfigParametr.ExecuteValueHandler(CGrf307Parameter.WriteValue);
                    param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CGrf307Parameter.GetToReadParam);
                    param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CGrf307Parameter.SetReadValue);
                    // Twelve time/tariff editor pairs, matching the twelve value pairs added to
                    // the group above.
                    for (uint oo = 12; oo > 0; oo--)
                    {
                        param.AddEditor(nTimeEditor_ID);
                        param.AddEditor(nTariffEdit_ID);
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

    internal class CGrfItem : ConfigItem
    {
        private int tarificationNumb;
        public unsafe CGrfItem(int ID, int tarificationNumb)
        {
            bool bDestroyBase = false;
            try
            {
                this.tarificationNumb = tarificationNumb;
                this.Init(ID, 0x373, true);
                ConfigParametr param;
                DateTimeEditor timeEditor = new DateTimeEditor("HH:mm");
                int nTimeEditor_ID = base.AddEditor(timeEditor);
                XComboBoxEditor tariffEdit = new XComboBoxEditor();
                for (int i = 0; i < 9; i++)
                {
                    tariffEdit.AddItem(i + 700, i);
                }
                int nTariffEdit_ID = AddEditor(tariffEdit);
                ConfigGroup group = new ConfigGroup(0x373);//883
                int id = 821;
                // Sixteen pairs here instead of twelve, running from 800/821 through 815/836.
                for (uint j = 16; j > 0; j--)
                {
                    group.AddValue(id - 21);
                    group.AddValue(id);
                    id++;
                }
                int d;
                int dd;

                // Still 32 parameters, the same count as CGrfItem307.
                for (uint i = 32; i > 0; i--)
                {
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
                    param = new ConfigParametr(346, (byte)dd, -1, "", d);
                    param.OnRead += new ConfigParametr.ExecuteValueHandler(CGrfParameter.ReadValue);
                    param.OnWrite += new ConfigParametr.ExecuteValueHandler(CGrfParameter.WriteValue);
                    // Unlike CGrfItem307, this variant also runs CGrfParameter.BeforeWrite before
                    // execution.
                    param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CGrfParameter.BeforeWrite);
                    param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CGrfParameter.GetToReadParam);
                    param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CGrfParameter.SetReadValue);
                    // Sixteen time/tariff editor pairs per parameter, one for each value pair
                    // added to the group.
                    for (uint oo = 16; oo > 0; oo--)
                    {
                        param.AddEditor(nTimeEditor_ID);
                        param.AddEditor(nTariffEdit_ID);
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
