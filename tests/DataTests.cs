/*
 * Reads single records of archive and profile items with Data.Read and checks their values and
 * State flags, including records left empty.
 */
using System;
using Xunit;

public unsafe class DataTests
{
	/// <summary>
	/// Data.Read starts every record's State at this value, so a record the driver does not fill
	/// keeps it; that is how the tests see an empty record.
	/// </summary>
	const int Empty = unchecked((int)0x80000000);

	[Fact]
	public void DayArchiveGivesEachDaysEnergyAndFlagsTheCurrentDay()
	{
		SESSION session = Meter.Session();
		DATA day = Data.Read(session, 0, 10, new DateTime(2024, 5, 14), 0, 0);
		Assert.Equal(22, day.Value);
		Assert.Equal(1, day.State);
		// The next day's record comes back with State 3, the flag the test name ties to the
		// current day, while the day before gives 1.
		Assert.Equal(3, Data.Read(session, 0, 10, new DateTime(2024, 5, 15), 0, 0).State);
	}

	[Fact]
	public void ProfileStatusLettersGiveTheStateFlags()
	{
		SESSION session = Meter.Session();
		DATA valid = Data.Read(session, 0, 18, new DateTime(2024, 5, 15, 3, 30, 0), 0, 0);
		DATA corrected = Data.Read(session, 0, 18, new DateTime(2024, 5, 15, 3, 0, 0), 0, 0);
		// Values are doubles, so they are compared to three decimal places.
		Assert.Equal(0.502, valid.Value, 3);
		Assert.Equal(1, valid.State);
		Assert.Equal(0.465, corrected.Value, 3);
		Assert.Equal(0, corrected.State);
	}

	[Fact]
	public void TariffTheMeterDoesNotKeepStaysEmpty()
	{
		DATA neutral = Data.Read(Meter.Session(), 1, 8, new DateTime(2024, 5, 15, 12, 0, 0), 0, 12);
		Assert.Equal(Empty, neutral.State);
	}

	[Fact]
	public void DlmsVoltageIsScaledByItsRegistersScaler()
	{
		SESSION session = Meter.Session();
		// Channel finds the channel whose caption id matches, or -1 if none does; the value read
		// is expected already scaled, 230.1.
		DATA voltage = Data.Read(session, 10, 20, new DateTime(2024, 5, 15, 12, 0, 0), Data.Channel(10, 20, 2417), 0);
		Assert.Equal(230.1, voltage.Value, 3);
	}

	[Fact]
	public void DlmsProfileIsReadByRange()
	{
		DATA interval = Data.Read(Meter.Session(), 10, 25, new DateTime(2024, 5, 15, 11, 30, 0), 0, 0);
		Assert.Equal(0.494, interval.Value, 3);
		Assert.Equal(1, interval.State);
	}

	[Fact]
	public void DlmsMonthArchiveGivesEachTariff()
	{
		SESSION session = Meter.Session();
		Assert.Equal(6997.2, Data.Read(session, 10, 13, new DateTime(2024, 5, 1), 0, 1).Value, 3);
		Assert.Equal(Empty, Data.Read(session, 10, 13, new DateTime(2024, 5, 1), 0, 5).State);
	}
}
