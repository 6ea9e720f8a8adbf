namespace TPO.Config
{
    /// <summary>One item of a list editor: the caption shown and the value it stands for (aa).</summary>
    class EditorListItem : aa
    {
        public EditorListItem(int captionID, long value) : base(captionID, value) { }
    }
}
