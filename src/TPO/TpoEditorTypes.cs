namespace TPO
{
	/// <summary>
	/// Kind of an editor, EDITOR_DESC.type: tells the host how to edit a configuration or command value and which
	/// fields of EDITOR_DESC it reads (see there).
	/// </summary>
	public enum EDITOR_TYPE : sbyte
	{
		/// <summary>No editor of its own: the host shows a check box, the value is 0 or 1 (CheckEditor).</summary>
		EDITOR_TYPE_UNDEF = 0,
		/// <summary>One of a list (ListEditor and its kin): the value is the chosen item's value.</summary>
		etVARIANTS = 1,
		/// <summary>Text of minLength..maxLength characters (TextEditor).</summary>
		etTEXT = 2,
		/// <summary>Integer in minLong..maxLong (NumbLimitEditor and kin, SerialNumberEditor).</summary>
		etNUMBER = 3,
		/// <summary>Real number in minValue..maxValue, shown with maskFormat (NumberEditor and kin).</summary>
		etDOUBLE = 4,
		/// <summary>Date and time within minLimit..maxLimit, mask maskFormat (DateTimeEditor).</summary>
		etDATETIME = 5,
		/// <summary>Password of minLength..maxLength characters, typed hidden (CPasswordEditor).</summary>
		etPASSWORD = 6,
		/// <summary>Flags: every item is a check box, item i checked sets bit i of the value.</summary>
		etFLAGS = 10,
		/// <summary>One of a list of long values (ReleEditor, ElPlCondSchemeEditor).</summary>
		etADDR_ENUM = 11,
	}

	/// <summary>Kind of a viewer, VIEWER_DESC.type: tells the host how to show a state value.</summary>
	public enum VIEWER_TYPE : sbyte
	{
		/// <summary>Integer (NumbLimitEditor and kin).</summary>
		vtNUMBER = 0,
		/// <summary>Real number (NumberEditor, DoubleUpDownEditor, DoubleViewer).</summary>
		vtDOUBLE = 1,
		/// <summary>Text (TextEditor, Viewer).</summary>
		vtTEXT = 2,
		/// <summary>Percent (PercentEditor).</summary>
		vtPERCENT = 3,
		/// <summary>List: one caption per item, ItemsCount items (ListEditor, FlagListEditor and kin).</summary>
		vtVARIANTS = 4,
		/// <summary>Date and time with the mask in VIEWER_DESC.format (DateTimeEditor).</summary>
		vtDATETIME = 5,
		/// <summary>Password, shown hidden (CPasswordEditor).</summary>
		vtPASSWORD = 6,
	}
}

namespace ce308
{
	/// <summary>Editor and viewer kinds as the date editor names them (same codes as EDITOR_TYPE and VIEWER_TYPE).</summary>
	public enum ConfigEditorType : sbyte
	{
		/// <summary>
		/// The cast gives DateTimeEditor the same code as EDITOR_TYPE.etDATETIME (5). Both enums
		/// are sbyte, so a value converted from one to the other keeps its meaning. If the
		/// EDITOR_TYPE code ever changes, this member follows it and needs no edit of its own.
		/// </summary>
		DateTimeEditor = (sbyte)TPO.EDITOR_TYPE.etDATETIME,
	}
}
