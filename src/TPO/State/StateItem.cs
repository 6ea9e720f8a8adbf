using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TPO.Config;
using static ce308.Prot;

namespace TPO.State
{
    /// <summary>
    /// Пункт состояния
    /// </summary>
    public partial class StateItem : TreeItem, IDisposable
    {
        /// <summary>
        /// Событие срабатывающее при чтении значения для пункта секции
        /// </summary>
        ///	 <param name = "Session">Сессия, которую должен применить драйвер для получения этого параметра.</param>
        ///	 <param name = "pValue">Указатель на массив структур, определяющих параметры считываемых данных.</param>
        public event StateValueExecute OnBefoRead;

        /// <summary>
        /// метод для запуска события OnBefoRead
        /// </summary>
        protected unsafe void raise_OnBefoRead(SESSION value0, List<IntPtr> value1, void* value2)
        {
            // Copying the event to a local first means an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            StateValueExecute handler = OnBefoRead;
            if (handler != null) handler(value0, value1, value2);
        }

        /// <summary>
        /// Признак, в котором будет определяться необходимость открытия сессии
        /// </summary>
        private bool needOpenSession;
        /// <summary>
        /// ID надписи
        /// </summary>
        private int captionID;

        /// <summary>
        /// Конструктор класса, созает коллекции групп и редакторов.
        /// </summary>
        /// <param name="itemID">ID ITEM State</param>
        /// <param name="captionID">ID заголовка</param>
        /// <param name="visible">Видимость состояния</param>
        public StateItem(int itemID, int captionID, [MarshalAs(UnmanagedType.U1)] bool visible)
        {
            // Only this constructor creates the group and editor lists. After the parameterless
            // constructor, InitItem must be called before any other member, or they throw
            // NullReferenceException.
            InitItem(itemID, captionID, visible);
        }

        public StateItem() { }

        /// <summary>
        /// Коллекция групп состояния
        /// </summary>
        private List<StateGroup> groupsList;
        /// <summary>
        /// Коллекция редакторов состояния
        /// </summary>
        private List<ConfigEditor> editorList;

