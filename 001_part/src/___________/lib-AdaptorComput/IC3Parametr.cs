using Zaltetra.Config;
using Zaltetra;
using Tpo.Timers;
using Tpo.Eng;

namespace dlms_vers_v3
{
	class IC3Parametr
	{
		public IC3Parametr() { }
	}
}
