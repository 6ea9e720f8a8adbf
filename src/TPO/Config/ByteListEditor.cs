/*
 * Collects caption and byte-value pairs and reports them to the host through raw descriptor
 * pointers. The editor descriptor gets the byte 10 at its start and the item count at offset 16;
 * the viewer descriptor gets 4 and the count at offset 8.
 */
using System.Collections.Generic;

namespace TPO
{
    namespace Config
    {
		class ByteListEditor : ConfigEditor
        {
            private List<ByteListItem> items = new List<ByteListItem>();
        
			public void AddItem(int captionID, byte value)
			{
                this.items.Add(new ByteListItem(captionID, value));
			}

            public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
            {
				*(sbyte*)pDesc = 10;
				*(int*)((byte*)pDesc + 16) = this.items.Count;
			}

			public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
			{
				*(sbyte*)pDesc = 4;
				*(int*)((byte*)pDesc + 8) = this.items.Count;
			}

			/// <summary>
			/// itemID indexes the list in insertion order; a value outside 0..Count-1 throws
			/// ArgumentOutOfRangeException.
			/// </summary>
			public override unsafe void GetViewerItemDesc(int itemID, int* pCaptionID)
			{
				*pCaptionID = this.items[itemID].captionID;
			}
        }
    }
}
