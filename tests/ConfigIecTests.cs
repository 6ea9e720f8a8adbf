/*
 * Reads and writes configuration values of devices 0, 1 and 5 with the Config helpers. The tests
 * check that a written schedule reads back, and that a refused write is marked on the value and
 * leaves the meter unchanged.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class ConfigIecTests
{
	[Fact]
	public void ValuesOfEachKindAreRead()
	{
		SESSION session = Meter.Session();
		VALUE[] schedule = Config.Read(session, 5, 101);
		Assert.Equal(10, Config.Find(schedule, 0, 0, 2).pDateTime->Hour);
		Assert.Equal(2, Config.Find(schedule, 0, 0, 3).Value);
		Assert.Equal("stand-in", new string(Config.Find(Config.Read(session, 0, 102), 0, 2, 0).pText));
		VALUE[] clock = Config.Read(session, 1, 100);
		Assert.Equal(1.5, Config.Find(clock, 0, 0, 0).DoubleValue);
		Assert.Equal(0x1E, Config.Find(clock, 2, 2, 0).Value);
		Assert.Equal(30, Config.Find(Config.Read(session, 5, 144), 1, 0, 0).Value);
		// Values gives an unread array; one value is marked with an error before the read, and the
		// read still returns 0 and fills the other values.
		VALUE[] notAll = Config.Values(1, 172);
		notAll[10].Error = 1;
		Assert.Equal(0, Config.Execute(session, 1, 0, notAll));
		Assert.Equal(10, Config.Find(notAll, 0, 0, 2).pDateTime->Hour);
	}

	[Fact]
	public void WrittenScheduleReadsBack()
	{
		SESSION session = Meter.Session();
		VALUE[] graph = Config.Parameter(Config.Read(session, 5, 101), 0, 0);
		graph[0].pDateTime->Minute = 30;
		graph[1].Value = 3;
		Assert.Equal(0, Config.Execute(session, 5, 1, graph));
		VALUE[] back = Config.Read(session, 5, 101);
		Assert.Equal(30, Config.Find(back, 0, 0, 0).pDateTime->Minute);
		Assert.Equal(3, Config.Find(back, 0, 0, 1).Value);
	}

	[Fact]
	public void WriteTheCheckRefusesIsMarkedAndNotWritten()
	{
		SESSION session = Meter.Session();
		VALUE[] phone = Config.Parameter(Config.Read(session, 5, 144), 3, 0);
		string before = new string(phone[0].pText);
		// The text pointer is replaced by a new unmanaged string, so the value holds text other
		// than what was read; the write is expected to mark it with Error 1 and leave the stored
		// text as before.
		phone[0].pText = (char*)Marshal.StringToHGlobalUni("12ab");
		Config.Execute(session, 5, 1, phone);
		Assert.Equal(1, phone[0].Error);
		Assert.Equal(before, new string(Config.Find(Config.Read(session, 5, 144), 3, 0, 0).pText));
	}
}
