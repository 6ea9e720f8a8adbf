/*
 * Describes a floating-point up/down editor to the native host by copying the limits and display
 * format given at construction into the host's descriptor structures.
 */
using System;
using System.Windows.Forms;

namespace TPO.Config
{
    class DoubleUpDownEditor : ConfigEditor
    {
        private Double minLimit;
        private Double maxLimit;
        private String format;

        // Методы

        public DoubleUpDownEditor(Double minLimit, Double maxLimit, String format)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
            this.format = format;
        }

        /// <summary>
        /// Sets the type tag to the double editor, clears the flag mask and copies both bounds. A
        /// null format is sent as an empty string, so the mask buffer is always written.
        /// </summary>
        public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            pDesc->type = (sbyte)EDITOR_TYPE.etDOUBLE;
            pDesc->fmask = 0;
            pDesc->minValue = minLimit;
            pDesc->maxValue = maxLimit;
            Tools.StrToWchar(format ?? "", pDesc->maskFormat);
        }

        /// <summary>
        /// Only the structure type and host id are filled in here.
        /// </summary>
        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            pDesc->wStructType = 1;
            pDesc->idHost = 0;
        }
    }
}
