/*
 * Groups a list of ConfigParametr objects with a caption ID and a list of value caption IDs, and
 * runs each group-wide pass over those parameters. Every pass walks ParameterID from 0 to the
 * parameter count and checks each key of cValueList against (ConfigID, GroupID, ParameterID)
 * through ConfigSection.IsKeyValueContane. Only matching parameters get their per-parameter hook
 * called: before-write or before-read, collect-to-read, set-read-data, read/write, or state
 * update. The read/write passes open the session once through the shared IsOpenSes flag and fire
 * OnBeforeExecuteGroup. The descriptor methods copy caption and counts into native structs at
 * fixed byte offsets.
 */
using System;

using System.Collections.Generic;

using System.Runtime.CompilerServices;

using System.Threading;
using System.Windows.Forms;
using static ce308.Prot;
using TPO;

namespace TPO.Config
{
	internal partial class ConfigGroup
	{
		/// <summary>
		/// Signature of the group-level hook that ExecuteValue and BeforeExecuteGroup raise before
		/// any parameter is processed.
		/// </summary>
		public delegate void ExecuteGroupHandler(ConfigGroup sender, SESSION Session, int ConfigID, int GroupID);

		private ExecuteGroupHandler onBeforeExecuteGroup;

		public bool Visible = true;

		public bool isStopByGroup = false;

		public bool isReadGroup = false;

		public bool isOneBefore = false;

		/// <summary>
		/// The counts of this list and ValuesList are what GetGroupDesc and GetGroupDesc40 report
		/// as parameter and value counts.
		/// </summary>
		private List<ConfigParametr> ParametrList;

		private List<int> ValuesList;

		private int CaptionID;

		/// <summary>
		/// The Synchronized accessors lock on this instance, so concurrent subscribe and
		/// unsubscribe calls cannot lose a handler while the delegate chain is rebuilt.
		/// </summary>
		public event ExecuteGroupHandler OnBeforeExecuteGroup
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onBeforeExecuteGroup = (ExecuteGroupHandler)Delegate.Combine(onBeforeExecuteGroup, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onBeforeExecuteGroup = (ExecuteGroupHandler)Delegate.Remove(onBeforeExecuteGroup, value);
			}
		}

		public ConfigGroup(int CaptionID)
			: this()
		{
			Init(CaptionID);
		}

		/// <summary>
		/// Only Init creates the two lists, so a group built with this constructor needs Init
		/// before AddParametr, AddValue or the descriptor methods, or those calls hit a null list.
		/// </summary>
		public ConfigGroup()
		{
			Visible = true;
		}

		/// <summary>
		/// Calling Init again discards all parameters and values already added and resets the
		/// flags.
		/// </summary>
		public void Init(int CaptionID)
		{
			ParametrList = new List<ConfigParametr>();
			ValuesList = new List<int>();
			this.CaptionID = CaptionID;
			Visible = true;
			isOneBefore = false;
			isStopByGroup = false;
			isReadGroup = false;
		}

		public unsafe void GetParameterSubGroupIndex(int ParameterID, int* pSubGroupIndex)
		{
			GetParametr(ParameterID).GetParameterSubGroupIndex(pSubGroupIndex);
			
		}

		public unsafe void GetValueEditor(int ParameterID, int ValueID, int* pEditorID)
		{
			GetParametr(ParameterID).GetValueEditor(ValueID, pEditorID);
			
		}

		/// <summary>
		/// The writes assume the native layout puts caption at byte 0, parameter count at 4 and
		/// value count at 8; a group with 3 parameters and 2 values writes CaptionID, 3, 2.
		/// </summary>
		public unsafe void GetGroupDesc(GROUP_DESC* pDesc)
		{
			*(int*)pDesc = CaptionID;
			*(int*)((IntPtr)pDesc + 4) = ParametrList.Count;
			*(int*)((IntPtr)pDesc + 8) = ValuesList.Count;
			
		}

		/// <summary>
		/// Same first 12 bytes as GetGroupDesc, then Visible as one byte at offset 12 and a
		/// constant 1 at offset 13.
		/// </summary>
		public unsafe void GetGroupDesc40(GROUP_DESC40* pDesc)
		{
			*(int*)pDesc = CaptionID;
			*(int*)((IntPtr)pDesc + 4) = ParametrList.Count;
			*(int*)((IntPtr)pDesc + 8) = ValuesList.Count;
			*(bool*)((IntPtr)pDesc + 12) = Visible;
			*(sbyte*)((IntPtr)pDesc + 13) = 1;
		}

		public unsafe void GetParameterDesc(int ParameterID, PARAMETER_DESC* pDesc)
		{
			GetParametr(ParameterID).GetParameterDesc(pDesc);
			
		}

