using TPO.Config;

namespace TPO.COMMON
{
	/// <summary>
	/// Constants of the IEC items of CE308: first caption ids and counts of lists, limits of editors, list values.
	/// Where a twin item gives the number for the same thing (CJKIItem, CDateTimeCe208Item, CCommsParametr) it is
	/// that number.
	/// </summary>
	static class ConstS
	{
		// date and time (CDTItem)
		/// <summary>Month names: EDIT_UIC_F_TRSUM + EDIT_D_R1 + month - 1 (as CDateTimeCe208Item's 1640..1651).</summary>
		public const int EDIT_UIC_F_TRSUM = 1640;
		/// <summary>
		/// Both offsets are 0, so month 3 gives caption 1640 + 0 + 3 - 1 = 1642.
		/// </summary>
		public const int EDIT_D_R1 = 0;
		public const int EDIT_UDPR1 = 0;
		/// <summary>Hours in a day.</summary>
		public const int EDIT_T1 = 24;
		/// <summary>Tariffs: MAIN_TZ_ID_1 + n is the caption of value n (as the tariff lists' 700 + n), EDIT_OM_P of them.</summary>
		public const int MAIN_TZ_ID_1 = 700;
		/// <summary>
		/// Tariff n has caption 700 + n for n = 0..7, which is 700..707.
		/// </summary>
		public const int EDIT_OM_P = 8;
		/// <summary>Two choices each: off, on.</summary>
		public const int CATCH_D_FIRST_ID = 60030;
		public const int CATCH_D_FIRST_MIN_ID = 60032;

		// protocol (CProtocolGeneralItem)
		/// <summary>Highest HDLC address of the meter (as CCommsParametr's address editor 16..16381).</summary>
		public const int MINA103LMS = 16381;
		/// <summary>User passwords are 0..MAX_SECURE_L_USER - 1.</summary>
		public const int MAX_SECURE_L_USER = 10;
		public const int CMDDI_LOCAL_WRITE1 = 1;
		public const int CMDDI_LOCAL_WRITE2 = 2;
		public const int CMDDI_LOCAL_WRITE3 = 3;

		// display (CJkiSpdsItem, as CJKIItem)
		/// <summary>Least value of the WTI editor (CJKIItem's OintEditor(5, 30)).</summary>
		public const int LNG_INDEX = 5;
		/// <summary>The WEN choices: WEN_BIT captions from BIT_STRING_ID (CJKIItem's 5791..5794).</summary>
		public const int BIT_STRING_ID = 5791;
		/// <summary>
		/// The WEN_BIT choices take captions 5791..5794.
		/// </summary>
		public const int WEN_BIT = 4;
		/// <summary>The WTR choices: WTRS captions from ID_COMBO_ITEM_WTRT0, then ID_COMBO_ITEM_WTRT12 (CJKIItem's 5881..5891, 5896).</summary>
		public const int ID_COMBO_ITEM_WTRT0 = 5881;
		/// <summary>
		/// The first 11 WTR captions are 5881..5891, and ID_COMBO_ITEM_WTRT12 (5896) follows them
		/// as the twelfth.
		/// </summary>
		public const int WTRS = 11;
		public const int ID_COMBO_ITEM_WTRT12 = 5896;

		// display windows WIN00..WIN31 (CWINItem, CWINItemSpds)
		public const int WINZZ_COUNT = 31;
		/// <summary>
		/// WIN00..WIN31 are 32 windows, the number held by WINZZ_COUNT_MODIFIED; WINZZ_COUNT is one
		/// less.
		/// </summary>
		public const int WINZZ_COUNT_MODIFIED = 32;
	}

	/// <summary>
	/// Parameter types of the IEC items, given as PARAMETER_DESC.ParamType: all of these parameters are read and
	/// written (ParameterAccessType.ReadWrite, 2, as the twin items give them). VARIABLE_LEN is the sub-group
	/// index of a parameter without a sub-group.
	/// </summary>
	static class TYPEID_S
	{
		/// <summary>
		/// All four types share one code, so ParamType cannot tell them apart; only the names
		/// differ.
		/// </summary>
		public const int TS_HEX = (int)ParameterAccessType.ReadWrite;
		public const int TS_ASCII = (int)ParameterAccessType.ReadWrite;
		public const int TS_UNS_NUM = (int)ParameterAccessType.ReadWrite;
		public const int TS_DOUBLE = (int)ParameterAccessType.ReadWrite;
		/// <summary>
		/// This is the same -1 as DataTypeItems.NONE.
		/// </summary>
		public const int VARIABLE_LEN = -1;
	}

	/// <summary>Flags of a number editor (EDITOR_DESC.fmask).</summary>
	enum PARAM_FLAGS
	{
		/// <summary>A number without sign: 0..max.</summary>
		SIGN_NONE = 0,
		/// <summary>
		/// This is an alias with the same value 0.
		/// </summary>
		SIGN_SIGN_NONE = SIGN_NONE,
	}

	/// <summary>One of a list (items: caption and value; a caption alone stands for its place 0, 1, 2, ...).</summary>
	class PARAMETER_EDITOR_DESCRIPTION_OR : ListEditor
	{
		/// <summary>
		/// This counts only items added through the two AddItem overloads here, and it gives a
		/// caption-only item its value.
		/// </summary>
		private int count;

		public void AddItem(long captionID, long value)
		{
			// captionID is narrowed to int, so only ids within the int range keep their value.
			base.AddItem((int)captionID, value);
			count++;
		}

		public void AddItem(long captionID)
		{
			// The value is the item's position, not the last value plus one: AddItem(a, 7)
			// followed by AddItem(b) gives b the value 1.
			AddItem(captionID, count);
		}
	}

	/// <summary>Integer 0..max (PARAM_FLAGS in flags), shown with format when one is given (e.g. "X4").</summary>
	class PARAMETER_EDITOR_DESCRIPTION_NUM : NumbLimitEditor
	{
		private long flags;

		public PARAMETER_EDITOR_DESCRIPTION_NUM(long flags, long max)
			: base(0, max)
		{
			this.flags = flags;
		}

		public PARAMETER_EDITOR_DESCRIPTION_NUM(long flags, long max, string format)
			: base(0, max, format)
		{
			this.flags = flags;
		}

		public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
		{
			base.GetEditorDesc(pDesc);
			// Only the low 8 bits of flags reach fmask.
			pDesc->fmask = (byte)flags;
		}
	}

	/// <summary>One of count texts whose captions follow firstCaptionID; the value is the place 0..count - 1.</summary>
	class PARAMETER_EDITOR_DESCRIPTION_STR : ListEditor
	{
		public PARAMETER_EDITOR_DESCRIPTION_STR(int firstCaptionID, int count)
		{
			// For example, (700, 8) gives captions 700..707 with values 0..7; a count of 0 or less
			// leaves the list empty.
			for (int i = 0; i < count; i++)
				AddItem(firstCaptionID + i, i);
		}
	}
}
