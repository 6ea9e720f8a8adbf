using TPO;
using TPO.Config;
using TPO.State;
using State = TPO.State;
using Config = TPO.Config;
namespace v0
{
    partial class StateItemDlmsV1Date
    {
        public unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 2000, true);

            {
                q viewer = new q(0, 50);
                item.AddViewer(viewer);
            }
            {
                TPO.State.StateGroup group = new TPO.State.StateGroup(2001);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatemEventExecute);
                {
                    State.StateParametr parametr = new State.StateParametr(2001, 0);
                    State.StateParametr parametr2 = new State.StateParametr(2011, 0);
                    for (int i = 0; i < 40; i++)
                    {
                        group.AddValue(32000 + i);
                        parametr2.AddViewer(0);
                        parametr.AddViewer(0);
                    }

                    group.AddParametr(parametr);
                    group.AddParametr(parametr2);
                }
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2002);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatedEventExecute);
                State.StateParametr parametr = new State.StateParametr(2002, -1);
                for (int i = 0; i < 128; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);
                item.AddGroup(group);
            }
            {
                TPO.State.StateGroup group = new TPO.State.StateGroup(2004);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatYearEventExecute);

                State.StateParametr parametr = new State.StateParametr(2004, 1);
                State.StateParametr parametr2 = new State.StateParametr(2012, 1);
                for (int i = 0; i < 10; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                    parametr2.AddViewer(0);
                }

                group.AddParametr(parametr);
                group.AddParametr(parametr2);
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2003);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatPrfEventExecute);
                State.StateParametr parametr = new State.StateParametr(2003, -1);
                for (int i = 0; i < 256; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2005);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatMaxEventExecute);
                State.StateParametr parametr = new State.StateParametr(2005, -1);
                for (int i = 0; i < 13; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
            return item;
        }

        public unsafe static StateItem GetItemSpodes(int idItem)
        {
            StateItem item = new StateItem(idItem, 2000, true);

            {
                q viewer = new q(0, 50);
                item.AddViewer(viewer);
            }
            {
                State.StateGroup group = new State.StateGroup(2001);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatemEventExecute);
                {
                    State.StateParametr parametr = new State.StateParametr(2001, 0);
                    State.StateParametr parametr2 = new State.StateParametr(2011, 0);
                    for (int i = 0; i < 40; i++)
                    {
                        group.AddValue(32000 + i);
                        parametr2.AddViewer(0);
                        parametr.AddViewer(0);
                    }

                    group.AddParametr(parametr);
                    group.AddParametr(parametr2);
                }
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2002);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatedEventExecute);
                State.StateParametr parametr = new State.StateParametr(2002, -1);
                for (int i = 0; i < 128; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);
                item.AddGroup(group);
            }
            {
                TPO.State.StateGroup group = new TPO.State.StateGroup(2004);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatYearEventExecute);

                State.StateParametr parametr = new State.StateParametr(2004, 1);
                State.StateParametr parametr2 = new State.StateParametr(2012, 1);
                for (int i = 0; i < 10; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                    parametr2.AddViewer(0);
                }

                group.AddParametr(parametr);
                group.AddParametr(parametr2);
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2003);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatPrfSpodesEventExecute);
                State.StateParametr parametr = new State.StateParametr(2003, -1);
                for (int i = 0; i < 256; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2005);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatMaxEventExecute);
                State.StateParametr parametr = new State.StateParametr(2005, -1);
                for (int i = 0; i < 13; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
          
            return item;
        }
    }
}
