namespace dlms_vers_v0
{
    partial class StateItemDlmsV1Tarif
    {
        //Состояние тарифов
        public static Zaltetra.State.StateItem GetItem(int idItem)
        {
            Zaltetra.State.StateGroup group;

            Zaltetra.State.StateItem item = new Zaltetra.State.StateItem(idItem, 2008, true);

            Zaltetra.State.StateParametr param;

            Zaltetra.Config.FlagListEditor statConf = new Zaltetra.Config.FlagListEditor();

            for (int i = 0; i < 13; i++)
                statConf.AddItem(i + 3751, 1);
            
            item.AddViewer(statConf);


            group = new Zaltetra.State.StateGroup(2008);
            group.AddValue(6002);
            param = new Zaltetra.State.StateParametr(2008, -1);
            param.AddViewer(0);
            group.AddParametr(param);
            group.OnGetGroupValue += new Zaltetra.State.StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            item.AddGroup(group);
            return item;
        }

        private static Zaltetra.Config.ConfigEditor CreateStringEditor()
        {
            return new Zaltetra.Config.NumberEditor(0, 0);
        }
    }
}
