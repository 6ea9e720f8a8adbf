/*
 * Describes a date/time config editor to unmanaged callers. The mask format and a fixed date range
 * go into the editor descriptor, and the same format goes into the viewer descriptor.
 */
using System;

namespace TPO.Config
{
	public class DateTimeEditor : ConfigEditor
	{
		/// <summary>Date/time editor with the mask format (e.g. "dd.MM.yy", "HH:mm"); the meters keep years 2000..2099.</summary>
		public DateTimeEditor(string format)
		{
			this.format = format;
			this.minLimit = new DateTime(2000, 1, 1);
			this.maxLimit = new DateTime(2099, 12, 31, 23, 59, 59);
		}

		/// <summary>
		/// Copies the fields down to seconds as shorts; milliseconds are dropped, so 23:59:59.999
		/// is written as 23:59:59.
		/// </summary>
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
