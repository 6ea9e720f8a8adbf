/*
 * Fills the viewer descriptor through raw byte offsets: a 1 in the first byte and a zero int at
 * offset 8.
 */
using TPO;

namespace TPO.Config
{
    partial class DoubleViewer : ConfigEditor
    {
        private long minLimit;
        private long maxLimit;
        private string format;

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            byte* raw = (byte*)pDesc;
            *(sbyte*)raw = 1;
            *(int*)(raw + 8) = 0;
        }
    }
}
