namespace TPO.Config
{
    // The editor kinds of the IEC meters under their short names; each is one of the base kinds:
    // w (one of a list), FlagListEditor (flags), NumbLimitEditor (integer), z (text), CPasswordEditor.

    /// <summary>One of a list.</summary>
    class r : w
    {
    }

    /// <summary>Flags: the value is the OR of the checked items' values.</summary>
    class p : FlagListEditor
    {
    }

    /// <summary>Integer in minLimit..maxLimit.</summary>
    class o : NumbLimitEditor
    {
        public o(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>Text of minLimit..maxLimit characters (APN, login, DNS name; as a viewer, texts and dates).</summary>
    class q : z
    {
        public q(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>Password of minLimit..maxLimit characters.</summary>
    class s : CPasswordEditor
    {
        public s(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }
}
