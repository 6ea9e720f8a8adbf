namespace TPO.Config
{
    // The editor kinds of the CE208 IEC items under the names they use.

    /// <summary>One of a list of values.</summary>
    class CValueCombo : ListEditor
    {
    }

    /// <summary>Flags: every item is one bit of the value.</summary>
    class CBitValueCombo : FlagListEditor
    {
    }

    /// <summary>Integer in minLimit..maxLimit.</summary>
    class CLongNumEditor : NumbLimitEditor
    {
        public CLongNumEditor(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>Identifier of the meter (IDPAS): text of minLimit..maxLimit characters.</summary>
    class CIdpasEditor : TextEditor
    {
        /// <summary>
        /// The limits are the identifier's length in characters, narrowed to int.
        /// </summary>
        public CIdpasEditor(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>
    /// Codes of the CE208 IEC items. As the type byte of a parameter (PARAMETER_DESC.ParamType) they are
    /// ParameterAccessType codes: BYTE read and write, STRING write only (the password). As the group of a data
    /// channel (DataMC) LONG is the value group 3 the other channels use.
    /// </summary>
    enum UNITS
    {
        /// <summary>
        /// These are tied to ParameterAccessType, so renumbering that enum changes these codes too.
        /// </summary>
        STRING = (int)ParameterAccessType.OnlyWrite,
        BYTE = (int)ParameterAccessType.ReadWrite,
        /// <summary>
        /// Fixed at 3 and not tied to any other enum.
        /// </summary>
        LONG = 3,
    }
}
