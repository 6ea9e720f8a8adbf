/*
 * Number viewer description for the serial-number editor: it marks the viewer as a number and
 * writes 0 where the list editors write their item count.
 */
using System;
using TPO.Command;
using TPO.Config;

namespace TPO.Config
{
    partial class SerialNumberEditor : ConfigEditor
    {
        private long minLimit;
        private long maxLimit;
        private string format;

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *((sbyte*)pDesc) = (sbyte)TPO.VIEWER_TYPE.vtNUMBER;
            *((int*)(((IntPtr)pDesc) + 0x8)) = 0;
        }

    }
}
