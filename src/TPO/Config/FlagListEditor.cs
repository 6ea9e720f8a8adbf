/*
 * Keeps an ordered list of caption/value pairs and passes it to the host through raw descriptor
 * pointers. The editor descriptor gets tag 10 and the item count. The viewer descriptor gets tag 4
 * and the count. Item queries read the list by position.
 */
using System.Collections.Generic;

namespace TPO.Config
{
    class FlagListEditor : ConfigEditor
    {
        List<EditorListItem> items = new List<EditorListItem>();

        public void AddItem(int captionID, long value)
        {
            items.Add(new EditorListItem(captionID, value));
        }

        /// <summary>
        /// The count is written at byte offset 16 here but at offset 8 in the viewer descriptor, so
        /// each offset must match its own struct layout.
        /// </summary>
        public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            *(byte*)pDesc = 10;
            *(int*)((byte*)pDesc + 16) = items.Count;
        }

        /// <summary>
        /// itemID is a list position from 0 to Count-1, in the order AddItem was called; any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        public override unsafe void GetEditorItemDesc(int itemID, EDITOR_ITEM_DESC* pDesc)
        {
            pDesc->captionID = items[itemID].captionID;
            pDesc->value = items[itemID].value;
        }

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *(byte*)pDesc = 4;
            *(int*)((byte*)pDesc + 8) = items.Count;
        }

        public override unsafe void GetViewerItemDesc(int itemID, int* pCaptionID)
        {
            *pCaptionID = items[itemID].captionID;
        }
    }
}
