/*
 * Keeps a real-number editor's limits and optional format and describes it to the host as etDOUBLE
 * with the limits in the double fields; XNumericBuff calls this and then rewrites those fields for
 * integral boxes.
 */
namespace TPO.Config
{
	/// <summary>Real number in minLimit..maxLimit (0..0: no limit), shown with format (e.g. "F3").</summary>
	partial class NumberEditor
	{
		public NumberEditor(double minLimit, double maxLimit)
		{
			this.minLimit = minLimit;
			this.maxLimit = maxLimit;
		}

		public NumberEditor(double minLimit, double maxLimit, string format)
			: this(minLimit, maxLimit)
		{
			this.format = format;
		}

		public unsafe override void GetEditorDesc(EDITOR_DESC* pDesc)
		{
			pDesc->type = (sbyte)EDITOR_TYPE.etDOUBLE;
			pDesc->fmask = 0;
			pDesc->minValue = minLimit;
			pDesc->maxValue = maxLimit;
			Tools.StrToWchar(format ?? "", pDesc->maskFormat);
		}
	}
}
