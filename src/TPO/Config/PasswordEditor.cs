/*
 * Supplies the native descriptors for a password field: the constructor's bounds become the
 * editor's minimum and maximum length, and the viewer is set to the password viewer with work mode
 * zero.
 */
using TPO.NativeDll;

namespace TPO.Config
{
    internal class CPasswordEditor : ConfigEditor
    {
        /// <summary>
        /// These are length bounds, not value bounds; GetEditorDesc copies them into minLength and
        /// maxLength.
        /// </summary>
        private long minLimit;
        private long maxLimit;
        private string format;

        public CPasswordEditor(long minLimit, long maxLimit)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }

        public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            pDesc->type = (sbyte)EDITOR_TYPE.etPASSWORD;
            pDesc->fmask = 0;
            pDesc->minLength = (int)this.minLimit;
            pDesc->maxLength = (int)this.maxLimit;
        }

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            pDesc->ViewerType = ViewerTypeENUM.PasswordViewer;
            pDesc->WorkMode = 0;
        }
    }
}
