namespace TPO.Config
{
    partial class ap
    {
        public ap(long minLimit, long maxLimit)
        {
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }
    }
}
