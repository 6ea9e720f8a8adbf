using System;
using Xunit;

public unsafe class ConfigDlmsTests
{
	[Fact]
	public void ScaledVoltageThresholdIsReadAndWritten()
	{
		SESSION session = Meter.Session();
		Assert.Equal(253, Config.Find(Config.Read(session, 10, 30), 0, 0, 0).DoubleValue);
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
