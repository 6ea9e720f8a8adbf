/*
 * Checks reading and writing configuration values of devices 10 and 9 through the Config helpers.
 * The helpers build a VALUE array for an item, run the driver's read or write action on it, and
 * pick values out by group, parameter and value index. A write is checked by reading the item back
 * into a fresh array. A refused write is checked by the value's Error field being set while the
 * stored value stays as it was.
 */
using System;
using Xunit;

public unsafe class ConfigDlmsTests
{
	[Fact]
	public void ValuesOfEachKindAreRead()
	{
		SESSION session = Meter.Session();
		VALUE[] limits = Config.Read(session, 10, 44);
		Assert.Equal(6000, Config.Find(limits, 0, 0, 0).Value);
		Assert.Equal("5", new string(Config.Find(limits, 0, 2, 0).pText));
		Assert.Equal(2025, Config.Find(Config.Read(session, 9, 94), 0, 0, 1).pDateTime->Year);
		VALUE[] schedule = Config.Read(session, 9, 98);
		Assert.Equal(23, Config.Find(schedule, 0, 0, 4).pDateTime->Hour);
		Assert.Equal(2, Config.Find(schedule, 0, 0, 5).Value);
	}

	[Fact]
	public void WrittenDayScheduleReadsBack()
	{
		SESSION session = Meter.Session();
		// Parameter keeps group 0, parameter 0 in the order Values built them, so graph[i] has
		// ValueID i; graph[2] is the same value that Find reaches as value 2.
		VALUE[] graph = Config.Parameter(Config.Read(session, 9, 98), 0, 0);
		graph[2].pDateTime->Hour = 6;
		graph[2].pDateTime->Minute = 30;
		graph[3].Value = 3;
		Assert.Equal(0, Config.Execute(session, 9, 1, graph));
		VALUE[] back = Config.Read(session, 9, 98);
		Assert.Equal(30, Config.Find(back, 0, 0, 2).pDateTime->Minute);
		Assert.Equal(3, Config.Find(back, 0, 0, 3).Value);
		// A second write with these values is expected to be refused: value 3 gets Error 1, and
		// the hour read back stays at 6 from the first write.
		graph[2].pDateTime->Hour = 8;
		graph[2].pDateTime->Minute = 0;
		graph[3].Value = 0;
		Config.Execute(session, 9, 1, graph);
		Assert.Equal(1, graph[3].Error);
		Assert.Equal(6, Config.Find(Config.Read(session, 9, 98), 0, 0, 2).pDateTime->Hour);
	}

	[Fact]
	public void ScaledVoltageThresholdIsReadAndWritten()
	{
		SESSION session = Meter.Session();
		Assert.Equal(253, Config.Find(Config.Read(session, 10, 30), 0, 0, 0).DoubleValue);
		// The write starts from Values, not Read, so the array is not filled from the meter before
		// the new threshold is set in it.
		VALUE[] threshold = Config.Parameter(Config.Values(10, 30), 0, 0);
		threshold[0].DoubleValue = 255.5;
		Assert.Equal(0, Config.Execute(session, 10, 1, threshold));
		Assert.Equal(255.5, Config.Find(Config.Read(session, 10, 30), 0, 0, 0).DoubleValue);
	}

	[Fact]
	public void ActivationDateOutOfRangeIsRefusedAndNotWritten()
	{
		SESSION session = Meter.Session();
		VALUE[] activation = Config.Parameter(Config.Read(session, 9, 94), 0, 0);
		activation[1].pDateTime->Year = 2150;
		Config.Execute(session, 9, 1, activation);
		Assert.Equal(1, activation[1].Error);
		Assert.Equal(2025, Config.Find(Config.Read(session, 9, 94), 0, 0, 1).pDateTime->Year);
	}
}
