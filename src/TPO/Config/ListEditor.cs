/*
 * Keeps caption/value pairs in the order AddItem is called. The descriptor methods report the item
 * count, and the item methods copy the entry at a zero-based index, which List<T> rejects outside
 * 0..Count-1.
 */
using System.Collections.Generic;

namespace TPO.Config
{
    class ListEditor : ConfigEditor
    {
        private List<EditorListItem> items = new List<EditorListItem>();

        public void AddItem(int captionID, long value)
        {
            this.items.Add(new EditorListItem(captionID, value));
        }
        /// <summary>
        /// Writes through raw byte offsets rather than fields: byte 0 gets 1 and the int at offset
        /// 0x10 gets the item count, so these offsets must stay in step with the EDITOR_DESC
        /// layout.
        /// </summary>
        public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            *((sbyte*)pDesc) = 1;


            *(int*)(((byte*)pDesc) + 0x10) = this.items.Count;
        }

        public override unsafe void GetEditorItemDesc(int itemID, EDITOR_ITEM_DESC* pDesc)
        {
            pDesc->captionID = this.items[itemID].captionID;
            pDesc->value = this.items[itemID].value;
        }

        /// <summary>
        /// Same pattern for the viewer: byte 0 gets 4 and the count goes into the int at offset 8.
        /// </summary>
        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *((sbyte*)pDesc) = 4;
            *(int*)(((byte*)pDesc) + 8) = this.items.Count;
        }

        public override unsafe void GetViewerItemDesc(int itemID, int* pCaptionID)
        {
            *(pCaptionID) = this.items[itemID].captionID;
        }
    }
}
