/*
 * Pairs a caption id with a long value, one item of a list.
 */
namespace TPO
{
    namespace Config
    {
		class LongListItem
        {
            public int  captionID;
            public long value;

			public LongListItem(int captionID, long value)
			{
				this.captionID = captionID;
				this.value     = value;
			}
        }
    }
}
