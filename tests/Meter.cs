using System;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for the tests: loads the stand-in protocol/communications library and the meter data file
// (stubs/) through the driver's exports, and opens sessions with the meter.
static unsafe class Meter
{
	public const string StandIn = "libmeterstub.so";

	public static SESSION Session(string address = "")
	{
		fixed (char* file = StandIn)
		{
			Assert.Equal(0, Module1.SetProtocol(file));
			Assert.Equal(0, Module1.SetCommunications(file));
		}
		SESSION session;
		session.Address = (char*)Marshal.StringToHGlobalUni(address);
		session.Password = (char*)Marshal.StringToHGlobalUni("");
		return session;
	}

	public static string Caption(int id)
	{
		char* buffer = stackalloc char[256];
		Module1.GetCaptionDescription(id, buffer, 256);
		return new string(buffer);
	}

	public static char* Buffer()
	{
		char* buffer = (char*)Marshal.AllocHGlobal(512);
		*buffer = '\0';
		return buffer;
	}
}
