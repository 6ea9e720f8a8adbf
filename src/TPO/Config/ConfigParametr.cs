/*
 * Describes one configuration parameter and dispatches its per-value work to subscriber handlers.
 * Init sets caption ID, type, sub-group index and editor list and resets the address fields
 * (paramName, paramIndex0 to paramIndex3, isTag), which the longer constructors then overwrite.
 * The descriptor methods copy caption, type and visibility into native structs at fixed offsets.
 * Each action method snapshots one event delegate and invokes it if any subscriber exists, so a
 * parameter with no handler does nothing; GetToRead then returns null.
 */
using System;

using System.Collections.Generic;

using System.Runtime.CompilerServices;

using TPO;

namespace TPO.Config
{
	public partial class ConfigParametr
	{
		/// <summary>
		/// Common signature of the read, write, before-write, before-read and set-read-data hooks.
		/// </summary>
		public unsafe delegate void ExecuteValueHandler(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack);

		/// <summary>
		/// Hook that returns the strings GetToRead passes back. With several subscribers, only the
		/// last handler's return value is used.
		/// </summary>
		public unsafe delegate List<string> GetToReadValueHandler(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack);


		/// <summary>
		/// Copied into byte 5 of PARAMETER_DESC40; Init resets it to 1.
		/// </summary>
		public byte Visible = 1;

		private ValuesStateUpdatedHandler onValuesStateUpdated;

		public bool IsReadInGroup = true;

		private GetToReadValueHandler onGetToRead;

		private ExecuteValueHandler onSetReadData;

		private ExecuteValueHandler onRead;

		private ExecuteValueHandler onWrite;

		private ExecuteValueHandler onBeforeExecute;

		private ExecuteValueHandler onBeforeRead;

		public string paramName = "";

		public int paramIndex0 = -1;

		public int paramIndex1 = -1;

		public int paramIndex2 = -1;

		public int paramIndex3 = -1;

		public bool isTag;

		/// <summary>
		/// ConfigGroup.BeforExecuteValue clears this and sets it after the before-write hook runs,
		/// so repeated keys for this parameter do not run that hook twice.
		/// </summary>
		public bool isDoBefore = false;

		/// <summary>
		/// Indexed by value ID in GetValueEditor, so AddEditor order must follow the group's value
		/// order.
		/// </summary>
		private List<int> EditorIDList;

		private int SubGroupIndex;

		private int CaptionID;

		private byte ParamType;

		/// <summary>
		/// Each accessor locks on the instance while rebuilding its delegate chain. The same
		/// pattern repeats for every event below.
		/// </summary>
		public event ValuesStateUpdatedHandler OnValuesStateUpdated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onValuesStateUpdated = (ValuesStateUpdatedHandler)Delegate.Combine(onValuesStateUpdated, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onValuesStateUpdated = (ValuesStateUpdatedHandler)Delegate.Remove(onValuesStateUpdated, value);
			}
		}

