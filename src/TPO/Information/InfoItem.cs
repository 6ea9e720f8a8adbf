using static ce308.Prot;
using TPO.Config;

namespace TPO.Information
{
    /// <summary>
    /// Пункт информации, предоставляющий информацию об иедином параметре в сектории информации
    /// </summary>
    public partial class InfoItem
    {        
        /// <summary>
        /// Текст запроса данных у DLL драйвера
        /// </summary>
        public string ReadCommand;
        /// <summary>
        /// Текст запроса при групповолм чтении данных драйвером 
        /// </summary>
        public string GroupReadCommand;
        /// <summary>
        /// Значение ответа драйвера
        /// </summary>
        public string Text;
        /// <summary>
        /// Id значения пункта информации
        /// </summary>
        public int valueID;
        /// <summary>
        /// Id мультиязычной надписи для пункта информации
        /// </summary>
        protected int captionID;
        
        /// <summary>
        /// Конструктор класса предоставлющего информацию об одном параметре
        /// </summary>
        /// <param name="captionID">Id мультиязычной надписи выводимой в качестве подзаголовка таблицы информации</param>
        /// <param name="readCommand">Текст запроса данных параметра</param>
        public InfoItem(int captionID,string readCommand)
        {
            this.captionID = captionID;
            this.ReadCommand = readCommand;
            // The group command is empty, not null, so callers can test it without a null check.
            this.GroupReadCommand = "";
            this.valueID = 0;
            this.Text = "";
        }

        /// <summary>
        /// Конструктор класса предоставлющего информацию об одном параметре
        /// </summary>
        /// <param name="captionID">Id мультиязычной надписи выводимой в качестве подзаголовка таблицы информации</param>
        /// <param name="readCommand">Текст запроса параметра</param>
        /// <param name="groupReadCommand">Текст группового запроса параметра</param>
        public InfoItem(int captionID, string readCommand, string groupReadCommand)
        {
            this.captionID = captionID;
            this.ReadCommand = readCommand;
            this.GroupReadCommand = groupReadCommand;
            this.valueID = 0;
            this.Text = "";
        }

        /// <summary>
        /// captionID stays 0 with this constructor.
        /// </summary>
        public InfoItem()
        {
            ReadCommand = "";
            GroupReadCommand = "";
            Text = "";
            valueID = 0;
        }

        /// <summary>
        /// Выполняется при формировании нужными значениями полей класса
        /// </summary>       
        /// <param name="readvalue">Ответ драйвера в текстовом виде</param>
        /// <returns>Строковое значение, которое отображается в правом солбце таблицы информации. Пустое, если нет значения.</returns>
        public event SetReadInfoValueHandler OnSetReadValue;

        /// <summary>
        /// метод для запуска события OnSetReadValue
        /// </summary>
        protected string raise_OnSetReadValue(string value0)
        {
            // Copied to a local so a handler removed between the check and the call cannot be
            // invoked as null.
            SetReadInfoValueHandler handler = OnSetReadValue;
            // With several handlers subscribed, only the last handler's result is returned.
            return (handler == null) ? null : handler(value0);
        }

        /// <summary>
        /// Handlers return the text for the right column, or null when there is no value.
        /// </summary>
        public delegate string SetReadInfoValueHandler(string readvalue);

        /// <summary>
        /// Возвращает Id мультиязычной надписи выводимой в качестве панели заголовка таблицы информации
        /// </summary>
        /// <returns>Id мультиязычной надписи</returns>
        public int GetCaptionID()
        {
            return captionID;
        }

        /// <summary>
        /// Возвращает текст запроса
        /// </summary>     
        /// <returns>Строка запроса</returns>
        public string GetReadCommand()
        {
            return ReadCommand;
        }


        /// <summary>
        /// Возвращает текст запроса при групповом чтении данных драйвером
        /// </summary>
        /// <returns>Строка группового запроса</returns>
        public string GetGroupReadCommand() 
        {
            return GroupReadCommand;
        }

        /// <summary>
        /// Перемещает в форму вывода информации
        /// </summary>
        /// <param name="readvalue">Ответ драйвера</param>
        /// <returns>Строка вывода в правый столбец таблицы информации</returns>
        public string SetReadValue(string readvalue)
        {
            // Works the same way as raise_OnSetReadValue: null with no handler, otherwise the last
            // handler's result.
            SetReadInfoValueHandler handler = OnSetReadValue;
            return (handler == null) ? null : handler(readvalue);
        }

        /// <summary>
        /// Переводит в формат строки ответ драйвера
        /// </summary>
        /// <param name="readvalue">Ответ драйвера</param>
        /// <returns>Ответ драйвера</returns>
        public static string OnSetReadValueSimple(string readvalue) 
        {
            // Passes the driver answer through unchanged, so the table shows the raw text.
            return readvalue;
        }

        /// <summary>
        /// Of the ways shown to build an item, this is the only one that attaches a handler; an
        /// item built with a constructor alone gets null from SetReadValue until a handler is
        /// subscribed.
        /// </summary>
        public static InfoItem CreateSimpleInfoIntem(int captionID, string readCommand, string groupReadCommand) 
        {
            InfoItem item = new InfoItem(captionID,readCommand,groupReadCommand);
            item.OnSetReadValue += new SetReadInfoValueHandler(InfoItem.OnSetReadValueSimple); 
            return item;            
        }                        
    }
}
