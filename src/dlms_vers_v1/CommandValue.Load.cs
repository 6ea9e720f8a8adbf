using TPO.Command;
using dlms_vers;

namespace dlms_vers_v1
{
    /// <summary>
    /// Реле нагрузки (СМП): отключить (0) / включить (1) - объект управления отключением 0.0.96.3.10.255 (IC70),
    /// метод 1 remote_disconnect / метод 2 remote_reconnect
    /// </summary>
    class RelayLoadSMPCommandValue : CommandValue
    {
        public RelayLoadSMPCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // Only 0 disconnects (method 1); any other value, not just 1, calls method 2. Integer
            // 0 is the method's argument.
            DlmsCommand.Action(Session, "0.0.96.3.10.255", 70, pValue->Value == 0 ? 1 : 2, new VARVALUE_CS(DlmsType.Integer, 0));
        }
    }
}

namespace dlms_vers_v3
{
    /// <summary>
    /// Реле нагрузки (СПОДЭС): отключить (0) / включить (1) - объект управления отключением 0.0.96.3.10.255 (IC70),
    /// метод 1 remote_disconnect / метод 2 remote_reconnect
    /// </summary>
    class RelayLoadCommandValue : CommandValue
    {
        public RelayLoadCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // Same mapping as the SMP variant: 0 disconnects and any nonzero value reconnects.
            DlmsCommand.Action(Session, "0.0.96.3.10.255", 70, pValue->Value == 0 ? 1 : 2, new VARVALUE_CS(DlmsType.Integer, 0));
        }
    }

    /// <summary>
    /// Сброс нарастающих итогов (флаги редактора): значение команды - флаги по номерам пунктов (бит 0 - первый
    /// пункт 20043, бит 1 - второй пункт 20039). Выполнение - таблица сценариев сброса 0.0.10.0.128.255 (IC9),
    /// метод 1 execute(номер сценария = флаги: 1 - первый итог, 2 - второй, 3 - оба); без флагов - ничего
    /// </summary>
    class CntResetCommandValue : CommandValue
    {
        public CntResetCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // Only bits 0 and 1 count. For example, value 6 gives flags 2 (second total only), and
            // value 4 gives 0, so nothing is sent.
            long flags = pValue->Value & 3;
            if (flags != 0)
                DlmsCommand.Action(Session, "0.0.10.0.128.255", 9, 1, new VARVALUE_CS(DlmsType.LongUnsigned, flags));
        }
    }
}
