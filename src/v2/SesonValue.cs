/*
 * Holds one season: start day and month plus seven day schedules. The text dd-mm-g7-g1-...-g6 is
 * stored so that gr[0..5] take g1 to g6 and gr[6] takes g7.
 */
using System;
using TPO.Config;


namespace v2
{
	class SesonValue
	{
		public int dd;
		public int mm;
		public int[] gr;

		public SesonValue(string str)
		{
			gr = new int[7];

			if (str == "")
			{
				dd = 1;
				mm = 1;

				for (int i = 0; i < 7; i++)
					gr[i] = 0;
			}
			else
			{
				char[] Delimiters = { ':', '-', '.', ',' };

				String[] tList = str.Split(Delimiters);
				dd = int.Parse(tList[0]);
				mm = int.Parse(tList[1]);

				// For example, 01-03-07-01-02-03-04-05-06 gives gr = 1, 2, 3, 4, 5, 6, 7. Fewer
				// than nine fields throws IndexOutOfRangeException.
				for (int i = 0; i < 6; i++)
				{
					gr[i] = int.Parse(tList[i + 3]);
				}
				gr[6] = int.Parse(tList[2]);
			}
		}

		public SesonValue()
		{
			gr = new int[7];

			for (int i = 0; i < 7; i++)
				gr[i] = 0;
		}

		public void SetNull()
		{
			dd = 1;
			mm = 1;

			for (int i = 0; i < 7; i++)
				gr[i] = 0;
		}

		public bool isnull()
		{

			// 01.01 or 00.00 with gr[0..5] all 0 counts as cleared; gr[6] is not part of the test.
			if ((dd == 1 && mm == 1) ||
				(dd == 0 && mm == 0))
			{
				for (int i = 0; i < 6; i++)
					if (gr[i] > 0)
						return false;

				return true;
			}

			return false;
		}

		public bool isError()
		{
			if (isnull())
				return false;

			for (int i = 0; i < 6; i++)
				if (gr[i] == 0)
					return true;

			return false;
		}

		public string GetWriteValue()
		{
			// A cleared season is sent as nine zero fields.
			if (isnull())
				return String.Format("(00-00-00-00-00-00-00-00-00)");

			string tt = "";
			// gr[6] goes first and gr[0..5] follow, matching the order the string constructor
			// reads.
			tt += gr[6].ToString("D2") + "-";
			for (int i = 0; i < 6; i++)
			{
				string tt2;
				if (i != 5)
					tt2 = "-";
				else
					tt2 = "";

				int t = gr[i];

				tt += t.ToString("D2") + tt2;
			}

			return String.Format("({0:D2}-{1:D2}-{2})", dd, mm, tt);
		}

	}
}
