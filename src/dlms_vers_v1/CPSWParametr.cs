using TPO;
using TPO.Config;

namespace dlms_vers_v1
{
    partial class CPSWParametr
    {
    }
}
