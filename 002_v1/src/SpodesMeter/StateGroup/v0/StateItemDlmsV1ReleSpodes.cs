using TPO;
using TPO.Config;
using TPO.State;
using State = TPO.State;
using Config = TPO.Config;
namespace v0
{
    partial class StateItemDlmsV1ReleSpodes
    {
        public unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 3850, true);
            {
                Config.p viewer = new Config.p();
                viewer.AddItem(3851, 1);
                viewer.AddItem(3852, 1);
                viewer.AddItem(3854, 1);
                item.AddViewer(viewer);
            }

            {
                Config.p viewer = new Config.p();
                viewer.AddItem(3855, 1);
                viewer.AddItem(3856, 1);
                viewer.AddItem(3857, 1);
                item.AddViewer(viewer);
            }
            item.AddViewer(new Config.q(0, 0));
        {
            State.StateGroup group = new TPO.State.StateGroup(3850);
            group.AddValue(3858);
            group.AddValue(3859);
            group.AddValue(3860);
            for (int i = 0; i < 4; i++)
            {
                TPO.State.StateParametr parametr = new TPO.State.StateParametr(3101+i, 0);
                parametr.AddViewer(0);        
                parametr.AddViewer(1);
                parametr.AddViewer(2);
                group.AddParametr(parametr);
            }
            group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetRele_EventExecute);
            item.AddGroup(group);
        }
            return item;
        }
    }
}
