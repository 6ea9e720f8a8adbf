using static ce308.Prot;
using TPO;
using TPO.Config;
using TPO.State;

namespace v2
{
    class CPwlmtParametr
    {
    }
}
