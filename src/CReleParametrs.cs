/*
 * Relay settings are comma-separated hexadecimal fields of one meter parameter per relay, spread
 * over several parameters of the item. Each handler class pairs a Field array with the four
 * handler steps, which all go to ConfigParamTools. The Field array gives the item positions of the
 * fields in the meter's order. Only the call for the first field the host asked for talks to the
 * meter; the other calls do nothing. CReleNames maps the zero-based relay index to the meter's
 * name and stops ReadValue and WriteValue for a relay whose presence check, run per ConfigID
 * before its group, found it missing.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using Field = ConfigParamTools.Field;

// Relay settings of the IEC meters (relays 1..4; sender.paramIndex0 = relay number from 0, the meter numbers
// them from 1). Fields are hexadecimal numbers separated by commas:
//   RCOnn(mode,event,flags)  relays 1 and 2: control mode (0..3), controlling event (0..7), flag bits (3141/3142)
//   RCOnn(mode,flags[,alg])  relays 3 and 4; the load relay of the SPODES meters adds its switching algorithm
//                            (0/1); a write keeps a field the item does not show
//   RCTnn(type)              contact: 0 normally closed, 1 normally open
//   RTPnn(on,off)            switching times (0..15); the load relay of the SPODES meters shows only "on"

static class CReleNames
{
	/// <summary>
	/// For example, relay index 2 with "RTP" gives "RTP03".
	/// </summary>
	public static string Name(string name, ConfigParametr sender)
	{
		return ConfigParamTools.IndexedName(name, sender.paramIndex0 + 1);
	}

	/// <summary>
	/// The request never has an argument: "RTP03()".
	/// </summary>
	public static string Request(string name, ConfigParametr sender)
	{
		return ConfigParamTools.Request(Name(name, sender), -1);
	}

	/// <summary>Relay missing (its group's check said so): the values get the error byte, the meter is not asked.</summary>
	public static unsafe bool IsMissing(Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields)
	{
		// A ConfigID with no stored result counts as present, so items without a presence check
		// are always asked.
		if (ConfigParamTools.IsReleAvailable(ConfigID))
			return false;
		// Only the values the host asked for get the error byte; Field.None and values the host
		// skipped are left alone.
		ConfigParamTools.SetError(cValueList, ConfigID, fields);
		return true;
	}

	/// <summary>Reads the relay's fields (hexadecimal) unless the relay is missing.</summary>
	public static unsafe void Read(string name, ConfigParametr sender, Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, int GroupID, int ParameterID)
	{
		// The fields are read in base 16: an answer "RTP03(A,3)" fills the two fields with 10 and
		// 3.
		if (!IsMissing(cValueList, ConfigID, fields))
			ConfigParamTools.Read(Request(name, sender), cValueList, ConfigID, fields, GroupID, ParameterID, 16);
	}

	/// <summary>Writes the relay's fields (hexadecimal) unless the relay is missing.</summary>
	public static unsafe void Write(string name, ConfigParametr sender, Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, int GroupID, int ParameterID)
	{
		if (!IsMissing(cValueList, ConfigID, fields))
			ConfigParamTools.Write(Name(name, sender), Request(name, sender), cValueList, ConfigID, fields, GroupID, ParameterID, 16);
	}
}

/// <summary>RCOnn of relays 1 and 2: the group's parameters 0..2 are mode, event and flags.</summary>
class CRCOParametr
{
	/// <summary>
	/// The array order is the meter's field order: an answer RCO01(1,4,2) puts 1 into parameter 0,
	/// 4 into parameter 1 and 2 into parameter 2.
	/// </summary>
	static Field[] Fields(int GroupID)
	{
		return new Field[] { new Field(GroupID, 0), new Field(GroupID, 1), new Field(GroupID, 2) };
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// Suppose the host asked for parameters 1 and 2 only. Then the call for parameter 1
		// returns "RCO01()" and the calls for parameters 0 and 2 return empty lists, so the
		// request is listed once.
		return ConfigParamTools.GetToRead(CReleNames.Request("RCO", sender), cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// The bare name is used because the group answer is looked up in dll.groupValues by name,
		// not by request text.
		ConfigParamTools.SetRead(CReleNames.Name("RCO", sender), cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID, 16);
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// This goes through CReleNames, unlike GetToReadParam and SetReadValue. So a missing
		// relay's values get the error byte and the meter is not asked.
		CReleNames.Read("RCO", sender, cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Write("RCO", sender, cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}
}

/// <summary>RCOnn of relays 3 and 4: the group's parameters 0 and 1 are mode and flags.</summary>
class CRCO34Parametr
{
	static Field[] Fields(int GroupID)
	{
		// Field.None has no group, so it is never filled on a read, and every write reads the
		// meter first. With mode 1, flags 5 and an answer "2,0,1", it sends "RCO03(1,5,1)",
		// keeping the third field. An answer of only two fields sends "RCO03(1,5)".
		return new Field[] { new Field(GroupID, 0), new Field(GroupID, 1), Field.None };
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return ConfigParamTools.GetToRead(CReleNames.Request("RCO", sender), cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		ConfigParamTools.SetRead(CReleNames.Name("RCO", sender), cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID, 16);
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Read("RCO", sender, cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Write("RCO", sender, cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}
}

/// <summary>
/// RCO04 of the SPODES load relay (CReleLoadSpodesItem): mode and flags are parameters 0 and 1 of group 1, the
/// algorithm is parameter 0 of group 0. Also the presence checks of the SPODES relays 2, 3 and the load relay,
/// run before each of their groups.
/// </summary>
class CRCO4SpodesParametr
{
	static Field[] Fields()
	{
		// The groups are fixed and not taken from GroupID. The exchange happens in the call for
		// the first asked field in the order (1,0), (1,1), (0,0), whichever group runs first.
		return new Field[] { new Field(1, 0), new Field(1, 1), new Field(0, 0) };
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return ConfigParamTools.GetToRead(CReleNames.Request("RCO", sender), cValueList, ConfigID, Fields(), GroupID, ParameterID);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// Because Fields() includes (0,0), the algorithm value of group 0 is filled from the same
		// RCO04 group answer.
		ConfigParamTools.SetRead(CReleNames.Name("RCO", sender), cValueList, ConfigID, Fields(), GroupID, ParameterID, 16);
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Read("RCO", sender, cValueList, ConfigID, Fields(), GroupID, ParameterID);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Write("RCO", sender, cValueList, ConfigID, Fields(), GroupID, ParameterID);
	}

	public static void CheckRele2Аvailability(ConfigGroup sender, SESSION Session, int ConfigID, int GroupID)
	{
		// The argument is the meter's relay number as it stands, so this asks "RCO02()". The
		// result stays stored for this ConfigID until the next check overwrites it.
		ConfigParamTools.SetReleAvailable(ConfigID, ConfigParamTools.CheckRele(2));
	}

	public static void CheckRele3Аvailability(ConfigGroup sender, SESSION Session, int ConfigID, int GroupID)
	{
		ConfigParamTools.SetReleAvailable(ConfigID, ConfigParamTools.CheckRele(3));
	}

	public static void CheckReleLoadАvailability(ConfigGroup sender, SESSION Session, int ConfigID, int GroupID)
	{
		// To the meter the load relay is relay 4, so this asks "RCO04()".
		ConfigParamTools.SetReleAvailable(ConfigID, ConfigParamTools.CheckRele(4));
	}
}

/// <summary>RCTnn: the relay's contact type, one field.</summary>
class CRCT_1Parametr
{
	/// <summary>
	/// The single field is the calling parameter itself, so IsFirst holds whenever this value is
	/// asked, and each RCT parameter does its own exchange.
	/// </summary>
	static Field[] Fields(int GroupID, int ParameterID)
	{
		return new Field[] { new Field(GroupID, ParameterID) };
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return ConfigParamTools.GetToRead(CReleNames.Request("RCT", sender), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		ConfigParamTools.SetRead(CReleNames.Name("RCT", sender), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID, 16);
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Read("RCT", sender, cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Write("RCT", sender, cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID);
	}
}

/// <summary>RTPnn(on,off): parameters 1 and 2 of the relay's group (after the contact type).</summary>
class CRTPParametr
{
	static Field[] Fields(int GroupID)
	{
		// Parameter 0 of the group is left to the contact-type handler. An answer "RTP02(A,3)"
		// gives parameter 1 the value 10 and parameter 2 the value 3.
		return new Field[] { new Field(GroupID, 1), new Field(GroupID, 2) };
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return ConfigParamTools.GetToRead(CReleNames.Request("RTP", sender), cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		ConfigParamTools.SetRead(CReleNames.Name("RTP", sender), cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID, 16);
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Read("RTP", sender, cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Write("RTP", sender, cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID);
	}
}

/// <summary>RTP04 of the load relay: only the "on" time, the one parameter of its own.</summary>
class CRTPParametrForLoadReley
{
	static Field[] Fields(int GroupID, int ParameterID)
	{
		// The off time sits in Field.None, so a read fills only the on time. A write of on time 2
		// reads "RTP04()" first. It sends "RTP04(2,5)" if the meter answered "1,5", and "RTP04(2)"
		// if the meter answered one field.
		return new Field[] { new Field(GroupID, ParameterID), Field.None };
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return ConfigParamTools.GetToRead(CReleNames.Request("RTP", sender), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		ConfigParamTools.SetRead(CReleNames.Name("RTP", sender), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID, 16);
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Read("RTP", sender, cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		CReleNames.Write("RTP", sender, cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID);
	}
}
