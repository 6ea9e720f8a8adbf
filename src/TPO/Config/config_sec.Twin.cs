/*
 * Describes one configurable parameter and forwards read, write and pre-execution requests to
 * subscribed handlers. ConfigGroup calls ReadValue, WriteValue, BeforReadValue, BeforWriteValue
 * and ValuesStateUpdated. Each of the first four wraps its ids and value dictionary in a new
 * ConfigRequest and raises the matching event, and none of the five does anything when no handler
 * is attached. The descriptor methods copy caption, access type and visibility into native
 * structures.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;

namespace TPO.Config
{
    public class ConfigParametr
    {
        public event ExecuteValueHandler OnRead;
        public event ExecuteValueHandler OnWrite;
        public event ExecuteValueHandler OnBeforeExecute;
        public event ExecuteValueHandler OnBeforeRead;
        public event ValuesStateUpdatedHandler OnValuesStateUpdated;
        /// <summary>
        /// Editor ids appended by AddEditor in call order.
        /// </summary>
        private List<int> _editorIDList;
        private int _subGroupIndex;
        private int _captionID;
        private byte _paramType;
        public byte Visible;
        public string ObisCode;

        /// <summary>
        /// ObisCode must be assigned after Init, because Init resets it to an empty string.
        /// </summary>
        public ConfigParametr(int CaptionID, ParameterAccessType ParamType, int SubGroupIndex, string obisCode)
        {
            this.Init(CaptionID, ParamType, SubGroupIndex);
            this.ObisCode = obisCode;
        }

        public ConfigParametr(int CaptionID, ParameterAccessType ParamType, int SubGroupIndex)
        {
            this.Init(CaptionID, ParamType, SubGroupIndex);
        }

        public void Init(int CaptionID, ParameterAccessType ParamType, int SubGroupIndex)
        {
            // Visible defaults to 1, so a new parameter is shown; the access type is kept as a
            // byte for the native descriptors.
            this.Visible = 1;
            this._captionID = CaptionID;
            this._paramType = (byte)ParamType;
            this._subGroupIndex = SubGroupIndex;
            this._editorIDList = new List<int>();
            this.ObisCode = "";
        }

        public unsafe void GetParameterSubGroupIndex(int* pSubGroupIndex)
        {
            *pSubGroupIndex = this._subGroupIndex;
        }

        public void AddEditor(int EditorId)
        {
            this._editorIDList.Add(EditorId);
        }

        /// <summary>
        /// Writes the caption id at byte offset 0 and the access type at offset 4 of the native
        /// PARAMETER_DESC.
        /// </summary>
        public unsafe void GetParameterDesc(PARAMETER_DESC* pDesc)
        {
            *((int*)pDesc) = this._captionID;
            *(byte*)((byte*)pDesc + 4) = this._paramType;
        }

        /// <summary>
        /// Extends GetParameterDesc with Visible at offset 5 and a constant 1 at offset 6.
        /// </summary>
        public unsafe void GetParameterDesc40(PARAMETER_DESC40* pDesc)
        {
            *((int*)pDesc) = this._captionID;
            *(byte*)((byte*)pDesc + 4) = this._paramType;
            *(byte*)((byte*)pDesc + 5) = this.Visible;
            *(sbyte*)((byte*)pDesc + 6) = 1;
        }

        public unsafe void ReadValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null delegate to invoke.
            ExecuteValueHandler onRead = this.OnRead;
            if (onRead != null)
            {
                onRead(this, Session, configRequest, pProcessCallBack);
            }
        }

        public unsafe void WriteValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            ExecuteValueHandler onWrite = this.OnWrite;
            if (onWrite != null)
            {
                onWrite(this, Session, configRequest, pProcessCallBack);
            }
        }

        /// <summary>
        /// Raises OnBeforeExecute; there is no separate before-write event.
        /// </summary>
        public unsafe void BeforWriteValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            ExecuteValueHandler onBeforeExecute = this.OnBeforeExecute;
            if (onBeforeExecute != null)
            {
                onBeforeExecute(this, Session, configRequest, pProcessCallBack);
            }
        }

        public unsafe void BeforReadValue(SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            ExecuteValueHandler onBeforeRead = this.OnBeforeRead;
            if (onBeforeRead != null)
            {
                onBeforeRead(this, Session, configRequest, pProcessCallBack);
            }
        }

        /// <summary>
        /// Unlike the other forwarders, passes the ids and pView straight to the handler without
        /// building a ConfigRequest.
        /// </summary>
        public unsafe void ValuesStateUpdated(int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, REFRESH_VIEW* pView)
        {
            ValuesStateUpdatedHandler onValuesStateUpdated = this.OnValuesStateUpdated;
            if (onValuesStateUpdated != null)
            {
                onValuesStateUpdated(this, ConfigID, GroupID, ParameterID, cValueList, pView);
            }
        }

        /// <summary>
        /// Shared signature for OnRead, OnWrite, OnBeforeExecute and OnBeforeRead; sender is the
        /// parameter that raised the event.
        /// </summary>
        public unsafe delegate void ExecuteValueHandler(ConfigParametr sender, SESSION Session, ConfigRequest configRequest, void* pProcessCallBack);
    }
}
