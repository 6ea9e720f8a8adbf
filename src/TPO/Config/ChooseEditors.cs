namespace TPO.Config
{
    /// <summary>One of a list; built from captions alone, the items stand for 0, 1, 2, ... in their order.</summary>
    class ChooseEditor : ListEditor
    {
        public ChooseEditor()
        {
        }

        /// <summary>
        /// Item i gets value i, so captions {a, b, c} give values 0, 1, 2; an empty array leaves
        /// the list empty.
        /// </summary>
        public ChooseEditor(int[] captionIDs)
        {
            for (int i = 0; i < captionIDs.Length; i++)
                AddItem(captionIDs[i], i);
        }
    }

    /// <summary>Integer in minLimit..maxLimit.</summary>
    class OintEditor : NumbLimitEditor
    {
        public OintEditor(long minLimit, long maxLimit) : base(minLimit, maxLimit) { }
    }

    /// <summary>Integer given as (maximum, minimum); without arguments it has no limit.</summary>
    class OncheckEditor : NumbLimitEditor
    {
        public OncheckEditor() : base(0, 0) { }

        /// <summary>
        /// Takes the maximum first and swaps the pair into the base's (minimum, maximum) order, so
        /// OncheckEditor(10, 1) limits values to 1..10.
        /// </summary>
        public OncheckEditor(long maxLimit, long minLimit) : base(minLimit, maxLimit) { }
    }
}

namespace v1
{
    /// <summary>Value captions of the configuration groups of the IEC items.</summary>
    static class Global
    {
        /// <summary>"Value" column of a group.</summary>
        public const int MESSG_STATUS = 6002;
        /// <summary>"Value" column of a group whose values have no mode.</summary>
        public const int MESSG_NOMODE = 6002;
    }
}
