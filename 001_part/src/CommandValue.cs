using TPO;
using TPO.Command;

namespace dlms_vers_v1
{
    class RelayCommandValue : TPO.Command.CommandValue
    {
        public int relN;
    }
 
    //команды реле подтверждения
    class ReleBtnCommandValue : TPO.Command.CommandValue
    {
        public int relN;
    }
}