		public unsafe void GetParameterDesc40(int ParameterID, PARAMETER_DESC40* pDesc)
		{
			GetParametr(ParameterID).GetParameterDesc40(pDesc);
			
		}

		public void AddParametr(ConfigParametr parametr)
		{
			ParametrList.Add(parametr);
		}

		public void AddValue(int ValueCaptionID)
		{
			ValuesList.Add(ValueCaptionID);
		}

		/// <summary>
		/// Runs in two passes. The first clears isDoBefore on every parameter that any key matches.
		/// The second calls the before-write hook when Action is 1 and the before-read hook
		/// otherwise, for every matching key, because neither loop breaks after a match.
		/// </summary>
		public virtual unsafe void BeforExecuteValue(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			int ParameterID = 0;
			if (0 < ParametrList.Count)
			{
				do
				{
					foreach (KeyValuePair<string,IntPtr> item2 in cValueList )
					{
						if (ConfigSection.IsKeyValueContane(item2.Key, ConfigID, GroupID, ParameterID, -1))
						{
							GetParametr(ParameterID).isDoBefore = false;
							
						}
					}
					ParameterID++;
					
				}
				while (ParameterID < ParametrList.Count);
			}
			// Becomes true once any before-write hook has run in this call.
			bool IsOneBefore = false;
			int ParameterID1 = 0;
			if (0 < ParametrList.Count)
			{
				do
				{
					foreach (KeyValuePair<string,IntPtr> item3 in cValueList )
					{
						if (ConfigSection.IsKeyValueContane(item3.Key, ConfigID, GroupID, ParameterID1, -1))
						{
							if (Action == 1)
							{
								if (GetParametr(ParameterID1).isDoBefore)
								{
									// Because isDoBefore was cleared in the first pass, the first
									// matching key runs the hook. If a second key matches the same
									// parameter, isDoBefore and IsOneBefore are both true, so the
									// hook is skipped. For example, two keys for parameter 0 give
									// one BeforWriteValue call.
									if (!GetParametr(ParameterID1).isDoBefore || IsOneBefore)
									{
										GetParametr(ParameterID1).isDoBefore = true;
										continue;
									}
								}
								GetParametr(ParameterID1).BeforWriteValue(Session, ConfigID, GroupID, ParameterID1, cValueList, pProcessCallBack);
								IsOneBefore = true;
								GetParametr(ParameterID1).isDoBefore = true;
							}
							else
							{
								// No isDoBefore guard applies here, so a parameter matched by two
								// keys gets its before-read hook twice.
								GetParametr(ParameterID1).BeforReadValue(Session, ConfigID, GroupID, ParameterID1, cValueList, pProcessCallBack);
							}
						}
					}
					ParameterID1++;
					
				}
				while (ParameterID1 < ParametrList.Count);
			}
		}

