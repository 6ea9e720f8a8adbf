/*
 * Lets configuration items and the section read and write the host's values through the meter's
 * IEC session. The section first builds cValueList from the host's VALUE records, then visits only
 * the items that have values in it. All items share one session flag by address, so the first item
 * that opens the session keeps it open for the rest and the section closes it once at the end. An
 * item's group read collects the F-requests of every group and falls back to one-by-one execution
 * when no group names any.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;

namespace TPO.Config
{
	/// <summary>
	/// Signature of a handler run for an item before its values are executed.
	/// </summary>
	public unsafe delegate void BeforeExecuteItemHendler(SESSION Session, byte Action, int ConfigID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack);

	internal partial class ConfigItem
	{
		//----------------------------------------------------------------
		public ConfigGroup GetGroup(Int32 GroupID)
		{
			// GroupID indexes the group list directly.
			return groupList[GroupID];
		}

		//----------------------------------------------------------------
		// Числовые редакторы, заданные признаками знака и пределами (значение 0..max или min..max)
		public int AddEditor(long flags, long max)
		{
			return AddEditor(new TPO.COMMON.PARAMETER_EDITOR_DESCRIPTION_NUM(flags, max));
		}

		public int AddEditor(long flags, long max, string format)
		{
			return AddEditor(new TPO.COMMON.PARAMETER_EDITOR_DESCRIPTION_NUM(flags, max, format));
		}

		/// <summary>
		/// Builds an integer editor limited to min..max.
		/// </summary>
		public int AddEditor(long flags, long max, int min)
		{
			return AddEditor(new NumbLimitEditor(min, max));
		}

		// вещественное значение min..max (признаки заданы как double)
		public int AddEditor(double flags, long min, long max, int unitCaptionID)
		{
			// Builds a real-number editor for min..max.
			return AddEditor(new NumberEditor(min, max));
		}

		//----------------------------------------------------------------
		public unsafe void GetEditorDesc(Int32 EditorID, EDITOR_DESC* pDesc)
		{
			// The editor chosen by index fills the description itself.
			editorList[EditorID].GetEditorDesc(pDesc);
		}

		//----------------------------------------------------------------
		public unsafe void GetEditorItemDesc(Int32 EditorID, Int32 ItemID, EDITOR_ITEM_DESC* pDesc)
		{
			editorList[EditorID].GetEditorItemDesc(ItemID, pDesc);
		}

		//----------------------------------------------------------------
		// Групповое чтение: параметры каждой группы пункта читаются запросом F, ответы раздаются параметрам группы
		// (у двух групп параметр может быть один, с разными адресами: MDENR() и MDENR(1))
		public unsafe void ExecuteValueReadGroupDLMS(SESSION Session, byte Action, Int32 ConfigID, Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack, bool* IsOpenSes)
		{
			// One request list per group, kept in group order so toRead[i] always matches group i
			// below.
			List<List<string>> toRead = new List<List<string>>();
			for (int i = 0; i < groupList.Count; i++)
				toRead.Add(GetGroup(i).GetToReadParam(Session, Action, ConfigID, i, cValueList, pProcessCallBack, IsOpenSes));

			// пункты счетчиков DLMS не называют параметров для группового чтения: они читаются по одному,
			// как пункт с OldGroup
			if (toRead.TrueForAll(cmds => cmds.Count == 0))
			{
				// OldGroup stays set only around this ExecuteValue call and is cleared before
				// returning.
				OldGroup = true;
				ExecuteValue(Session, Action, ConfigID, cValueList, pProcessCallBack, IsOpenSes);
				OldGroup = false;
				return;
			}

			// A session opened here is recorded through the shared flag, so the section closes it
			// once after all items.
			if (!*IsOpenSes)
			{
				dll.OpenSesWhithIdentif(Session, true);
				*IsOpenSes = true;
			}

			for (int i = 0; i < groupList.Count; i++)
			{
				// Each group's answers are handed to its parameters before the next group is read.
				dll.ReadFastWithERR(Session, toRead[i]);
				GetGroup(i).SetToReadParam(Session, Action, ConfigID, i, cValueList, pProcessCallBack, IsOpenSes);
			}
		}
	}

	internal partial class ConfigSection
	{
		//----------------------------------------------------------------
		public static unsafe VALUE* GetValueFomDict(Dictionary<string, System.IntPtr> values, int ConfigID, int GroupID, int ParameterID)
		{
			// The last argument is 0 here, as in GetBooleanValueFomDict.
			return GetValueFomDict(values, ConfigID, GroupID, ParameterID, 0);
		}

		//----------------------------------------------------------------
		// Признак значения параметра (байт 24 записи VALUE); если значения нет в списке - defaultValue
		public static unsafe bool GetBooleanValueFomDict(Dictionary<string, System.IntPtr> values, int ConfigID, int GroupID, int ParameterID, bool defaultValue)
		{
			VALUE* p = GetValueFomDict(values, ConfigID, GroupID, ParameterID, 0);
			// A value missing from the list gives defaultValue instead of a flag.
			if (p == null)
				return defaultValue;
			return p->isError() == 1;
		}

		//----------------------------------------------------------------
		public unsafe void BeforExecuteValue(SESSION Session, byte Action, VALUE* pValue, uint Count, void* pProcessCallBack)
		{
			// cValueList must be rebuilt from the host's records before any item is visited.
			CreateValueList(pValue, Count);
			foreach (KeyValuePair<int, TreeItem> item in itemsDict)
			{
				if (HasValues(item.Key))
					((ConfigItem)item.Value).BeforExecuteValue(Session, Action, item.Key, cValueList, pProcessCallBack);
			}
		}

		//----------------------------------------------------------------
		public unsafe void ExecuteValue(SESSION Session, byte Action, VALUE* pValue, uint Count, void* pProcessCallBack)
		{
			CreateValueList(pValue, Count);
			// Passed by address, so every item sees and sets the same open-session flag.
			bool isOpenSes = false;
			foreach (KeyValuePair<int, TreeItem> item in itemsDict)
			{
				if (HasValues(item.Key))
					((ConfigItem)item.Value).ExecuteValue(Session, Action, item.Key, cValueList, pProcessCallBack, &isOpenSes);
			}
			// Closed once here, after the last item, not by the items.
			if (isOpenSes)
				dll.CloseSes();
		}

		//----------------------------------------------------------------
		public unsafe void ExecuteValue40(SESSION Session, byte Action, VALUE* pValue, uint Count, void* pProcessCallBack, REFRESH_VIEW* pView)
		{
			// Same flow as ExecuteValue, with the view pointer handed to each item.
			CreateValueList(pValue, Count);
			bool isOpenSes = false;
			foreach (KeyValuePair<int, TreeItem> item in itemsDict)
			{
				if (HasValues(item.Key))
					((ConfigItem)item.Value).ExecuteValue40(Session, Action, item.Key, cValueList, pProcessCallBack, pView, &isOpenSes);
			}
			if (isOpenSes)
				dll.CloseSes();
		}

		//----------------------------------------------------------------
		bool HasValues(int ConfigID)
		{
			// True as soon as one key in cValueList matches ConfigID by IsKeyValueContane; an
			// empty list gives false.
			foreach (KeyValuePair<string, IntPtr> kvp in cValueList)
			{
				if (IsKeyValueContane(kvp.Key, ConfigID, -1, -1, -1))
					return true;
			}
			return false;
		}
	}
}
