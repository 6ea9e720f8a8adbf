using TPO.State;
using TPO;
using TPO.Config;


namespace dlms_vers_v3
{
	unsafe partial class ConfigDatesStateItem
	{
		public static unsafe StateItem GetItem(int idItem)
		{
			int i;

			StateItem item = new StateItem(idItem, 9050, true);
			StateGroup group;
			group = new StateGroup(9057);
			group.AddValue(6002);
			group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPeredEventExecute);
			Viewer viewer = new Viewer(0, 50);

			item.AddViewer(viewer);
			for (i = 0; i < 6; i++)
			{
				StateParametr parametr;
				parametr = new StateParametr(9051 + i, -1);
				parametr.AddViewer(0);
				group.AddParametr(parametr);
			}
			item.AddGroup(group);
			return item;
		}
	}
}
