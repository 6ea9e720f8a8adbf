using System.Globalization;
using TPO.Command;
using static ce308.Prot;

namespace v1
{
    /// <summary>
    /// Команда записи одного параметра счетчика: строка W с подставленным значением редактора ({0})
    /// </summary>
    class WriteCommandValue : CommandValue
    {
        /// <summary>
        /// Формат команды, например "RELE_(1)({0})" или "CMDCT(8)"
        /// </summary>
        string _format;

        /// <summary>
        /// Init must run before the format is stored, as in the other command values.
        /// </summary>
        public WriteCommandValue(int captionID, int editorID, string format)
        {
            Init(captionID, editorID);
            _format = format;
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // The editor value replaces {0}. A format without {0}, such as "CMDCT(8)", is sent
            // unchanged. Literal braces in a format must be doubled, or string.Format throws.
            IecCommand.Write(Session, string.Format(_format, pValue->Value));
        }
    }

    /// <summary>
    /// Включение/отмена предоплаты: бит 0 параметра CDUSE (чтение, изменение бита, запись)
    /// </summary>
    class CdusePrepaidCommandValue : CommandValue
    {
        /// <summary>
        /// true - включить предоплату, false - отменить
        /// </summary>
        bool _prepaid;

        public CdusePrepaidCommandValue(int captionID, int editorID, bool prepaid)
        {
            Init(captionID, editorID);
            _prepaid = prepaid;
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // This is a read-modify-write of CDUSE in one session, so only bit 0 changes and the
            // other bits are written back as read.
            dll.OpenSesWhithIdentif(Session, true);
            dll.Read("CDUSE()");
            string text = dll.valuesArr[0];
            long cduse = long.Parse(text, NumberStyles.HexNumber);
            cduse = _prepaid ? (cduse | 1L) : (cduse & ~1L);
            // The hex width is kept at the width that was read. For example, "0004" with prepaid
            // set becomes 5 and is written as "0005".
            dll.Write(string.Format("CDUSE({0})", cduse.ToString("X" + text.Length)));
            dll.CloseSes();
        }
    }

    /// <summary>
    /// Посылка строки без сеанса и без ответа (закрытие прямого канала "!!!!")
    /// </summary>
    class BroadCastCommandValue : CommandValue
    {
        string _command;

        public BroadCastCommandValue(int captionID, int editorID, string command)
        {
            Init(captionID, editorID);
            _command = command;
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // No session is opened and no reply is read, so nothing is checked after sending.
            dll.BroadCast(_command);
        }
    }
}
