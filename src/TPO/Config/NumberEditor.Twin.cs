/*
 * Fills the number editor's viewer descriptor with tag byte 2 and a zero count at offset 8.
 */
namespace TPO.Config
{
    class NumberEditor : ConfigEditor
    {
        long minLimit;
        long maxLimit;
        string format;

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *(byte*)pDesc = 2;
            *(int*)((byte*)pDesc + 8) = 0;
        }
    }
}
