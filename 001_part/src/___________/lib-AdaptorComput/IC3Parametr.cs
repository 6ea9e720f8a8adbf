using TPO.Config;
using TPO;

namespace dlms_vers_v3
{
	class IC3Parametr
	{
		public IC3Parametr() { }
	}
}
