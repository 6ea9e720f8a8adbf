/*
 * Builds the seasons configuration item. A dd.MM date editor, a tariff list editor and a check
 * editor feed twelve parameters in one group. When tarificationNumb is zero, the parameters are
 * read-only with the active read handler. Any other value makes them read/write with the passive
 * read handler, a before-execute handler and a write handler chosen by isSpodes.
 */
using System.Runtime.InteropServices;
using TPO;
using TPO.Config;

namespace dlms_vers_v1
{
    class CSesonsItem : ConfigItem
    {
        int tarificationNumb;
        public unsafe CSesonsItem(int ID, int tarificationNumb, [MarshalAs(UnmanagedType.U1)] bool isSpodes)
        {
            bool flag = false;
            try
            {
                this.tarificationNumb = tarificationNumb;
                base.Init(ID, 884, true);
                DateTimeEditor dateTimeEditor = new DateTimeEditor("dd.MM");
                int dateEditorId = AddEditor(dateTimeEditor);
                ListEditor wEditor = new ListEditor();
                // 33 entries in all: caption 700 is value 0, then captions 310 to 341 map to j
                // minus 309, so 310 gives 1 and 341 gives 32.
                wEditor.AddItem(700, 0L);
                for (int j = 310; j <= 341; j++)
                    wEditor.AddItem(j, j - 309);
                int tarifEditorId = AddEditor(wEditor);
                CheckEditor editor3 = new CheckEditor();
                int checkEditorId = AddEditor(editor3);
                // Nine value captions, 6003 and 600 to 607, one for each editor a parameter gets:
                // the check editor, the date editor, then seven tariff editors.
                ConfigGroup cGroup1 = new ConfigGroup(884);
                cGroup1.AddValue(6003);
                for (int i = 0; i <= 7; i++)
                {
                    cGroup1.AddValue((int)(i + 600));
                }
                for (int j = 1; j <= 12; j++)
                {
                    ParameterAccessType type = (tarificationNumb != 0) ? ParameterAccessType.ReadWrite : ParameterAccessType.Read;
                    ConfigParametr paramr = new ConfigParametr(346, type, 1);
                    // Unlike CGrfItemDlmsV1, read-only parameters here get no write or
                    // before-execute handler.
                    if (tarificationNumb == 0)
                    {
                        paramr.OnRead += new ConfigParametr.ExecuteValueHandler(CSesParameter.ReadActivValue);
                    }
                    else
                    {
                        paramr.OnRead += new ConfigParametr.ExecuteValueHandler(CSesParameter.ReadPasivValue);
                        if (isSpodes)
                        {
                            paramr.OnWrite += new ConfigParametr.ExecuteValueHandler(CSesParameter.WriteValue);
                        }
                        else
                        {
                            paramr.OnWrite += new ConfigParametr.ExecuteValueHandler(CSesParameter.WriteValue_DLMSv1);
                        }
                        paramr.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CSesParameter.BeforeWrite);
                    }
                    paramr.AddEditor(checkEditorId);
                    paramr.AddEditor(dateEditorId);
                    for (int i = 1; i <= 7; i++)
                    {
                        paramr.AddEditor(tarifEditorId);
                    }
                    cGroup1.AddParametr(paramr);
                }
                base.AddGroup(cGroup1);
                flag = true;
            }
            finally
            {
                // A failure anywhere above disposes the half-built item, and the exception still
                // propagates.
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }
    }
}
