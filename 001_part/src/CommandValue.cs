using TPO;
using TPO.Command;

namespace dlms_vers_v1
{
    class RelayCommandValue : TPO.Command.CommandValue
    {
        public int relN;

        public RelayCommandValue(int captionID, int editorID, int relayNumber)
        {
            Init(captionID, editorID);
            relN = relayNumber;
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
    }
}
