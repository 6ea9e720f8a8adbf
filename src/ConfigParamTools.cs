using System;
using System.Collections.Generic;
using System.Globalization;
using TPO.Config;
using static ce308.Prot;

/// <summary>
/// Steps the IEC config handlers share. A meter parameter answers "NAME(f0,f1,...)": its fields, separated by
/// commas inside one bracket. An item may show the fields of one meter parameter as several of its parameters
/// (or values); a <see cref="Field"/> says where each field sits. The first field the host asked for reads or
/// writes the meter parameter for all of them; a field the host did not ask for keeps the meter's value on a write.
/// The host's VALUE: Value holds the number, byte 24 (Error) is set to 1 when the meter refused or lacks the value.
/// </summary>
internal static unsafe class ConfigParamTools
{
	/// <summary>The place of one field of a meter parameter in the item: group, parameter and value.</summary>
	internal struct Field
	{
		public int GroupID;
		public int ParameterID;
		public int ValueID;

		public Field(int GroupID, int ParameterID, int ValueID)
		{
			this.GroupID = GroupID;
			this.ParameterID = ParameterID;
			this.ValueID = ValueID;
		}

		public Field(int GroupID, int ParameterID) : this(GroupID, ParameterID, 0)
		{
		}

		/// <summary>A field the item does not show: it keeps the meter's value on a write.</summary>
		public static readonly Field None = new Field(-1, -1, -1);
	}

	//----------------------------------------------------------------
	public static VALUE* GetValue(Dictionary<string, IntPtr> cValueList, int ConfigID, Field f)
	{
		// Field.None has GroupID -1, so it yields null, which IsSkipped treats as a field the host
		// did not ask for.
		if (f.GroupID < 0)
			return null;
		return ConfigSection.GetValueFomDict(cValueList, ConfigID, f.GroupID, f.ParameterID, f.ValueID);
	}

	/// <summary>The host did not ask for the value, or asked to leave it out.</summary>
	public static bool IsSkipped(VALUE* v)
	{
		// Error 1 also marks a value an earlier exchange failed on. After SetError, the later
		// fields' calls see every field as skipped and do not ask the meter again.
		return v == null || v->Error == 1;
	}

	/// <summary>"NAME()" or "NAME(arg)" for arg >= 0.</summary>
	public static string Request(string name, int arg)
	{
		// "NAME" with -1 gives "NAME()", and with 3 gives "NAME(3)".
		return arg < 0 ? name + "()" : string.Format("{0}({1})", name, arg);
	}

	/// <summary>Parameter name with a two-digit index, e.g. "RTC" and 1 give "RTC01".</summary>
	public static string IndexedName(string name, int index)
	{
		return string.Format("{0}{1:D2}", name, index);
	}

	//----------------------------------------------------------------
	/// <summary>Reads one parameter; the fields of its first value, or null when the meter answered ERR.</summary>
	public static string[] ReadFields(string request)
	{
		// Only the first answer value is used; a non-zero ReadWithError result or an empty answer
		// gives null.
		if (dll.ReadWithError(request) != 0 || dll.valuesArr.Count == 0)
			return null;
		return dll.valuesArr[0].Split(',');
	}

	/// <summary>The fields of a parameter from the last group read (dll.groupValues), null when absent or ERR.</summary>
	public static string[] GroupFields(string name)
	{
		string[] values;
		if (!dll.groupValues.TryGetValue(name, out values) || values.Length == 0 || values[0].StartsWith("ERR"))
			return null;
		return values[0].Split(',');
	}

	/// <summary>Writes "NAME(value)"; false when the meter refused it (ERR), the session stays open then.</summary>
	public static bool Write(string command)
	{
		// An ERR answer would otherwise close the session. The old setting comes back in finally,
		// even when Write throws.
		bool closeByError = ce308.Protocol.CloseByError;
		ce308.Protocol.CloseByError = false;
		// Cleared first so that an ERR left from an earlier exchange is not taken as this write's
		// answer.
		dll.valuesArr.Clear();
		try
		{
			dll.Write(command);
		}
		catch (Exception)
		{
			// An exception with ERR in the answer counts as a refusal and returns false; any other
			// failure is rethrown.
			if (!HasErr())
				throw;
		}
		finally
		{
			ce308.Protocol.CloseByError = closeByError;
		}
		return !HasErr();
	}

	static bool HasErr()
	{
		foreach (string value in dll.valuesArr)
		{
			if (value.StartsWith("ERR"))
				return true;
		}
		return false;
	}

	//----------------------------------------------------------------
	public static bool TryParse(string text, int numberBase, out long value)
	{
		text = text.Trim();
		if (numberBase == 16)
			return long.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
		return long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
	}

