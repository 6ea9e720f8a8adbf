/*
 * Static state-view helpers. One makes a text editor with zero arguments. The other builds a
 * one-parameter state group whose value comes from SimpleStateGroupEventExecute.
 */
using TPO.Config;
using TPO;

namespace TPO
{
	partial class StateTools
	{
		public static ConfigEditor CreateStringEditor()
		{
			return new TextEditor(0L, 0L);
		}


		 public static unsafe void AddSimpleGroup(TPO.State.StateItem item, int captionId, int paramCaptionId, string paramName)
		{
			ConfigEditor utEditor2 = new TextEditor(0L, 0L);
			int num;
			num = item.AddViewer(utEditor2);
			TPO.State.StateGroup stateGroup = new TPO.State.StateGroup(captionId);
			stateGroup.ReadParam = paramName;
			stateGroup.AddValue(6002);
			stateGroup.OnGetGroupValue += new TPO.State.StateGroup.GetGroupValueExecute(SimpleStateGroupEventExecute);
			TPO.State.StateParametr stateParametr = new TPO.State.StateParametr(paramCaptionId, -1);
			stateGroup.AddParametr(stateParametr);
			// The index that item.AddViewer returned is what the parameter refers to, so the
			// viewer is registered on the item before the parameter uses it.
			stateParametr.AddViewer(num);
			item.AddGroup(stateGroup);
		}
	}
}
