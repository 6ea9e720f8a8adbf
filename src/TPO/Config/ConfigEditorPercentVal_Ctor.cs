/*
 * Stores the lower and upper limits of the percent editor.
 */
namespace TPO.Config
{
    partial class PercentEditor
    {
        public PercentEditor(long minLimit, long maxLimit)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }
    }
}
