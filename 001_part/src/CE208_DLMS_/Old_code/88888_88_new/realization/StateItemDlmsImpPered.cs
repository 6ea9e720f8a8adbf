using TPO.State;

namespace dlms_vers_v0
{
    partial class StateItemDlmsV1ImpPered
    {
        public static TPO.State.StateItem GetItem(int idItem)
        {
            TPO.State.StateItem item = new StateItem(idItem, 453, true);

            TPO.State.StateGroup group = new StateGroup(453);
            group.AddValue(6002);
            group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPeredEventExecute);

            TPO.State.StateParametr param;

            TPO.Config.NumberEditor PereConf = new TPO.Config.NumberEditor(0, 50);
            item.AddViewer(PereConf);
       

            for (int i = 0; i < 4; i++)
            {
                param = new StateParametr(454 + i, -1);
                param.AddViewer(0);
                group.AddParametr(param);
            }
            item.AddGroup(group);

            return item;
        }
    }
}
