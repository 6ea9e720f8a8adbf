/*
 * Holds one configuration page as a list of groups and a list of editors, and forwards each
 * descriptor query to the group chosen by ID. Query methods take pointers supplied by the caller
 * and fill them in, either directly or through the group. The execute and state-update methods
 * receive a dictionary of value pointers keyed by "config,group,parameter,value" strings. They
 * call each group that owns at least one of those keys. Disposal disposes each editor that
 * implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TPO.Config
{
    internal class ConfigItem : TreeItem, IDisposable
    {
       /// <summary>
       /// The execute and update loops pass each position in this list to GetGroup as the group ID.
       /// </summary>
       protected List<ConfigGroup> groupList;
       protected List<ConfigEditor> editorList;

        /// <summary>
        /// Registers the item as a CONFIG page and also creates both lists, so the item is usable
        /// right after construction.
        /// </summary>
        public ConfigItem(int ID, int CaptionID, [MarshalAs(UnmanagedType.U1)] bool visible)
        {
            Init(ID, CaptionID, visible, ItemType.PAGE, SectionType.CONFIG);
            groupList = new List<ConfigGroup>();
            editorList = new List<ConfigEditor>();
        }

        /// <summary>
        /// Leaves identification to a later Init(itemID, captionID, visible) call. The lists are
        /// still created so the add and query methods work before that call.
        /// </summary>
        public ConfigItem()
        {
            groupList = new List<ConfigGroup>();
            editorList = new List<ConfigEditor>();
        }

        private void DisposeLists()
        {
            groupList.Clear();
            var groups = groupList as IDisposable;
            if (groups != null)
            {
                groups.Dispose();
            }
			// Walks the editors by index and disposes those that implement IDisposable. The Count
			// check skips the do-while body on an empty list, where reading index 0 would throw.
			var i = 0;
			if (0 < editorList.Count)
			{
				do
				{
					var editorList3 = editorList[i] as IDisposable;
					if (editorList3 != null)
					{
						editorList3.Dispose();
					}
					++i;
				}
				while (i < editorList.Count);
			}
			var editorList2 = editorList as IDisposable;
			if (editorList2 != null)
			{
				editorList2.Dispose();
			}
        }

        public void Init(int itemID, int captionID, [MarshalAs(UnmanagedType.U1)] bool visible)
        {
            Init(itemID, captionID, visible, ItemType.PAGE, SectionType.CONFIG);
        }

        unsafe public void GetParameterSubGroupIndex(int GroupID, int ParameterID, int* pSubGroupIndex)
        {
            GetGroup(GroupID).GetParameterSubGroupIndex(ParameterID, pSubGroupIndex);
        }

        /// <summary>
        /// Only GroupCount is written, so the other fields of the descriptor keep whatever the
        /// caller put there.
        /// </summary>
        unsafe public void GetConfigDesc(CONFIG_DESC* pDesc)
        {
            pDesc->GroupCount = groupList.Count;
        }

        unsafe public void GetGroupDesc(int GroupID, GROUP_DESC* pDesc)
        {
            GetGroup(GroupID).GetGroupDesc(pDesc);
        }

        unsafe public void GetParameterDesc(int GroupID, int ParameterID, PARAMETER_DESC* pDesc)
        {
            GetGroup(GroupID).GetParameterDesc(ParameterID, pDesc);
        }

        unsafe public void GetGroupDesc40(int GroupID, GROUP_DESC40* pDesc)
        {
            GetGroup(GroupID).GetGroupDesc40(pDesc);
        }

        unsafe public void GetParameterDesc40(int GroupID, int ParameterID, PARAMETER_DESC40* pDesc)
        {
            GetGroup(GroupID).GetParameterDesc40(ParameterID, pDesc);
        }

        unsafe public void GetValueDesc(int GroupID, int ValueID, int* pCaptionID)
        {
            GetGroup(GroupID).GetValueDesc(ValueID, pCaptionID);
        }

        unsafe public void GetValueEditor(int GroupID, int ParameterID, int ValueID, int* pEditorID)
        {
            GetGroup(GroupID).GetValueEditor(ParameterID, ValueID, pEditorID);
        }

        public void AddGroup(ConfigGroup group)
        {
            groupList.Add(group);
        }

        /// <summary>
        /// Returns the new editor's position in the list: the first editor gets 0, the second gets
        /// 1.
        /// </summary>
        public int AddEditor(ConfigEditor editor)
        {
            editorList.Add(editor);
            return editorList.Count - 1;
        }

        unsafe public void  GetEditorCount(int* pCount)
        {
            *pCount = editorList.Count;
        }

        unsafe public void BeforExecuteValue(SESSION Session, byte Action, int ConfigID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
			// For each group index, the inner loop stops at the first key that names this ConfigID
			// and group. A group is therefore called at most once, and it receives the whole
			// dictionary, not just its own keys. For example, keys "1,0,3,0" and "1,2,4,0" with
			// ConfigID 1 call groups 0 and 2 and skip group 1.
			for (var i = 0; i < groupList.Count; i++)
			{
				foreach (var pair in cValueList)
				{
					if (ConfigSection.IsKeyValueContane(pair.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).BeforExecuteValue(Session, Action, ConfigID, i, cValueList, pProcessCallBack);
						break;
					}
				}
			}
        }

        unsafe public void ExecuteValue(SESSION Session, byte Action, int ConfigID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, bool* IsOpenSes)
        {
			// Uses the same group selection as BeforExecuteValue. IsOpenSes is passed through
			// unchanged to every group that matches.
			for (var i = 0; i < groupList.Count; i++)
			{
				foreach (var pair in cValueList)
				{
					if (ConfigSection.IsKeyValueContane(pair.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).ExecuteValue(Session, Action, ConfigID, i, cValueList, pProcessCallBack, IsOpenSes);
						break;
					}
				}
			}
        }

        unsafe public void ExecuteValue40(SESSION Session, byte Action, int ConfigID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, REFRESH_VIEW* pView, bool* IsOpenSes)
        {
			// Uses the same selection rule, and pView goes to every group that matches.
			for (var i = 0; i < groupList.Count; i++)
			{
				foreach (var pair in cValueList)
				{
					if (ConfigSection.IsKeyValueContane(pair.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).ExecuteValue40(Session, Action, ConfigID, i, cValueList, pProcessCallBack, pView, IsOpenSes);
						break;
					}
				}
			}
        }

        unsafe public void ValuesStateUpdated(int ConfigID, Dictionary<string, IntPtr> cValueList, REFRESH_VIEW* pView)
        {
			// Uses the same selection rule. Groups with no key for this ConfigID get no
			// state-update call.
			for (var i = 0; i < groupList.Count; i++)
			{
				foreach (var pair in cValueList)
				{
					if (ConfigSection.IsKeyValueContane(pair.Key, ConfigID, i, -1, -1))
					{
						GetGroup(i).ValuesStateUpdated(ConfigID, i, cValueList, pView);
						break;
					}
				}
			}
        }

        /// <summary>
        /// Only the explicit path (true) disposes the lists. When called from a finalizer (false),
        /// other managed objects may already have been finalized, so they are left alone.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeLists();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
