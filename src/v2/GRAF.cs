/*
 * One schedule point made of hour, minute and tariff number. It is parsed from text hh:mm:t and
 * formatted back the same way; all three zero means an empty point.
 */
using System;
using TPO.Config;

namespace v2
{
	partial class GRAF
	{
		public int tt;
		public int hh;
		public int mm;

		public GRAF(int hh, int mm, int tt)
		{
			this.hh = hh;
			this.mm = mm;
			this.tt = tt;
		}

		public GRAF(string data)
		{
			if (data == "")
			{
				hh = 0;
				mm = 0;
				tt = 0;
			}
			else
			{ 
				char[] Delimiters = { ':', '-', '.', ',' };

				// Any of : - . , separates fields, so 08.30.2 parses like 08:30:2. Fewer than
				// three fields throws IndexOutOfRangeException, and non-numbers throw
				// FormatException.
				String[] tList = data.Split(Delimiters);
				hh = int.Parse(tList[0]);
				mm = int.Parse(tList[1]);
				tt = int.Parse(tList[2]);
			}
		}

		public GRAF()
		{
		}

		// точка графика из значений хоста: время (hh:mm) и номер тарифа
		public unsafe void GetFromValue(VALUE* tarif, VALUE* time)
		{
			// A missing time gives 00:00, and a missing tariff gives 0.
			hh = (time != null && time->pDateTime != null) ? time->pDateTime->Hour : 0;
			mm = (time != null && time->pDateTime != null) ? time->pDateTime->Minute : 0;
			tt = (tarif != null) ? (int)tarif->Value : 0;
		}


		public string GetWriteValue()
		{
			// No zero padding is added, so 08:05 with tariff 1 becomes 8:5:1.
			return String.Format("{0}:{1}:{2}", hh, mm,tt);
		}

		public bool isnull()
		{
			int t;

			if (hh == 0 && mm == 0 && tt == 0)
				t = 1;
			else
				t = 0;

			return t != 0;
		}

		public bool isError()
		{
			if (isnull())
				return false;

			// A time with tariff 0 is an error, while 00:00 with a tariff is valid.
			if (tt == 0)
				if ((hh != 0) ||
					(mm != 0))
					return true;


			return false;
		}

		public static bool operator ==(GRAF x, GRAF y)
		{
			int t;

			if (x.hh == y.hh && x.mm == y.mm && x.tt == y.tt)
				t = 1;
			else
				t = 0;

			return t != 0;
		}

		public static bool operator !=(GRAF x, GRAF y)
		{
			int t;

			if (x == y)
				t = 0;
			else
				t = 1;

			return t != 0;
		}
	}
}
