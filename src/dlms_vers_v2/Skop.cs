namespace dlms_vers_v2
{
	/// <summary>Meter versions (SCSD_ value V2, Info.Skop.V2) whose lock journal marks the first flag; the same six
	/// values as the switch in 002's Journal_IEC_Elock (names paired with the numbers in their order there).</summary>
	static class Skop
	{
		/// <summary>
		/// Two models share one version value, so this one constant stands for both.
		/// </summary>
		public const int CE208SMPA103_CE208SMPA104 = 3030;
		public const int CE208SMPA101 = 3031;
		public const int CE208SMPA102 = 3033;
		public const int CE208SMPA301 = 3034;
		public const int CE208SMPA302 = 3087;
		public const int CE208SMPA303 = 3088;
	}
}
