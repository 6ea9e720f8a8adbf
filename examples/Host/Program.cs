using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

// The host's part, and no more: it calls the driver's exports (Module1) the way the configurator host does,
// allocates the host structures and prints what comes back, with caption texts.
// Usage: Host.exe JOB [DEVICE] [ARGS]
unsafe class Program
{
	static readonly string[] SectionNames = { "COMMAND", "CONFIG", "STATE", "DATA", "JOURNAL", "FUNCTION" };

	static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: Host.exe devices | tree DEVICE | settings");
			return 2;
		}
		int device = args.Length > 1 ? int.Parse(args[1]) : 0;
		switch (args[0])
		{
			case "devices": return Devices();
			case "tree": return Tree(device);
			case "settings": return Check(Module1.ShowSetting(null, null), "ShowSetting");
			case "connect": return Connect(device);
			case "info": return Info(device);
			default:
				Console.Error.WriteLine("unknown job " + args[0]);
				return 2;
		}
	}

	internal static string Caption(int id)
	{
		char* buffer = stackalloc char[256];
		Module1.GetCaptionDescription(id, buffer, 256);
		return new string(buffer);
	}

	static int Check(int result, string call)
	{
		if (result != 0)
			Console.WriteLine("{0} failed: {1}", call, result);
		return result;
	}

	// The stand-in for the host's protocol DLL and communications DLL (stubs/), next to the program.
	const string ProtocolFile = "libmeterstub.so";

	static SESSION OpenSession()
	{
		SESSION session;
		session.Address = (char*)Marshal.StringToHGlobalUni(Environment.GetEnvironmentVariable("METER_ADDRESS") ?? "");
		session.Password = (char*)Marshal.StringToHGlobalUni(Environment.GetEnvironmentVariable("METER_PASSWORD") ?? "");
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
		if (Check(Module1.SearchEx(session, &information), "SearchEx") != 0)
			return 1;
		Console.WriteLine("found: address {0}, type {1}, device {2}", new string(information.Address), new string(information.Type), information.DeviceID);
		Check(Module1.Disconnect(session, device), "Disconnect");
		SESSION2 session2;
		session2.Session = session;
		return Check(Module1.CloseSession2(session2), "CloseSession2");
	}

	static int Info(int device)
	{
		SESSION session = OpenSession();
		int count;
		Module1.GetInfoCount(device, &count);
		INFO_DESC* info = stackalloc INFO_DESC[count];
		for (int i = 0; i < count; i++)
		{
			info[i].ItemID = i;
			info[i].Length = 256;
			info[i].pText = (char*)Marshal.AllocHGlobal(256 * sizeof(char));
		}
		int result = Check(Module1.GetInformation(session, device, info, (uint)count, null), "GetInformation");
		for (int i = 0; i < count; i++)
			Console.WriteLine("{0} \"{1}\": {2}", info[i].CaptionID, Caption(info[i].CaptionID), new string(info[i].pText));
		return result;
	}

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
		Console.WriteLine("driver type {0}, conception {1}, device type {2}", type, conception, deviceType);
		Console.WriteLine("description {0}: {1}", caption, Caption(caption));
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
}
