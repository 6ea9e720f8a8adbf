/*
 * Reports only an undefined editor type; the other hooks stay base no-ops.
 */
namespace TPO.Config
{
	public class CheckEditor : ConfigEditor
	{
		public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
		{
			pDesc->type = (sbyte)EDITOR_TYPE.EDITOR_TYPE_UNDEF;
		}
	}
}
