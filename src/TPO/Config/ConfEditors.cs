namespace TPO.Config
{
    /// <summary>Integer in minLimit..maxLimit (a byte of the meter).</summary>
    class ByteEditor : NumbLimitEditor
    {
        /// <summary>
        /// The limits go to NumbLimitEditor in (minimum, maximum) order.
        /// </summary>
        public ByteEditor(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>Real number in minLimit..maxLimit shown with format.</summary>
    class DoubleEditor : NumberEditor
    {
        public DoubleEditor(double minLimit, double maxLimit, string format) : base(minLimit, maxLimit, format) { }
    }
}
