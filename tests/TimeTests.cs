/*
 * Sets and corrects the meter clock and reads it back through Get. Get formats the local time as
 * day.month.year hours:minutes:seconds and passes out the daylight-saving byte.
 */
using Xunit;

public unsafe class TimeTests
{
	static string Get(SESSION session, int device, out byte dst)
	{
		DT gmt, local;
		byte zone, d;
		Assert.Equal(0, Module1.GetDateTime(session, device, &gmt, &local, &zone, &d));
		dst = d;
		return string.Format("{0:D2}.{1:D2}.{2} {3:D2}:{4:D2}:{5:D2}", local.Day, local.Month, local.Year, local.Hour, local.Minute, local.Second);
	}

	[Fact]
	public void ClockIsSetAndCorrectedWithinTheMetersLimit()
	{
		SESSION session = Meter.Session();
		byte dst;
		DATETIME time = new DATETIME { Year = 2024, Month = 5, Day = 16, Hour = 8 };
		Assert.Equal(0, Module1.SetDateTime(session, 0, time, time));
		Assert.Equal("16.05.2024 08:00:00", Get(session, 0, out dst));
		CORRECTION plus10 = new CORRECTION { Seconds = 10 }, plus100 = new CORRECTION { Seconds = 100 };
		Assert.Equal(0, Module1.TimeCorrection(session, 10, &plus10));
		Assert.Equal("16.05.2024 08:00:10", Get(session, 10, out dst));
		// The 100-second correction is refused with 3 and the clock stays at 08:00:10, while the
		// 10-second one was applied.
		Assert.Equal(3, Module1.TimeCorrection(session, 1, &plus100));
		Assert.Equal("16.05.2024 08:00:10", Get(session, 1, out dst));
		time.Day = 15; time.Hour = 12;
		Assert.Equal(0, Module1.SetDateTime(session, 9, time, time));
	}

	[Fact]
	public void DaylightSavingComesFromTheClockStatus()
	{
		byte dst;
		Get(Meter.Session(), 10, out dst);
		Assert.Equal(2, dst);
	}
}
