using System;
using System.Collections.Generic;
using TPO.Config;
using Field = ConfigParamTools.Field;

// Reaction of the meter to an event: EVMnn (sender.paramName; nn = event number), read as "EVMnn()" or, for the
// other (read-only) tariff set, "EVMnn(1)" (sender.paramIndex0). Hexadecimal fields separated by commas:
//   EVMnn(react,kind,mode,releOn,releOff)
//   react    reaction bits (the event item's first value)
//   kind     second value (list index)
//   mode     third value (list index)
//   releOn   bit r: relay r+1 switches when the event starts
//   releOff  bit r: relay r+1 switches when the event ends
// The relay items show, per event, the relay's bit (sender.paramIndex3 = relay number from 0) of releOn (value 0)
// and releOff (value 1; the SPODES items show releOn only). A write keeps the fields the item does not show.

static class EVMzz
{
	/// <summary>
	/// Field indices in EVMnn(react,kind,mode,releOn,releOff).
	/// </summary>
	public const int RELE_ON = 3;
	public const int RELE_OFF = 4;
	/// <summary>
	/// A write always sends at least this many fields, even when the meter answered fewer.
	/// </summary>
	public const int FIELDS = 5;

	public static string Request(ConfigParametr sender)
	{
		return ConfigParamTools.Request(sender.paramName, sender.paramIndex0);
	}

	/// <summary>Puts the fields (values: fieldOfValue[ValueID]; relay bit when bit >= 0) into the asked values.</summary>
	public static unsafe void SetValues(Dictionary<string, IntPtr> cValueList, int ConfigID, int GroupID, int ParameterID, int[] fieldOfValue, int bit, string[] parts)
	{
		// i is the ValueID, and fieldOfValue[i] is the EVMnn field it maps to.
		for (int i = 0; i < fieldOfValue.Length; i++)
		{
			VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
			// Values the host flagged are left as they are, error flag included.
			if (ConfigParamTools.IsSkipped(v))
				continue;
			long x;
			int f = fieldOfValue[i];
			// A failed read (parts null), a field missing from the answer or a non-hex field marks
			// the value as an error.
			if (parts != null && f < parts.Length && ConfigParamTools.TryParse(parts[f], 16, out x))
			{
				// With a bit, only that relay's bit is taken: releOn 0x5, bit 2 gives 1; bit 1
				// gives 0.
				v->Value = bit < 0 ? x : (x >> bit) & 1;
				v->Error = 0;
			}
			else
			{
				v->Error = 1;
			}
		}
	}

	public static unsafe void SetError(Dictionary<string, IntPtr> cValueList, int ConfigID, int GroupID, int ParameterID, int count)
	{
		for (int i = 0; i < count; i++)
		{
			VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
			if (!ConfigParamTools.IsSkipped(v))
				v->Error = 1;
		}
	}

	/// <summary>Reads EVMnn, puts the asked values into its fields, writes it back.</summary>
	public static unsafe void Write(ConfigParametr sender, Dictionary<string, IntPtr> cValueList, int ConfigID, int GroupID, int ParameterID, int[] fieldOfValue, int bit)
	{
		bool any = false;
		for (int i = 0; i < fieldOfValue.Length; i++)
			any |= !ConfigParamTools.IsSkipped(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i));
		// Nothing asked means no read and no write to the meter.
		if (!any)
			return;

