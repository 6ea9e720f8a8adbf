/*
 * Builds a configuration item for activating a tariff plan. The constructor registers a dd.MM.yy
 * date editor and a three-entry list editor, then passes their IDs to CreateGroupActivate, whose
 * single read/write parameter uses both. The isSpodes flag only decides which write handler that
 * parameter gets.
 */
using System.Runtime.InteropServices;

namespace dlms_vers_v1
{
    partial class CActivateTarifItem : TPO.Config.ConfigItem
    {
        public CActivateTarifItem(int ID, [MarshalAs(UnmanagedType.U1)] bool isSpodes)
        {
            // flag stays false until the last step succeeds. If anything before it throws, the
            // finally block disposes the half-built item and the exception still propagates.
            bool flag = false;
            try
            {
                Init(ID, 2174 ,true);
                var ew = new TPO.Config.DateTimeEditor("dd.MM.yy");
                var dwIdEditor = AddEditor(ew);

                TPO.Config.ListEditor week_day = new TPO.Config.ListEditor();
                week_day.AddItem(4635, 0L);
                week_day.AddItem(4636, 1L);
                week_day.AddItem(4637, 2L);
                // AddEditor returns the ID that parameters later reference, so editors must be
                // registered before the group that uses them is built.
                var aIdEditor = AddEditor(week_day);

                AddGroup(CreateGroupActivate(dwIdEditor, aIdEditor, isSpodes)); //создание группы с параметрами активации тарифного плана
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        private unsafe TPO.Config.ConfigGroup CreateGroupActivate(int EditorTime, int activEditor_ID, [MarshalAs(UnmanagedType.U1)] bool isSpodes)
        {
            TPO.Config.ConfigParametr data;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(2175);
            grp.AddValue(4634);
            grp.AddValue(451);

            data = new TPO.Config.ConfigParametr(4633, TPO.Config.ParameterAccessType.ReadWrite, -1);
            data.OnBeforeExecute += new TPO.Config.ConfigParametr.ExecuteValueHandler(BeforeWriteValue);
            data.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(ReadActivateValue);
            if (isSpodes)
            {
                data.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(WriteActivateValue);
            }
            else
            {
                data.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(WriteActivateValueDlmsV1);
            }
            // The list editor is attached first and the date editor second, the reverse of the
            // order in which the constructor registered them.
            data.AddEditor(activEditor_ID);
            data.AddEditor(EditorTime);



            grp.AddParametr(data);
            return grp;
        }

        /// <summary>
        /// Builds a read-only group with one parameter, caption 2176, that uses only the date
        /// editor and ReadDataLastActivateValue.
        /// </summary>
        private unsafe TPO.Config.ConfigGroup CreateGroupReadDataLastActivate(int EditorTime)
        {
            TPO.Config.ConfigParametr data;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(2176);
            grp.AddValue(451);
            data = new TPO.Config.ConfigParametr(2176, TPO.Config.ParameterAccessType.Read, -1);

            data.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(ReadDataLastActivateValue);

            data.AddEditor(EditorTime);

            grp.AddParametr(data);
            return grp;
        }

    }
}
