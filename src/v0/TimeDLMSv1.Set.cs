using System;
using TPO;
using static ce308.Prot;

namespace v0
{
	// Установка и коррекция часов текстовыми командами МЭК: часы в виде WATCH(hh:mm:ss,w,dd.mm.yy),
	// коррекция - CTIME(hh:mm:ss): счетчик подводит часы к этому времени, если разница в его пределе, иначе ERR
	partial class TimeDLMSv1
	{
		private void SetDateTimeIEC(SESSION Session, DATETIME GMT, DATETIME Local)
		{
			DateTime t = Tools.ToDateTime(Local);

			dll.OpenSesWhithIdentif(Session, false);
			// Fields are zero-padded and the year is sent as two digits (Year % 100). For example,
			// 9:05:00 in year 2031 gives "09:05:00" and "31".
			dll.Write(string.Format("WATCH({0:D2}:{1:D2}:{2:D2},{3},{4:D2}.{5:D2}.{6:D2})",
				t.Hour, t.Minute, t.Second, Tools.GetDayOfWeekWr(t), t.Day, t.Month, t.Year % 100));
			dll.CloseSes();
		}

		private unsafe void TimeCorrectionIEC(SESSION Session, CORRECTION* Сorrection)
		{
			dll.OpenSesWhithIdentif(Session, false);

			dll.Read("WATCH()");
			// After splitting, fields 0..2 are the time, 3 is the day of week, and 4..6 are day,
			// month and two-digit year.
			string[] values = dll.valuesArr[0].Split(':', '-', '.', ',');
			DateTime t = new DateTime(int.Parse(values[6]) + 2000, int.Parse(values[5]), int.Parse(values[4]),
				int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]));

			// The shift is applied to the meter's own time, not the PC clock. CTIME then carries
			// only the resulting time of day.
			t = t.AddSeconds(Сorrection->Seconds);
			dll.Write(string.Format("CTIME({0:D2}:{1:D2}:{2:D2})", t.Hour, t.Minute, t.Second));
			dll.CloseSes();
		}
	};
};
