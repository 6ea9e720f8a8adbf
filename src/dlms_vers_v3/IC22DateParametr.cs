/*
 * Declares an empty class with only a parameterless constructor.
 */
using TPO.Config;
using TPO;
using TPO.State;

namespace dlms_vers_v3
{
	class IC22DateParametr
	{
		public IC22DateParametr() { }
	}
}
