namespace TPO.MultiLanguage
{
	/// <summary>
	/// Caption ids of the IEC items of CE308 (items, groups, parameters, list items). Where a twin item gives the
	/// number for the same thing (CJKIItem, TechnolSpodesItem, CDateTimeCe208Item, CExdaySpodesItem) it is that
	/// number; the others are the driver's own (600xx, texts in the driver's caption table).
	/// </summary>
	static class CAPTION_ID
	{
		// date and time (CDTItem)
		public const int ID_SETTINGS_DT_GENERAL_DLG = 3620;
		/// <summary>
		/// Group ids reuse the twin items' numbers. Captions with no twin number take the next free
		/// 600xx id; 60000 to 60014 are used in this class.
		/// </summary>
		public const int ID_PARAMETER_DSP_CORTI_GR = 9009;
		public const int ID_PARAMETER_DSP_CORTI_CAPTION = 60000;
		public const int ID_PARAMETER_DSP_TRSUM_GR = 2601;
		public const int ID_PARAMETER_DSP_TRSUM_NADEMODE_OPEN = 60001;
		public const int ID_PARAMETER_DSP_TRSUM_NADESECOND = 60002;
		public const int ID_PARAMETER_DSP_TRSUM_LIMSY_CAPTION = 60003;
		public const int ID_UNIT_C = 60004;
		/// <summary>Hours "00".."23": ID_HOUR_00 + hour.</summary>
		public const int ID_HOUR_00 = 2124;
		/// <summary>Years: ID_YEAR + year of the century.</summary>
		public const int ID_YEAR = 34501;

		// protocol and access (CProtocolGeneralItem)
		public const int ID_SETTINGS_COMMON_PROTOCOL_DLG = 60005;
		public const int ID_PARAMETER_GENERAL_ACSESS_GR = 4101;
		public const int ID_PARAMETER_GENERAL_IDPAS_CAPTION = 4102;
		public const int ID_PARAMETER_GENERAL_PSW0_CAPTION = 4103;
		public const int ID_PARAMETER_GENERAL_PSW1_CAPTION = 4104;
		public const int ID_PARAMETER_GENERAL_ADLMS_CAPTION = 4105;
		public const int ID_PARAMETER_GENERAL_CMDDI_GR = 60006;
		public const int ID_PARAMETER_GENERAL_CMDDI_CAPTION = 60007;
		public const int ID_PARAMETER_GENERAL_CMDDI0_CAPTION = 60008;
		/// <summary>
		/// The three write access captions take consecutive driver ids, 60009 to 60011.
		/// </summary>
		public const int ID_PARAMETER_GENERAL_ACSESS_WRITE1 = 60009;
		public const int ID_PARAMETER_GENERAL_ACSESS_WRITE2 = 60010;
		public const int ID_PARAMETER_GENERAL_ACSESS_WRITE3 = 60011;

		// display (CJkiSpdsItem, as CJKIItem)
		public const int ID_SETTINGS_JKISPDS_DLG = 5720;
		/// <summary>
		/// Display ids follow CJKIItem: group 5780, then caption 5780 + n for DEPn. For example,
		/// DEP3 is 5783 and DEP6 is 5786.
		/// </summary>
		public const int ID_PARAMETER_GENERAL_DEP1_GR = 5780;
		public const int ID_PARAMETER_GENERAL_DEP1_CAPTION = 5781;
		public const int ID_PARAMETER_GENERAL_DEP2_CAPTION = 5782;
		public const int ID_PARAMETER_GENERAL_DEP3_CAPTION = 5783;
		public const int ID_PARAMETER_GENERAL_DEP5_CAPTION = 5785;
		public const int ID_PARAMETER_GENERAL_DEP6_CAPTION = 5786;
		public const int ID_PARAMETER_GENERAL_WTI_GR = 5787;
		public const int ID_WTI_CAPTION = 5788;
		public const int ID_WTI1_CAPTION = 5789;
		public const int ID_PARAMETER_GENERAL_WEN_GR = 5790;
		public const int ID_PARAMETER_GENERAL_WEN_CAPTION = 5798;
		public const int ID_PARAMETER_GENERAL_WEN1_CAPTION = 5799;
		public const int ID_PARAMETER_GENERAL_WTR_GR = 5880;
		/// <summary>
		/// These are the same ids as the WEN caption pair (5798, 5799). The WTR group therefore
		/// shows the same caption texts under its own group id 5880.
		/// </summary>
		public const int ID_PARAMETER_GENERAL_WTR_CAPTION = 5798;
		public const int ID_PARAMETER_GENERAL_WTR1_CAPTION = 5799;

		// display windows (CWINItem, CWINItemSpds)
		public const int ID_SETTINGS_WIN_GR = 60012;
		public const int ID_SETTINGS_WIN_SPDS_DLG = 60013;
		public const int ID_PARAMETER_GENERAL_WIN_GR = 60014;
	}

	/// <summary>Captions of the value columns of configuration groups.</summary>
	static class ValueS
	{
		/// <summary>"Value" (6002, as the twin items give it).</summary>
		public const int ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM = 6002;
		/// <summary>
		/// Shares 6002 with the constant above, so both columns show the same caption text.
		/// </summary>
		public const int ID_VALUE_MISC_UIM_OUT_USO_ITEM = 6002;
		// the five values of a display window (WINzz)
		public const int ID_VALUE_MISC_STD_REQUEST_UNI_ITEM = 60020;
		public const int ID_VALUE_MISC_STD_COMFIRM_ITEM = 60021;
		public const int ID_VALUE_MISC_ASCII_ANSWER_KITION_DEFAULT = 60022;
		public const int ID_VALUE_MISC_DIR_KASKAD_DEFAULT_GR = 60023;
	}
}