		/// <summary>
		/// Collects the strings returned by each matching parameter's GetToRead into one list.
		/// Parameters whose hook returns null add nothing, and with no parameters or no matching
		/// keys the result is an empty list, never null.
		/// </summary>
		public unsafe List<string> GetToReadParam(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, bool* IsOpenSes)
		{
			int ParameterID = 0;
			List<string> Ret = new List<string>();
			if (0 < ParametrList.Count)
			{
				do
				{
					foreach (KeyValuePair<string,IntPtr> item2 in cValueList )
					{
						if (!ConfigSection.IsKeyValueContane(item2.Key, ConfigID, GroupID, ParameterID, -1))
						{
							continue;
						}
						Application.DoEvents();
						List<string> AdrRet = GetParametr(ParameterID).GetToRead(Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
						if (AdrRet != null)
						{
							Ret.AddRange(AdrRet);
						}
						// Stops after the first matching key, so each parameter is asked at most
						// once per call.
						break;
					}
					ParameterID++;
					
				}
				while (ParameterID < ParametrList.Count);
			}
			return Ret;
		}

		/// <summary>
		/// Unlike GetToReadParam, there is no break here, so SetReadData runs once for every key
		/// that matches a parameter.
		/// </summary>
		public unsafe void SetToReadParam(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, bool* IsOpenSes)
		{
			int ParameterID = 0;
			if (0 < ParametrList.Count)
			{
				do
				{
					foreach (KeyValuePair<string,IntPtr> item2 in cValueList )
					{
						if (!ConfigSection.IsKeyValueContane(item2.Key, ConfigID, GroupID, ParameterID, -1))
						{
							continue;
						}
						Application.DoEvents();
						GetParametr(ParameterID).SetReadData(Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
					}
					ParameterID++;
					
				}
				while (ParameterID < ParametrList.Count);
			}
		}

		/// <summary>
		/// Opens the session if the caller's flag says it is closed, fires OnBeforeExecuteGroup,
		/// then reads (Action 0) or writes (any other Action) each parameter that has a matching
		/// key.
		/// </summary>
		public virtual unsafe void ExecuteValue(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, bool* IsOpenSes)
		{
			// IsOpenSes is shared across calls, so only the first group executed opens the
			// session. The session is opened with identification only for reads: Action 0 gives
			// true, anything else false.
			if (*(byte*)IsOpenSes == 0)
			{
				byte IsIdentyf = (Action == 0 ? (byte)1 : (byte)0);
				dll.OpenSesWhithIdentif(Session, IsIdentyf == 1);
				*IsOpenSes = true;
			}
			
			// Copying the delegate to a local keeps a concurrent unsubscribe from leaving a null
			// between the check and the call.
			ExecuteGroupHandler b = onBeforeExecuteGroup;
			if (b != null)
			{
				b(this, Session, ConfigID, GroupID);
			}
			int ParameterID = 0;
			if (0 < ParametrList.Count)
			{
				do
				{
					foreach (KeyValuePair<string,IntPtr> item2 in cValueList )
					{
						if (!ConfigSection.IsKeyValueContane(item2.Key, ConfigID, GroupID, ParameterID, -1))
						{
							continue;
						}
						// Pumps pending window messages and pauses briefly between parameters, so
						// the UI keeps updating during a long pass.
						Application.DoEvents();
						Thread.Sleep(2);
						if (Action != 0)
						{
							GetParametr(ParameterID).WriteValue(Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
						}
						else
						{
							GetParametr(ParameterID).ReadValue(Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
						}
						// Only the first matching key triggers the parameter, so it is read or
						// written once.
						break;
					}
					ParameterID++;
					
				}
				while (ParameterID < ParametrList.Count);
			}
		}

		/// <summary>
		/// Differs from ExecuteValue in two ways. The session opens only when at least one
		/// parameter matches, and no group event is raised. After each read, the parameter's state
		/// handler runs and the first byte of pView is set to 1.
		/// </summary>
		public virtual unsafe void ExecuteValue40(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, REFRESH_VIEW* pView, bool* IsOpenSes)
		{
			int ParameterID = 0;
			if (0 < ParametrList.Count)
			{
				do
				{
					foreach (KeyValuePair<string,IntPtr> item2 in cValueList )
					{
						if (!ConfigSection.IsKeyValueContane(item2.Key, ConfigID, GroupID, ParameterID, -1))
						{
							continue;
						}
						if (*(byte*)IsOpenSes == 0)
						{
							byte IsIdentyf = (Action == 0 ? (byte)1 : (byte)0);
							dll.OpenSesWhithIdentif(Session, IsIdentyf == 1);
							*IsOpenSes = true;
						}
						Application.DoEvents();
						Thread.Sleep(2);
						if (Action != 0)
						{
							GetParametr(ParameterID).WriteValue(Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
						}
						else
						{
							GetParametr(ParameterID).ReadValue(Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
							// Lets the parameter report its refreshed state into pView right after
							// its read, before the flag byte is set.
							GetParametr(ParameterID).ValuesStateUpdated(ConfigID, GroupID, ParameterID, cValueList, pView);
							*(sbyte*)pView = 1;
						}
						break;
					}
					ParameterID++;
					
				}
				while (ParameterID < ParametrList.Count);
			}
		}

		/// <summary>
		/// Forwards the state update to each matching parameter once per matching key, without
		/// touching any session.
		/// </summary>
		public virtual unsafe void ValuesStateUpdated(int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, REFRESH_VIEW* pView)
		{
			int ParameterID = 0;
			if (0 < ParametrList.Count)
			{
				do
				{
					foreach (KeyValuePair<string,IntPtr> item2 in cValueList )
					{
						if (!ConfigSection.IsKeyValueContane(item2.Key, ConfigID, GroupID, ParameterID, -1))
						{
							continue;
						}
						GetParametr(ParameterID).ValuesStateUpdated(ConfigID, GroupID, ParameterID, cValueList, pView);
					}
					ParameterID++;
					
				}
				while (ParameterID < ParametrList.Count);
			}
		}

		/// <summary>
		/// Raises the group hook on its own, for callers that run the parameter passes separately
		/// from ExecuteValue.
		/// </summary>
		public void BeforeExecuteGroup(SESSION Session, int ConfigID, int GroupID)
		{
			ExecuteGroupHandler b = onBeforeExecuteGroup;
			if (b != null)
			{
				b(this, Session, ConfigID, GroupID);
			}
		}
	}
}
