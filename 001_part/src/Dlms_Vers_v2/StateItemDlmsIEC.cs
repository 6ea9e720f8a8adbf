using TPO.State;
using TPO.Config;
using TPO.Data;

namespace dlms_vers_v2
{
    partial class StateItemSMPRele
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem item2 = new StateItem(idItem,
                                    3853,
                                    true);

            TPO.Config.v cfg_Rele = new v();

            cfg_Rele.AddItem(8103, 1L);
            cfg_Rele.AddItem(8104, 1L);

            item2.AddViewer(cfg_Rele);

            StateGroup stateGrp = new StateGroup(3850);

            stateGrp.AddValue(6002);


            StateParametr stPrmRele = new StateParametr(3853, 0);

            stPrmRele.AddViewer(0);

            stateGrp.AddParametr(stPrmRele);
            stateGrp.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetReleSMP_EventExecute);

            item2.AddGroup(stateGrp);

            return item2;
        }
    }

}
