/*
 * Describes one journal event value to unmanaged callers: a caption, a format string, a viewer
 * kind and an ordered list of item caption IDs that are read back by position.
 */
using System;
using System.Collections.Generic;

namespace TPO.Journal
{
	class JEventValue
	{
		public enum ViewerTypes
		{
			Int64TextBox,
			DoubleTextBox,
			StringTextBox,
			DateTimePicker,
			ListBox
		}

		public JEventValue(int captionID, string format, JEventValue.ViewerTypes vt)
		{
			this.CaptionID = captionID;
			this.Format = format;
			this.vt = vt;
			this.items = new List<int>();
		}

		/// <summary>
		/// Returns the new count, which is the new item's index plus one.
		/// </summary>
		public int AddItem(int ItemCaptionID)
		{
			this.items.Add(ItemCaptionID);
			return this.items.Count;
		}

		public unsafe void GetEventValueDesc(EVENT_VALUE_DESC* pDesc)
		{
			pDesc->captionID = this.CaptionID;
			pDesc->viewer = JEventValue.GetViewerType(this.vt);
			pDesc->itemCount = this.items.Count;
			Tools.StrToWchar(this.Format, pDesc->format);
		}

		/// <summary>
		/// An ItemID at or past the count leaves *pCaptionID unchanged; a negative one throws.
		/// </summary>
		public unsafe void GetEventValueItemDesc(int ItemID, int* pCaptionID)
		{
			if (ItemID < this.items.Count)
			{
				*pCaptionID = this.items[ItemID];
			}
		}

		/// <summary>
		/// Maps the enum to byte codes 0–4 in declaration order; an unknown value falls back to 0,
		/// the same code as Int64TextBox.
		/// </summary>
		private static byte GetViewerType(JEventValue.ViewerTypes vt)
		{
			byte result;
			switch (vt)
			{
				case JEventValue.ViewerTypes.Int64TextBox:
					result = 0;
					break;
				case JEventValue.ViewerTypes.DoubleTextBox:
					result = 1;
					break;
				case JEventValue.ViewerTypes.StringTextBox:
					result = 2;
					break;
				case JEventValue.ViewerTypes.DateTimePicker:
					result = 3;
					break;
				case JEventValue.ViewerTypes.ListBox:
					result = 4;
					break;
				default:
					result = 0;
					break;
			}
			return result;
		}

		private List<int> items;
		private int CaptionID;
		private string Format;
		private JEventValue.ViewerTypes vt;
	}
}
