using TPO.Config;
using v2;

namespace v2
{
	class CExdayParam
	{
	}
}
