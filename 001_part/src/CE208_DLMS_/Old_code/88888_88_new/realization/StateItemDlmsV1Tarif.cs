namespace dlms_vers_v0
{
    partial class StateItemDlmsV1Tarif
    {
        //Состояние тарифов
        public static TPO.State.StateItem GetItem(int idItem)
        {
            TPO.State.StateGroup group;

            TPO.State.StateItem item = new TPO.State.StateItem(idItem, 2008, true);

            TPO.State.StateParametr param;

            TPO.Config.FlagListEditor statConf = new TPO.Config.FlagListEditor();

            for (int i = 0; i < 13; i++)
                statConf.AddItem(i + 3751, 1);
            
            item.AddViewer(statConf);


            group = new TPO.State.StateGroup(2008);
            group.AddValue(6002);
            param = new TPO.State.StateParametr(2008, -1);
            param.AddViewer(0);
            group.AddParametr(param);
            group.OnGetGroupValue += new TPO.State.StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            item.AddGroup(group);
            return item;
        }

        private static TPO.Config.ConfigEditor CreateStringEditor()
        {
            return new TPO.Config.NumberEditor(0, 0);
        }
    }
}
