using TPO.Command;

namespace v2
{
    partial class Commands208Iec
    {
        partial class BatSetCommandValue
        {
            /// <summary>
            /// Установка батареи: B_SET()
            /// </summary>
            /// <param name="captionID">ID надписи</param>
            /// <param name="editorID">ID редактора</param>
            public BatSetCommandValue(int captionID, int editorID)
            {
                // Only registers the caption and editor. B_SET() is sent by ExecuteCommand, which
                // does not read the editor value.
                Init(captionID, editorID);
            }
        }

        partial class CortiCommandValue
        {
            /// <summary>
            /// Коррекция времени широковещательной командой CTIME(hh:mm:ss)!
            /// </summary>
            /// <param name="captionID">ID надписи</param>
            /// <param name="editorID">ID редактора</param>
            public CortiCommandValue(int captionID, int editorID)
            {
                Init(captionID, editorID);
            }
        }
    }
}

namespace ce308.AlgProt
{
    /// <summary>
    /// Очистка энергии: ENCLR(n), n - значение редактора (0..16)
    /// </summary>
    class EnclrCommandValue : CommandValue
    {
        public EnclrCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // The editor value is formatted in decimal without padding, e.g. 5 gives "ENCLR(5)".
            // No range check is made here; the editor bounds apply.
            IecCommand.Write(Session, string.Format("ENCLR({0})", pValue->Value));
        }
    }

    /// <summary>
    /// Установка пломбы: STAMP(n), n - значение редактора (0..16)
    /// </summary>
    class StampCommandValue : CommandValue
    {
        public StampCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // Same format as ENCLR, e.g. 16 gives "STAMP(16)".
            IecCommand.Write(Session, string.Format("STAMP({0})", pValue->Value));
        }
    }

    /// <summary>
    /// Управление реле: RELE_(n), n - значение выбранного пункта ReleEditor (0, 1, 2)
    /// </summary>
    class ReleCommandValue : CommandValue
    {
        public ReleCommandValue(int captionID, int editorID)
        {
            Init(captionID, editorID);
        }

        public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
        {
            // The value comes from the selected ReleEditor item, so 0, 1 or 2 gives "RELE_(0)" to
            // "RELE_(2)".
            IecCommand.Write(Session, string.Format("RELE_({0})", pValue->Value));
        }
    }
}
