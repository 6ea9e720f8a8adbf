using System.Runtime.InteropServices;

namespace dlms_vers_v1
{
    partial class CActivateTarifItem : Zaltetra.Config.ConfigItem
    {
        public CActivateTarifItem(int ID, [MarshalAs(UnmanagedType.U1)] bool isSpodes)
        {
            bool flag = false;
            try
            {
                Init(ID, 2174 ,true);
                var ew = new Zaltetra.Config.DateTimeEditor("dd.MM.yy");
                var dwIdEditor = AddEditor(ew);

                Zaltetra.Config.w week_day = new Zaltetra.Config.w();
                week_day.AddItem(4635, 0L);
                week_day.AddItem(4636, 1L);
                week_day.AddItem(4637, 2L);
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

        private unsafe Zaltetra.Config.ConfigGroup CreateGroupActivate(int EditorTime, int activEditor_ID, [MarshalAs(UnmanagedType.U1)] bool isSpodes)
        {
            Zaltetra.Config.ConfigParametr data;
            Zaltetra.Config.ConfigGroup grp = new Zaltetra.Config.ConfigGroup(2175);
            grp.AddValue(4634);
            grp.AddValue(451);

            data = new Zaltetra.Config.ConfigParametr(4633, Zaltetra.Config.ParameterAccessType.ReadWrite, -1);
            data.OnBeforeExecute += new Zaltetra.Config.ConfigParametr.ExecuteValueHandler(BeforeWriteValue);
            data.OnRead += new Zaltetra.Config.ConfigParametr.ExecuteValueHandler(ReadActivateValue);
            if (isSpodes)
            {
                data.OnWrite += new Zaltetra.Config.ConfigParametr.ExecuteValueHandler(WriteActivateValue);
            }
            else
            {
                data.OnWrite += new Zaltetra.Config.ConfigParametr.ExecuteValueHandler(WriteActivateValueDlmsV1);
            }
            data.AddEditor(activEditor_ID);
            data.AddEditor(EditorTime);



            grp.AddParametr(data);
            return grp;
        }

        private unsafe Zaltetra.Config.ConfigGroup CreateGroupReadDataLastActivate(int EditorTime)
        {
            Zaltetra.Config.ConfigParametr data;
            Zaltetra.Config.ConfigGroup grp = new Zaltetra.Config.ConfigGroup(2176);
            grp.AddValue(451);
            data = new Zaltetra.Config.ConfigParametr(2176, Zaltetra.Config.ParameterAccessType.Read, -1);

            data.OnRead += new Zaltetra.Config.ConfigParametr.ExecuteValueHandler(ReadDataLastActivateValue);

            data.AddEditor(EditorTime);

            grp.AddParametr(data);
            return grp;
        }

    }
}
