/*
 * Builds the time configuration item. It registers four list editors: months 1 to 12, days 0 to
 * 31, hours 0 to 23, and a two-state list 0/1. The item's only group comes from CreateTRSUMGroup,
 * which is given the editor indices. If any step throws, the item is disposed.
 */
using TPO.Config;
using CEditorTime = TPO.Config.ListEditor;
using CEditorDay = TPO.Config.ListEditor;
using CEditorHour = TPO.Config.ListEditor;
using CEditorBool = TPO.Config.ListEditor;

namespace dlms_vers_v3
{
	internal partial class CTimeItem : ConfigItem
	{
		public CTimeItem(int idItem)
		{
			bool flag = false;
			try
			{
				base.Init(idItem, 3620, true);
				ConfigGroup configGroup = new ConfigGroup(3620);
				configGroup.AddValue(6002);
				CEditorTime cEditorTime = new CEditorTime();
				for (int num = 1640; num <= 1651; num++)
				{
					cEditorTime.AddItem(num, num - 1639);
				}
				int index = base.AddEditor(cEditorTime);
				CEditorDay cEditorDay = new CEditorDay();
				for (int i = 0; i < 32; i++)
				{
					cEditorDay.AddItem(i + 2050, i);
				}
				int index2 = base.AddEditor(cEditorDay);
				CEditorHour cEditorHour = new CEditorHour();
				for (int j = 0; j < 24; j++)
				{
					cEditorHour.AddItem(j + 2100, j);
				}
				int index3 = base.AddEditor(cEditorHour);
				CEditorBool cEditorBool = new CEditorBool();
				for (int k = 0; k < 2; k++)
				{
					cEditorBool.AddItem(k + 1652, k);
				}
				int editorIndex = base.AddEditor(cEditorBool);
				// Indices are passed in reverse order of creation: two-state, hour, day, month.
				base.AddGroup(CreateTRSUMGroup(editorIndex, index3, index2, index));

                flag = true;
			}
			finally
			{
				// Reached with flag false only when an exception left the item half built.
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}
	}
}
