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

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            pDesc->wStructType = 1;
            pDesc->idHost = 0;
        }
    }
}
