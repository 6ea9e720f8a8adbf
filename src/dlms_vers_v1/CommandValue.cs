using TPO;
using TPO.Command;
using dlms_vers;

namespace dlms_vers_v1
{
    class RelayCommandValue : TPO.Command.CommandValue
    {
        /// <summary>
        /// Relay number 1..4, fixed at construction. It selects the control object through
        /// GetReleObis.
        /// </summary>
        public int relN;

        public RelayCommandValue(int captionID, int editorID, int relayNumber)
        {
            Init(captionID, editorID);
            relN = relayNumber;
        }

        /// <summary>
        /// Реле relN (1..4): объект управления отключением 0.(relN-1).96.3.10.255 (IC70);
        /// 0 - отключить (метод 1 remote_disconnect), 1 - включить (метод 2 remote_reconnect)
        /// </summary>
        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // Any nonzero value reconnects.
            DlmsCommand.Action(Session, GetReleObis(relN), 70, pValue->Value == 0 ? 1 : 2, new VARVALUE_CS(DlmsType.Integer, 0));
        }

        /// <summary>Объект управления отключением реле relN (1..4): 0.(relN-1).96.3.10.255</summary>
        public static string GetReleObis(int relN)
        {
            // For example, relN 3 gives "0.2.96.3.10.255".
            return string.Format("0.{0}.96.3.10.255", relN - 1);
        }
    }
 
    //команды реле подтверждения
    class ReleBtnCommandValue : TPO.Command.CommandValue
    {
        public int relN;

        public ReleBtnCommandValue(int captionID, int editorID, int relayNumber)
        {
            Init(captionID, editorID);
            relN = relayNumber;
        }

        /// <summary>
        /// Подтверждение включения реле relN кнопкой: режим управления (атрибут 4 control_mode) объекта
        /// 0.(relN-1).96.3.10.255 (IC70); 0 - без кнопки (режим 1: remote_reconnect включает реле),
        /// 1 - с кнопкой (режим 2: remote_reconnect переводит реле в готовность, включение - кнопкой)
        /// </summary>
        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // Written as an Enum to the same object RelayCommandValue acts on. A nonzero value
            // selects mode 2.
            DlmsCommand.Set(Session, RelayCommandValue.GetReleObis(relN), 70, 4, new VARVALUE_CS(DlmsType.Enum, pValue->Value == 0 ? 1 : 2));
        }
    }
}
