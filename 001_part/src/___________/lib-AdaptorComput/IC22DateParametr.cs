using Zaltetra.Config;
using Zaltetra;
using Tpo.Timers;
using Zaltetra.State;
using Tpo.Eng;

namespace dlms_vers_v3
{
	class IC22DateParametr
	{
		public IC22DateParametr() { }
	}
}
