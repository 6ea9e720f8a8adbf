/*
 * Creates the relay editor's empty choice list and answers the host's per-item query with the
 * caption and value of the item at that index; an index outside the list makes the List indexer
 * throw.
 */
using System.Collections.Generic;

namespace TPO.Config
{
    partial class ReleEditor
    {
        public ReleEditor()
        {
            this.items = new List<Item>();
        }

        public override unsafe void GetEditorItemDesc(int itemID, EDITOR_ITEM_DESC* pDesc)
        {
            pDesc->captionID = this.items[itemID].captionID;
            pDesc->value = this.items[itemID].value;
        }

        /// <summary>One relay choice: its caption and the value sent (aa).</summary>
        class Item : EditorListItem
        {
            public Item(int captionID, long value) : base(captionID, value) { }
        }
    }
}
