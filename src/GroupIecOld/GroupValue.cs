namespace GroupIecOld
{
	/// <summary>One value of an old group read answer (GroupValues): its parameter, the parameter's index, the
	/// value's index within the parameter, the value, and the meter's ERR number for it (0 = OK).</summary>
	public class GroupValue
	{
		/// <summary>
		/// 0 means OK. A placeholder from AddParam has ValueIndex -1 and an empty Value.
		/// </summary>
		public int result;
		public string Param;
		public int ParamIndex;
		public int ValueIndex;
		public string Value;
	}

	/// <summary>One read of a circular buffer (GroupValues.GetCirclReadParam): first index and count.</summary>
	public struct ReadCirclBuf
	{
		public int Index;
		/// <summary>
		/// Count entries ending at Index (see GetCirclReadParam).
		/// </summary>
		public int Count;
	}
}
