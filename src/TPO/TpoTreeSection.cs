/*
 * Holds a section's tree as two parallel lists: the items, and for each item the list index of its
 * parent. An item's position is its ID for the description calls, and GetItemDescription40 adds
 * the parent index from the second list. Dispose disposes the items that implement IDisposable,
 * then empties both lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TPO
{
	public class Section : IDisposable
	{
		#region Конструкторы, Деструкторы, Инициализация

		public Section()
		{
			this.Init();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				this.OnDelete();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		public void Init()
		{
			itemsList = new List<TreeItem>();
			parentList = new List<int>();

			itemsList.Clear();
			parentList.Clear();
		}

		#endregion

		#region Протекты

		protected List<TreeItem> itemsList;
		protected List<int> parentList;
		#endregion

		#region Методы

		/// <summary>
		/// Returns the new count, one past the item's index, unlike AddTreeItem; on an empty
		/// section AddItem returns 1 where AddTreeItem would return 0.
		/// </summary>
		public int AddItem(TreeItem item, int parentIndex)
		{
			itemsList.Add(item);
			parentList.Add(parentIndex);
			return itemsList.Count;
		}

		/// <summary>
		/// Adds a TREE node with item ID -1 and returns its index, which children then pass as
		/// their parentTreeIndex.
		/// </summary>
		public int AddTreeItem(int CaptionID, [MarshalAs(UnmanagedType.U1)] Boolean Visible, int parentTreeIndex, SectionType sectionType)
		{
			TreeItem item = new TreeItem();
			item.Init(-1, CaptionID, Visible, ItemType.TREE, sectionType);

			itemsList.Add(item);
			parentList.Add(parentTreeIndex);
			return itemsList.Count - 1;
		}

		public unsafe void GetItemCount(int* ItemsCount)
		{
			*ItemsCount = itemsList.Count;
		}

		/// <summary>
		/// parentID comes from this section's list, not from the item.
		/// </summary>
		public unsafe void GetItemDescription40(int ItemID, ITEM_DESC40* ItemDesc)
		{
			itemsList[ItemID].GetItemDescription40(ItemDesc);
			ItemDesc->parentID = parentList[ItemID];
		}

		public unsafe void GetItemDescription(int ItemID, ITEM_DESC* ItemDesc)
		{
			itemsList[ItemID].GetItemDescription(ItemDesc);
		}

		public int GetParentIDByItemID(TreeItem item)
		{
			int tmp = itemsList.IndexOf(item);

			return -1;
		}

		protected void OnDelete()
		{
			int i = 0;
			if (0 < itemsList.Count)
			{
				do
				{
					IDisposable disposable = itemsList[i] as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
					i++;
				}
				while (i < itemsList.Count);
			}
			this.itemsList.Clear();
			this.parentList.Clear();

			IDisposable disposable2 = parentList as IDisposable;
			if (disposable2 != null)
			{
				disposable2.Dispose();
			}

			IDisposable disposable3 = itemsList as IDisposable;
			if (disposable3 != null)
			{
				disposable3.Dispose();
			}

		}

		#endregion
	}
}
