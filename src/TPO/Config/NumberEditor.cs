/*
 * Number editor whose viewer description reports alignment 1 and zero list items.
 */
using TPO.Config;

namespace TPO.Config
{
	partial class NumberEditor: ConfigEditor
	{
		private double minLimit;

		private double maxLimit;
		private string format;
		public unsafe override void GetViewerDesc(VIEWER_DESC* pDesc)
		{
			pDesc->Align = 1;
			pDesc->ItemsCount = 0;
		}
	}
}