		public event GetToReadValueHandler OnGetToRead
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onGetToRead = (GetToReadValueHandler)Delegate.Combine(onGetToRead, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onGetToRead = (GetToReadValueHandler)Delegate.Remove(onGetToRead, value);
			}
		}

		public event ExecuteValueHandler OnSetReadData
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onSetReadData = (ExecuteValueHandler)Delegate.Combine(onSetReadData, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onSetReadData = (ExecuteValueHandler)Delegate.Remove(onSetReadData, value);
			}
		}

		public event ExecuteValueHandler OnRead
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onRead = (ExecuteValueHandler)Delegate.Combine(onRead, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onRead = (ExecuteValueHandler)Delegate.Remove(onRead, value);
			}
		}

		public event ExecuteValueHandler OnWrite
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onWrite = (ExecuteValueHandler)Delegate.Combine(onWrite, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onWrite = (ExecuteValueHandler)Delegate.Remove(onWrite, value);
			}
		}

		public event ExecuteValueHandler OnBeforeExecute
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onBeforeExecute = (ExecuteValueHandler)Delegate.Combine(onBeforeExecute, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onBeforeExecute = (ExecuteValueHandler)Delegate.Remove(onBeforeExecute, value);
			}
		}

		public event ExecuteValueHandler OnBeforeRead
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onBeforeRead = (ExecuteValueHandler)Delegate.Combine(onBeforeRead, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onBeforeRead = (ExecuteValueHandler)Delegate.Remove(onBeforeRead, value);
			}
		}

		/// <summary>
		/// Init must run first because it resets paramName and the indices to their defaults.
		/// Assigning afterwards is what keeps the passed values; paramIndex3 stays -1 in every
		/// constructor.
		/// </summary>
		public ConfigParametr(int CaptionID, byte ParamType, int SubGroupIndex, string paramName, int paramIndex0, int paramIndex1, int paramIndex2, bool isTag)
		{
			Init(CaptionID, ParamType, SubGroupIndex);
			this.paramName = paramName;
			this.paramIndex0 = paramIndex0;
			this.paramIndex1 = paramIndex1;
			this.paramIndex2 = paramIndex2;
			this.isTag = isTag;
		}

		public ConfigParametr(int CaptionID, byte ParamType, int SubGroupIndex, string paramName, int paramIndex0)
		{
			Init(CaptionID, ParamType, SubGroupIndex);
			this.paramName = paramName;
			this.paramIndex0 = paramIndex0;
		}

		public ConfigParametr(int CaptionID, byte ParamType, int SubGroupIndex, string paramName)
		{
			Init(CaptionID, ParamType, SubGroupIndex);
			this.paramName = paramName;
		}

		public ConfigParametr(int CaptionID, byte ParamType, int SubGroupIndex)
		{
			Init(CaptionID, ParamType, SubGroupIndex);
		}

		/// <summary>
		/// Creates a fresh, empty editor list, so any editors added earlier are dropped if Init is
		/// called again.
		/// </summary>
		public unsafe void Init(int CaptionID, byte ParamType, int SubGroupIndex)
		{
			Visible = 1;
			this.CaptionID = CaptionID;
			this.ParamType = ParamType;
			this.SubGroupIndex = SubGroupIndex;
			EditorIDList = new List<int>();
			paramName = "";
			paramIndex0 = -1;
			paramIndex1 = -1;
			paramIndex2 = -1;
			paramIndex3 = -1;
			isTag = false;
			IsReadInGroup = true;
		}

		public unsafe void GetParameterSubGroupIndex(int* pSubGroupIndex)
		{
			*pSubGroupIndex = SubGroupIndex;
		}

		/// <summary>
		/// A ValueID outside 0 to count-1 of the editor list throws ArgumentOutOfRangeException
		/// instead of writing a default.
		/// </summary>
		public unsafe void GetValueEditor(int ValueID, int* pEditorID)
		{
			*pEditorID = EditorIDList[ValueID];
		}

		public void AddEditor(int EditorId)
		{
			EditorIDList.Add(EditorId);
		}

		/// <summary>
		/// Writes CaptionID as an int at offset 0 and ParamType as one byte at offset 4.
		/// </summary>
		public unsafe void GetParameterDesc(PARAMETER_DESC* pDesc)
		{
			*(int*)pDesc = CaptionID;
			*(byte*)((IntPtr)pDesc + 4) = ParamType;
		}

		/// <summary>
		/// Extends GetParameterDesc with Visible at offset 5 and a constant 1 at offset 6.
		/// </summary>
		public unsafe void GetParameterDesc40(PARAMETER_DESC40* pDesc)
		{
			*(int*)pDesc = CaptionID;
			*(byte*)((IntPtr)pDesc + 4) = ParamType;
			*(byte*)((IntPtr)pDesc + 5) = Visible;
			*(sbyte*)((IntPtr)pDesc + 6) = 1;
		}

		/// <summary>
		/// Fired by ConfigGroup.ExecuteValue and ExecuteValue40 when Action is 0. The local copy
		/// keeps the null check and the call consistent if a handler is removed concurrently.
		/// </summary>
		public unsafe void ReadValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = onRead;
			if (b != null)
			{
				b(this, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		public unsafe void WriteValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = onWrite;
			if (b != null)
			{
				b(this, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		/// <summary>
		/// Raises OnBeforeExecute; ConfigGroup.BeforExecuteValue calls this only when Action is 1.
		/// </summary>
		public unsafe void BeforWriteValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = onBeforeExecute;
			if (b != null)
			{
				b(this, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		/// <summary>
		/// Raises OnBeforeRead for any Action other than 1.
		/// </summary>
		public unsafe void BeforReadValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = onBeforeRead;
			if (b != null)
			{
				b(this, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		/// <summary>
		/// Passes pView to the subscribers so they can fill in refreshed state.
		/// </summary>
		public unsafe void ValuesStateUpdated(int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, REFRESH_VIEW* pView)
		{
			ValuesStateUpdatedHandler b = onValuesStateUpdated;
			if (b != null)
			{
				b(this, ConfigID, GroupID, ParameterID, cValueList, pView);
			}
		}

		/// <summary>
		/// Returns null when nobody subscribed; ConfigGroup.GetToReadParam skips null results.
		/// </summary>
		public unsafe List<string> GetToRead(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			GetToReadValueHandler b = onGetToRead;
			List<string> t;
			if (b != null)
			{
				t = b(this, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
			else
			{
				t = null;
			}
			return t;
		}

		/// <summary>
		/// Raises OnSetReadData; ConfigGroup.SetToReadParam calls it once per matching key.
		/// </summary>
		public unsafe void SetReadData(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = onSetReadData;
			if (b != null)
			{
				b(this, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}
	}
}