	public static string Format(long value, int numberBase)
	{
		// Upper-case hex without a prefix, 26 giving "1A". A negative long gives its 16-digit
		// two's-complement form, -1 giving "FFFFFFFFFFFFFFFF".
		return numberBase == 16 ? value.ToString("X") : value.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>Sets the error byte of every value of the fields the host asked for.</summary>
	public static void SetError(Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields)
	{
		foreach (Field f in fields)
		{
			VALUE* v = GetValue(cValueList, ConfigID, f);
			if (!IsSkipped(v))
				v->Error = 1;
		}
	}

	/// <summary>True when (GroupID, ParameterID) is the first field the host asked for: it does the exchange.</summary>
	public static bool IsFirst(Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, int GroupID, int ParameterID)
	{
		foreach (Field f in fields)
		{
			// Fields are tried in array order and the first one asked for decides. With all fields
			// skipped, no call is first.
			if (!IsSkipped(GetValue(cValueList, ConfigID, f)))
				return f.GroupID == GroupID && f.ParameterID == ParameterID;
		}
		return false;
	}

	/// <summary>Puts the fields into the values the host asked for; a missing or unreadable field sets the error byte.</summary>
	public static void SetFields(Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, string[] parts, int numberBase)
	{
		for (int i = 0; i < fields.Length; i++)
		{
			VALUE* v = GetValue(cValueList, ConfigID, fields[i]);
			if (IsSkipped(v))
				continue;
			long x;
			// parts[i] belongs to fields[i]; an answer shorter than the array leaves the trailing
			// values with the error byte.
			if (parts != null && i < parts.Length && TryParse(parts[i], numberBase, out x))
			{
				v->Value = x;
				v->Error = 0;
			}
			else
			{
				v->Error = 1;
			}
		}
	}

	/// <summary>
	/// The fields to write: the host's values, and for the fields it did not give the meter's current ones
	/// (read with request); null when they cannot be read.
	/// </summary>
	public static string[] GetWriteFields(Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, string request, int numberBase)
	{
		string[] parts = new string[fields.Length];
		bool complete = true;
		for (int i = 0; i < fields.Length; i++)
		{
			VALUE* v = GetValue(cValueList, ConfigID, fields[i]);
			if (IsSkipped(v))
				complete = false;
			else
				parts[i] = Format(v->Value, numberBase);
		}
		// When every field is given, no read happens; Field.None always forces one.
		if (complete)
			return parts;

		string[] current = ReadFields(request);
		if (current == null)
			return null;
		for (int i = 0; i < fields.Length; i++)
		{
			if (parts[i] != null)
				continue;
			if (i >= current.Length)
			{
				// a field the item does not show and the meter does not have: the parameter ends before it
				if (fields[i].GroupID < 0)
					return new List<string>(parts).GetRange(0, i).ToArray();
				return null;
			}
			parts[i] = current[i].Trim();
		}
		return parts;
	}

	//----------------------------------------------------------------
	// The four handler steps for a meter parameter whose fields the item shows as numbers.

	public static List<string> GetToRead(string request, Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, int GroupID, int ParameterID)
	{
		List<string> list = new List<string>();
		if (IsFirst(cValueList, ConfigID, fields, GroupID, ParameterID))
			list.Add(request);
		return list;
	}

	public static void SetRead(string name, Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, int GroupID, int ParameterID, int numberBase)
	{
		if (IsFirst(cValueList, ConfigID, fields, GroupID, ParameterID))
			SetFields(cValueList, ConfigID, fields, GroupFields(name), numberBase);
	}

	public static void Read(string request, Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, int GroupID, int ParameterID, int numberBase)
	{
		if (IsFirst(cValueList, ConfigID, fields, GroupID, ParameterID))
			SetFields(cValueList, ConfigID, fields, ReadFields(request), numberBase);
	}

	public static void Write(string name, string request, Dictionary<string, IntPtr> cValueList, int ConfigID, Field[] fields, int GroupID, int ParameterID, int numberBase)
	{
		if (!IsFirst(cValueList, ConfigID, fields, GroupID, ParameterID))
			return;
		string[] parts = GetWriteFields(cValueList, ConfigID, fields, request, numberBase);
		// A failed read of the current fields and a refused write both set the error byte on every
		// asked field.
		if (parts == null || !Write(string.Format("{0}({1})", name, string.Join(",", parts))))
			SetError(cValueList, ConfigID, fields);
	}

	//----------------------------------------------------------------
	// Relay presence, by config item: a group's check (CRCO4SpodesParametr.Check*Аvailability, v2.CReleItem) sets
	// it before the group's parameters run; the relay handlers then leave a missing relay's values with the error
	// byte and do not ask the meter. An item without a check starts as present (CReleItemByIndex.BeforeExecuteItem).
	static Dictionary<int, bool> releAvailable = new Dictionary<int, bool>();

	public static void SetReleAvailable(int ConfigID, bool available)
	{
		// Keyed by ConfigID; entries are only overwritten, never removed.
		releAvailable[ConfigID] = available;
	}

	public static bool IsReleAvailable(int ConfigID)
	{
		bool available;
		return !releAvailable.TryGetValue(ConfigID, out available) || available;
	}

	/// <summary>Relay present when the meter answers its mode parameter (RCOnn) without ERR.</summary>
	public static bool CheckRele(int releIndex)
	{
		// releIndex goes into the name as is, counted from 1: 2 asks "RCO02()".
		return dll.ReadWithError(Request(IndexedName("RCO", releIndex), -1)) == 0;
	}

	//----------------------------------------------------------------
	/// <summary>Text of a value (pText), "" when it has none.</summary>
	public static string GetText(VALUE* v)
	{
		if (v == null || v->pText == null)
			return "";
		return new string(v->pText);
	}

	/// <summary>Puts a text into the host's buffer (pText), cut to its capacity (TextLength with the zero).</summary>
	public static void SetText(VALUE* v, string text)
	{
		if (v == null || v->pText == null)
			return;
		// TextLength counts the terminating zero: with 10, at most 9 characters are kept. A value
		// of 0 or less means no cut.
		if (v->TextLength > 0 && text.Length > v->TextLength - 1)
			text = text.Substring(0, v->TextLength - 1);
		TPO.Tools.StrToWchar(text, v->pText);
	}
}
