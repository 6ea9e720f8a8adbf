namespace TPO.Config
{
	// The forms the DLMS meters' items build their parameters with: the access type as
	// ParameterAccessType and, for a parameter that stands for one DLMS object, its OBIS code, which the
	// parameter's handlers take from sender.ObisCode.
	public partial class ConfigParametr
	{
		public string ObisCode = "";

		/// <summary>
		/// The access type is cast to byte, so ParameterAccessType values must fit 0..255; ObisCode
		/// keeps its empty default.
		/// </summary>
		public ConfigParametr(int CaptionID, ParameterAccessType ParamType, int SubGroupIndex)
			: this(CaptionID, (byte)ParamType, SubGroupIndex)
		{
		}

		public ConfigParametr(int CaptionID, ParameterAccessType ParamType, int SubGroupIndex, string obisCode)
			: this(CaptionID, (byte)ParamType, SubGroupIndex)
		{
			ObisCode = obisCode;
		}
	}
}
