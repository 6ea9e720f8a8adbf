using static ce308.Prot;

namespace TPO.Command
{
	/// <summary>
	/// Секция команд
	/// </summary>
    class CommandSection : SectionDict
	{
        /// <summary>
        /// Возвращает количество редакторов
        /// </summary>
        /// <param name="CommandID">ID команды</param>
        /// <param name="pCount">Указатель на переменную для хранения количества</param>
		public unsafe void GetCommandEditorCount(int CommandID, int* pCount)
		{
			// CommandID picks the item; the remaining arguments pass down unchanged.
			this.GetCommandItem(CommandID).GetEditorCount(pCount);
		}

        /// <summary>
        /// Возвращает описание редактора
        /// </summary>
        /// <param name="CommandID">ID команды</param>
        /// <param name="EditorID">ID редактора</param>
        /// <param name="pDesc">Указатель на структуру</param>
		public unsafe void GetCommandEditorDesc(int CommandID, int EditorID, EDITOR_DESC* pDesc)
		{
			// The EditorID values are the indexes returned by CommandItem.AddEditor.
			this.GetCommandItem(CommandID).GetEditorDesc(EditorID, pDesc);
		}

        /// <summary>
        /// Возвращает элементы редактора из произвольной группы программы
        /// </summary>
        /// <param name="CommandID">ID команды</param>
        /// <param name="EditorID">ID редактора</param>
        /// <param name="ItemID">ID элемента</param>
        /// <param name="pDesc">Указатель на структуру</param>
		public unsafe void GetCommandEditorItemDesc(int CommandID, int EditorID, int ItemID, EDITOR_ITEM_DESC* pDesc)
		{
			this.GetCommandItem(CommandID).GetEditorItemDesc(EditorID, ItemID, pDesc);
		}

        /// <summary>
        /// Возвращает число команд в списке
        /// </summary>
        /// <param name="CommandID">ID команды</param>
        /// <param name="pCount">Указатель на переменную с количеством команд</param>
        public unsafe void GetCommandValueCount(int CommandID, int* pCount)
        {
            // This gives the number of values of one command, not the number of commands in the
            // section.
            this.GetCommandItem(CommandID).GetCommandValueCount(pCount);
        }

        /// <summary>
        /// Возвращает описание команды
        /// </summary>
        /// <param name="CommandID">ID команды</param>
        /// <param name="ValueID">ID значения</param>
        /// <param name="pDesc">Указатель на структуру</param>
        public unsafe void GetCommandValueDesc(int CommandID, int ValueID, COMMAND_VALUE_DESC* pDesc)
        {
            // ValueID indexes the item's values, which are 0-based in the order of AddValue.
            this.GetCommandItem(CommandID).GetCommandValueDesc(ValueID, pDesc);
        }

        /// <summary>
        /// Выполняет запрос
        /// </summary>
        /// <param name="Session">Сессия соединения со счетчиком</param>
        /// <param name="CommandID">ID команды</param>
        /// <param name="pValue">Указатель на структуру</param>
        /// <param name="Count">Численное значение</param>
        public unsafe void ExecuteCommand(SESSION Session, int CommandID, COMMAND_VALUE* pValue, uint Count)
        {
            // Each of the Count entries carries its own ValueID in its first int, and all of them
            // run against the same Session.
            this.GetCommandItem(CommandID).ExecuteCommand(Session, pValue, Count);
        }

        /// <summary>
        /// Возвращает комнаду по ее ID
        /// </summary>
        /// <param name="CommandID">ID команды</param>
        /// <returns>Возвращаемая комнада</returns>
        private CommandItem GetCommandItem(int CommandID)
        {
            // The cast throws InvalidCastException if the item under CommandID is not a
            // CommandItem.
            return (CommandItem)GetItem(CommandID);
        }
	}
}
