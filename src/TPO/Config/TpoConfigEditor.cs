/*
 * Base for config editors: each virtual hook fills an unmanaged descriptor and does nothing unless
 * a subclass overrides it.
 */
namespace TPO.Config
{
	public abstract class ConfigEditor
	{
		public virtual unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
		{
			
		}
		public virtual unsafe void GetEditorItemDesc(int itemID, EDITOR_ITEM_DESC* pDesc)
		{
			
		}

		public virtual unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
		{

		}

		public virtual unsafe void GetViewerItemDesc(int ItemID, int* pCaptionID)
		{

		}
	}
}
