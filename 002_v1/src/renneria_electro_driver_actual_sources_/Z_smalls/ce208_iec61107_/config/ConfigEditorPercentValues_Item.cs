using System.Collections.Generic;

namespace TPO.Config
{
    partial class PercentValueEditor
    {
        public PercentValueEditor()
        {
            this.items = new List<Item>();
        }

        public override unsafe void GetEditorItemDesc(int itemID, EDITOR_ITEM_DESC* pDesc)
        {
            pDesc->captionID = this.items[itemID].captionID;
            pDesc->value = this.items[itemID].value;
        }

        /// <summary>One item of the list: its caption and value.</summary>
        class Item
        {
            public int captionID;
            public long value;

            public Item(int captionID, long value)
            {
                this.captionID = captionID;
                this.value = value;
            }
        }
    }
}
