using TPO;
using TPO.Config;
namespace v0
{
    class StateItemDlmsV1Cnt
    {
    }
}
