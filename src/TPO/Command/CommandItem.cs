using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TPO.Config;
using static ce308.Prot;

namespace TPO.Command
{
    /// <summary>
    /// Пункт команды
    /// </summary>
    partial class CommandItem : TreeItem,IDisposable
    {
        /// <summary>
        /// Список выполняемых команд
        /// </summary>
        private List<CommandValue> valueList;
				
		/// <summary>
		/// Список редакторов для команд
		/// </summary>
		private List<ConfigEditor> editorList;

		/// <summary>
		/// очистка памяти от объектов применяемых в классе
		/// </summary>
		protected virtual void Dispose(bool A_0)
		{
			// With A_0 false nothing is released.
			if (A_0)
			{
			    var valueListDispose = valueList as IDisposable;
			    if (valueListDispose != null)
			    {
			        valueListDispose.Dispose();
			    }
			    if (0 < editorList.Count)
				{
					int i = 0;
					do
					{
						// An editor is disposed only if it implements IDisposable, and the list
						// keeps its references afterwards.
						if (editorList[i] is IDisposable) 
						{
							((IDisposable)editorList[i]).Dispose();  							
						}
						
                        i++;

					}
					while (i < editorList.Count);
				}
				var editorListDispose = editorList as IDisposable;
			    if (editorListDispose != null)
			    {
			        editorListDispose.Dispose();
			    }
			}
		}

        public void Dispose()
        {
            Dispose(true);
            // Resources are already released, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="ID">ID команды</param>
        /// <param name="CaptionID">ID надписи</param>
        /// <param name="Visible">Видимость команды</param>
		public CommandItem(int ID, int CaptionID, [MarshalAs(UnmanagedType.U1)] bool Visible)
		{
			// A command item is always a PAGE of the COMMAND section.
			this.Init(ID, CaptionID, Visible, ItemType.PAGE, SectionType.COMMAND);

            this.valueList = new List<CommandValue>();
			this.editorList = new System.Collections.Generic.List<ConfigEditor>();
		}

        /// <summary>
        /// This leaves both lists null; AddValue, AddEditor, the Get methods and Dispose need the
        /// three-argument constructor.
        /// </summary>
        public CommandItem(){ }

        /// <summary>
        /// Добавляет команду
        /// </summary>
        /// <param name="value">Добавленная команда</param>
        public void AddValue(CommandValue value)
        {
            this.valueList.Add(value);
        }

        /// <summary>
        /// Добавляет редактор
        /// </summary>
        /// <param name="editor">Добавленный редактор</param>
        /// <returns>Индекс добавленного редактора</returns>
		public int AddEditor(ConfigEditor editor)
		{
			this.editorList.Add(editor);
			// The index is 0-based in order of addition: the first editor is 0, and that is the
			// EditorID the Get methods take.
			return this.editorList.Count - 1;
		}

        /// <summary>
        /// Возвращает количество редакторов в списке
        /// </summary>
        /// <param name="pCount">Указатель на переменную для получения информации о количестве редакторов</param>
		public unsafe void GetEditorCount(int* pCount)
		{
			*((int*)pCount) = this.editorList.Count;
		}

        /// <summary>
        /// Возвращает описание редактора
        /// </summary>
        /// <param name="EditorID">ID редактора</param>
        /// <param name="pDesc">Указатель на структуру</param>
		public unsafe void GetEditorDesc(int EditorID, EDITOR_DESC* pDesc)
		{
			// EditorID must be 0..editor count - 1.
			this.editorList[EditorID].GetEditorDesc(pDesc);
		}

        /// <summary>
        /// Возвращает элементы редактора из произвольной группы программы
        /// </summary>
        /// <param name="EditorID">ID редактора</param>
        /// <param name="ItemID">ID элемента</param>
        /// <param name="pDesc">Указатель на структуру EDITOR_ITEM_DESC</param>
		public unsafe void GetEditorItemDesc(int EditorID, int ItemID, EDITOR_ITEM_DESC* pDesc)
		{
			this.editorList[EditorID].GetEditorItemDesc(ItemID, pDesc);
		}

        /// <summary>
        /// Возвращает число команд в списке
        /// </summary>
        /// <param name="pCount">Указатель на переменную с количеством команд</param>
        public unsafe void GetCommandValueCount(int* pCount)
        {
            *((int*)pCount) = this.valueList.Count;
        }

        /// <summary>
        /// Возвращает описание команды
        /// </summary>
        /// <param name="ValueID">ID команды</param>
        /// <param name="pDesc">Указатель на структуру</param>
        public unsafe void GetCommandValueDesc(int ValueID, COMMAND_VALUE_DESC* pDesc)
        {
            this.GetValue(ValueID).GetCommandValueDesc(pDesc);
        }

        /// <summary>
        /// Выполняет запрос
        /// </summary>
        /// <param name="Session">Сессия соединения со счетчиком</param>
        /// <param name="pValue">Указатель на структуру</param>
        /// <param name="Count">Численное значение</param>
        public unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue, uint Count)
        {
            ce308.Protocol.CloseByError = true;
            uint i;

            // With Count 0 no value is executed.
            if (0u < Count)
            {
                COMMAND_VALUE* Temp = pValue;
                i = Count;
                do
                {
                    // The first int of each COMMAND_VALUE is the ValueID that selects the
                    // CommandValue to run.
                    this.GetValue(*((int*)Temp)).ExecuteCommand(Session, Temp);
                    // Entries are taken 16 bytes apart, so the third entry is read at pValue + 32.
                    // The pointer moves by a fixed byte count, not by sizeof.
                    Temp = ((COMMAND_VALUE*)(((byte*)Temp) + 16));
                    // Values run in array order; an exception from one stops the rest.
                    i = i - 1u;
                }
                while (i > 0u);
            }
        }
    }
}
