/*
 * Groups configuration parameters under one caption and runs read, write, pre-execution and
 * state-update passes over them for a dictionary of requested values. Each pass walks the
 * parameters by position. It asks ConfigSection.IsKeyValueContane whether any key of cValueList
 * belongs to that config, group and parameter index, and forwards matching ones to the
 * ConfigParametr returned by GetParametr. ExecuteValue and ExecuteValue40 share a session flag
 * through a pointer, so the session is opened once, on the first matching parameter, and stays
 * marked open for the caller. Init must run before parameters or values are added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace TPO.Config
{
  internal partial class ConfigGroup
  {
    /// <summary>
    /// Parameters in insertion order; every loop below passes a position in this list as the
    /// parameter id to GetParametr, and the group descriptors report its count.
    /// </summary>
    private List<ConfigParametr> ParametrList;
    /// <summary>
    /// Caption ids appended by AddValue; only the count leaves this class, through the group
    /// descriptors.
    /// </summary>
    private List<int> ValuesList;
    private int CaptionID;
    public bool Visible;
    public bool isStopByGroup;
    public bool isReadGroup;
    public bool isOneBefore;

    public ConfigGroup(int CaptionID)
    {
      this.Init(CaptionID);
    }

    /// <summary>
    /// Leaves ParametrList and ValuesList null, so Init must run before AddParametr, AddValue or
    /// either GetGroupDesc method, which would otherwise throw NullReferenceException.
    /// </summary>
    public ConfigGroup()
    {
      this.Visible = true;
    }

    public void Init(int CaptionID)
    {
      this.ParametrList = new List<ConfigParametr>();
      this.ValuesList = new List<int>();
      this.CaptionID = CaptionID;
      this.Visible = true;
      this.isOneBefore = false;
      this.isStopByGroup = false;
      this.isReadGroup = false;
    }

    public unsafe void GetParameterSubGroupIndex(int ParameterID, int* pSubGroupIndex)
    {
      this.GetParametr(ParameterID).GetParameterSubGroupIndex(pSubGroupIndex);
    }

    /// <summary>
    /// Fills the native descriptor by byte offset: 0 caption id, 4 parameter count, 8 value count;
    /// the offsets must match the GROUP_DESC layout.
    /// </summary>
    public unsafe void GetGroupDesc(GROUP_DESC* pDesc)
    {
      *(int*)pDesc = this.CaptionID;
      *(int*)((byte*)pDesc + 4) = this.ParametrList.Count;
      *(int*)((byte*)pDesc + 8) = this.ValuesList.Count;
    }

    public unsafe void GetParameterDesc(int ParameterID, PARAMETER_DESC* pDesc)
    {
      this.GetParametr(ParameterID).GetParameterDesc(pDesc);
    }

    public unsafe void GetValueEditor(int ParameterID, int ValueID, int* pEditorID)
    {
      this.GetParametr(ParameterID).GetValueEditor(ValueID, pEditorID);
    }

    /// <summary>
    /// Same layout as GetGroupDesc, plus Visible as one byte at offset 12 and a constant 1 at
    /// offset 13.
    /// </summary>
    public unsafe void GetGroupDesc40(GROUP_DESC40* pDesc)
    {
      *(int*)pDesc = this.CaptionID;
      *(int*)((byte*)pDesc + 4) = this.ParametrList.Count;
      *(int*)((byte*)pDesc + 8) = this.ValuesList.Count;
      *(bool*)((byte*)pDesc + 12) = this.Visible;
      *(sbyte*)((byte*)pDesc + 13) = 1;
    }

    public unsafe void GetParameterDesc40(int ParameterID, PARAMETER_DESC40* pDesc)
    {
      this.GetParametr(ParameterID).GetParameterDesc40(pDesc);
    }

    public void AddParametr(ConfigParametr parametr)
    {
      this.ParametrList.Add(parametr);
    }

    public void AddValue(int ValueCaptionID)
    {
      this.ValuesList.Add(ValueCaptionID);
    }

    /// <summary>
    /// Runs the pre-hooks. For each parameter index, every key of cValueList is tested; Action 1
    /// calls BeforWriteValue and any other value calls BeforReadValue. The hook runs once per
    /// matching key, so a parameter with two matching keys is called twice. An empty ParametrList
    /// returns at once.
    /// </summary>
    public virtual unsafe void BeforExecuteValue(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      int index1 = 0;
      if (0 >= this.ParametrList.Count)
        return;
      do
      {
        Dictionary<string, IntPtr>.Enumerator enumerator = cValueList.GetEnumerator();
        if (enumerator.MoveNext())
        {
          do
          {
            KeyValuePair<string, IntPtr> current = enumerator.Current;
            if (ConfigSection.IsKeyValueContane(current.Key, ConfigID, GroupID, index1, -1))
            {
              if ((int) Action == 1)
                this.GetParametr(index1).BeforWriteValue(Session, ConfigID, GroupID, index1, cValueList, pProcessCallBack);
              else
                this.GetParametr(index1).BeforReadValue(Session, ConfigID, GroupID, index1, cValueList, pProcessCallBack);
            }
          }
          while (enumerator.MoveNext());
        }
        ++index1;
      }
      while (index1 < this.ParametrList.Count);
    }

    /// <summary>
    /// Reads or writes each parameter that has at least one key accepted by IsKeyValueContane. The
    /// key scan stops at the first match, so each parameter is handled at most once per call.
    /// Action 0 reads and any other value writes.
    /// </summary>
    public virtual unsafe void ExecuteValue(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, bool* IsOpenSes)
    {
      int index1 = 0;
      if (0 >= this.ParametrList.Count)
        return;
      do
      {
        bool isFound = false;
        Dictionary<string, IntPtr>.Enumerator enumerator = cValueList.GetEnumerator();
        while (enumerator.MoveNext())
        {
          KeyValuePair<string, IntPtr> current = enumerator.Current;
          if (ConfigSection.IsKeyValueContane(current.Key, ConfigID, GroupID, index1, -1))
          {
            isFound = true;
            break;
          }
        }
        if (isFound)
        {
          // The session is opened only when a parameter matches, and the flag is set through the
          // pointer so later parameters and callers sharing it do not reopen it; with no match no
          // session is opened.
          if (!*IsOpenSes)
          {
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            *IsOpenSes = true;
          }
          // Pumps pending window messages and pauses 2 ms before each transfer, so the UI thread
          // keeps processing messages during a long pass.
          Application.DoEvents();
          Thread.Sleep(2);
          if ((int) Action == 0)
            this.GetParametr(index1).ReadValue(Session, ConfigID, GroupID, index1, cValueList, pProcessCallBack);
          else
            this.GetParametr(index1).WriteValue(Session, ConfigID, GroupID, index1, cValueList, pProcessCallBack);
        }
        ++index1;
      }
      while (index1 < this.ParametrList.Count);
    }

    /// <summary>
    /// Same flow as ExecuteValue, but after each read the parameter's ValuesStateUpdated hook is
    /// raised and the first byte of pView is set to 1; writes leave pView unchanged.
    /// </summary>
    public virtual unsafe void ExecuteValue40(SESSION Session, byte Action, int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack, REFRESH_VIEW* pView, bool* IsOpenSes)
    {
      int index1 = 0;
      if (0 >= this.ParametrList.Count)
        return;
      do
      {
        bool isFound = false;
        Dictionary<string, IntPtr>.Enumerator enumerator = cValueList.GetEnumerator();
        while (enumerator.MoveNext())
        {
          KeyValuePair<string, IntPtr> current = enumerator.Current;
          if (ConfigSection.IsKeyValueContane(current.Key, ConfigID, GroupID, index1, -1))
          {
            isFound = true;
            break;
          }
        }
        if (isFound)
        {
          if (!*IsOpenSes)
          {
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            *IsOpenSes = true;
          }
          Application.DoEvents();
          Thread.Sleep(2);
          if ((int) Action == 0)
          {
            this.GetParametr(index1).ReadValue(Session, ConfigID, GroupID, index1, cValueList, pProcessCallBack);
            this.GetParametr(index1).ValuesStateUpdated(ConfigID, GroupID, index1, cValueList, pView);
            *((sbyte*) pView) = (sbyte) 1;
          }
          else
            this.GetParametr(index1).WriteValue(Session, ConfigID, GroupID, index1, cValueList, pProcessCallBack);
        }
        ++index1;
      }
      while (index1 < this.ParametrList.Count);
    }

    /// <summary>
    /// Raises ValuesStateUpdated once for every key of cValueList that IsKeyValueContane accepts
    /// for each parameter, without opening a session or pumping messages.
    /// </summary>
    public virtual unsafe void ValuesStateUpdated(int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList, REFRESH_VIEW* pView)
    {
      int index1 = 0;
      if (0 >= this.ParametrList.Count)
        return;
      do
      {
        Dictionary<string, IntPtr>.Enumerator enumerator = cValueList.GetEnumerator();
        if (enumerator.MoveNext())
        {
          do
          {
            KeyValuePair<string, IntPtr> current = enumerator.Current;
            if (ConfigSection.IsKeyValueContane(current.Key, ConfigID, GroupID, index1, -1))
              this.GetParametr(index1).ValuesStateUpdated(ConfigID, GroupID, index1, cValueList, pView);
          }
          while (enumerator.MoveNext());
        }
        ++index1;
      }
      while (index1 < this.ParametrList.Count);
    }
  }
}
