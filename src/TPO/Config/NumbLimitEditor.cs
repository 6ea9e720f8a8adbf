/*
 * Holds the editor's numeric limits and format, and clears two fields of its viewer description.
 */
namespace TPO.Config
{
    unsafe partial class NumbLimitEditor : ConfigEditor
    {
        long minLimit;
        long maxLimit;
        string format;

        public override void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *(sbyte*)pDesc = 0;
            *(((int*)pDesc) + 2) = 0;
        }
    }
}
