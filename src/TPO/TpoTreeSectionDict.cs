/*
 * Keeps tree items both in insertion order and keyed by ItemID for direct lookup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TPO
{
	public class SectionDict : IDisposable
	{
		#region Конструкторы, Деструкторы, Инициализация

		public SectionDict()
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
			itemsDict = new Dictionary<int, TreeItem>();
			itemsList = new List<TreeItem>(50);
			itemsDict.Clear();
			itemsList.Clear();
		}

		#endregion

		#region Протекты

		protected Dictionary<int, TreeItem> itemsDict;
		protected List<TreeItem> itemsList;
		#endregion

		#region Методы

		/// <summary>
		/// ItemID is read once here, so it must be set before adding; a duplicate ID throws after
		/// the item is already in the list.
		/// </summary>
		public void AddItem(TreeItem item)
		{
			itemsList.Add(item);
			itemsDict.Add(item.ItemID, item);
		}

		/// <summary>
		/// An unknown ItemID throws KeyNotFoundException.
		/// </summary>
		public TreeItem GetItem(int ItemID)
		{
			return itemsDict[ItemID];
		}

		/// <summary>
		/// Empties both collections without disposing the items.
		/// </summary>
		protected void OnDelete()
		{

			itemsList.Clear();
			itemsDict.Clear();

			IDisposable disposable2 = itemsDict as IDisposable;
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
