using TPO.Command;

namespace dlms_vers_v1
{
    /// <summary>
    /// Реле нагрузки (СМП): отключить (0) / включить (1). Выполнение - по DLMS (не написано)
    /// </summary>
    class RelayLoadSMPCommandValue : CommandValue
    {
        public RelayLoadSMPCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }
    }
}

namespace dlms_vers_v3
{
    /// <summary>
    /// Реле нагрузки (СПОДЭС): отключить (0) / включить (1). Выполнение - по DLMS (не написано)
    /// </summary>
    class RelayLoadCommandValue : CommandValue
    {
        public RelayLoadCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }
    }

    /// <summary>
    /// Сброс нарастающих итогов (флаги редактора). Выполнение - по DLMS (не написано)
    /// </summary>
    class CntResetCommandValue : CommandValue
    {
        public CntResetCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }
    }
}
