/*
 * Journal page in the tree that owns its event sources and its event value descriptors. Sources
 * are kept in a list, with a dictionary from source ID to list position. Every call taking a
 * SourceID goes through that dictionary and forwards to the matching JSource, while index-based
 * calls use list positions directly. Dispose clears all three collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TPO.Journal
{
	class JJournal : TreeItem, IDisposable
	{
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
		/// <summary>
		/// Always-visible journal page; otherwise set up the same way as the other constructor.
		/// </summary>
		public JJournal(int ID, int CaptionID)
		{
			base.Init(ID, CaptionID,true, ItemType.PAGE, SectionType.JOURNAL);
			this.sourses = new List<JSource>();
			this.sourses.Clear();
			this.soursesID = new Dictionary<int, int>(500);
			this.soursesID.Clear();
			this.eventValues = new List<JEventValue>();
			this.eventValues.Clear();
		}

		public JJournal(int ID, int CaptionID, [MarshalAs(UnmanagedType.U1)]Boolean visible)
		{
			base.Init(ID, CaptionID, visible, ItemType.PAGE, SectionType.JOURNAL);
			this.sourses = new List<JSource>();
			this.sourses.Clear();
			this.soursesID = new Dictionary<int, int>(500);
			this.soursesID.Clear();
			this.eventValues = new List<JEventValue>();
			this.eventValues.Clear();
		}

		/// <summary>
		/// Source IDs must be unique: a repeated ID makes the dictionary Add throw after the source
		/// is already in the list.
		/// </summary>
		public void AddJSource(JSource source)
		{
			this.sourses.Add(source);
			this.soursesID.Add(source.GetID(), this.sourses.Count - 1);
		}

		public void AddJEventValue(JEventValue eventValue)
		{
			this.eventValues.Add(eventValue);
		}

		public unsafe void GetJournalSourceCount(int* pCount)
		{
			*pCount = this.sourses.Count;
		}

		/// <summary>
		/// An Index at or past the count is ignored and pDesc is left untouched.
		/// </summary>
		public unsafe void GetJournalSourceDesc(int Index, JOURNAL_SOURCE_DESC* pDesc)
		{
			if (Index < this.sourses.Count)
			{
				this.sourses[Index].GetJournalSourceDesc(pDesc);
			}
		}

		public unsafe void GetEventValueCount(int* pCount)
		{
			*pCount = this.eventValues.Count;
		}

		/// <summary>
		/// Unlike GetJournalSourceDesc, there is no range check here: an invalid ValueID throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public unsafe void GetEventValueDesc(int ValueID, EVENT_VALUE_DESC* pDesc)
		{
			this.eventValues[ValueID].GetEventValueDesc(pDesc);
		}

		public unsafe void GetEventValueItemDesc(int ValueID, int ItemID, int* pCaptionID)
		{
			this.eventValues[ValueID].GetEventValueItemDesc(ItemID, pCaptionID);
		}

		/// <summary>
		/// SourceID is a source's own ID, not its position. An unknown ID throws
		/// KeyNotFoundException here and in every other SourceID-based call.
		/// </summary>
		public unsafe void GetJournalEvents(SESSION Session, int SourceID, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
		{
			int key = this.soursesID[SourceID];
			this.sourses[key].GetJournalEvents(Session, StartDT, EndDT, pCount, pProcessCallBack);
		}

		public unsafe void GetJournalEventDesc(int SourceID, int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			int key = this.soursesID[SourceID];
			this.sourses[key].GetJournalEventDesc(EventID, pEventDT, pValue, Count);
		}

		public unsafe void GetJournalEventCode(int SourceID, int EventID, DATETIME* pEventDT, long* pCode)
		{
			int key = this.soursesID[SourceID];
			this.sourses[key].GetJournalEventCode(EventID, pEventDT, pCode);
		}

		/// <summary>
		/// Same lookup as GetJournalEvents, forwarding to the variant that has an index output and
		/// no date range.
		/// </summary>
		public unsafe void GetJournalEvents40(SESSION Session, int SourceID, uint* pCount, uint* pIndex, void* pProcessCallBack)
		{
			int key = this.soursesID[SourceID];
			this.sourses[key].GetJournalEvents40(Session, pCount, pIndex, pProcessCallBack);
		}

		public unsafe void GetJournalEventDesc40(int SourceID, uint EventIndex, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			int key = this.soursesID[SourceID];
			this.sourses[key].GetJournalEventDesc40(EventIndex, pEventDT, pValue, Count);
		}

		private void OnDelete()
		{
			this.sourses.Clear();
			this.soursesID.Clear();
			this.eventValues.Clear();
		}

		private List<JSource> sourses;
		private List<JEventValue> eventValues;
		private Dictionary<int, int> soursesID;
	}
}
