/*
 * Routes the host's descriptor queries and value reads and writes from a config ID down to the
 * matching config item and then to its groups. It turns the host's flat native array of values
 * into a dictionary keyed by "config,group,parameter,value" IDs, and checks keys against IDs where
 * a negative ID matches anything. TPO_Meter keeps each kind of item twice: once in a section for
 * lookup by ID and once in a display tree for browsing. It sends each host call to one of them by
 * section type. The profile part reads a header from the meter only once, through a shared static
 * flag, and later calls reuse it. It also parses replies into values and state bits and writes
 * them into raw data records.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using TPO;
using TPO.Config;
using TPO.State;
using TPO.Data;
using TPO.Information;
using TPO.Journal;
using TPO.Command;
using System.Globalization;

namespace TPO.Config
{
	internal partial class ConfigItem : TreeItem, IDisposable
	{
		/// <summary>
		/// Raised at the start of BeforExecuteValue, before any group sees the values, even when no
		/// key belongs to this item.
		/// </summary>
		public event BeforeExecuteItemHendler OnBeforeExecute;
		/// <summary>
		/// The dispatch loops below take positions 0..Count-1 as group IDs and pass each one to
		/// GetGroup, so a group's ID is expected to match its position in this list.
		/// </summary>
		protected List<ConfigGroup> groupList;
		protected List<ConfigEditor> editorList;
		/// <summary>
		/// While false, ExecuteValue may read every value with one group read instead of going
		/// group by group; setting it true forces the per-group path.
		/// </summary>
		public bool OldGroup;

		public ConfigItem(Int32 ID, Int32 CaptionID, bool visible)
		{
			// Registers the item as a PAGE in the CONFIG section; the parameterless constructor
			// below skips this, so Init must be called on such items later.
			Init(ID, CaptionID, visible, ItemType.PAGE, SectionType.CONFIG);
			groupList = new List<ConfigGroup>();
			editorList = new List<ConfigEditor>();
			OldGroup = false;
		}

		public ConfigItem()
		{
			groupList = new List<ConfigGroup>();
			editorList = new List<ConfigEditor>();
			OldGroup = false;
		}

		//----------------------------------------------------------------
		void ClearLists()
		{
			groupList.Clear();
			for (int i = 0; i < editorList.Count; i++)
			{
				// Editors that do not implement IDisposable are skipped by the as-cast rather than
				// causing an exception.
				IDisposable editor = editorList[i] as IDisposable;
				if (editor != null)
					editor.Dispose();
			}
		}

		//----------------------------------------------------------------
		public void Init(Int32 itemID, Int32 captionID, bool visible)
		{
			Init(itemID, captionID, visible, ItemType.PAGE, SectionType.CONFIG);
		}

		//----------------------------------------------------------------
		public unsafe void GetParameterSubGroupIndex(Int32 GroupID, Int32 ParameterID, Int32* pSubGroupIndex)
		{
			ConfigGroup group = GetGroup(GroupID);
			group.GetParameterSubGroupIndex(ParameterID, pSubGroupIndex);
		}

		//----------------------------------------------------------------
		public unsafe void GetConfigDesc(CONFIG_DESC* pDesc)
		{
			Int32 gC = groupList.Count;
			// Only the first Int32 of the descriptor gets the group count; any other fields keep
			// whatever the caller put there.
			Int32* p = ((Int32*)pDesc);
			*p = gC;
		}

		//----------------------------------------------------------------
		public unsafe void GetGroupDesc(Int32 GroupID, GROUP_DESC* pDesc)
		{
			ConfigGroup group = GetGroup(GroupID);
			group.GetGroupDesc(pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetParameterDesc(Int32 GroupID, Int32 ParameterID, PARAMETER_DESC* pDesc)
		{
			ConfigGroup group = GetGroup(GroupID);
			group.GetParameterDesc(ParameterID, pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetGroupDesc40(Int32 GroupID, GROUP_DESC40* pDesc)
		{
			ConfigGroup group = GetGroup(GroupID);
			group.GetGroupDesc40(pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetParameterDesc40(Int32 GroupID, Int32 ParameterID, PARAMETER_DESC40* pDesc)
		{
			ConfigGroup group = GetGroup(GroupID);
			group.GetParameterDesc40(ParameterID, pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetValueDesc(Int32 GroupID, Int32 ValueID, Int32* pCaptionID)
		{
			ConfigGroup group = GetGroup(GroupID);
			group.GetValueDesc(ValueID, pCaptionID);
		}

		//----------------------------------------------------------------
		public unsafe void GetValueEditor(Int32 GroupID, Int32 ParameterID, Int32 ValueID, Int32* pEditorID)
		{
			ConfigGroup group = GetGroup(GroupID);
			group.GetValueEditor(ParameterID, ValueID, pEditorID);
		}

		//----------------------------------------------------------------
		public void AddGroup(ConfigGroup group)
		{
			groupList.Add(group);
		}

		//----------------------------------------------------------------
		public int AddEditor(ConfigEditor editor)
		{
			editorList.Add(editor);
			// The returned position is the editor's ID. For example, the third editor added gets
			// 2, and GetEditorCount then reports 3.
			return editorList.Count - 1;
		}

		//----------------------------------------------------------------
		public unsafe void GetEditorCount(Int32* pCount)
		{
			*pCount = editorList.Count;
		}

		//----------------------------------------------------------------

		public unsafe void BeforExecuteValue(SESSION Session, byte Action, Int32 ConfigID, Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack)
		{

			if (this.OnBeforeExecute != null) this.OnBeforeExecute(Session, Action, ConfigID, cValueList, pProcessCallBack);

			// For each group, the first key whose config and group parts match causes one call,
			// and break stops a second one. For example, with ConfigID 3 and keys "3,0,1,0" and
			// "3,0,2,0", group 0 is called once and gets the whole dictionary to pick its own
			// values from.
			for (int i = 0; i < groupList.Count; i++)
			{
				foreach (KeyValuePair<string, IntPtr> kvp in cValueList)
				{
					// Passing -1 for parameter and value makes only the config and group parts of
					// the key count.
					if (ConfigSection.IsKeyValueContane(kvp.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).BeforExecuteValue(Session, Action, ConfigID, i, cValueList, pProcessCallBack);
						break;
					}
				}
			}
		}

		//----------------------------------------------------------------
		public unsafe void ExecuteValue(SESSION Session, byte Action, Int32 ConfigID, Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack, bool* IsOpenSes)
		{
			// The shared model value is reset at the start of every call, before the choice
			// between the group-read path and the per-group path.
			ce308.Prot.dll.Info.Model = uint.MaxValue;

			if (!OldGroup)
			{
				// The one-shot group read applies only to Action 0 with OldGroup false and
				// IsGroupRead set; it handles every value itself, so the per-group loop is
				// skipped. All other cases go group by group.
				if (Action == 0)
				{
					if (ce308.Prot.dll.IsGroupRead)
					{
						ExecuteValueReadGroupDLMS(Session, 0, ConfigID, cValueList, pProcessCallBack, IsOpenSes);
						return;
					}
				}
			}

			for (int i = 0; i < groupList.Count; i++)
			{
				foreach (KeyValuePair<string, IntPtr> kvp in cValueList)
				{
					if (ConfigSection.IsKeyValueContane(kvp.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).ExecuteValue(Session, Action, ConfigID, i, cValueList, pProcessCallBack, IsOpenSes);
						break;
					}
				}
			}
		}

		//----------------------------------------------------------------
		public unsafe void ExecuteValue40(SESSION Session, byte Action, Int32 ConfigID, Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack, REFRESH_VIEW * pView, bool* IsOpenSes)
		{
			// Same per-group dispatch as ExecuteValue, but with no model reset and no group-read
			// path, and with the refresh view passed through.
			for (int i = 0; i < groupList.Count; i++)
			{
				foreach (KeyValuePair<string, IntPtr> kvp in cValueList)
				{
					if (ConfigSection.IsKeyValueContane(kvp.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).ExecuteValue40(Session, Action, ConfigID, i, cValueList, pProcessCallBack, pView, IsOpenSes);
						break;
					}
				}
			}
		}

		//----------------------------------------------------------------
		public unsafe void ValuesStateUpdated(Int32 ConfigID, Dictionary<string, System.IntPtr> cValueList, REFRESH_VIEW * pView)
		{
			for (Int32 i = 0; i < groupList.Count; i++)
			{
				foreach (KeyValuePair<string, IntPtr> kvp in cValueList)
				{
					if (ConfigSection.IsKeyValueContane(kvp.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).ValuesStateUpdated(ConfigID, i, cValueList, pView);
						break;
					}
				}
			}
		}

		//----------------------------------------------------------------
		protected virtual void Dispose(bool disposing)
		{
			// Called with false, nothing is released.
			if (disposing)
				ClearLists();
		}

		//----------------------------------------------------------------
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal partial class ConfigSection : SectionDict
	{
		int cntItems;
		/// <summary>
		/// Built fresh by CreateValueList for each ValuesStateUpdated call and cleared at the end
		/// of it. Its IntPtr values point into the caller's array, so they are only meaningful
		/// during that call.
		/// </summary>
		Dictionary<string, System.IntPtr> cValueList;

		public ConfigSection()
			: base()
		{
			// If Init throws, the base part is disposed before the exception leaves the
			// constructor, so a half-built section still releases what the base holds.
			bool isOk = false;
			try
			{
				Init();
				isOk = true;
			}
			finally
			{
				if (!isOk)
					base.Dispose(true);
			}
		}


		//----------------------------------------------------------------
		public unsafe void GetParameterSubGroupIndex(Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Int32* pSubGroupIndex)
		{
			// The cast throws InvalidCastException if the ID names an item that is not a
			// ConfigItem; every accessor below follows this same pattern.
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetParameterSubGroupIndex(GroupID, ParameterID, pSubGroupIndex);
		}

		//----------------------------------------------------------------
		public unsafe void GetConfigDesc(Int32 ConfigID, CONFIG_DESC* pDesc)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetConfigDesc(pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetGroupDesc(Int32 ConfigID, Int32 GroupID, GROUP_DESC* pDesc)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetGroupDesc(GroupID, pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetParameterDesc(Int32 ConfigID, Int32 GroupID, Int32 ParameterID, PARAMETER_DESC* pDesc)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetParameterDesc(GroupID, ParameterID, pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetValueDesc(Int32 ConfigID, Int32 GroupID, Int32 ValueID, Int32* pCaptionID)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetValueDesc(GroupID, ValueID, pCaptionID);
		}

		//----------------------------------------------------------------
		public unsafe void GetValueEditor(Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Int32 ValueID, Int32* pEditorID)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetValueEditor(GroupID, ParameterID, ValueID, pEditorID);
		}

		//----------------------------------------------------------------
		public unsafe void GetEditorCount(Int32 ConfigID, Int32* pCount)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetEditorCount(pCount);
		}

		//----------------------------------------------------------------
		public unsafe void GetEditorDesc(Int32 ConfigID, Int32 EditorID, EDITOR_DESC* pDesc)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetEditorDesc(EditorID, pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetEditorItemDesc(Int32 ConfigID, Int32 EditorID, Int32 ItemID, EDITOR_ITEM_DESC* pDesc)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetEditorItemDesc(EditorID, ItemID, pDesc);
		}

		//----------------------------------------------------------------
		public static string MakeKeyValue(int ConfigID, int GroupID, int ParameterID, int ValueID)
		{
			// Builds keys such as "3,0,12,1" from (3, 0, 12, 1). A negative ID keeps its sign, so
			// -1 gives "-1".
			return String.Format("{0:D},{1:D},{2:D},{3:D}", ConfigID, GroupID, ParameterID, ValueID);
		}

		//----------------------------------------------------------------
		public static bool IsKeyValueContane(string str, int ConfigID, int GroupID, int ParameterID, int ValueID)
		{
			// A negative argument is a wildcard for that position. For example, key "3,0,12,1"
			// matches (3, 0, -1, -1) but not (3, 1, -1, -1). Only the positions that are checked
			// are read, so a short key fails only when a checked position is missing, and a
			// non-numeric part makes int.Parse throw.
			string[] arr = str.Split(new char[] { ',' });

			if (ConfigID >= 0 && int.Parse(arr[0]) != ConfigID)
				return false;

			if (GroupID >= 0 && int.Parse(arr[1]) != GroupID)
				return false;

			if (ParameterID >= 0 && int.Parse(arr[2]) != ParameterID)
				return false;

			if (ValueID >= 0 && int.Parse(arr[3]) != ValueID)
				return false;

			return true;
		}

		//----------------------------------------------------------------
		public static unsafe VALUE* GetValueFomDict(Dictionary<string, System.IntPtr> values, int ConfigID, int GroupID, int ParameterID, int ValueID)
		{
			// Exact lookup with no wildcards; all four IDs must match a stored key, and null is
			// returned otherwise.
			string key = MakeKeyValue(ConfigID, GroupID, ParameterID, ValueID);
			System.IntPtr p;
			if (values.TryGetValue(key, out p))
				return (VALUE*)p.ToPointer();
			return null;
		}

		//----------------------------------------------------------------
		unsafe public void ValuesStateUpdated(VALUE* pValue, uint Count, REFRESH_VIEW* pView)
		{
			// Each config item that has at least one key receives the whole dictionary once. With
			// Count 0 the dictionary is empty and no item is called.
			CreateValueList(pValue, Count);
			foreach (KeyValuePair<int, TreeItem> item in itemsDict)
			{
				foreach (KeyValuePair<string, IntPtr> kvp in cValueList)
				{
					if (IsKeyValueContane(kvp.Key, item.Key, -1, -1, -1))
					{
						Int32 itemID = item.Key;
						ConfigItem cfg = (ConfigItem)GetItem(itemID);
						cfg.ValuesStateUpdated(item.Key, cValueList, pView);
						break;
					}
				}
			}
			// Clearing here means pointers into the caller's array are not kept once the call
			// returns.
			cValueList.Clear();
		}


		//----------------------------------------------------------------
		public unsafe void GetGroupDesc40(Int32 ConfigID, Int32 GroupID, GROUP_DESC40* pDesc)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetGroupDesc40(GroupID, pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetParameterDesc40(Int32 ConfigID, Int32 GroupID, Int32 ParameterID, PARAMETER_DESC40* pDesc)
		{
			ConfigItem con = (ConfigItem)GetItem(ConfigID);
			con.GetParameterDesc40(GroupID, ParameterID, pDesc);
		}

		//----------------------------------------------------------------
		public Int32 GetItemsCount()
		{
			Int32 result = itemsList.Count;
			return result;
		}



		//----------------------------------------------------------------
		unsafe void CreateValueList(VALUE* pValue, uint Count)
		{
			// 500 is only the starting capacity; the dictionary grows past it if needed, and every
			// call replaces the previous one.
			cValueList = new Dictionary<string, System.IntPtr>(500);
			if (0 < Count)
			{
				// Records are 32 bytes apart, and each starts with four Int32 IDs. pVal points 8
				// bytes in, at the third ID, and p backs up to the record start. For example, a
				// first record holding 3,0,12,1 becomes key "3,0,12,1" with its own address; the
				// next record starts 32 bytes later.
				VALUE* pVal = ((VALUE*)((IntPtr)pValue + sizeof(Int32) * 2));
				UInt32 i = Count;
				do
				{
					VALUE* p = ((VALUE*)((IntPtr)pVal - sizeof(Int32) * 2));
					IntPtr v = new IntPtr(p);
					// Dictionary.Add throws on a key that is already present, so two records with
					// the same four IDs stop the build partway through.
					cValueList.Add(MakeKeyValue(*((int*)p), *((int*)((IntPtr)pVal - sizeof(Int32))), *((int*)pVal), *((int*)((IntPtr)pVal + sizeof(Int32)))), v);
					i--;
					pVal = ((VALUE*)((IntPtr)pVal + 32));
				}
				while (i > 0);
			}
		}

		//----------------------------------------------------------------
		ConfigItem GetConfig(int ConfigID)
		{
			ConfigItem result;
			result = (ConfigItem)GetItem(ConfigID);
			return result;
		}

		[HandleProcessCorruptedStateExceptions()]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					// The finally block makes the base release run even if OnDelete throws.
					OnDelete();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				// The finalizer path skips OnDelete and releases only the base part.
				base.Dispose(false);
			}
		}

	}
}
namespace TPO
{
	//----------------------------------------------------------------
	internal class TimeSimple : ITPO_Time
	{
		public TimeSimple() : base()
		{
		}

		// Часы по умолчанию: модель без раздела часов их не читает и не ставит, хост получает отказ
		public unsafe void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
		{
			throw new ce308.ProtocolException(ce308.Protocol.ERR_ENTRY, "the meter model has no clock");
		}

		public void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local)
		{
			throw new ce308.ProtocolException(ce308.Protocol.ERR_ENTRY, "the meter model has no clock");
		}

		public unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection)
		{
			throw new ce308.ProtocolException(ce308.Protocol.ERR_ENTRY, "the meter model has no clock");
		}
	}

	/// <summary>
	/// Each item kind lives in two places: a public section (Config, Data and so on) used for
	/// lookup by ID, and a private tree that gives the browsing order and nesting. FuncSection
	/// holds items taken from the sections, so one item object can appear under two trees.
	/// </summary>
	internal unsafe class TPO_Meter
	{
		Section configTree;
		Section journalTree;
		Section dataTree;
		Section commandTree;
		Section stateTree;
		public TPO.Journal.JournalSection Journal;
		public TPO.Config.ConfigSection Config;
		public TPO.Data.DataSection Data;
		public TPO.Information.Info Info;
		public TPO.Command.CommandSection Command;
		public TPO.State.StateSection State;
		public ITPO_Time Time;
		/// <summary>
		/// The AddXxxItem methods fill it with items looked up by ID in the sections, so those
		/// items must be added there first.
		/// </summary>
		public Section FuncSection;
		//----------------------------------------------------------------
		public TPO_Meter()
			: base()
		{
			FuncSection = new Section();
			Info = new TPO.Information.Info();
			State = new TPO.State.StateSection();
			Config = new TPO.Config.ConfigSection();
			Data = new TPO.Data.DataSection();
			Journal = new TPO.Journal.JournalSection();
			Command = new TPO.Command.CommandSection();
			// Starts with the clock that refuses every request; the field is public, so a model
			// with a clock can replace it.
			Time = new TimeSimple();

			commandTree = new Section();
			stateTree = new Section();
			configTree = new Section();
			dataTree = new Section();
			journalTree = new Section();
		}



		//----------------------------------------------------------------
		public unsafe void GetItemsCount(byte sectionType, Int32* itemsCount)
		{
			// A section type not listed here matches no case, so nothing is written to itemsCount.
			switch (sectionType)
			{
				case (byte)SectionType.COMMAND: commandTree.GetItemCount(itemsCount); break;
				case (byte)SectionType.CONFIG: configTree.GetItemCount(itemsCount); break;
				case (byte)SectionType.STATE: stateTree.GetItemCount(itemsCount); break;
				case (byte)SectionType.DATA: dataTree.GetItemCount(itemsCount); break;
				case (byte)SectionType.JOURNAL: journalTree.GetItemCount(itemsCount); break;
				case (byte)SectionType.FUNCTION: FuncSection.GetItemCount(itemsCount); break;
			}
		}

		//----------------------------------------------------------------
		public unsafe void GetItemDescription(byte sectionType, Int32 itemID, ITEM_DESC* itemDesc)
		{
			switch (sectionType)
			{
				case (byte)SectionType.COMMAND: commandTree.GetItemDescription(itemID, itemDesc); break;
				case (byte)SectionType.CONFIG: configTree.GetItemDescription(itemID, itemDesc); break;
				case (byte)SectionType.STATE: stateTree.GetItemDescription(itemID, itemDesc); break;
				case (byte)SectionType.DATA: dataTree.GetItemDescription(itemID, itemDesc); break;
				case (byte)SectionType.JOURNAL: journalTree.GetItemDescription(itemID, itemDesc); break;
				case (byte)SectionType.FUNCTION: FuncSection.GetItemDescription(itemID, itemDesc); break;
			}
		}

		//----------------------------------------------------------------
		public unsafe void GetItemDescription40(byte SsectionType, Int32 itemID, ITEM_DESC40* itemDesc)
		{
			switch (SsectionType)
			{
				case (byte)SectionType.COMMAND: commandTree.GetItemDescription40(itemID, itemDesc); break;
				case (byte)SectionType.CONFIG: configTree.GetItemDescription40(itemID, itemDesc); break;
				case (byte)SectionType.STATE: stateTree.GetItemDescription40(itemID, itemDesc); break;
				case (byte)SectionType.DATA: dataTree.GetItemDescription40(itemID, itemDesc); break;
				case (byte)SectionType.JOURNAL: journalTree.GetItemDescription40(itemID, itemDesc); break;
				case (byte)SectionType.FUNCTION: FuncSection.GetItemDescription40(itemID, itemDesc); break;
			}
		}

		//----------------------------------------------------------------
		public void AddItem(State.StateItem item, Int32 parentIndex)
		{
			// Puts the item into the section for lookup, then into the tree under parentIndex.
			State.AddItem(item);
			stateTree.AddItem(item, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddItem(Data.DataItem item, Int32 parentIndex)
		{
			Data.AddItem(item);
			dataTree.AddItem(item, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddItem(Config.ConfigItem item, Int32 parentIndex)
		{
			Config.AddItem(item);
			configTree.AddItem(item, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddItem(Journal.JJournal item, Int32 parentIndex)
		{
			Journal.AddItem(item);
			journalTree.AddItem(item, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddItem(Command.CommandItem item, Int32 parentIndex)
		{
			Command.AddItem(item);
			commandTree.AddItem(item, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddItem(State.StateItem item)
		{
			AddItem(item, -1);
		}

		public void AddItem(Config.ConfigItem item)
		{
			AddItem(item, -1);
		}

		public void AddItem(Journal.JJournal item)
		{
			AddItem(item, -1);
		}

		public void AddItem(Command.CommandItem item)
		{
			AddItem(item, -1);
		}

		//----------------------------------------------------------------
		public void AddConfigItem(Int32 id, Int32 parentIndex)
		{
			// The item must already be in Config, and the cast throws if the ID names another
			// kind. The same object then sits in both the config tree and the function tree.
			ConfigItem itm = (ConfigItem)Config.GetItem(id);
			FuncSection.AddItem(itm, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddCommandItem(Int32 id, Int32 parentIndex)
		{
			CommandItem itm = (CommandItem)Command.GetItem(id);
			FuncSection.AddItem(itm, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddStateItem(Int32 id, Int32 parentIndex)
		{
			StateItem itm = (StateItem)State.GetItem(id);
			FuncSection.AddItem(itm, parentIndex);
		}

		//----------------------------------------------------------------
		public void AddJournalItem(Int32 id, Int32 parentIndex)
		{
			JJournal itm = (JJournal)Journal.GetItem(id);
			FuncSection.AddItem(itm, parentIndex);
		}

		//----------------------------------------------------------------
		public Int32 AddTreeItemToFunc(Int32 CaptionID, bool Visible, Int32 parentTreeIndex, TPO.SectionType sectionType)
		{
			return FuncSection.AddTreeItem(CaptionID, Visible, parentTreeIndex, sectionType);
		}

		//----------------------------------------------------------------
		public Int32 AddTreeItem(Int32 CaptionID, bool Visible, Int32 parentTreeIndex, TPO.SectionType sectionType)
		{
			// Each tree gets its own SectionType constant; a type that is not listed gets -1 and
			// no node is added.
			switch (sectionType)
			{
				case SectionType.COMMAND:
					return commandTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.COMMAND);
				case SectionType.CONFIG:
					return configTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.CONFIG);
				case SectionType.STATE:
					return stateTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.STATE);
				case SectionType.DATA:
					return dataTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.DATA);
				case SectionType.JOURNAL:
					return journalTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.JOURNAL);
				case SectionType.FUNCTION:
					return FuncSection.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.FUNCTION);
			}
			return -1;
		}
	}
}

namespace v1
{
	/// <summary>
	/// One profile reading parsed from a text reply, made of a number and an optional flag token
	/// that is mapped to State bits.
	/// </summary>
	internal class PrfValue
	{
		public double Value;
		public int State;

		public PrfValue(string strValue, bool isSpodes)
		{
			Value = 0;
			State = 0;
			// Splits on commas and spaces and drops empty pieces, so "12.5, n" and "12.5,n" give
			// the same tokens.
			string[] strs = strValue.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

			int vI = 2;

			// If the first token has exactly two dots, such as "01.02.23", it is skipped: vI stays
			// 2, so the value is strs[1] and the flag is strs[2]. For "12.5,n", the one dot makes
			// 3+2 differ from 4, so vI becomes 1, the value is 12.5 and the flag is "n".
			if (strs[0].Replace(".", "").Length + 2 != strs[0].Length)
				vI = 1;

			Value = TPO.Tools.ToDouble(strs[vI - 1]);
			// Without a flag token, State stays 0.
			if (strs.Length > vI)
			{
				if (!isSpodes)
				{
					// The letter codes are compared separately, but a token matches at most one of
					// them, so only one bit is set.
					if (strs[vI] == "n")
						State |= 1; //no door open
					if (strs[vI] == "a")
						State |= 1;
					if (strs[vI] == "i")
						State |= 16; //note auto
					if (strs[vI] == "o")
						State |= 8; //magnet
					if (strs[vI] == "e")
						State |= 4; //note hand
				}
				else
				{
					// The flag is a numeric byte here. For example, v = 24 has bit 1 clear (State
					// 1), bit 8 (adds 16) and bit 16 (adds 8), giving 25. If the token is not a
					// byte, State stays 0.
					byte v = 0;
					if (Byte.TryParse(strs[vI], out v))
					{
						State = 0;
						if (((v & 1) == 0))
							State = 1; //no door open, no hand corr
						if ((v & 8) != 0)
							State |= 16; //note auto
						if ((v & 4) != 0)
							State |= 16; //note spodes auto
						if ((v & 16) != 0)
							State |= 8; //magnet
						if ((v & 128) != 0)
							State |= 4; //hand corr
					}
				}
			}
		}

		public PrfValue()
		{
			Value = 0;
			State = 0;
		}
	}

	//----------------------------------------------------------------
	internal unsafe partial class ReadDataPrf
	{
		/// <summary>
		/// Set by whichever CreateItem call ran last and read by the data-info handler, so every
		/// item built by one reader uses the last flag passed.
		/// </summary>
		bool spodes;

		//----------------------------------------------------------------
		public ReadDataPrf() : base()
		{
			spodes = false;
		}

		//----------------------------------------------------------------
		static int taver = 0;
		/// <summary>
		/// Static like taver, so all readers share them; ReadTaver fills only the first six of the
		/// eight entries.
		/// </summary>
		static byte[] profConfigfVal = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
		static string[] profObis = new string[8] { "", "", "", "", "", "", "", "" };

		//----------------------------------------------------------------
		public TPO.Data.DataItem CreateItem(Int32 id, Int32 captID, bool spodes)
		{
			this.spodes = spodes;
			DataItem item = new DataItem(id, captID, true);
			item.InitDataItem(false, false, 1, 1, 30);
			item.AddTarif(6002);
			// Six channels are added, and the loop below hooks the first six MCList entries, so
			// the two counts must stay equal. The profile-25 variant differs only in the first
			// channel's last argument and in its data handler.
			item.AddMC(new DataMC(7916, 3, 1, 10, false));
			item.AddMC(new DataMC(7911, 3, 1, 10, true));
			item.AddMC(new DataMC(7912, 3, 1, 10, true));
			item.AddMC(new DataMC(7913, 3, 1, 10, true));
			item.AddMC(new DataMC(7914, 3, 1, 10, true));
			item.AddMC(new DataMC(7915, 3, 1, 10, true));
			for (Int32 i = 0; i < 6; i++)
				item.MCList[i].OnGetMCInfo += new GetMCInfoEventHandler(this.GetProfMCInfo);
			item.OnGetData += new GetDataItemEventHandler(this.GetProfData);
			item.OnGetDataInfo += new GetDataInfoEventHandler(this.GetProfDataInfo);
			return item;
		}

		//----------------------------------------------------------------
		public TPO.Data.DataItem CreateItemProfil25(Int32 id, Int32 captID, bool spodes)
		{
			this.spodes = spodes;
			DataItem item = new DataItem(id, captID, true);
			item.InitDataItem(false, false, 1, 1, 30);
			item.AddTarif(6002);
			item.AddMC(new DataMC(7916, 3, 1, 10, true));
			item.AddMC(new DataMC(7911, 3, 1, 10, true));
			item.AddMC(new DataMC(7912, 3, 1, 10, true));
			item.AddMC(new DataMC(7913, 3, 1, 10, true));
			item.AddMC(new DataMC(7914, 3, 1, 10, true));
			item.AddMC(new DataMC(7915, 3, 1, 10, true));
			for (Int32 i = 0; i < 6; i++)
				item.MCList[i].OnGetMCInfo += new GetMCInfoEventHandler(this.GetProfMCInfo);
			item.OnGetData += new GetDataItemEventHandler(this.GetProf25Data);
			item.OnGetDataInfo += new GetDataInfoEventHandler(this.GetProfDataInfo);
			return item;
		}



		//----------------------------------------------------------------
		unsafe void ReadTaver(SESSION Session, bool* IsOpenSes, bool needClose, bool spodes)
		{
			// The header is read once across all readers. The flag is set only after parsing
			// succeeds, so a failed read or parse leaves it false, and the next call tries again.
			if (!DataSection.readMC)
			{
				if (!*IsOpenSes)
				{
					// A session is opened only if none is open, and IsOpenSes is updated so the
					// caller knows about it.
					ce308.Prot.dll.OpenSesWhithIdentif(Session, true);
					*IsOpenSes = true;
				}

				if (spodes)
				{
					ce308.Prot.dll.Read("PROFI()");
				}
				else
				{
					ce308.Prot.dll.Read("PROFI(1)");
				}

				// The first reply value is split into fields. Field 0 in hex gives taver, and
				// fields 1 to 6 in hex fill profConfigfVal. For example, "1E:1:2:3:4:5:6" gives
				// taver 30. Fewer than seven fields throws, and values above 255 keep only their
				// low byte.
				string[] strs = ce308.Prot.dll.valuesArr[0].Split(':', '-', '.', ',');

				taver = Int32.Parse(strs[0], System.Globalization.NumberStyles.HexNumber);
				for (int i = 0; i < 6; i++)
				{
					Int32 val = Int32.Parse(strs[i + 1], System.Globalization.NumberStyles.HexNumber);
					profConfigfVal[i] = (byte)val;
				}

				if (*IsOpenSes)
				{
					// Closes the session whenever needClose is set, including a session the caller
					// had opened before this call.
					if (needClose)
					{
						ce308.Prot.dll.CloseSes();
						*IsOpenSes = false;
					}
				}

				DataSection.readMC = true;
			}
		}


		//----------------------------------------------------------------
		unsafe void GetProfDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
		{
			// Sets byte 4 to 5, byte 5 to 1 and the short at byte 6 to taver. The session is
			// closed after the read because needClose is true.
			ReadTaver(Session, IsOpenSes, true, this.spodes);
			((byte*)pDataInfo + 5)[0] = 1;
			((short*)((byte*)pDataInfo + 6))[0] = (short)taver;
			((byte*)pDataInfo + 4)[0] = 5;
		}
		/// <summary>
		/// Adds the reading to the double at byte 16, so repeated calls for one record sum their
		/// values, and ORs status bits into the word at byte 12.
		/// </summary>
		static unsafe void SetValue(CData data, PrfValue val, DateTime DTcurr, void* pProcessCallBack)
		{
			((double*)((byte*)data.pdata + 16))[0] += val.Value;

			UInt32 v = (UInt32)val.State;
			// A reading with neither bit 1 nor bit 16 counts as a closed-and-opened door event.
			if ((v & 1) == 0 && (v & 16) == 0)
				data.DoorsCloseOpen();
			if ((val.State & 1) != 0)
				data.Doors();
			if ((val.State & 16) != 0)
				data.AutoCorr();
			Int32 v1 = val.State;
			// Bit 64 also adds bit 8 to val.State, so the caller's object is changed as well.
			if ((v1 & 64) != 0) //noTimeOut
				val.State = v1 | 8;
			if ((val.State & 4) != 0)
				((uint*)((byte*)data.pdata + 12))[0] |= 4;
			if ((val.State & 8) != 0)
				((uint*)((byte*)data.pdata + 12))[0] |= 8;
			if ((val.State & 2) != 0)
				((uint*)((byte*)data.pdata + 12))[0] |= 2;
			if ((val.State & 32) != 0)
				((uint*)((byte*)data.pdata + 12))[0] |= 32;

			DateTime dtc = DTcurr;
			DateTime dt = new DateTime(dtc.Year, dtc.Month, dtc.Day, 0, 0, 0);

			DateTime CurDay = new DateTime(data.DT.Year, data.DT.Month, data.DT.Day, 0, 0, 0);

			// dt is the midnight of DTcurr's day. A record from another day is kept going only if
			// it is exactly the next midnight. Otherwise the method returns, after marking bits 2
			// and 4 if the record is not earlier than DTcurr. For example, with DTcurr at 10:15 on
			// day D, a record at D+1 00:30 gets 2 and 4 and returns.
			if (dt != CurDay)
			{
				if (dt.AddDays(1) != data.DT)
				{
					if (data.DT >= DTcurr)
					{
						((uint*)((byte*)data.pdata + 12))[0] |= 2;
						((uint*)((byte*)data.pdata + 12))[0] |= 4;
					}
					return;
				}
			}

			// A record after DTcurr has its status word overwritten with 1, then gets bit 2, so it
			// ends at 3 and any earlier bits such as 4 or 8 are dropped. The D+1 00:00 record from
			// the example above ends this way.
			if (data.DT > DTcurr)
			{
				((int*)((byte*)data.pdata + 12))[0] = (Int32)1;
				((uint*)((byte*)data.pdata + 12))[0] |= 2;
			}
		}
		/// <summary>
		/// Maps 1 to 0, 2 to 0x10, 3 to 0x08 and 4 to 0x04; any other code, including 0 and
		/// negatives, gives 1.
		/// </summary>
		static UInt32 GetDLMSState(Int32 stat)
		{
			switch (stat)
			{
				case 1: return 0; ;
				case 2: return 0x10;
				case 3: return 0x08;
				case 4: return 0x04;
			}
			return 1;
		}
	}
}
