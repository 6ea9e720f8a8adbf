/*
 * Viewer description for a value shown as a percent; no item list is involved, so the count field
 * at offset 8 stays 0.
 */
using System;
using TPO;
using TPO.Config;

namespace TPO.Config
{
    partial class PercentEditor : ConfigEditor
    {
        private long minLimit;
        private long maxLimit;
        private string format;

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *((sbyte*)pDesc) = (sbyte)TPO.VIEWER_TYPE.vtPERCENT;
            *((int*)(((IntPtr)pDesc) + 8)) = 0;
        }

    }
}
