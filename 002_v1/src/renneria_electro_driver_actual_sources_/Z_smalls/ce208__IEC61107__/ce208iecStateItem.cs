using static ce308.Prot;
using TPO;
using TPO.Config;
using TPO.State;

namespace v2
{
    partial class StateItemCE208iecRegistr
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem stateItem = new StateItem(idItem, 9383, true);
            int viewerStr = stateItem.AddViewer(StateTools.CreateStringEditor());
            int viewerPercent = stateItem.AddViewer(new PercentEditor(0, 10));
            StateGroup group_Reset = new StateGroup(9383);
            group_Reset.AddValue(9454);
            group_Reset.AddValue(9455);
            for (int i = 0; i < 0x0e; i++)
            {
                var param = new StateParametr(9460 + i, -1);
                param.AddViewer(viewerStr);
                param.AddViewer(viewerPercent);
                group_Reset.AddParametr(param);
            }
            group_Reset.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            stateItem.AddGroup(group_Reset);
            
            StateGroup group_AL1 = new StateGroup(9451);
            group_AL1.AddValue(9454);
            group_AL1.AddValue(9453);
            var param_AL1 = new StateParametr(9453, -1);
            param_AL1.AddViewer(viewerStr);
            param_AL1.AddViewer(viewerPercent);
            group_AL1.AddParametr(param_AL1);
            group_AL1.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetOneRegTime_EventExecute);
            stateItem.AddGroup(group_AL1);

            return stateItem;
        }

        public static StateItem GetElPlItem(int idItem)
        {
            StateItem stateItem = new StateItem(idItem, 9386, true);
            int viewerStr = stateItem.AddViewer(StateTools.CreateStringEditor());
            int viewerPercent = stateItem.AddViewer(new PercentEditor(0, 10));

            StateGroup group_AL2 = new StateGroup(9482);
            group_AL2.AddValue(6002);
            var param_AL2 = new StateParametr(9481, -1);
            param_AL2.AddViewer(viewerStr);
            group_AL2.AddParametr(param_AL2);
            group_AL2.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetStatStampEventExecute);
            stateItem.AddGroup(group_AL2);

            StateGroup group_Reset = new StateGroup(9383);
            group_Reset.AddValue(9454);
            group_Reset.AddValue(9455);
            for (int i = 0; i < 2; i++)
            {
                var param = new StateParametr(9470 + i, -1);
                param.AddViewer(viewerStr);
                param.AddViewer(viewerPercent);
                group_Reset.AddParametr(param);
            }
            group_Reset.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetSTAT_Reg12_EventExecute);
            stateItem.AddGroup(group_Reset);

            return stateItem;
        }
    }
}
