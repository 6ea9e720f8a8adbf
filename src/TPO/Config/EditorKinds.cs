namespace TPO.Config
{
    // The editor kinds of the DLMS meters under the names their items use; each is one of the base kinds:
    // ListEditor (one of a list), FlagListEditor (flags), NumbLimitEditor (integer), TextEditor (text).

    /// <summary>One of a list (relay modes, tariffs, seasons).</summary>
    class DropDownEditor : ListEditor
    {
    }

    /// <summary>One of a list (command choices: relay on/off, button lock).</summary>
    class ChoiceEditor : ListEditor
    {
    }

    /// <summary>Flags (what a reset command clears).</summary>
    class CheckListEditor : FlagListEditor
    {
    }

    /// <summary>Signed integer.</summary>
    class IntegerEditor : NumbLimitEditor
    {
        /// <summary>
        /// The limits pass unchanged to NumbLimitEditor.
        /// </summary>
        public IntegerEditor(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>Text of minLimit..maxLimit characters (week names, limiter texts; as a viewer, state times).</summary>
    class UnsignedEditor : TextEditor
    {
        /// <summary>
        /// The limits are character counts, sent as int minLength and maxLength.
        /// </summary>
        public UnsignedEditor(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>Text viewer of minLimit..maxLimit characters.</summary>
    class Viewer : TextEditor
    {
        /// <summary>
        /// Describes itself exactly as TextEditor does; only the type name differs.
        /// </summary>
        public Viewer(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }
}
