using TPO.Config;
using dlms_vers;
using static dlms_vers.Prot;

namespace dlms_vers_v3
{
    class LimPParam
    {
        public LimPParam()
		{
        }
    }
}
