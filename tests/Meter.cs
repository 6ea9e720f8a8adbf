/*
 * Gives the tests the host's side of the driver. Meter loads the library named by StandIn as both
 * protocol and communications and opens sessions. Config, State, Data and Journal walk the
 * driver's descriptions of groups, parameters, values or channels to build the arrays the driver
 * fills, then make the read or write call. Tests run one at a time because they share the loaded
 * library and protocol settings, such as the one ConfigFrameworkTests switches.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for the tests: loads the stand-in protocol/communications library and the meter data file
// (stubs/) through the driver's exports, and opens sessions with the meter.
static unsafe class Meter
{
	public const string StandIn = "libmeterstub.so";

	/// <summary>
	/// Each call loads the library again as protocol and communications before building the
	/// session, so a test that set an unloadable library gets a working one back; Address and
	/// Password are unmanaged UTF-16 copies.
	/// </summary>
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
		// GetCaptionDescription writes at most 256 characters here; the string is read up to its
		// terminating null.
		char* buffer = stackalloc char[256];
		Module1.GetCaptionDescription(id, buffer, 256);
		return new string(buffer);
	}

	public static char* Buffer()
	{
		// 512 bytes hold 256 UTF-16 characters, and the helpers pass TextLength 255, leaving one
		// for the null; the first character is nulled so the buffer reads as empty until the
		// driver writes it.
		char* buffer = (char*)Marshal.AllocHGlobal(512);
		*buffer = '\0';
		return buffer;
	}
}

// The values of a configuration item, read or written as the host does (ConfigSection over VALUE[]).
static unsafe class Config
{
	/// <summary>
	/// Builds one VALUE per group, parameter and value in that nesting, so within a parameter the
	/// array position equals ValueID; a group of 2 parameters with 3 values each gives ValueIDs
	/// 0,1,2,0,1,2. Nothing is read here.
	/// </summary>
	public static VALUE[] Values(int device, int item)
	{
		CONFIG_DESC cd;
		Module1.GetConfigDesc(device, item, &cd);
		var values = new System.Collections.Generic.List<VALUE>();
		for (int g = 0; g < cd.GroupCount; g++)
		{
			GROUP_DESC40 gd;
			Module1.GetGroupDesc40(device, item, g, &gd);
			for (int p = 0; p < gd.paramCount; p++)
				for (int v = 0; v < gd.valueCount; v++)
					values.Add(new VALUE { ConfigID = item, GroupID = g, ParameterID = p, ValueID = v, pText = Meter.Buffer(), TextLength = 255 });
		}
		return values.ToArray();
	}

	/// <summary>
	/// Action 0 reads and 1 writes; a write must first pass BeforExecuteValue with 0 before
	/// ExecuteValue runs. The array is pinned so the driver fills values and Error fields in place.
	/// </summary>
	public static int Execute(SESSION session, int device, byte action, VALUE[] values)
	{
		fixed (VALUE* p = values)
		{
			if (action == 1)
				Assert.Equal(0, Module1.BeforExecuteValue(session, device, action, p, (uint)values.Length, null));
			return Module1.ExecuteValue(session, device, action, p, (uint)values.Length, null);
		}
	}

	public static VALUE[] Read(SESSION session, int device, int item)
	{
		VALUE[] values = Values(device, item);
		Assert.Equal(0, Execute(session, device, 0, values));
		return values;
	}

	/// <summary>
	/// Array.Find returns default(VALUE) when nothing matches, so a wrong index gives zeroed
	/// fields, not an exception.
	/// </summary>
	public static VALUE Find(VALUE[] values, int group, int param, int value)
	{
		return System.Array.Find(values, v => v.GroupID == group && v.ParameterID == param && v.ValueID == value);
	}

	public static VALUE[] Parameter(VALUE[] values, int group, int param)
	{
		return System.Array.FindAll(values, v => v.GroupID == group && v.ParameterID == param);
	}
}

// The values of a state item, read as the host does (StateSection over STATE_VALUE[]).
static unsafe class State
{
	/// <summary>
	/// Lays out STATE_VALUEs like Config.Values, over state groups, then fills the whole pinned
	/// array with one GetStateValue call, which must return 0.
	/// </summary>
	public static STATE_VALUE[] Read(SESSION session, int device, int stateID)
	{
		int groups;
		Module1.GetStateGroupCount(device, stateID, &groups);
		var values = new System.Collections.Generic.List<STATE_VALUE>();
		for (int g = 0; g < groups; g++)
		{
			STATE_GROUP_DESC gd;
			Module1.GetStateGroupDesc(device, stateID, g, &gd);
			for (int p = 0; p < gd.paramCount; p++)
				for (int v = 0; v < gd.valueCount; v++)
					values.Add(new STATE_VALUE { StateID = stateID, GroupID = g, ParametrID = p, ValueID = v, pText = Meter.Buffer(), TextLength = 255 });
		}
		STATE_VALUE[] array = values.ToArray();
		fixed (STATE_VALUE* p = array)
			Assert.Equal(0, Module1.GetStateValue(session, device, p, (uint)array.Length, null));
		return array;
	}

	// captions of the items a list viewer shows for a value
	public static string[] Items(int device, int stateID, STATE_VALUE value)
	{
		int viewer;
		// Each set bit i of Value adds the caption of viewer item i, from bit 0 up; Value 5 gives
		// the captions of items 0 and 2.
		Module1.GetStateValueViewer(device, stateID, value.GroupID, value.ParametrID, value.ValueID, &viewer);
		var items = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 64; i++)
		{
			if ((value.Value & (1L << i)) == 0) continue;
			int caption;
			Module1.GetViewerItemDesc(device, stateID, viewer, i, &caption);
			items.Add(Meter.Caption(caption));
		}
		return items.ToArray();
	}
}

// One record of a data item, read as the host does (DataSection over DATA[]).
static unsafe class Data
{
	/// <summary>
	/// Returns the MCID of the first channel whose captionID matches, or -1 if none does.
	/// </summary>
	public static int Channel(int device, int item, int captionID)
	{
		DATA_DESC dd;
		Module1.GetDataDesc(device, item, &dd);
		for (int i = 0; i < dd.MCcount; i++)
		{
			MC_DESC md;
			Module1.GetMCDesc(device, item, i, &md);
			if (md.captionID == captionID)
				return md.MCID;
		}
		return -1;
	}

	public static DATA Read(SESSION session, int device, int item, System.DateTime time, int mc, int tariff)
	{
		DATA_INFO info = new DATA_INFO { DataID = item };
		// GetDataInfo is called for the item before the record is read and must return 0.
		Assert.Equal(0, Module1.GetDataInfo(session, device, &info, 1));
		DATA data = new DATA { DataID = item, MCID = mc, TariffID = tariff, State = unchecked((int)0x80000000) };
		data.Time = new DATETIME { Year = (short)time.Year, Month = (short)time.Month, Day = (short)time.Day, Hour = (short)time.Hour, Minute = (short)time.Minute, Second = (short)time.Second };
		Assert.Equal(0, Module1.GetData(session, device, &data, 1, null));
		return data;
	}
}

// Events of a journal source in an interval, read as the host does.
static unsafe class Journal
{
	/// <summary>
	/// Copies whole seconds only; milliseconds are dropped.
	/// </summary>
	static DATETIME At(System.DateTime t)
	{
		return new DATETIME { Year = (short)t.Year, Month = (short)t.Month, Day = (short)t.Day, Hour = (short)t.Hour, Minute = (short)t.Minute, Second = (short)t.Second };
	}

	public static uint Read(SESSION session, int device, int item, int source, System.DateTime from, System.DateTime to)
	{
		uint count;
		// Only the count comes back here; each event is then fetched by index with Time.
		Assert.Equal(0, Module1.GetJournalEvents(session, device, item, source, At(from), At(to), &count, null));
		return count;
	}

	// time and code of event i
	public static System.DateTime Time(int device, int item, int source, int i, out long code)
	{
		DATETIME dt;
		long c;
		Module1.GetJournalEventCode(device, item, source, i, &dt, &c);
		code = c;
		return new System.DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
	}
}
