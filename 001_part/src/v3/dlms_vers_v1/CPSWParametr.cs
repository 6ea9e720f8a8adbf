using Zaltetra;
using Zaltetra.Config;

namespace dlms_vers_v1
{
    partial class CPSWParametr
    {
    }
}
