/*
 * Supplies a text editor's viewer descriptor by raw offsets: byte 0 is set to 2 and the int at
 * offset 8 to zero.
 */
namespace TPO.Config
{
    partial class TextEditor : ConfigEditor
    {
        // Fields
        private string format;
        private long maxLimit;
        private long minLimit;

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *((sbyte*)pDesc) = 2;
            *(int*)(((byte*)pDesc) + 8) = 0;
        }
    }
}
