namespace TPO
{
    namespace Config
    {
		/// <summary>Flags viewer of the relay states.</summary>
		class ReleStateEditor : FlagListEditor
		{
		}

		/// <summary>Integer viewer in minLimit..maxLimit.</summary>
		class RangeViewer : NumbLimitEditor
		{
			/// <summary>
			/// The limits pass unchanged to NumbLimitEditor, which applies the range.
			/// </summary>
			public RangeViewer(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
		}

		/// <summary>Integer viewer of a state value in minLimit..maxLimit.</summary>
		class StateRangeStateValueEditor : NumbLimitEditor
		{
			/// <summary>
			/// The range is handled by NumbLimitEditor, as in RangeViewer.
			/// </summary>
			public StateRangeStateValueEditor(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
		}
    }
}
