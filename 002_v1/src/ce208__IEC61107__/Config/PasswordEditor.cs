using TPO.NativeDll;

namespace TPO.Config
{
    internal class CPasswordEditor : ConfigEditor
    {
        private long minLimit;
        private long maxLimit;
        private string format;

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            pDesc->ViewerType = ViewerTypeENUM.PasswordViewer;
            pDesc->WorkMode = 0;
        }
    }
}
