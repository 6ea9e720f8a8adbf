/*
 * One ListEditor entry: a caption ID and the long value stored with it, both kept as public
 * fields.
 */
namespace TPO.Config
{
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
