using TPO.State;
using TPO;
using TPO.Config;

namespace dlms_vers_v3
{
	// состояния отпирания крышки
	unsafe partial class StateOpenCover
	{
		public static StateItem GetItem(int idItem)
		{
			StateItem item = new StateItem(idItem, 9070, true);
			Viewer viewer = new Viewer(0, 50);

			item.AddViewer(viewer);
			item.AddGroup(GetGroup(9071, 9074));
			item.AddGroup(GetGroup(9072, 9079));
			item.AddGroup(GetGroup(9083, 9084));
			return item;
		}


		public static unsafe StateGroup GetGroup(int groupCaptionId, int firstParametrCaption)
		{
			int i;

			StateGroup group;
			group = new StateGroup(groupCaptionId);
			group.AddValue(6002);
			group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPeredEventExecute);
			for (i=0; i<4; i++)
			{
				StateParametr parametr;
				parametr = new StateParametr(firstParametrCaption+i, -1);
				parametr.AddViewer(0);
				group.AddParametr(parametr);
			}

			return group;
		}

		// число секунд как час:минута:сек
		static string SecToDT(ulong sec)
		{
			ulong h = sec/3600;
			ulong m = (sec-h*3600)/60;
			ulong s = (sec-sec/60*60);
			string S1 = h+":"+m.ToString("D2")+":"+s.ToString("D2");
			return S1;
		}
	}
}
