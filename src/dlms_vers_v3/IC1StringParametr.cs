/*
 * Declares an empty class with only a parameterless constructor.
 */
using TPO.Config;
using TPO;

namespace dlms_vers_v3
{
	class IC1StringParametr
	{
		public IC1StringParametr() { }
	}
}
