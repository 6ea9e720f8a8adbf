/*
 * Keeps an integer editor's limits and optional format and fills the host's editor description
 * from them: type etNUMBER, the limits in the long fields, the format in the mask.
 */
namespace TPO.Config
{
    /// <summary>Integer in minLimit..maxLimit (0..0: no limit), shown with format when one is given.</summary>
    unsafe partial class NumbLimitEditor
    {
        public NumbLimitEditor(long minLimit, long maxLimit)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }

        public NumbLimitEditor(long minLimit, long maxLimit, string format)
            : this(minLimit, maxLimit)
        {
            this.format = format;
        }

        public override void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            pDesc->type = (sbyte)EDITOR_TYPE.etNUMBER;
            pDesc->fmask = 0;
            pDesc->minLong = minLimit;
            pDesc->maxLong = maxLimit;
            // A null format goes to the host as an empty mask string.
            Tools.StrToWchar(format ?? "", pDesc->maskFormat);
        }
    }
}