		// Read first, so fields the item does not show are written back unchanged.
		string[] current = ConfigParamTools.ReadFields(Request(sender));
		if (current == null)
		{
			SetError(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
			return;
		}
		// Fields beyond the answer's length start at 0. Extra fields the meter sent are kept and
		// written back.
		long[] fields = new long[Math.Max(current.Length, FIELDS)];
		for (int f = 0; f < current.Length; f++)
		{
			// One unparsable field aborts the whole write, so no partly parsed record is sent.
			if (!ConfigParamTools.TryParse(current[f], 16, out fields[f]))
			{
				SetError(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
				return;
			}
		}
		for (int i = 0; i < fieldOfValue.Length; i++)
		{
			VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i);
			if (ConfigParamTools.IsSkipped(v))
				continue;
			int f = fieldOfValue[i];
			// Without a bit the whole field is replaced. With one, only that bit changes: releOn
			// 0x5, bit 1, value 1 gives 0x7.
			if (bit < 0)
				fields[f] = v->Value;
			else if (v->Value != 0)
				fields[f] |= 1L << bit;
			else
				fields[f] &= ~(1L << bit);
		}
		string[] parts = new string[fields.Length];
		for (int f = 0; f < fields.Length; f++)
			parts[f] = fields[f].ToString("X");
		// The write carries no index in the parentheses, so it always addresses the paramName
		// itself, never the "(1)" set.
		if (!ConfigParamTools.Write(string.Format("{0}({1})", sender.paramName, string.Join(",", parts))))
			SetError(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
	}

	/// <summary>
	/// Returns at most one request, whatever count is: the first value not skipped is enough.
	/// </summary>
	public static unsafe List<string> GetToRead(ConfigParametr sender, Dictionary<string, IntPtr> cValueList, int ConfigID, int GroupID, int ParameterID, int count)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < count; i++)
		{
			if (!ConfigParamTools.IsSkipped(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i)))
			{
				list.Add(Request(sender));
				break;
			}
		}
		return list;
	}
}

/// <summary>The event item's EVMnn: values 0..2 are the fields react, kind and mode.</summary>
class EVMzz_Parametr
{
	/// <summary>
	/// ValueID i maps to field i: react, kind, mode.
	/// </summary>
	static readonly int[] fieldOfValue = { 0, 1, 2 };

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return EVMzz.GetToRead(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// Takes the fields from the group read answer instead of sending a request of its own.
		EVMzz.SetValues(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, -1, ConfigParamTools.GroupFields(sender.paramName));
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// Sends the request only if some value is asked.
		if (EVMzz.GetToRead(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length).Count > 0)
			EVMzz.SetValues(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, -1, ConfigParamTools.ReadFields(EVMzz.Request(sender)));
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		EVMzz.Write(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, -1);
	}
}

/// <summary>The relay item's EVMnn: value 0 is the relay's bit of releOn, value 1 of releOff; a missing relay is not asked.</summary>
class EVMzz_RELE_Parametr
{
	static readonly int[] fieldOfValue = { EVMzz.RELE_ON, EVMzz.RELE_OFF };

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return EVMzz.GetToRead(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// paramIndex3 is the relay number from 0 and picks the bit in releOn / releOff.
		EVMzz.SetValues(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, sender.paramIndex3, ConfigParamTools.GroupFields(sender.paramName));
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// Without relays, every value gets the error flag and the meter is not asked.
		if (!ConfigParamTools.IsReleAvailable(ConfigID))
			EVMzz.SetError(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
		else if (EVMzz.GetToRead(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length).Count > 0)
			EVMzz.SetValues(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, sender.paramIndex3, ConfigParamTools.ReadFields(EVMzz.Request(sender)));
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		if (!ConfigParamTools.IsReleAvailable(ConfigID))
			EVMzz.SetError(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
		else
			EVMzz.Write(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, sender.paramIndex3);
	}
}

/// <summary>The SPODES relay items' EVMnn: value 0 is the relay's bit of releOn.</summary>
class EVMzz_RELE_ParametrSPODES
{
	static readonly int[] fieldOfValue = { EVMzz.RELE_ON };

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return EVMzz.GetToRead(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		EVMzz.SetValues(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, sender.paramIndex3, ConfigParamTools.GroupFields(sender.paramName));
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		if (!ConfigParamTools.IsReleAvailable(ConfigID))
			EVMzz.SetError(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
		else if (EVMzz.GetToRead(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length).Count > 0)
			EVMzz.SetValues(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, sender.paramIndex3, ConfigParamTools.ReadFields(EVMzz.Request(sender)));
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		if (!ConfigParamTools.IsReleAvailable(ConfigID))
			EVMzz.SetError(cValueList, ConfigID, GroupID, ParameterID, fieldOfValue.Length);
		else
			EVMzz.Write(sender, cValueList, ConfigID, GroupID, ParameterID, fieldOfValue, sender.paramIndex3);
	}
}
