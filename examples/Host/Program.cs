/*
 * Runs a meter driver's exported functions from the command line. Main picks a job from the first
 * argument. Each job that talks to a meter opens a session from the METER_ADDRESS and
 * METER_PASSWORD environment variables and registers the protocol file. It then walks the driver's
 * description calls (sections, groups, parameters, editors, viewers) to build arrays of
 * host-allocated records, passes those arrays to one read, write or execute call, and prints what
 * the driver wrote back. Every printed caption comes from Caption. Each job returns 0 or a nonzero
 * driver code, OR-ed where it makes several calls, and Main's return becomes the exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

// The host's part, and no more: it calls the driver's exports (Module1) the way the configurator host does,
// allocates the host structures and prints what comes back, with caption texts.
// Usage: Host.exe JOB [DEVICE] [ARGS]
unsafe class Program
{
	/// <summary>
	/// Indexed by the section number given to GetItemsCount and GetItemDescription40, so the order
	/// matters: index 2 is the STATE section that State walks through Pages.
	/// </summary>
	static readonly string[] SectionNames = { "COMMAND", "CONFIG", "STATE", "DATA", "JOURNAL", "FUNCTION" };

	static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: Host.exe devices | settings | tree|connect|info|state|time-get DEVICE | config-read DEVICE ITEM | config-write DEVICE ITEM GROUP PARAM VALUE=TEXT... | command DEVICE ITEM [VALUE [VALUEID]] | data DEVICE ITEM | journal DEVICE ITEM FROM TO | time-set DEVICE TIME | time-correct DEVICE SECONDS");
			return 2;
		}
		// With only the job given, the device is 0; a non-numeric argument makes the Parse calls
		// throw rather than reach the driver.
		int device = args.Length > 1 ? int.Parse(args[1]) : 0;
		switch (args[0])
		{
			case "devices": return Devices();
			case "tree": return Tree(device);
			// Needs no session and no device: both arguments are passed as null.
			case "settings": return Check(Module1.ShowSetting(null, null), "ShowSetting");
			case "connect": return Connect(device);
			case "info": return Info(device);
			case "state": return State(device);
			case "config-read": return ConfigRead(device, int.Parse(args[2]));
			case "config-write": return ConfigWrite(device, int.Parse(args[2]), args);
			case "command": return Command(device, int.Parse(args[2]), args.Length > 3 ? long.Parse(args[3]) : 0, args.Length > 4 ? int.Parse(args[4]) : 0);
			case "data": return Data(device, int.Parse(args[2]));
			case "journal": return Journal(device, int.Parse(args[2]), DateTime.Parse(args[3]), DateTime.Parse(args[4]));
			case "time-get": return TimeGet(device);
			case "time-set": return TimeSet(device, DateTime.Parse(args[2]));
			case "time-correct": return TimeCorrect(device, int.Parse(args[2]));
			default:
				Console.Error.WriteLine("unknown job " + args[0]);
				return 2;
		}
	}

	/// <summary>
	/// The driver writes the caption text into a 256-character stack buffer; new string(char*)
	/// reads up to the first zero character, so the text must end with one inside the buffer.
	/// </summary>
	internal static string Caption(int id)
	{
		char* buffer = stackalloc char[256];
		Module1.GetCaptionDescription(id, buffer, 256);
		return new string(buffer);
	}

	/// <summary>
	/// Prints only on failure and passes the code through unchanged, so callers can test it against
	/// 0 or OR it into a job result.
	/// </summary>
	static int Check(int result, string call)
	{
		if (result != 0)
			Console.WriteLine("{0} failed: {1}", call, result);
		return result;
	}

	// The stand-in for the host's protocol DLL and communications DLL (stubs/), next to the program.
	const string ProtocolFile = "libmeterstub.so";

	/// <summary>
	/// Address and password are copied into unmanaged UTF-16 strings, empty when the variables are
	/// unset. The same file is given to SetProtocol and SetCommunications. Because of the
	/// short-circuit ||, SetCommunications is skipped when SetProtocol fails. Either failure ends
	/// the process with exit code 1 instead of returning.
	/// </summary>
	static SESSION OpenSession()
	{
		SESSION session;
		session.Address = (char*)Marshal.StringToHGlobalUni(Environment.GetEnvironmentVariable("METER_ADDRESS") ?? "");
		session.Password = (char*)Marshal.StringToHGlobalUni(Environment.GetEnvironmentVariable("METER_PASSWORD") ?? "");
		// Pins the constant string so the pointer stays valid during both registration calls.
		fixed (char* file = ProtocolFile)
		{
			if (Check(Module1.SetProtocol(file), "SetProtocol") != 0 || Check(Module1.SetCommunications(file), "SetCommunications") != 0)
				Environment.Exit(1);
		}
		return session;
	}

	static int Connect(int device)
	{
		SESSION session = OpenSession();
		DEVICE_INFORMATION information;
		// SearchEx fills the device information; only after it succeeds are Disconnect and
		// CloseSession2 called.
		if (Check(Module1.SearchEx(session, &information), "SearchEx") != 0)
			return 1;
		Console.WriteLine("found: address {0}, type {1}, device {2}", new string(information.Address), new string(information.Type), information.DeviceID);
		// The Disconnect code is printed on failure but does not count; Connect returns only the
		// CloseSession2 code.
		Check(Module1.Disconnect(session, device), "Disconnect");
		SESSION2 session2;
		session2.Session = session;
		return Check(Module1.CloseSession2(session2), "CloseSession2");
	}

	static int Info(int device)
	{
		SESSION session = OpenSession();
		int count;
		// The count sizes a stack array with item ids 0 to count-1; GetInformation then fills each
		// entry's text and CaptionID.
		Module1.GetInfoCount(device, &count);
		INFO_DESC* info = stackalloc INFO_DESC[count];
		for (int i = 0; i < count; i++)
		{
			info[i].ItemID = i;
			// The length is in characters and matches the 256 * sizeof(char) bytes allocated on
			// the next line.
			info[i].Length = 256;
			info[i].pText = (char*)Marshal.AllocHGlobal(256 * sizeof(char));
		}
		int result = Check(Module1.GetInformation(session, device, info, (uint)count, null), "GetInformation");
		for (int i = 0; i < count; i++)
			Console.WriteLine("{0} \"{1}\": {2}", info[i].CaptionID, Caption(info[i].CaptionID), new string(info[i].pText));
		return result;
	}

	/// <summary>
	/// Works on driver-level descriptions only, without a session. It then sums, for each device
	/// index, the items of all six sections.
	/// </summary>
	static int Devices()
	{
		byte type;
		int caption, count;
		ushort conception;
		byte deviceType;
		Module1.GetDllType(&type);
		Module1.GetDllDescription(&caption);
		Module1.GetDllInfo(&conception);
		Module1.GetDeviceDllInfo(&deviceType);
		// The SetUserType code is printed on failure, but Devices returns 0 whatever it reports.
		Check(Module1.SetUserType(0, null, null), "SetUserType");
		Console.WriteLine("driver type {0}, conception {1}, device type {2}", type, conception, deviceType);
		Console.WriteLine("description {0}: {1}", caption, Caption(caption));
		// Reuses caption: after this call it holds the device-list caption instead of the driver
		// description.
		Module1.GetDeviceDescription(&caption, &count);
		Console.WriteLine("devices {0}: {1}", count, Caption(caption));
		for (int i = 0; i < count; i++)
		{
			int items = 0;
			for (byte section = 0; section < SectionNames.Length; section++)
			{
				int n;
				Module1.GetItemsCount(i, section, &n);
				items += n;
			}
			Console.WriteLine("device {0}: {1} tree items", i, items);
		}
		return 0;
	}

	/// <summary>
	/// Prints every section's entries in description order; itemType 0 is shown as "tree" and any
	/// other value as "page", the same split Pages uses.
	/// </summary>
	static int Tree(int device)
	{
		for (byte section = 0; section < SectionNames.Length; section++)
		{
			int count;
			Module1.GetItemsCount(device, section, &count);
			Console.WriteLine("{0}: {1} items", SectionNames[section], count);
			for (int i = 0; i < count; i++)
			{
				ITEM_DESC40 desc;
				Module1.GetItemDescription40(device, section, i, &desc);
				Console.WriteLine("  [{0}] item {1} caption {2} \"{3}\" parent {4} {5}", i, desc.itemID, desc.captionID,
					Caption(desc.captionID), desc.parentID, desc.itemType == 0 ? "tree" : "page");
			}
		}
		return 0;
	}

	// A host buffer for a value: the driver writes a text, a DATETIME or flag bytes into it, or replaces the
	// pointer by a number, as the value's editor or viewer says.
	static char* Buffer()
	{
		// 512 bytes hold 256 characters: the 255 announced as TextLength plus a terminating zero.
		// The first character is zeroed, so the buffer reads as an empty string if the driver
		// writes nothing.
		char* buffer = (char*)Marshal.AllocHGlobal(512);
		*buffer = '\0';
		return buffer;
	}

	static string DateText(DATETIME dt)
	{
		// Prints day.month.year hour:minute:second with zero padding, e.g. day 5 and hour 9 appear
		// as "05" and "09".
		return string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}:{5:D2}", dt.Day, dt.Month, dt.Year, dt.Hour, dt.Minute, dt.Second);
	}

	static DATETIME ToDATETIME(DateTime t)
	{
		// Milliseconds and the DateTime kind are dropped; any other DATETIME fields stay zero.
		DATETIME dt = new DATETIME();
		dt.Year = (short)t.Year; dt.Month = (short)t.Month; dt.Day = (short)t.Day;
		dt.Hour = (short)t.Hour; dt.Minute = (short)t.Minute; dt.Second = (short)t.Second;
		return dt;
	}

	/// <summary>
	/// Returns the item ids of the section's entries whose itemType is not 0, in description order.
	/// </summary>
	static List<int> Pages(int device, byte section)
	{
		List<int> pages = new List<int>();
		int count;
		Module1.GetItemsCount(device, section, &count);
		for (int i = 0; i < count; i++)
		{
			ITEM_DESC40 desc;
			Module1.GetItemDescription40(device, section, i, &desc);
			if (desc.itemType != 0)
				pages.Add(desc.itemID);
		}
		return pages;
	}

	// ---- state ----
	static int State(int device)
	{
		// For each state page, one STATE_VALUE is built per group x parameter x value. For
		// example, a group with 2 parameters and 3 values gives 6 records. All of a page's records
		// are read in one GetStateValue call and then printed.
		SESSION session = OpenSession();
		int result = 0;
		foreach (int stateID in Pages(device, 2))
		{
			int groups;
			Module1.GetStateGroupCount(device, stateID, &groups);
			List<STATE_VALUE> values = new List<STATE_VALUE>();
			for (int g = 0; g < groups; g++)
			{
				STATE_GROUP_DESC gd;
				Module1.GetStateGroupDesc(device, stateID, g, &gd);
				for (int p = 0; p < gd.paramCount; p++)
					for (int v = 0; v < gd.valueCount; v++)
					{
						STATE_VALUE sv = new STATE_VALUE();
						sv.StateID = stateID; sv.GroupID = g; sv.ParametrID = p; sv.ValueID = v;
						sv.pText = Buffer(); sv.TextLength = 255;
						values.Add(sv);
					}
			}
			// The list holds struct copies, so the driver writes into this array; everything
			// printed afterwards is read from the array, not from the list.
			STATE_VALUE[] array = values.ToArray();
			fixed (STATE_VALUE* pValues = array)
				result |= Check(Module1.GetStateValue(session, device, pValues, (uint)array.Length, null), "GetStateValue");
			Console.WriteLine("state {0}", stateID);
			// Starts at -1 so the first record prints a group header; records come grouped because
			// they were built group by group.
			int group = -1;
			foreach (STATE_VALUE sv in array)
			{
				if (sv.GroupID != group)
				{
					group = sv.GroupID;
					STATE_GROUP_DESC gd;
					Module1.GetStateGroupDesc(device, stateID, group, &gd);
					Console.WriteLine("  group {0} \"{1}\"", gd.captionID, Caption(gd.captionID));
				}
				int paramCaption, valueCaption, viewer;
				Module1.GetStateParameterDesc(device, stateID, sv.GroupID, sv.ParametrID, &paramCaption);
				Module1.GetStateValueDesc(device, stateID, sv.GroupID, sv.ValueID, &valueCaption);
				Module1.GetStateValueViewer(device, stateID, sv.GroupID, sv.ParametrID, sv.ValueID, &viewer);
				Console.WriteLine("    {0} / {1}: {2}", Caption(paramCaption), Caption(valueCaption), StateText(device, stateID, viewer, sv));
			}
		}
		return result;
	}

	/// <summary>
	/// Records the driver marked with an error print "(no value)", and a negative viewer prints
	/// nothing. Otherwise the viewer type picks how the record is read: 0 and 3 as an integer, 1 as
	/// the bits of Value taken as a double, 5 through pDateTime, 4 as flags, and any other type as
	/// the text buffer.
	/// </summary>
	static string StateText(int device, int stateID, int viewer, STATE_VALUE sv)
	{
		if (sv.Error != 0)
			return "(no value)";
		if (viewer < 0)
			return "";
		VIEWER_DESC vd = new VIEWER_DESC();
		// The format buffer must be in place before GetViewerDesc, which can write the format text
		// into it.
		vd.format = Buffer();
		Module1.GetViewerDesc(device, stateID, viewer, &vd);
		switch (vd.type)
		{
			case 0: case 3: return sv.Value.ToString();
			case 1: return ((double*)&sv.Value)[0].ToString();
			case 5: return DateText(*sv.pDateTime);
			case 4:
			{
				List<string> items = new List<string>();
				// Bit i of Value selects item i, e.g. Value 5 (bits 0 and 2) lists the captions of
				// items 0 and 2. The cap of 64 is there because shift counts on a long wrap at 64.
				for (int i = 0; i < vd.ItemsCount && i < 64; i++)
				{
					if ((sv.Value & (1L << i)) == 0) continue;
					int caption;
					Module1.GetViewerItemDesc(device, stateID, viewer, i, &caption);
					items.Add(Caption(caption));
				}
				return string.Join("; ", items);
			}
			default: return new string(sv.pText);
		}
	}

	// ---- configuration ----
	static VALUE[] ConfigValues(int device, int item)
	{
		CONFIG_DESC cd;
		Module1.GetConfigDesc(device, item, &cd);
		List<VALUE> values = new List<VALUE>();
		for (int g = 0; g < cd.GroupCount; g++)
		{
			GROUP_DESC40 gd;
			Module1.GetGroupDesc40(device, item, g, &gd);
			for (int p = 0; p < gd.paramCount; p++)
				for (int v = 0; v < gd.valueCount; v++)
				{
					VALUE value = new VALUE();
					value.ConfigID = item; value.GroupID = g; value.ParameterID = p; value.ValueID = v;
					value.pText = Buffer(); value.TextLength = 255;
					PARAMETER_DESC40 pd;
					Module1.GetParameterDesc40(device, item, g, p, &pd);
					value.Error = (byte)(pd.ParamType == 1 ? 1 : 0); // a write-only parameter (password) is not read
					values.Add(value);
				}
		}
		return values.ToArray();
	}

	/// <summary>
	/// Hands GetEditorDesc two DATETIME slots for the limits and a mask buffer to write into.
	/// Callers in this file read only type and itemCount from the result.
	/// </summary>
	static EDITOR_DESC Editor(int device, int item, int editor)
	{
		EDITOR_DESC ed = new EDITOR_DESC();
		DATETIME* limits = stackalloc DATETIME[2];
		ed.minLimit = &limits[0];
		ed.maxLimit = &limits[1];
		ed.maskFormat = Buffer();
		Module1.GetEditorDesc(device, item, editor, &ed);
		return ed;
	}

	/// <summary>
	/// Looks up the editor id of one value from its configuration, group, parameter and value ids.
	/// </summary>
	static int EditorOf(int device, VALUE v)
	{
		int editor;
		Module1.GetValueEditor(device, v.ConfigID, v.GroupID, v.ParameterID, v.ValueID, &editor);
		return editor;
	}

	/// <summary>
	/// Editor types 2 and 6 are read as text, 4 as DoubleValue and 5 through pDateTime. Types 1, 10
	/// and 11 are lists: type 10 matches item i by bit i, the others by equality with the item's
	/// value. For example, Value 3 under type 10 names items 0 and 1, but under type 1 only the
	/// item whose value is 3. The raw number is always printed first, with the matched captions in
	/// parentheses.
	/// </summary>
	static string ValueText(int device, VALUE v)
	{
		if (v.Error != 0)
			return "(no value)";
		EDITOR_DESC ed = Editor(device, v.ConfigID, EditorOf(device, v));
		switch (ed.type)
		{
			case 2: case 6: return new string(v.pText);
			case 4: return v.DoubleValue.ToString();
			case 5: return DateText(*v.pDateTime);
			case 1: case 10: case 11:
			{
				List<string> items = new List<string>();
				for (int i = 0; i < ed.itemCount; i++)
				{
					EDITOR_ITEM_DESC id;
					Module1.GetEditorItemDesc(device, v.ConfigID, EditorOf(device, v), i, &id);
					if (ed.type == 10 ? (v.Value & (1L << i)) != 0 : v.Value == id.value)
						items.Add(Caption(id.captionID));
				}
				return v.Value + (items.Count > 0 ? " (" + string.Join("; ", items) + ")" : "");
			}
			default: return v.Value.ToString();
		}
	}

	/// <summary>
	/// Reads every value of the item with mode 0, the mode each read here uses; ConfigWrite passes
	/// 1 for its write.
	/// </summary>
	static int ConfigRead(int device, int item)
	{
		SESSION session = OpenSession();
		VALUE[] values = ConfigValues(device, item);
		int result;
		fixed (VALUE* pValues = values)
			result = Check(Module1.ExecuteValue(session, device, 0, pValues, (uint)values.Length, null), "ExecuteValue");
		PrintConfig(device, item, values);
		return result;
	}

	/// <summary>
	/// Relies on the values being ordered by group and then parameter. param is reset on each new
	/// group, so a parameter header is printed again even when the next group reuses the same
	/// parameter id.
	/// </summary>
	static void PrintConfig(int device, int item, VALUE[] values)
	{
		int group = -1, param = -1;
		foreach (VALUE v in values)
		{
			if (v.GroupID != group)
			{
				group = v.GroupID; param = -1;
				GROUP_DESC40 gd;
				Module1.GetGroupDesc40(device, item, group, &gd);
				Console.WriteLine("group {0} {1} \"{2}\"", group, gd.captionID, Caption(gd.captionID));
			}
			if (v.ParameterID != param)
			{
				param = v.ParameterID;
				PARAMETER_DESC40 pd;
				Module1.GetParameterDesc40(device, item, group, param, &pd);
				Console.WriteLine("  parameter {0} {1} \"{2}\" access {3}", param, pd.captionID, Caption(pd.captionID), pd.ParamType);
			}
			int valueCaption;
			Module1.GetValueDesc(device, item, group, v.ValueID, &valueCaption);
			Console.WriteLine("    value {0} \"{1}\" editor {2}: {3}", v.ValueID, Caption(valueCaption), Editor(device, item, EditorOf(device, v)).type, ValueText(device, v));
		}
	}

	// config-write DEVICE ITEM GROUP PARAM VALUEID=TEXT ...: the parameter's values are read, the given ones
	// replaced, and the parameter is written.
	static int ConfigWrite(int device, int item, string[] args)
	{
		// All values are read first so that the parameter's values not named on the command line
		// keep their current contents. Only the chosen group and parameter are then written.
		int group = int.Parse(args[3]), param = int.Parse(args[4]);
		SESSION session = OpenSession();
		VALUE[] all = ConfigValues(device, item);
		fixed (VALUE* pAll = all)
			Check(Module1.ExecuteValue(session, device, 0, pAll, (uint)all.Length, null), "ExecuteValue");
		List<VALUE> values = new List<VALUE>();
		foreach (VALUE v in all)
			if (v.GroupID == group && v.ParameterID == param)
				values.Add(v);
		VALUE[] array = values.ToArray();
		for (int a = 5; a < args.Length; a++)
		{
			// Splits at the first '=' only, so the text may contain more: "1=a=b" gives value id 1
			// and text "a=b".
			string[] kv = args[a].Split(new[] { '=' }, 2);
			int id = int.Parse(kv[0]);
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].ValueID != id) continue;
				EDITOR_DESC ed = Editor(device, item, EditorOf(device, array[i]));
				// Clears the error mark set by ConfigValues for write-only parameters, or by the
				// read, so the given value is marked as carrying data.
				array[i].Error = 0;
				switch (ed.type)
				{
					case 2: case 6:
						// Points pText at a new unmanaged copy of the argument instead of the read
						// buffer.
						array[i].pText = (char*)Marshal.StringToHGlobalUni(kv[1]);
						break;
					// Parsed with the invariant culture, so "1.5" means one and a half whatever
					// the host's locale.
					case 4: array[i].DoubleValue = double.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture); break;
					case 5:
						// Allocates a DATETIME for the driver to read and points pDateTime at it;
						// the text is parsed with the current culture.
						array[i].pDateTime = (DATETIME*)Marshal.AllocHGlobal(sizeof(DATETIME));
						*array[i].pDateTime = ToDATETIME(DateTime.Parse(kv[1]));
						break;
					// Every other editor type takes the argument as a long integer in Value.
					default: array[i].Value = long.Parse(kv[1]); break;
				}
			}
		}
		int result;
		fixed (VALUE* pValues = array)
		{
			// BeforExecuteValue runs first with mode 1; ExecuteValue writes only when it returns
			// 0.
			result = Check(Module1.BeforExecuteValue(session, device, 1, pValues, (uint)array.Length, null), "BeforExecuteValue");
			if (result == 0)
				result = Check(Module1.ExecuteValue(session, device, 1, pValues, (uint)array.Length, null), "ExecuteValue");
		}
		// A value whose error mark is set after the write is reported as refused.
		foreach (VALUE v in array)
			Console.WriteLine("value {0}: {1}", v.ValueID, v.Error != 0 ? "refused" : "written");
		// the stand-in keeps what is written while the process runs: read the parameter back
		VALUE[] back = ConfigValues(device, item);
		fixed (VALUE* pBack = back)
			Check(Module1.ExecuteValue(session, device, 0, pBack, (uint)back.Length, null), "ExecuteValue");
		Console.WriteLine("read back:");
		PrintConfig(device, item, Array.FindAll(back, v => v.GroupID == group && v.ParameterID == param));
		return result;
	}

	// ---- commands ----
	static int Command(int device, int item, long value, int valueID)
	{
		SESSION session = OpenSession();
		int count;
		Module1.GetCommandValueCount(device, item, &count);
		for (int i = 0; i < count; i++)
		{
			COMMAND_VALUE_DESC cd;
			Module1.GetCommandValueDesc(device, item, i, &cd);
			Console.WriteLine("command value {0} {1} \"{2}\" editor {3}", i, cd.captionID, Caption(cd.captionID), cd.editorID);
		}
		COMMAND_VALUE cv = new COMMAND_VALUE();
		cv.ValueID = valueID;
		cv.Value = value;
		int result = Check(Module1.ExecuteCommand(session, device, item, &cv, 1), "ExecuteCommand");
		if (result == 0)
		{
			Console.WriteLine("executed {0} with {1}", valueID, value);
			State(device);
		}
		return result;
	}

	// ---- data ----
	// data DEVICE ITEM: every channel x tariff of the item for the periods back from the meter's clock (current values
	// and values of the current period: now; days, months, years: the last 3; profiles: the intervals of the meter's
	// day up to now, stamped at their end)
	static int Data(int device, int item)
	{
		// The order of steps: descriptions, then data info, then channel info. Next the meter
		// clock fixes the period stamps, and records for GetData and then GetData40 are built from
		// them.
		SESSION session = OpenSession();
		DATA_DESC dd;
		Module1.GetDataDesc(device, item, &dd);
		Console.WriteLine("data {0}: {1} channels, {2} tariffs, value type {3}, period type {4}, period count {5}{6}", item, dd.MCcount, dd.tariffCount,
			dd.ValueType, dd.PeriodType, dd.PeriodCount, dd.notFixed != 0 ? " (period read from the meter)" : "");
		int[] mcCaptions = new int[dd.MCcount];
		for (int i = 0; i < dd.MCcount; i++)
		{
			MC_DESC md;
			Module1.GetMCDesc(device, item, i, &md);
			mcCaptions[i] = md.captionID;
			Console.WriteLine("  channel {0} {1} \"{2}\"", md.MCID, md.captionID, Caption(md.captionID));
		}
		// Sized at least 1, so with no tariffs the tariff loop still runs once with TariffID 0,
		// and TariffText prints "-" for it.
		int[] tariffCaptions = new int[Math.Max(dd.tariffCount, 1)];
		for (int i = 0; i < dd.tariffCount; i++)
		{
			TARIFF_DESC td;
			Module1.GetTariffDesc(device, item, i, &td);
			tariffCaptions[i] = td.captionID;
			Console.WriteLine("  tariff {0} {1} \"{2}\"", td.index, td.captionID, Caption(td.captionID));
		}
		DATA_INFO info = new DATA_INFO();
		info.DataID = item;
		int result = Check(Module1.GetDataInfo(session, device, &info, 1), "GetDataInfo");
		Console.WriteLine("data info: value type {0}, period type {1}, period count {2}", info.ValueType, info.PeriodType, info.PeriodCount);
		MC_INFO* mcInfo = stackalloc MC_INFO[Math.Max(dd.MCcount, 1)];
		for (int i = 0; i < dd.MCcount; i++)
		{
			mcInfo[i].DataID = item;
			mcInfo[i].MC = i;
		}
		result |= Check(Module1.GetMCInfo(session, device, mcInfo, (uint)dd.MCcount, null), "GetMCInfo");
		for (int i = 0; i < dd.MCcount; i++)
			Console.WriteLine("  channel {0} \"{1}\": group {2}, quantity {3}, unit {4}", i, Caption(mcCaptions[i]), mcInfo[i].PQGroup, mcInfo[i].PQType, mcInfo[i].PQMSU);

		DT gmt, local;
		byte zone, dst;
		result |= Check(Module1.GetDateTime(session, device, &gmt, &local, &zone, &dst), "GetDateTime");
		// Built from the meter's local clock; fields the driver left invalid, such as month 0,
		// make the DateTime constructor throw.
		DateTime now = new DateTime(local.Year, local.Month, local.Day, local.Hour, local.Minute, local.Second);
		Console.WriteLine("meter time {0}", DateText(ToDATETIME(now)));
		// The data info values win; the description's period type and count are used only where
		// the data info holds 0.
		byte periodType = info.PeriodType != 0 ? info.PeriodType : dd.PeriodType;
		int periodCount = info.PeriodCount != 0 ? info.PeriodCount : dd.PeriodCount;
		// value type 7 is the value of the current (last) period: one record, at the meter's clock
		List<DateTime> times = dd.ValueType == 7 ? new List<DateTime> { now } : Periods(now, periodType, periodCount);

		// the records: newest period first, each with every channel x tariff; empty until the driver fills them
		List<DATA> records = new List<DATA>();
		List<uint> indexes = new List<uint>();
		// Records run period by period, then channel, then tariff. For example, 3 days with 2
		// channels and 2 tariffs give 12 records. Index k+1 gives 1 to the newest period, because
		// the times list starts with the newest.
		for (int k = 0; k < times.Count; k++)
			for (int mc = 0; mc < dd.MCcount; mc++)
				for (int t = 0; t < Math.Max(dd.tariffCount, 1); t++)
				{
					DATA d = new DATA();
					d.DataID = item; d.MCID = mc; d.TariffID = t;
					d.Time = ToDATETIME(times[k]);
					d.Value = 0;
					// 0x80000000 is int.MinValue, which DataText prints as "(empty)", so records
					// the driver leaves alone stay recognizable.
					d.State = unchecked((int)0x80000000);
					records.Add(d);
					indexes.Add((uint)(k + 1));
				}
		DATA[] array = records.ToArray();
		fixed (DATA* pData = array)
			result |= Check(Module1.GetData(session, device, pData, (uint)array.Length, null), "GetData");
		Console.WriteLine("GetData:");
		foreach (DATA d in array)
			Console.WriteLine("  {0} | {1} | {2}: {3}", DateText(d.Time), Caption(mcCaptions[d.MCID]), TariffText(dd, tariffCaptions, d.TariffID), DataText(d.State, d.Value));

		// GetData40: records by index (1 = the newest period), up to the last index; printed where the item fills them
		uint last;
		Module1.GetDataLastIndex(device, item, &last);
		List<DATA40> records40 = new List<DATA40>();
		for (int i = 0; i < records.Count; i++)
		{
			// A last index of 0 means no limit. For example, last 2 with 3 day periods drops the
			// records of the oldest day.
			if (last > 0 && indexes[i] > last)
				continue;
			DATA40 d = new DATA40();
			d.DataID = records[i].DataID; d.MCID = records[i].MCID; d.TariffID = records[i].TariffID;
			d.Time = records[i].Time;
			d.Value = 0;
			d.State = unchecked((int)0x80000000);
			d.Index = indexes[i];
			records40.Add(d);
		}
		DATA40[] array40 = records40.ToArray();
		fixed (DATA40* pData = array40)
			result |= Check(Module1.GetData40(session, device, pData, (uint)array40.Length, null), "GetData40");
		// If the driver changed no GetData40 record from the empty mark, that part is not printed
		// at all.
		if (Array.TrueForAll(array40, d => d.State == unchecked((int)0x80000000)))
			return result;
		Console.WriteLine("GetData40 (last index {0}):", last);
		foreach (DATA40 d in array40)
			Console.WriteLine("  [{0}] {1} | {2} | {3}: {4}{5}", d.Index, DateText(d.Time), Caption(mcCaptions[d.MCID]), TariffText(dd, tariffCaptions, d.TariffID), DataText(d.State, d.Value), d.OldDataFl ? " (old)" : "");
		return result;
	}

	/// <summary>
	/// For minutes, intervals of periodCount minutes (at least 1) are stamped at their end from
	/// midnight up to now, newest first. For example, 30 at 01:10 gives 01:00 and 00:30. Days give
	/// today and the two days before at midnight, months the first of this and the two previous
	/// months, and years January 1 of this and the two previous years. Any other type gives now
	/// alone.
	/// </summary>
	static List<DateTime> Periods(DateTime now, byte periodType, int periodCount)
	{
		List<DateTime> times = new List<DateTime>();
		DateTime day = now.Date;
		switch (periodType)
		{
			case 1: // minutes
				for (DateTime t = day.AddMinutes(Math.Max(periodCount, 1)); t <= now; t = t.AddMinutes(Math.Max(periodCount, 1)))
					times.Insert(0, t);
				break;
			case 3: // days
				for (int i = 0; i < 3; i++) times.Add(day.AddDays(-i));
				break;
			case 4: // months
				for (int i = 0; i < 3; i++) times.Add(new DateTime(now.Year, now.Month, 1).AddMonths(-i));
				break;
			case 5: // years
				for (int i = 0; i < 3; i++) times.Add(new DateTime(now.Year - i, 1, 1));
				break;
			default:
				times.Add(now);
				break;
		}
		return times;
	}

	static string TariffText(DATA_DESC dd, int[] tariffCaptions, int tariff)
	{
		// Without tariffs the caption array holds one unused slot, so "-" is printed instead.
		return dd.tariffCount > 0 ? Caption(tariffCaptions[tariff]) : "-";
	}

	// DATA.State: 0x80000000 = not read (empty); else flags
	static string DataText(int state, double value)
	{
		// Bits 0 to 4 are named and any other set bit is shown in hex; for example, state 3 prints
		// "valid, period not complete". Only exactly int.MinValue means empty: with other bits
		// set, bit 31 is printed as 0x80000000.
		if (state == int.MinValue)
			return "(empty)";
		string[] names = { "valid", "period not complete", "hand correction", "magnetic field", "not reliable" };
		List<string> flags = new List<string>();
		for (int i = 0; i < 32; i++)
			if ((state & (1 << i)) != 0)
				flags.Add(i < names.Length ? names[i] : string.Format("0x{0:X}", 1 << i));
		return string.Format("{0} [state 0x{1:X}{2}]", value, state, flags.Count > 0 ? ": " + string.Join(", ", flags) : "");
	}

	// ---- journals ----
	static int Journal(int device, int item, DateTime from, DateTime to)
	{
		// The event value descriptions are read once, each with a format buffer. Then, for each
		// journal source, events between from and to are counted, and each event's values, time
		// and code are read and printed.
		SESSION session = OpenSession();
		int sources, valueCount;
		Module1.GetJournalSourceCount(device, item, &sources);
		Module1.GetEventValueCount(device, item, &valueCount);
		EVENT_VALUE_DESC* descs = stackalloc EVENT_VALUE_DESC[Math.Max(valueCount, 1)];
		for (int v = 0; v < valueCount; v++)
		{
			descs[v].format = Buffer();
			Module1.GetEventValueDesc(device, item, v, &descs[v]);
		}
		EVENT_VALUE* ev = stackalloc EVENT_VALUE[Math.Max(valueCount, 1)];
		int result = 0;
		for (int s = 0; s < sources; s++)
		{
			JOURNAL_SOURCE_DESC sd;
			Module1.GetJournalSourceDesc(device, item, s, &sd);
			uint count;
			result |= Check(Module1.GetJournalEvents(session, device, item, sd.sourceID, ToDATETIME(from), ToDATETIME(to), &count, null), "GetJournalEvents");
			Console.WriteLine("source {0} \"{1}\": {2} events", sd.sourceID, Caption(sd.captionID), count);
			for (int e = 0; e < count; e++)
			{
				DATETIME dt;
				long code;
				for (int v = 0; v < valueCount; v++)
				{
					ev[v].ValueID = v;
					// Flag viewers (4) get one byte per item, which EventText reads byte by byte;
					// other values get 255 characters.
					ev[v].nTextLength = descs[v].viewer == 4 ? descs[v].itemCount : 255;
					ev[v].pText = Buffer();
				}
				Module1.GetJournalEventDesc(device, item, sd.sourceID, e, &dt, ev, (uint)valueCount);
				// Both calls write dt; the time written by this later call is the one printed.
				Module1.GetJournalEventCode(device, item, sd.sourceID, e, &dt, &code);
				List<string> texts = new List<string>();
				for (int v = 0; v < valueCount; v++)
					texts.Add(Caption(descs[v].captionID) + ": " + EventText(device, item, v, descs[v], ev[v]));
				Console.WriteLine("  {0} code {1}: {2}", DateText(dt), code, string.Join(" | ", texts));
			}
		}
		return result;
	}

	/// <summary>
	/// Every kind is read from pText: viewer 0 as a long, 1 as a double, 3 as a DATETIME, and 4 as
	/// one byte per item, where nonzero means set. Any other viewer is read as text. Event viewers
	/// number dates 3, not 5 as state viewers do.
	/// </summary>
	static string EventText(int device, int item, int valueID, EVENT_VALUE_DESC desc, EVENT_VALUE ev)
	{
		switch (desc.viewer)
		{
			case 0: return (*(long*)ev.pText).ToString();
			case 1: return (*(double*)ev.pText).ToString();
			case 3: return DateText(*(DATETIME*)ev.pText);
			case 4:
			{
				List<string> items = new List<string>();
				for (int i = 0; i < desc.itemCount; i++)
				{
					if (((byte*)ev.pText)[i] == 0) continue;
					int caption;
					Module1.GetEventValueItemDesc(device, item, valueID, i, &caption);
					items.Add(Caption(caption));
				}
				return string.Join("; ", items);
			}
			default: return new string(ev.pText);
		}
	}

	// ---- clock ----
	static int TimeGet(int device)
	{
		// Prints the local time with zone and daylight-saving values; the GMT value is read but
		// not shown.
		SESSION session = OpenSession();
		DT gmt, local;
		byte zone, dst;
		int result = Check(Module1.GetDateTime(session, device, &gmt, &local, &zone, &dst), "GetDateTime");
		if (result == 0)
			Console.WriteLine("meter time {0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}:{5:D2}, zone {6}, dst {7}", local.Day, local.Month, local.Year, local.Hour, local.Minute, local.Second, zone, dst);
		return result;
	}

	static int TimeSet(int device, DateTime time)
	{
		SESSION session = OpenSession();
		// The driver gets the same moment both as UTC and as local time, converted with the host's
		// time zone; a parsed time of unspecified kind is taken as local by ToUniversalTime.
		int result = Check(Module1.SetDateTime(session, device, ToDATETIME(time.ToUniversalTime()), ToDATETIME(time)), "SetDateTime");
		if (result == 0)
			Console.WriteLine("meter time set to {0}", DateText(ToDATETIME(time)));
		// Reads the clock back through TimeGet, which opens its own session; both codes are OR-ed.
		return result | TimeGet(device);
	}

	static int TimeCorrect(int device, int seconds)
	{
		SESSION session = OpenSession();
		CORRECTION correction;
		correction.Seconds = seconds;
		// Shifts the meter clock by a signed number of seconds; negative values move it back.
		int result = Check(Module1.TimeCorrection(session, device, &correction), "TimeCorrection");
		if (result == 0)
			Console.WriteLine("meter time corrected by {0} s", seconds);
		return result | TimeGet(device);
	}
}
