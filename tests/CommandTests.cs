/*
 * Runs commands through Module1.ExecuteCommand on a test meter session and checks the return code.
 * For the load relay, it also checks the state items read back after switching it off and on.
 */
using Xunit;

public unsafe class CommandTests
{
	[Fact]
	public void LoadRelayCommandSwitchesTheRelay()
	{
		SESSION session = Meter.Session();
		COMMAND_VALUE off = new COMMAND_VALUE { ValueID = 0, Value = 0 };
		Assert.Equal(0, Module1.ExecuteCommand(session, 15, 9, &off, 1));
		Assert.Equal(new[] { "8103" }, State.Items(15, 75, State.Read(session, 15, 75)[0]));
		COMMAND_VALUE on = new COMMAND_VALUE { ValueID = 0, Value = 1 };
		Assert.Equal(0, Module1.ExecuteCommand(session, 15, 9, &on, 1));
		Assert.Equal(new[] { "8104" }, State.Items(15, 75, State.Read(session, 15, 75)[0]));
	}

	[Fact]
	public void CommandTheMeterRefusesComesBackAsItsCode()
	{
		COMMAND_VALUE off = new COMMAND_VALUE { ValueID = 0, Value = 0 };
		// A command the meter refuses returns its nonzero code, 4 here, instead of 0.
		Assert.Equal(4, Module1.ExecuteCommand(Meter.Session(), 9, 10, &off, 1));
	}
}
