/*
 * Holds one special day as day, month, schedule number and work-day flag. It is parsed from and
 * written to the text dd.mm.gg, where bit 7 of gg is the flag and the low seven bits are the
 * schedule.
 */
using System;
using TPO.Config;

namespace v2
{
	class ExDate
	{
		public int dd;
		public int mm;
		public int gr;
		public bool workDay;

		public ExDate(int dd, int mm, int gr)
		{
			this.dd = dd;
			this.mm = mm;
			// For example, gr 133 (128+5) gives schedule 5 with workDay true.
			this.gr = gr & ((1<<7)-1);

			int t;

			if ((gr & (1<<7)) > 0)
				t = 1;
			else
				t = 0;

			this.workDay = t != 0;
		}

		public ExDate(string data)
		{

			// Empty text gives 01.01 with schedule 0, which isnull treats as cleared.
			if (data == "")
			{
				dd = 1;
				mm = 1;
				gr = 0;
				workDay = false;
			}
			else
			{
				char[] Delimiters = { ':', '-', '.', ',' };

				String[] tList = data.Split(Delimiters);
				dd = int.Parse(tList[0]);
				mm = int.Parse(tList[1]);

				int t = int.Parse(tList[2]);

				gr = t & ((1 << 7) - 1);

				int t2;

				if ((t & (1 << 7)) > 0)
					t2 = 1;
				else
					t2 = 0;

				workDay = t2 != 0;

				// An impossible date such as 31.02, checked in leap year 2000, resets the whole
				// day to the cleared 01.01.
				try
				{
					DateTime dt = new DateTime(2000, mm, dd);
				}
				catch (Exception)
				{
					mm = 1;
					dd = 1;
					gr = 0;
					workDay = false;
				}
			}
		}

		public ExDate()
		{
		}

		public string GetWriteValue()
		{
			if(this.isnull())
				return String.Format("00.00.00");

			int t;
			if (this.workDay == false)
				t = 0;
			else
				t = (1 << 7);

			// For example, 25.12 with schedule 3 and the work-day flag set is written as
			// 25.12.131.
			return String.Format("{0:D2}.{1:D2}.{2:D2}", dd, mm, gr+t);
		}

		public void SetNull()
		{
			dd = 0;
			mm = 0;
			gr = 0;
			workDay = false;
		}

		public bool isnull()
		{
			int t;

			// Both 01.01 and 00.00 with schedule 0 count as cleared. workDay is ignored here and
			// in ==.
			if ((dd == 1 && mm == 1 && gr == 0) ||
				(dd == 0 && mm == 0 && gr == 0))
				t = 1;
			else
				t = 0;

			return t != 0;
		}

		public static bool operator ==(ExDate x, ExDate y)
		{
			int t;

			if (x.dd == y.dd && x.mm == y.mm && x.gr == y.gr)
				t = 1;
			else
				t = 0;

			return t != 0;
		}

		public static bool operator !=(ExDate x, ExDate y)
		{
			int t;

			if (x == y)
				t = 0;
			else
				t = 1;

			return t != 0;
		}

		public bool isError()
		{
			if (isnull())
				return false;


			if (gr == 0)
				return true;

			return false;

		}
	}
}
