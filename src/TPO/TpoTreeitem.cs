/*
 * Base tree node holding its IDs, visibility, node kind and section kind, and copying them into
 * unmanaged item descriptors.
 */
using System;
using System.Runtime.InteropServices;

namespace TPO
{
	public class TreeItem
	{
		#region Конструктор по умолчанию

		/// <summary>
		/// IDs start at -1 and the node starts hidden until Init is called.
		/// </summary>
		public TreeItem()
		{
			itemID		= -1;
			captionID	= -1;
			visible		= false;
			itemType	= ItemType.PAGE;
			sectionType	= SectionType.CONFIG;
		}

		#endregion

		#region Протекты

		protected int itemID;
		protected int captionID;
		protected Boolean visible;
		protected ItemType itemType;
		protected SectionType sectionType;
		#endregion

		#region Методы

		/// <summary>
		/// Инициализация 
		/// </summary>
		public void Init(int itemID, int captionID,[MarshalAs(UnmanagedType.U1)] Boolean visible, ItemType itemType, SectionType sectionType)
		{
			this.itemID		= itemID;
			this.captionID	= captionID;
			this.visible		= visible;
			this.itemType	= itemType;
			this.sectionType	= sectionType;
		}

		/// <summary>
		/// The visibility flag is written to useArchive and the enums are narrowed to sbyte. Unlike
		/// GetItemDescription, this also writes the section type.
		/// </summary>
		public unsafe void GetItemDescription40(ITEM_DESC40* itemDesc)
		{
			itemDesc->itemID		= this.itemID;
			itemDesc->captionID		= this.captionID;
			itemDesc->useArchive	= this.visible;
			itemDesc->itemType		= (sbyte)this.itemType;
			itemDesc->sectionType	= (sbyte)this.sectionType;
		}

		public unsafe void GetItemDescription(ITEM_DESC* itemDesc)
		{
			itemDesc->itemID		= this.itemID;
			itemDesc->captionID		= this.captionID;
			itemDesc->useArchive	= this.visible;
			itemDesc->itemType		= (sbyte)this.itemType;
		}

		#endregion

		#region Пропертисы

		public Boolean Visible
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return visible; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { visible = value; }
		}

		/// <summary>
		/// Changing the ID after the item is in a SectionDict does not rekey that dictionary.
		/// </summary>
		public int ItemID
		{
			get { return itemID; }
			set { itemID = value; }
		}

		#endregion
	}
}
