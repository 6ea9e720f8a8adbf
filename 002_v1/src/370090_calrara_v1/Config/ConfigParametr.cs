using System;

using System.Collections.Generic;

using System.Runtime.CompilerServices;

using TPO;

namespace TPO.Config
{
	public partial class ConfigParametr
	{
		public unsafe delegate void ExecuteValueHandler(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack);

		public unsafe delegate List<string> GetToReadValueHandler(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack);


		public byte Visible = 1;

		private ValuesStateUpdatedHandler jo;

		public bool IsReadInGroup = true;

		private GetToReadValueHandler jp;

		private ExecuteValueHandler jq;

		private ExecuteValueHandler jr;

		private ExecuteValueHandler js;

		private ExecuteValueHandler jt;

		private ExecuteValueHandler ju;

		public string paramName = "";

		public int paramIndex0 = -1;

		public int paramIndex1 = -1;

		public int paramIndex2 = -1;

		public int paramIndex3 = -1;

		public bool isTag;

		public bool isDoBefore = false;

		private List<int> EditorIDList;

		private int SubGroupIndex;

		private int CaptionID;

		private byte ParamType;

		public event ValuesStateUpdatedHandler OnValuesStateUpdated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				jo = (ValuesStateUpdatedHandler)Delegate.Combine(jo, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				jo = (ValuesStateUpdatedHandler)Delegate.Remove(jo, value);
			}
		}

		public event GetToReadValueHandler OnGetToRead
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				jp = (GetToReadValueHandler)Delegate.Combine(jp, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				jp = (GetToReadValueHandler)Delegate.Remove(jp, value);
			}
		}

		public event ExecuteValueHandler OnSetReadData
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				jq = (ExecuteValueHandler)Delegate.Combine(jq, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				jq = (ExecuteValueHandler)Delegate.Remove(jq, value);
			}
		}

		public event ExecuteValueHandler OnRead
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				jr = (ExecuteValueHandler)Delegate.Combine(jr, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				jr = (ExecuteValueHandler)Delegate.Remove(jr, value);
			}
		}

		public event ExecuteValueHandler OnWrite
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				js = (ExecuteValueHandler)Delegate.Combine(js, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				js = (ExecuteValueHandler)Delegate.Remove(js, value);
			}
		}

		public event ExecuteValueHandler OnBeforeExecute
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				jt = (ExecuteValueHandler)Delegate.Combine(jt, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				jt = (ExecuteValueHandler)Delegate.Remove(jt, value);
			}
		}

		public event ExecuteValueHandler OnBeforeRead
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ju = (ExecuteValueHandler)Delegate.Combine(ju, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ju = (ExecuteValueHandler)Delegate.Remove(ju, value);
			}
		}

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

		public unsafe void GetValueEditor(int ValueID, int* pEditorID)
		{
			*pEditorID = EditorIDList[ValueID];
		}

		public void AddEditor(int EditorId)
		{
			EditorIDList.Add(EditorId);
		}

		public unsafe void GetParameterDesc(PARAMETER_DESC* pDesc)
		{
			*(int*)pDesc = CaptionID;
			*(byte*)((IntPtr)pDesc + 4) = ParamType;
		}

		public unsafe void GetParameterDesc40(PARAMETER_DESC40* pDesc)
		{
			*(int*)pDesc = CaptionID;
			*(byte*)((IntPtr)pDesc + 4) = ParamType;
			*(byte*)((IntPtr)pDesc + 5) = Visible;
			*(sbyte*)((IntPtr)pDesc + 6) = 1;
		}

		public unsafe void ReadValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = jr;
			if (b != null)
			{
				ExecuteValueHandler eventi = b;
				SESSION session = Session;
				eventi(this, session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		public unsafe void WriteValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = js;
			if (b != null)
			{
				ExecuteValueHandler eventi = b;
				SESSION session = Session;
				eventi(this, session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		public unsafe void BeforWriteValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = jt;
			if (b != null)
			{
				ExecuteValueHandler eventi = b;
				SESSION session = Session;
				eventi(this, session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		public unsafe void BeforReadValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = ju;
			if (b != null)
			{
				ExecuteValueHandler eventi = b;
				SESSION session = Session;
				eventi(this, session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}

		public unsafe void ValuesStateUpdated(int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, REFRESH_VIEW* pView)
		{
			ValuesStateUpdatedHandler b = jo;
			if (b != null)
			{
				ValuesStateUpdatedHandler eventi = b;
				eventi(this, ConfigID, GroupID, ParameterID, cValueList, pView);
			}
		}

		public unsafe List<string> GetToRead(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			GetToReadValueHandler b = jp;
			List<string> t;
			if (b != null)
			{
				GetToReadValueHandler eventi = b;
				SESSION session = Session;
				t = eventi(this, session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
			else
			{
				t = null;
			}
			return t;
		}

		public unsafe void SetReadData(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ExecuteValueHandler b = jq;
			if (b != null)
			{
				ExecuteValueHandler eventi = b;
				SESSION session = Session;
				eventi(this, session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
			}
		}
	}
}
