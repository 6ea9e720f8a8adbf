using static ce308.Prot;

namespace TPO.Command
{
    /// <summary>
    /// Команда
    /// </summary>
    public class CommandValue
    {
        /// <summary>
        /// Надпись
        /// </summary>
        int _captionID;
        /// <summary>
        /// Редактор для отображения команды
        /// </summary>
        int _editorID;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public CommandValue()
        {
        }

        /// <summary>
        /// Инициализация команды
        /// </summary>
        /// <param name="captionID">ID надписи</param>
        /// <param name="editorID">ID редактора</param>
        public void Init(int captionID, int editorID)
        {
            // Without Init both ids stay 0. The base ExecuteCommand does nothing, so a value acts
            // only through a derived class.
            _captionID = captionID;
            // The editor id is written at byte 4 of COMMAND_VALUE_DESC, after the caption at byte
            // 0.
            _editorID = editorID;
        }

        /// <summary>
        /// Возвращает описание команды
        /// </summary>
        /// <param name="pDesc">Указатель на структуру</param>
        public unsafe void GetCommandValueDesc(COMMAND_VALUE_DESC* pDesc)
        {
            *(int*) pDesc = _captionID;
            *(int*) ((byte*) pDesc + 4) = _editorID;
        }

        /// <summary>
        /// Выполняет запрос
        /// </summary>
        /// <param name="Session">Сессия соединения со счетчиком</param>
        /// <param name="pValue">Указатель на структуру</param>
        public virtual unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
        }
    }
}
