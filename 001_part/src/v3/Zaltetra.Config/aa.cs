namespace TPO.Config
{
    class aa
    {
        public int captionID;
        public long value;
        public aa(int captionID, long value)
        {
            this.captionID = captionID;
            this.value = value;
        }
    }
}
