/*
 * Tests the protocol layer directly: finding the meter, splitting answers into values, error
 * answers, group reads and DLMS get requests. Prot.dll and dlms_vers.Prot.dll are shared static
 * objects, so each test opens a session on them before reading and closes it after.
 */
using System;
using ce308;
using Xunit;

public unsafe class ProtocolTests
{
	[Fact]
	public void ConnectFindsTheMeterAndAWrongLibraryIsAnError()
	{
		// A library that cannot be loaded gives Protocol.ERR_LOAD; Meter.Session loads the working
		// one again right after.
		fixed (char* file = "nosuch.so")
			Assert.Equal(Protocol.ERR_LOAD, Module1.SetProtocol(file));
		SESSION session = Meter.Session();
		DEVICE_INFORMATION information;
		Assert.Equal(0, Module1.SearchEx(session, &information));
		Assert.Equal("12345", new string(information.Address));
		// An address with no meter answering makes SearchEx return 101 instead of 0.
		Assert.Equal(101, Module1.SearchEx(Meter.Session("999"), &information));
	}

	[Fact]
	public void AnswerWithSeveralValuesGivesOneStringEach()
	{
		SESSION session = Meter.Session();
		Prot.dll.OpenSesWhithIdentif(session, false);
		Prot.dll.Read("LST01(2,3)");
		Assert.Equal(new[] { "13.05.24", "12.05.24", "11.05.24" }, Prot.dll.valuesArr.ToArray());
		Prot.dll.CloseSes();
		// ConvertAnswer needs no session; an answer cut inside the second value still yields that
		// value as the text up to the end, "12.05".
		Prot.dll.ConvertAnswer("LST01(13.05.24)(12.05");
		Assert.Equal(new[] { "13.05.24", "12.05" }, Prot.dll.valuesArr.ToArray());
	}

	[Fact]
	public void ErrAnswerFailsAReadAndIsKeptByReadWithError()
	{
		SESSION session = Meter.Session();
		Prot.dll.OpenSesWhithIdentif(session, false);
		// Read throws ProtocolException with code 1 on an error answer; the session is opened
		// again for ReadWithError, which returns that code and keeps "ERR01" as the first value.
		ProtocolException e = Assert.Throws<ProtocolException>(() => Prot.dll.Read("NOPAR()"));
		Assert.Equal(1, e.Code);
		Prot.dll.OpenSesWhithIdentif(session, false);
		Assert.Equal(1, Prot.dll.ReadWithError("NOPAR()"));
		Assert.Equal("ERR01", Prot.dll.valuesArr[0]);
		Prot.dll.CloseSes();
	}

	[Fact]
	public void GroupAnswerFillsValuesByParameterName()
	{
		SESSION session = Meter.Session();
		// One request asks for two parameters; groupValues keys each answer by parameter name, and
		// an error entry stays in its parameter's list.
		Prot.dll.ReadFastWithERR(session, "SNUMB()LST01(6,3)");
		Assert.Equal("011075109012345", Prot.dll.groupValues["SNUMB"][0]);
		Assert.Equal(new[] { "09.05.24", "08.05.24", "ERR01" }, Prot.dll.groupValues["LST01"]);
	}

	[Fact]
	public void DlmsGetGivesTheObjectsValue()
	{
		SESSION session = Meter.Session();
		dlms_vers.Prot.dll.dlms_OpenSession(session);
		DLMSClasses* record = dlms_vers.Prot.dll.dlms_GetData(session, "1, 0, 32, 7, 0, 255", 3, 2);
		// The raw value 2301 is checked, with no scaler applied.
		Assert.Equal(2301, new dlms_vers.VARVALUE_CS(record->Variable).IntValue);
		Assert.Equal(new DateTime(2024, 5, 15, 12, 0, 0), dlms_vers.Prot.dll.dlms_ReaIC8(session, "0.0.1.0.0.255"));
		dlms_vers.Prot.dll.dlms_CloseSession(session);
	}
}
