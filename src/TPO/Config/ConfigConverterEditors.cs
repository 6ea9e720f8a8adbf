namespace TPO.Config
{
    /// <summary>One of a list.</summary>
    class ConfigCollection : ListEditor
    {
    }

    /// <summary>Real number in minLimit..maxLimit shown with format.</summary>
    class NumericUpDownDbl : NumberEditor
    {
        public NumericUpDownDbl(double minLimit, double maxLimit, string format) : base(minLimit, maxLimit, format) { }
    }

    /// <summary>Integer in minLimit..maxLimit.</summary>
    class NumericUpDownLong : NumbLimitEditor
    {
        /// <summary>
        /// Keeps the (minimum, maximum) order, unlike OncheckEditor, which takes the maximum first.
        /// </summary>
        public NumericUpDownLong(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }
}
