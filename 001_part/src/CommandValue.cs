using Zaltetra;
using Zaltetra.Command;
using Message;

namespace dlms_vers_v1
{
    class RelayCommandValue : Zaltetra.Command.CommandValue
    {
        public int relN;
    }
 
    //команды реле подтверждения
    class ReleBtnCommandValue : Zaltetra.Command.CommandValue
    {
        public int relN;
    }
}
