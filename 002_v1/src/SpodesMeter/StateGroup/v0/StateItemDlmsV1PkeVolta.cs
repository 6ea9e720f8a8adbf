using TPO;
using TPO.Config;
namespace v0
{
    class StateItemPkeVolta
    {
    }
}
