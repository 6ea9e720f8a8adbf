/*
 * Builds state pages as a tree and dispatches value reads down it. StateSection finds a StateItem
 * by state ID. Each item holds StateGroup objects, and each group holds StateParametr objects and
 * value IDs. A child's ID is its index in the parent's list when it was added.
 * StateSection.GetStateValue splits a caller array of 32-byte STATE_VALUE records into runs with
 * the same StateID and passes each run to its item. The item raises OnBefoRead, then regroups the
 * records by GroupID and hands each non-empty subset to its group. The IntPtr lists point into
 * caller memory. Disposal cascades from item to groups to parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using TPO.Config;
using TPO;

namespace TPO.State
{
    /// <summary>
    /// One parameter row of a group. Caption and subgroup come from the constructor; ParametrID is
    /// assigned by StateGroup.AddParametr.
    /// </summary>
    public class StateParametr : IDisposable
    {
        /// <summary>
        /// The class has no finalizer, so only the public Dispose calls this, with B true. The
        /// false path does nothing.
        /// </summary>
        protected unsafe virtual void Dispose(bool B)
        {
            if (B)
            {
                DisposeAll();
            }
        }

        public unsafe event GetStateValueExecute OnGetStateValue
        {
            add
            {
                lock (this)
                {
                    onGetStateValue = (GetStateValueExecute)Delegate.Combine(onGetStateValue, value);
                }
            }
            remove
            {
                lock (this)
                {
                    onGetStateValue = (GetStateValueExecute)Delegate.Remove(onGetStateValue, value);
                }
            }
        }

        protected unsafe void raise_OnGetStateValue(char * value0, STATE_VALUE * value1)
        {
            GetStateValueExecute d = onGetStateValue;
            if (d != null)
            {
                d.Invoke(value0, value1);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public StateParametr(int captionID, int subGroupIndex)
        {
            this.captionID = captionID;
            this.subGroupIndex = subGroupIndex;

            viewersList = new List<int>();
        }

        /// <summary>
        /// List&lt;int&gt; does not implement IDisposable, so the type check fails and only Clear
        /// has an effect.
        /// </summary>
        private void DisposeAll()
        {
            viewersList.Clear();

            if (viewersList is IDisposable)
            {
                {
                    ((IDisposable)viewersList).Dispose();
                };
            }
        }

        /// <summary>
        /// No duplicate check: adding the same viewer ID twice stores it twice.
        /// </summary>
        public void AddViewer(int viewerID)
        {
            viewersList.Add(viewerID);
        }

        private GetStateValueExecute onGetStateValue;
        private int captionID;
        /// <summary>
        /// Stays 0 until AddParametr sets it to the parameter's index.
        /// </summary>
        private int parametrID;
        private int subGroupIndex;
        private List<int> viewersList;

        public int CaptionID
        {
            get
            {
                return captionID;
            }
            set
            {
                captionID = value;
            }
        }

        public int ParametrID
        {
            get
            {
                return parametrID;
            }
            set
            {
                parametrID = value;
            }
        }

        public int SubGroupIndex
        {
            get
            {
                return subGroupIndex;
            }
            set
            {
                subGroupIndex = value;
            }
        }

        public unsafe delegate void GetStateValueExecute(char * Ident, STATE_VALUE * value);
    }

    public class StateGroup : IDisposable
    {
        protected unsafe virtual void Dispose(bool B)
        {
            if (B)
            {
                DisposeAll();
            }
        }

        public unsafe event GetGroupValueExecute OnGetGroupValue
        {
            add
            {
                lock (this)
                {
                    onGetGroupValue = (GetGroupValueExecute)Delegate.Combine(onGetGroupValue, value);
                }
            }
            remove
            {
                lock (this)
                {
                    onGetGroupValue = (GetGroupValueExecute)Delegate.Remove(onGetGroupValue, value);
                }
            }
        }

        protected unsafe void raise_OnGetGroupValue(object value0, SESSION value1, List<IntPtr> value2, void * value3, bool * value4)
        {
            GetGroupValueExecute d = onGetGroupValue;
            if (d != null)
            {
                d.Invoke(value0, value1, value2, value3, value4);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// groupID stays 0 until StateItem.AddGroup assigns the group's index.
        /// </summary>
        public StateGroup(int captionID)
        {
            readAll = false;

            this.captionID = captionID;

            parametersList = new List<StateParametr>();
            valuesList = new List<int>();
        }

        /// <summary>
        /// Disposes every parameter, skipping null entries, and then clears both lists. As above,
        /// the IDisposable checks on the lists never succeed.
        /// </summary>
        private void DisposeAll()
        {
            for (int idx = 0; idx < parametersList.Count; idx++)
            {
                IDisposable disposable = parametersList[idx];

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            parametersList.Clear();
            if (parametersList is IDisposable)
            {
                {
                    ((IDisposable)parametersList).Dispose();
                };
            }

            valuesList.Clear();
            if (valuesList is IDisposable)
            {
                {
                    ((IDisposable)valuesList).Dispose();
                };
            }
        }

        /// <summary>
        /// A value's ID is its position in the list. Duplicates are kept, and each gets its own
        /// position.
        /// </summary>
        public void AddValue(int valueID)
        {
            valuesList.Add(valueID);
        }

        public void AddParametr(StateParametr parametr)
        {
            parametersList.Add(parametr);
            // The ID is the new last index, so the third parameter added gets 2. Adding the same
            // object twice leaves it in two slots, carrying only the later index.
            parametr.ParametrID = parametersList.Count - 1;
        }

        private GetGroupValueExecute onGetGroupValue;
        private int captionID;
        private int groupID;
        private bool readAll;
        /// <summary>
        /// Raw pointer stored and returned as given. This class never allocates or frees it, and
        /// disposal does not touch it.
        /// </summary>
        private unsafe ushort * hy;
        private List<StateParametr> parametersList;
        private List<int> valuesList;

        public int CaptionID
        {
            get
            {
                return captionID;
            }
            set
            {
                captionID = value;
            }
        }

        public int GroupID
        {
            get
            {
                return groupID;
            }
            set
            {
                groupID = value;
            }
        }

        public int ParameterCount
        {
            get
            {
                return parametersList.Count;
            }
        }

        public int ValueCount
        {
            get
            {
                return valuesList.Count;
            }
        }

        public bool ReadAll
        {
            get
            {
                return readAll;
            }
            set
            {
                readAll = value;
            }
        }

        /// <summary>
        /// The @ prefix is needed because params is a C# keyword.
        /// </summary>
        public unsafe ushort * @params
        {
            get
            {
                return hy;
            }
            set
            {
                hy = value;
            }
        }

        public unsafe delegate void GetGroupValueExecute(object sender, SESSION Session, List<IntPtr> values, void * pProcessCallBack, bool * IsOpenSes);
    }

    /// <summary>
    /// Tree page for one state: its groups plus the config editors used as viewers.
    /// </summary>
    public class StateItem : TreeItem, IDisposable
    {
        protected virtual void Dispose(bool B)
        {
            if (B)
            {
                DisposeAll();
            }
        }

        public unsafe event StateValueExecute OnBefoRead
        {
            add
            {
                lock (this)
                {
                    onBefoRead = (StateValueExecute)Delegate.Combine(onBefoRead, value);
                }
            }
            remove
            {
                lock (this)
                {
                    onBefoRead = (StateValueExecute)Delegate.Remove(onBefoRead, value);
                }
            }
        }

        protected unsafe void raise_OnBefoRead(SESSION value0, List<IntPtr> value1, void * value2)
        {
            StateValueExecute d = onBefoRead;
            if (d != null)
            {
                d.Invoke(value0, value1, value2);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public StateItem(int itemID, int captionID, bool visible)
        {
            InitItem(itemID, captionID, visible);
        }

        /// <summary>
        /// Leaves groupsList and editorList null. A subclass must call InitItem before AddGroup,
        /// AddViewer, the counts, GetStateValue or Dispose, or those calls throw
        /// NullReferenceException.
        /// </summary>
        public StateItem()
        {
        }

        private void DisposeAll()
        {
            for (int idx = 0; idx < groupsList.Count; idx++)
            {
                IDisposable disposable = groupsList[idx];

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            groupsList.Clear();
            if (groupsList is IDisposable)
            {
                {
                    ((IDisposable)groupsList).Dispose();
                };
            }

            // Editors are disposed only if they implement IDisposable; all of them are then
            // removed from the list.
            for (int i = 0; i < editorList.Count; i++)
            {
                IDisposable disposable = editorList[i] as IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            editorList.Clear();
            if (editorList is IDisposable)
            {
                {
                    ((IDisposable)editorList).Dispose();
                };
            }
        }

        /// <summary>
        /// ViewerID is the index returned by AddViewer. An out-of-range value throws
        /// ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public unsafe void GetViewerDesc(int ViewerID, VIEWER_DESC * pDesc)
        {
            editorList[ViewerID].GetViewerDesc(pDesc);
        }

        public unsafe void GetViewerItemCaptionID(int ViewerID, int ItemID, int * pCaptionID)
        {
            editorList[ViewerID].GetViewerItemDesc(ItemID, pCaptionID);
        }

        /// <summary>
        /// OnBefoRead sees the whole batch first. Then each group gets only the records whose
        /// GroupID equals its index. Example: with two groups and records whose GroupIDs are 0, 1,
        /// 0, group 0 gets the first and third and group 1 gets the second. A record whose GroupID
        /// matches no group is passed to none. The scan costs groups times records.
        /// </summary>
        public virtual unsafe void GetStateValue(SESSION Session, List<IntPtr> values, void * pProcessCallBack)
        {
            raise_OnBefoRead(Session, values, pProcessCallBack);

            for (int idx = 0; idx < groupsList.Count; idx++)
            {
                List<IntPtr> list = new List<IntPtr>();

                for (int idxValue = 0; idxValue < values.Count; idxValue++)
                {
                    STATE_VALUE* value = StateSection.GetValue(values[idxValue]);

                    if (value->GroupID == groupsList[idx].GroupID)
                    {
                        IntPtr ptr = (IntPtr)value;
                        list.Add(ptr);
                    }
                }

                // Groups with no matching record are not called at all.
                if (list.Count > 0)
                {
                    groupsList[idx].GetStateValue(Session, list, pProcessCallBack);
                }
            }
        }

        public void AddGroup(StateGroup group)
        {
            groupsList.Add(group);
            // The group's ID is its list index. This is the number GetStateValue compares against
            // each record's GroupID.
            group.GroupID = groupsList.Count - 1;
        }

        public int AddViewer(ConfigEditor editor)
        {
            editorList.Add(editor);
            // The returned index is the ViewerID that GetViewerDesc and GetViewerItemCaptionID
            // expect.
            return editorList.Count - 1;
        }

        private StateValueExecute onBefoRead;
        private int captionID;
        private List<StateGroup> groupsList;
        private List<ConfigEditor> editorList;

        public int ViewersCount
        {
            get
            {
                return editorList.Count;
            }
        }

        public int GroupsCount
        {
            get
            {
                return groupsList.Count;
            }
        }

        public int CaptionID
        {
            get
            {
                return captionID;
            }
            set
            {
                captionID = value;
            }
        }

        /// <summary>
        /// Calling this a second time replaces both lists and drops earlier groups and editors
        /// without disposing them.
        /// </summary>
        protected void InitItem(int itemID, int captionID, bool visible)
        {
            Init(itemID, captionID, visible, ItemType.PAGE, SectionType.STATE);

            groupsList = new List<StateGroup>();
            editorList = new List<ConfigEditor>();
        }

        public unsafe delegate void StateValueExecute(SESSION Session, List<IntPtr> values, void * pProcessCallBack);
    }

    public partial class StateSection : SectionDict
    {
        /// <summary>
        /// Output-pointer wrappers: each looks up the item for StateID and writes one answer into
        /// caller memory.
        /// </summary>
        public unsafe void GetViewerCount(int StateID, int* pCount)
        {
            *pCount = GetStateItem(StateID).ViewersCount;
        }

        public unsafe void GetViewerDesc(int StateID, int ViewerID, VIEWER_DESC* pDesc)
        {
            GetStateItem(StateID).GetViewerDesc(ViewerID, pDesc);
        }

        public unsafe void GetViewerItemDesc(int StateID, int ViewerID, int ItemID, int* pCaptionID)
        {
            GetStateItem(StateID).GetViewerItemCaptionID(ViewerID, ItemID, pCaptionID);
        }

        public unsafe void GetStateGroupCount(int StateID, int* pCount)
        {
            *pCount = GetStateItem(StateID).GroupsCount;
        }

        public unsafe void GetStateGroupDesc(int StateID, int GroupID, STATE_GROUP_DESC* pDesc)
        {
            GetStateItem(StateID).GetStateGroupDesc(GroupID, pDesc);
        }

        public unsafe void GetStateParameterDesc(int StateID, int GroupID, int ParameterID, int* pCaptionID)
        {
            *pCaptionID = GetStateItem(StateID).GetStateParameterCaptionID(GroupID, ParameterID);
        }

        public unsafe void GetStateParameterSubGroupIndex(int StateID, int GroupID, int ParameterID, int* pSubGroupIndex)
        {
            *pSubGroupIndex = GetStateItem(StateID).GetStateParameterSubGroupIndex(GroupID, ParameterID);
        }

        public unsafe void GetStateValueDesc(int StateID, int GroupID, int ValueID, int* pCaptionID)
        {
            *pCaptionID = GetStateItem(StateID).GetStateValueCaptionID(GroupID, ValueID);
        }

        public unsafe void GetStateValueViewer(int StateID, int GroupID, int ParameterID, int ValueID, int* pViewerID)
        {
            *pViewerID = GetStateItem(StateID).GetStateValueViewerID(GroupID, ParameterID, ValueID);
        }

        /// <summary>
        /// Reinterprets the pointer with no check: it must point to a live STATE_VALUE.
        /// </summary>
        public static unsafe STATE_VALUE* GetValue(IntPtr ptr)
        {
            return (STATE_VALUE*)ptr.ToPointer();
        }

        /// <summary>
        /// Runs are built from adjacent records only. Records with StateIDs 2, 2, 5, 2 lead to
        /// three calls: item 2 with two records, item 5 with one, then item 2 again with one. With
        /// Count 0 no item is called, but the session flags are still reset and checked.
        /// </summary>
        public unsafe void GetStateValue(SESSION Session, STATE_VALUE* pValue, uint Count, void* pProcessCallBack)
        {
            // Cleared before any reading, so afterwards it shows whether some handler in this
            // batch opened a session.
            Module1.DlmsSessionOpen = false;
            dlms_vers.Protocol.CloseByError = true;

            int groupID = -1;
            List<IntPtr> values = new List<IntPtr>();
            values.Clear();
            if (Count > 0)
            {
                STATE_VALUE* value = pValue;
                for (uint i = 0; i < Count; i++)
                {

                    if (value->StateID == groupID)
                    {
                        IntPtr ptr = (IntPtr)value;
                        values.Add(ptr);
                    }
                    else
                    {
                        // A change of StateID ends the current run. That run is dispatched before
                        // the new one starts with this record.
                        if (values.Count > 0)
                        {
                            GetStateItem(groupID).GetStateValue(Session, values, pProcessCallBack);
                        }
                        values.Clear();
                        groupID = value->StateID;
                        IntPtr ptr = (IntPtr)value;
                        values.Add(ptr);
                    }
                    // Advances a fixed 32 bytes, so the caller's array must use a 32-byte stride
                    // per STATE_VALUE.
                    value = (STATE_VALUE*)((byte*)value + 32);
                }
            }
            // The last run has no following record to trigger it, so it is dispatched here.
            if (values.Count > 0)
            {
                GetStateItem(groupID).GetStateValue(Session, values, pProcessCallBack);
            }
            values.Clear();

            // The session is closed once for the whole batch, and only if a handler reported
            // opening it.
            if (Module1.DlmsSessionOpen)
            {
                dlms_vers.Prot.dll.dlms_CloseSession(Session);
            }
        }
    }
}
