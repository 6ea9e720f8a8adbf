using Zaltetra.Config;
using dlms_vers;
using dlms_vers.Prot;

namespace dlms_vers_v3
{
    internal class CDTParametr
    {
        public CDTParametr()
		{
        }
    }
}
