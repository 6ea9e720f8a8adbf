using ce308.Prot;
using TPO;
using TPO.Config;
using TPO.State;
using TPO_Lib;

namespace v2
{
    class CPwlmtParametr
    {
    }
}
