/*
 * Pairs a caption identifier with the byte value that a list editor shows for it.
 */
namespace TPO
{
    namespace Config
    {
		class ByteListItem
        {
            public int  captionID;
            public byte value;

			public ByteListItem(int captionID, byte value)
			{
				this.captionID = captionID;
				this.value     = value;
			}
        }
    }
}
