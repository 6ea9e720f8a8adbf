/*
 * Keeps the configuration pages by ID and routes each descriptor query to the page given by
 * ConfigID, which must be a ConfigItem or the cast throws. Value sets arrive as a native VALUE
 * array. CreateValueList turns that array into a dictionary that maps
 * "config,group,parameter,value" keys to pointers to the elements. Pages and their groups then
 * pick out their entries by parsing those keys. The dictionary is rebuilt on each update and
 * cleared once the update has run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TPO.Config
{
	internal class ConfigSection : SectionDict
	{
		private Dictionary<string, IntPtr> cValueList;

		/// <summary>
		/// If Init throws, handle stays false and the base is disposed before the exception
		/// propagates out of the constructor.
		/// </summary>
		public ConfigSection()
		{
            var handle = false;
			try
			{
				Init();

                handle = true;
			}
			finally
			{
				if (!handle)
				{
					base.Dispose(true);
				}
			}
            
		}

		private void Dispose()
		{
			OnDelete();
		}

		unsafe public void GetParameterSubGroupIndex(
			int ConfigID,
			int GroupID,
			int ParameterID,
			int* pSubGroupIndex)
		{
			((ConfigItem)GetItem(ConfigID)).GetParameterSubGroupIndex(GroupID, ParameterID, pSubGroupIndex);
		}

		unsafe public void GetConfigDesc(int ConfigID, CONFIG_DESC* pDesc)
		{
			((ConfigItem)GetItem(ConfigID)).GetConfigDesc(pDesc);
		}

		unsafe public void GetGroupDesc(int ConfigID, int GroupID, GROUP_DESC* pDesc)
		{
			((ConfigItem)GetItem(ConfigID)).GetGroupDesc(GroupID, pDesc);
		}

		unsafe public void GetParameterDesc(int ConfigID, int GroupID, int ParameterID, PARAMETER_DESC* pDesc)
		{
			((ConfigItem)GetItem(ConfigID)).GetParameterDesc(GroupID, ParameterID, pDesc);
		}

		unsafe public void GetValueDesc(int ConfigID, int GroupID, int ValueID, int* pCaptionID)
		{
			((ConfigItem)GetItem(ConfigID)).GetValueDesc(GroupID, ValueID, pCaptionID);
		}

		unsafe public void GetValueEditor(int ConfigID, int GroupID, int ParameterID, int ValueID, int* pEditorID)
		{
			((ConfigItem)GetItem(ConfigID)).GetValueEditor(GroupID, ParameterID, ValueID, pEditorID);
		}

        unsafe public void GetEditorCount(int ConfigID, int* pCount)
        {
            ((ConfigItem)GetItem(ConfigID)).GetEditorCount(pCount);
        }

        unsafe public void GetEditorDesc(int ConfigID, int EditorID, EDITOR_DESC* pDesc)
        {
            ((ConfigItem)GetItem(ConfigID)).GetEditorDesc(EditorID, pDesc);
        }

        unsafe public void GetEditorItemDesc(int ConfigID, int EditorID, int ItemID, EDITOR_ITEM_DESC* pDesc)
        {
            ((ConfigItem)GetItem(ConfigID)).GetEditorItemDesc(EditorID, ItemID, pDesc);
        }

		/// <summary>
		/// Sets the key format that IsKeyValueContane parses: the IDs are written in decimal and
		/// joined by commas, so (3, 0, 12, 1) gives "3,0,12,1".
		/// </summary>
		public static string MakeKeyValue(int ConfigID, int GroupID, int ParameterID, int ValueID)
		{
			return string.Format("{0:D},{1:D},{2:D},{3:D}", ConfigID, GroupID, ParameterID, ValueID);
		}

        [return: MarshalAs(UnmanagedType.U1)]
		public static bool IsKeyValueContane(string str, int ConfigID, int GroupID, int ParameterID, int ValueID)
        {
            var strings = str.Split(new [] {','});
			if (ConfigID >= 0 && int.Parse(strings[0]) != ConfigID)
			{
				return false;
			}
			if (GroupID >= 0 && int.Parse(strings[1]) != GroupID)
			{
				return false;
			}
			if (ParameterID >= 0 && int.Parse(strings[2]) != ParameterID)
			{
				return false;
			}
			return ValueID < 0 || int.Parse(strings[3]) == ValueID;
        }

		/// <summary>
		/// Returns null when no entry has this exact key, since wildcards do not apply here. The
		/// returned pointer points into the caller's VALUE array.
		/// </summary>
		unsafe public static VALUE* GetValueFomDict(Dictionary<string, IntPtr> values, int ConfigID, int GroupID, int ParameterID, int ValueID)
		{
			IntPtr value;
			if (!values.TryGetValue(MakeKeyValue(ConfigID, GroupID, ParameterID, ValueID), out value))
			{
				return null;
			}
			return (VALUE*)value.ToPointer();
		}

        unsafe public void ValuesStateUpdated(VALUE* pValue, uint Count, REFRESH_VIEW* pView)
        {
            CreateValueList(pValue, Count);
			// The itemsDict keys serve as config IDs. Each config that has at least one matching
			// key is called once with the whole dictionary.
			foreach (var item in itemsDict)
			{
				foreach (var pair in cValueList)
				{
					if (IsKeyValueContane(pair.Key, item.Key, -1, -1, -1))
					{
						var ConfigID = item.Key;
						((ConfigItem) GetItem(ConfigID)).ValuesStateUpdated(item.Key, cValueList, pView);
						break;
					}
				}
			}
			// Clearing drops the pointers into the caller's array once every config has been
			// updated.
			cValueList.Clear();
        }
		
        unsafe public void GetGroupDesc40(int ConfigID, int GroupID, GROUP_DESC40* pDesc)
        {
            ((ConfigItem)GetItem(ConfigID)).GetGroupDesc40(GroupID, pDesc);
        }

        unsafe public void GetParameterDesc40(int ConfigID, int GroupID, int ParameterID, PARAMETER_DESC40* pDesc)
        {
            ((ConfigItem)GetItem(ConfigID)).GetParameterDesc40(GroupID, ParameterID, pDesc);
        }

        unsafe void CreateValueList(VALUE* pValue, uint Count)
		{
			// The capacity is only an initial size, and larger arrays still fit. Add throws if two
			// elements produce the same key.
			cValueList = new Dictionary<string, IntPtr>(0x1F4);
			for (uint i = 0; i < Count; i++)
			{
				// Pointer arithmetic steps by whole VALUE elements, so element i is found at
				// pValue + i.
				var value = pValue + i;
				var ptr = new IntPtr(value);
				cValueList.Add(MakeKeyValue((int)value->ConfigID, value->GroupID, value->ParameterID, value->ValueID), ptr);
			}
		}

        private ConfigItem GetConfig(int ConfigID)
        {
            return (ConfigItem)GetItem(ConfigID);
        }

        [HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
                // The finally makes the base disposal run even if OnDelete throws.
                try
                {
                    Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
