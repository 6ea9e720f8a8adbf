/*
 * Variants editor whose options are added with AddItem. Both the editor and viewer descriptors
 * report the option count, and GetViewerItemDesc returns an option's caption by its position.
 * StateItemCE208iecSTAT fills it with 34 captions.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;

namespace TPO.Config
{
    partial class PercentValueEditor : ConfigEditor
    {
        private List<Item> items;

        public void AddItem(int captionID, long value)
        {
            this.items.Add(new Item(captionID, value));
        }

        public override unsafe void GetEditorDesc(EDITOR_DESC* pDesc)
        {
            *((sbyte*)pDesc) = (sbyte)TPO.EDITOR_TYPE.etVARIANTS;
            *((int*)(((IntPtr)pDesc) + 0x10)) = this.items.Count;
        }

        public override unsafe void GetViewerDesc(VIEWER_DESC* pDesc)
        {
            *((sbyte*)pDesc) = (sbyte)TPO.VIEWER_TYPE.vtVARIANTS;
            *((int*)(((IntPtr)pDesc) + 8)) = this.items.Count;
        }

        /// <summary>
        /// Positions follow AddItem order, so item 0 is the first caption added.
        /// </summary>
        public override unsafe void GetViewerItemDesc(int itemID, int* pCaptionID)
        {
            *pCaptionID = this.items[itemID].captionID;
        }

    }
}
