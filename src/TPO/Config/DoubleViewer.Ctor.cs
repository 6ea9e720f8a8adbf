/*
 * Stores the lower and upper limits the viewer is built with.
 */
namespace TPO.Config
{
    partial class DoubleViewer
    {
        public DoubleViewer(long minLimit, long maxLimit)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }
    }
}
