/*
 * Stores the serial-number editor's limits and describes it to the host as a whole-number editor
 * bounded by them, passing an empty mask when no format is set.
 */
namespace TPO.Config
{
    partial class SerialNumberEditor
    {
        public SerialNumberEditor(long minLimit, long maxLimit)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }

        public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            pDesc->type = (sbyte)EDITOR_TYPE.etNUMBER;
            pDesc->fmask = 0;
            pDesc->minLong = this.minLimit;
            pDesc->maxLong = this.maxLimit;
            Tools.StrToWchar(this.format ?? "", pDesc->maskFormat);
        }
    }
}
