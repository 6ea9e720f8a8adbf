using System;

namespace TPO.Config
{
	public class DateTimeEditor : ConfigEditor
	{
		public static unsafe void SetDateToBuffer(DATETIME* buffer, DateTime dt)
		{
			(*buffer).Year = (short)dt.Year;
			(*buffer).Month = (short)dt.Month;
			(*buffer).Day = (short)dt.Day;
			(*buffer).Hour = (short)dt.Hour;
			(*buffer).Minute = (short)dt.Minute;
			(*buffer).Second = (short)dt.Second;
		}

		public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
		{
			pDesc->type = (sbyte)ce308.ConfigEditorType.DateTimeEditor;
			pDesc->fmask = 0;
			DateTimeEditor.SetDateToBuffer(pDesc->maxLimit, this.maxLimit);
			DateTimeEditor.SetDateToBuffer(pDesc->minLimit, this.minLimit);
			Tools.StrToWchar(this.format, pDesc->maskFormat);
		}


		public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
		{
			pDesc->type = (sbyte)ce308.ConfigEditorType.DateTimeEditor;
			pDesc->captionWidth = 0;
			Tools.StrToWchar(this.format, pDesc->format);
		}

		private DateTime minLimit;
		private DateTime maxLimit;
		private string format;
	}
}
