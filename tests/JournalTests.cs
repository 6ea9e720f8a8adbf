/*
 * Reads journal events of several devices between From and To with Journal.Read, which returns the
 * event count. Journal.Time then fetches one event's time and code by its index within that read.
 */
using System;
using Xunit;

public unsafe class JournalTests
{
	/// <summary>
	/// To ends at 23:59:59 so all of 14 May falls inside the interval.
	/// </summary>
	static readonly DateTime From = new DateTime(2024, 5, 1), To = new DateTime(2024, 5, 14, 23, 59, 59);

	[Fact]
	public void PointerJournalGivesTheEventsOfTheIntervalOnly()
	{
		SESSION session = Meter.Session();
		long code;
		Assert.Equal(2u, Journal.Read(session, 5, 0, 0, From, To));
		// Indexes count from 0, so index 1 is the second of the two events just read.
		Assert.Equal(new DateTime(2024, 5, 13, 16, 5, 0), Journal.Time(5, 0, 0, 1, out code));
		Assert.Equal(2, code);
		// An interval with no events gives a count of 0 and still returns success.
		Assert.Equal(0u, Journal.Read(session, 5, 0, 0, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31)));
	}

	[Fact]
	public void Ce208LogGivesItsRecord()
	{
		long code;
		Assert.Equal(1u, Journal.Read(Meter.Session(), 0, 0, 0, From, To));
		Assert.Equal(new DateTime(2024, 5, 6, 8, 15, 0), Journal.Time(0, 0, 0, 0, out code));
		Assert.Equal(4, code);
	}

	[Fact]
	public void NumberedAndCashJournalsGiveTheirRecords()
	{
		SESSION session = Meter.Session();
		long code;
		Assert.Equal(1u, Journal.Read(session, 1, 511, 0, From, To));
		Assert.Equal(new DateTime(2024, 5, 4, 14, 45, 0), Journal.Time(1, 511, 0, 0, out code));
		Assert.Equal(3, code);
		Assert.Equal(2u, Journal.Read(session, 1, 524, 0, From, To));
		Journal.Time(1, 524, 0, 1, out code);
		Assert.Equal(130, code);
	}

	[Fact]
	public void DlmsJournalGivesTheBufferEntriesOfTheInterval()
	{
		long code;
		Assert.Equal(3u, Journal.Read(Meter.Session(), 10, 0, 0, From, To));
		Assert.Equal(new DateTime(2024, 5, 12, 21, 40, 0), Journal.Time(10, 0, 0, 2, out code));
		Assert.Equal(217, code);
	}
}