        /// <summary>
        /// очитка памяти от объектов, применяемых в классе
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool A_0)
        {
            if (A_0)
            {
                ClearMemory();
            }
            else
            {
                ClearMemory();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// очищает память занимаемую полями класса
        /// </summary>
        private void ClearMemory()
        {
            // The count check is needed because a do-while body runs at least once. Without it, an
            // empty list would index element 0 and throw.
            if (0 < groupsList.Count)
            {
                int i = 0;
                do
                {
                    // Null slots in the list are skipped, not disposed.
                    if (groupsList[i] != null)
                    {
                        groupsList[i].Dispose();
                    }
                    i++;

                } while (i < groupsList.Count);
            }
            // Clearing after disposal keeps already-disposed groups out of the list if it is used
            // again.
            groupsList.Clear();

            if (groupsList is IDisposable)
            {
                ((IDisposable)groupsList).Dispose();
            }
            if (0 < editorList.Count)
            {
                int i = 0;
                do
                {
                    // Only editors that implement IDisposable are disposed. The list is cleared
                    // either way.
                    if (editorList[i] is IDisposable)
                    {
                        ((IDisposable)editorList[i]).Dispose();
                    }
                    i++;
                }
                while (i < editorList.Count);
            }
            editorList.Clear();

            if (editorList is IDisposable)
            {
                ((IDisposable)editorList).Dispose();
            }
        }

        /// <summary>
        /// Возвращает описание просмотрщика
        /// </summary>
        /// <param name="ViewerID">ID просмотрщика</param>
        /// <param name="pDesc">Указатель на структуру</param>
        public unsafe void GetViewerDesc(int ViewerID, VIEWER_DESC* pDesc)
        {
            // ViewerID is the index returned by AddViewer.
            editorList[ViewerID].GetViewerDesc(pDesc);
        }


        /// <summary>
        /// Возвращает элементы просмотрщика
        /// </summary>
        /// <param name="ViewerID">ID просмотрщика</param>
        /// <param name="ItemID">ID элемента</param>
        /// <param name="pCaptionID">ID заголовка</param>
        public unsafe void GetViewerItemCaptionID(int ViewerID, int ItemID, int* pCaptionID)
        {
            editorList[ViewerID].GetViewerItemDesc(ItemID, pCaptionID);
        }

        /// <summary>
        /// Читает значения состояния и сохраняет в область памяти состояния (она была выделена при запросе для состояния) 
        /// </summary>
        /// <param name="Session">Сессия</param>
        /// <param name="values">Коллекция значений состояния</param>
        /// <param name="pProcessCallBack">Callback процесса</param>
        public virtual unsafe void GetStateValue(SESSION Session, List<IntPtr> values, void* pProcessCallBack)
        {
            // The handler runs before any session is opened or closed, so it sees whatever session
            // state the previous item left.
            StateValueExecute handler = OnBefoRead;
            if (handler != (StateValueExecute)null)
                handler(Session, values, pProcessCallBack);

            // Module1.IecSessionOpen is shared by every item handled in one
            // StateSection.GetStateValue call. An item that needs no session closes one left open
            // earlier. An item that needs one opens it only if none is open, so consecutive items
            // reuse the same session.
            if (!needOpenSession && Module1.IecSessionOpen)
            {
                ce308.Prot.dll.CloseSes();

                Module1.IecSessionOpen = false;
            }

            if (needOpenSession && !Module1.IecSessionOpen)
            {
                ce308.Prot.dll.OpenSesWhithIdentif(Session, true);      // все ок, теперь драйвер открывает сессию
                Module1.IecSessionOpen = true;
            }

            // Each group receives only the records whose int at byte offset 4 equals its GroupID.
            // This offset must match the STATE_VALUE layout. The cost is groups times records.
            for (int i = 0; i < groupsList.Count; i++)
            {
                List<IntPtr> groupvalues = new List<IntPtr>();

                for (int j = 0; j < values.Count; j++)
                {
                    void* vlcp = StateSection.GetValue(values[j]);

                    if (*((int*)((byte*)vlcp + 4)) == groupsList[i].GroupID)
                    {
                        IntPtr lvalue = values[j];
                        groupvalues.Add(lvalue);
                    }
                }

                // A group with no matching records is not called at all.
                if (groupvalues.Count > 0) 
                {
                    groupsList[i].GetStateValue(Session, groupvalues, pProcessCallBack);
                }              
            }
        }

        /// <summary>
        /// добавление новой группы в список
        /// </summary>
        /// <param name="group">Добавляемая группа</param>
        public void AddGroup(StateGroup group)
        {
            groupsList.Add(group);
            // GroupID equals the list position, and every lookup by GroupID indexes groupsList
            // directly. Groups must never be removed or reordered.
            group.GroupID = groupsList.Count - 1;
        }

        /// <summary>
        /// добавление нового редактора в список
        /// </summary>
        /// <param name="editor">Добавляемый редактор</param>
        public int AddViewer(ConfigEditor editor)
        {
            editorList.Add(editor);
            // The returned index is the ViewerID that GetViewerDesc uses and that parameters store
            // through StateParametr.AddViewer.
            return this.editorList.Count - 1;
        }

        /// <summary>
        /// количество редакторов
        /// </summary>
        public int ViewersCount
        {
            get
            {
                return editorList.Count;
            }
        }

        /// <summary>
        /// количество групп
        /// </summary>
        public int GroupsCount
        {
            get
            {
                return groupsList.Count;
            }
        }

        /// <summary>
        /// Свойство - состояние необходимости открытия сессии
        /// </summary>
        public bool NeedOpenSession 
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get 
            { 
                return needOpenSession; 
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set 
            { 
                needOpenSession = value; 
            }
        }

        /// <summary>
        /// Свойство - ID заголовка
        /// </summary>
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
        /// Инизиализурует поля класса
        /// </summary>
        /// <param name="itemID">ID item</param>
        /// <param name="captionID">ID заголовка</param>
        /// <param name="visible">Видимость</param>
        protected void InitItem(int itemID, int captionID, [MarshalAs(UnmanagedType.U1)] bool visible)
        {
            Init(itemID, captionID, visible, ItemType.PAGE, SectionType.STATE);
            
            this.groupsList = new List<StateGroup>();
            this.editorList = new List<ConfigEditor>();
            // By default an item requires an open session before its groups are read.
            this.needOpenSession = true;
        }

        /// <summary>
        /// Указатель на функции состояния к которым привязаны параметры состояния
        /// </summary>
        public unsafe delegate void StateValueExecute(SESSION Session, System.Collections.Generic.List<IntPtr> values, void* pProcessCallBack);
    }
}
