using System;
using System.Collections.Generic;
using Microsoft.Win32;
using static ce308.Prot;
using TPO.Config;

namespace TPO.State
{
	/// <summary>
	/// Секция состояния
	/// </summary>
    public partial class StateSection : SectionDict
	{

        /// <summary>
        /// This is a linear search that returns the first record matching group, parameter and
        /// value. A null pointer ends the search early with null.
        /// </summary>
        public static unsafe STATE_VALUE* GetValue(int groupId, int parametrId, int valueId, List<IntPtr> values)
        {
            for (int i = 0; i < values.Count; i++)
            {
                IntPtr ptr = values[i];

                STATE_VALUE* ret = (STATE_VALUE*)ptr.ToPointer();

                if (ret == null)
                {
                    return null;
                }

                if (ret->GroupID == groupId && ret->ParametrID == parametrId && ret->ValueID == valueId)
                {
                    return ret;
                }
            }

            return null;

        }

        /// <summary>
        /// Only parameter and value are compared, so the list should already be restricted to one
        /// group, as the per-group lists built by StateItem are.
        /// </summary>
        public static unsafe STATE_VALUE* GetValue(int parametrId, int valueId, List<IntPtr> values)
        {
            for (int i = 0; i < values.Count; i++)
            {
                IntPtr ptr = values[i];

                STATE_VALUE* ret = (STATE_VALUE*)ptr.ToPointer();

                if (ret->ParametrID == parametrId && ret->ValueID == valueId)
                {
                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// No copy is made. The pointer refers to the host's buffer and is valid only while that
        /// buffer is.
        /// </summary>
        public static unsafe STATE_VALUE* GetValue(IntPtr ptr)
        {
            STATE_VALUE* ret = (STATE_VALUE*)ptr.ToPointer();
            return ret;
        }

        /// <summary>
        /// Возвращает количество просмотрщиков
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="pCount">Количество просмотрщиков</param>
        public unsafe void GetViewerCount(int StateID, int* pCount)
        {
            *pCount = GetStateItem(StateID).ViewersCount;
        }

        /// <summary>
        /// Возвращает описание просмотрщика
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="ViewerID">ID просмотрщика</param>
        /// <param name="pDesc">Указатель на структуру</param>
        public unsafe void GetViewerDesc(int StateID, int ViewerID, VIEWER_DESC* pDesc)
        {
            GetStateItem(StateID).GetViewerDesc(ViewerID, pDesc);
        }


        /// <summary>
        /// Возвращает элементы просмотрщика
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="ViewerID">ID просмотрщика</param>
        /// <param name="ItemID">ID элемента</param>
        /// <param name="pCaptionID">Id заголовка</param>
        public unsafe void GetViewerItemDesc(int StateID, int ViewerID, int ItemID, int* pCaptionID)
        {
            GetStateItem(StateID).GetViewerItemCaptionID(ViewerID, ItemID, pCaptionID);
        }

        /// <summary>
        /// Возвращает число групп в списке
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="pCount">Указатель на количество</param>
        public unsafe void GetStateGroupCount(int StateID, int* pCount)
        {
            *pCount = GetStateItem(StateID).GroupsCount;
        }

        /// <summary>
        /// Возвращает описание группы параметров
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="GroupID">ID группы</param>
        /// <param name="pDesc">Указатель на структуру</param>
        public unsafe void GetStateGroupDesc(int StateID, int GroupID, STATE_GROUP_DESC* pDesc)
        {
            GetStateItem(StateID).GetStateGroupDesc(GroupID, pDesc);
        }

        /// <summary>
        /// Возвращает описание параметра состояния
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="GroupID">ID группы</param>
        /// <param name="ParameterID">ID параметра</param>
        /// <param name="pCaptionID">Id заголовка</param>
        public unsafe void GetStateParameterDesc(int StateID, int GroupID, int ParameterID, int* pCaptionID)
        {
            *pCaptionID = GetStateItem(StateID).GetStateParameterCaptionID(GroupID, ParameterID);
        }

        /// <summary>
        /// Возвращает описание параметра состояния
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="GroupID">ID группы</param>
        /// <param name="ParameterID">ID параметра</param>
        /// <param name="pSubGroupIndex">Индекс группы</param>
        public unsafe void GetStateParameterSubGroupIndex(int StateID, int GroupID, int ParameterID, int* pSubGroupIndex)
        {
            *pSubGroupIndex = GetStateItem(StateID).GetStateParameterSubGroupIndex(GroupID, ParameterID);
        }


        /// <summary>
        /// Возвращает описание значения состояния
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="GroupID">ID группы</param>
        /// <param name="ValueID">ID состояния</param>
        /// <param name="pCaptionID">ID заголовка</param>
        public unsafe void GetStateValueDesc(int StateID, int GroupID, int ValueID, int* pCaptionID)
        {
            *pCaptionID = GetStateItem(StateID).GetStateValueCaptionID(GroupID, ValueID);
        }

        /// <summary>
        /// Возвращает ID просмотрщика
        /// </summary>
        /// <param name="StateID">ID состояния</param>
        /// <param name="GroupID">ID группы</param>
        /// <param name="ParameterID">ID параметра</param>
        /// <param name="ValueID">ID значения</param>
        /// <param name="pViewerID">ID просмотрщика</param>
        public unsafe void GetStateValueViewer(int StateID, int GroupID, int ParameterID, int ValueID, int* pViewerID)
        {
            *pViewerID = GetStateItem(StateID).GetStateValueViewerID(GroupID, ParameterID, ValueID);
        }

        /// <summary>
        /// Возвращает состояние счетчика
        /// </summary>
        /// <param name="Session">Сессия</param>
        /// <param name="pValue"> Указатель на массив структур, определяющих параметры считываемых данных.</param>
        /// <param name="Count"> Размер массива в байтах</param>
        /// <param name="pProcessCallBack">Указатель на функцию для обработки callback процесса</param>
        public unsafe void GetStateValue(SESSION Session, STATE_VALUE* pValue, uint Count, void* pProcessCallBack)
        {

            // Both session flags are static and are reset at the start of each call. Items
            // therefore decide on opening sessions from a known state.
            Module1.IecSessionOpen = false;           
            Module1.DlmsSessionOpen = false;

            ce308.Protocol.CloseByError = true;
            
            List<IntPtr> stateValuesPtr = new List<IntPtr>();
            // Starting at -1 means the first record never matches, so it always begins a new run.
            // -1 must not be a valid state ID.
            int s = -1;
            uint i;

            stateValuesPtr.Clear();

            // i decreases once per 32-byte record, so Count is consumed as a number of records.
            if (0u < Count)
            {
                STATE_VALUE* Temp = pValue;
                i = Count;

                // Consecutive records with the same state ID (the int at offset 0) form one run,
                // and each run goes to its StateItem. Runs that are not adjacent get separate
                // calls. For example, IDs 2,2,5,2 give calls for 2 (two records), 5 (one record)
                // and 2 (one record).
                do
                {
                    if (*((int*)Temp) == s)
                    {
                        IntPtr lvalue = new IntPtr(Temp);
                        stateValuesPtr.Add(lvalue);
                    }
                    else
                    {
                        // The list is empty only on the first record, before any run has started.
                        if (stateValuesPtr.Count > 0)
                        {                           
                            this.GetStateItem(s).GetStateValue(Session, stateValuesPtr, pProcessCallBack);
                        }

                        // The same list object is cleared and reused. Item handlers, which receive
                        // it directly, must not keep a reference to it past the call.
                        stateValuesPtr.Clear();
                        s = *(int*)Temp;
                        IntPtr lvalue = new IntPtr(Temp);
                        stateValuesPtr.Add(lvalue);
                    }

                    // The 32-byte stride must equal the host's STATE_VALUE size.
                    Temp = (STATE_VALUE*)((byte*)Temp + 32);
                    i -= 1U;

                } while (i > 0U);
            }

            // This sends the last run. When Count is 0 the list is empty and no item is called.
            if (stateValuesPtr.Count > 0)
            {
                this.GetStateItem(s).GetStateValue(Session, stateValuesPtr, pProcessCallBack);
            }

            stateValuesPtr.Clear();

            // Closes any session the last item left open.
            if (Module1.IecSessionOpen)
            {
               ce308.Prot.dll.CloseSes();      
           }

            if (Module1.DlmsSessionOpen)
            {
                dlms_vers.Prot.dll.dlms_CloseSession(Session);
            }
        }
	}
}
