/*
 * Reads state values through State.Read and checks text and numeric values and, through
 * State.Items, the captions of the set bits of a status word.
 */
using Xunit;

public unsafe class StateTests
{
	[Fact]
	public void StateGivesDatesAndLevelsOfTheRegistrations()
	{
		STATE_VALUE[] values = State.Read(Meter.Session(), 0, 912);
		Assert.Equal("02.05.2024 06:45:10", new string(values[0].pText));
		Assert.Equal(7, values[1].Value);
	}

	[Fact]
	public void StatusWordBitsShowAsTheirItems()
	{
		SESSION session = Meter.Session();
		STATE_VALUE[] values = State.Read(session, 1, 905);
		// Two set bits give two captions, in bit order.
		Assert.Equal(new[] { "5601", "5603" }, State.Items(1, 905, values[0]));
	}

	[Fact]
	public void RelayStateFollowsTheDisconnectControl()
	{
		SESSION session = Meter.Session();
		Assert.Equal(new[] { "8104" }, State.Items(15, 75, State.Read(session, 15, 75)[0]));
	}
}
