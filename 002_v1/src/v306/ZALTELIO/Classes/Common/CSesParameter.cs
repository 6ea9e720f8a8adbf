using TPO.Config;
using v2;

namespace v2
{
	class CSesParameter
	{
		public static int firstIndex = 1;
		public static int count = 12;
	}
}
