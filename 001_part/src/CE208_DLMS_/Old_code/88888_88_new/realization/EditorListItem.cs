namespace TPO.Config
{
    /// <summary>One item of a list editor: the caption shown and the value it stands for.</summary>
    class EditorListItem
    {
        public int captionID;
        public long value;

        public EditorListItem(int captionID, long value)
        {
            this.captionID = captionID;
            this.value = value;
        }
    }
}
