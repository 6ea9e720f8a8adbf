namespace TPO.Config
{
    /// <summary>Text of minLimit..maxLimit characters (passwords of fixed length, names, masked texts).</summary>
    partial class TextEditor
    {
        public TextEditor(long minLimit, long maxLimit)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }

        public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            // Only the length limits are sent; the format field plays no part here.
            pDesc->type = (sbyte)EDITOR_TYPE.etTEXT;
            pDesc->fmask = 0;
            pDesc->minLength = (int)this.minLimit;
            pDesc->maxLength = (int)this.maxLimit;
        }
    }
}
