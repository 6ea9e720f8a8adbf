using System;
using System.Collections.Generic;
using System.Globalization;
using TPO.Config;
using static ce308.Prot;

/// <summary>
/// Общие шаги обработчиков параметров конфигурации счетчиков МЭК (чтение R, групповое чтение F, запись W).
/// Ответ счетчика: значения в скобках NAME(v1)(v2)... (dll.valuesArr), ошибка - "ERRnn".
/// Составное значение - поля через ',' в одних скобках; список (диапазон NAME(..,первый,количество)) - по элементу в скобках.
/// Запись: NAME(значение) для параметра без адреса, NAME(адрес)(значение)[(значение)...] для параметра с индексом
/// или для элементов списка начиная с адреса.
/// Значение хоста VALUE: байт ошибки 24 (1 - хост просит пропустить / счетчик отказал).
/// </summary>
internal static unsafe class IecParamTools
{
	/// <summary>
	/// Hex and Dec take a scale (scale &gt; 0 means a scaled double). Double and Text ignore the
	/// scale.
	/// </summary>
	public enum Fmt { Hex, Dec, Double, Text }

	/// <summary>
	/// Date and time text is split on any of these, so "05.03.24", "05-03-24" and "12:30" all split
	/// the same way.
	/// </summary>
	public static readonly char[] Separators = { ':', '-', '.', ',' };

	/// <summary>
	/// Upper bound on value indexes scanned per parameter. Values at index 64 or above are never
	/// visited by the Param helpers.
	/// </summary>
	public const int MaxValues = 64;

	//----------------------------------------------------------------
	public static VALUE* Value(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, int ValueID)
	{
		return ConfigSection.GetValueFomDict(list, ConfigID, GroupID, ParameterID, ValueID);
	}

	// значение есть в списке хоста и его не просят пропустить
	public static bool IsUsed(VALUE* v)
	{
		return !ConfigParamTools.IsSkipped(v);
	}

	public static void SetError(VALUE* v, bool error)
	{
		if (v != null)
			v->Error = (byte)(error ? 1 : 0);
	}

	// признак ошибки всем значениям параметра, которые обрабатываются
	public static void SetParamError(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, bool error)
	{
		// Only used values get the flag. Skipped values keep their error byte as the host set it.
		for (int i = 0; i < MaxValues; i++)
		{
			VALUE* v = Value(list, ConfigID, GroupID, ParameterID, i);
			if (IsUsed(v))
				SetError(v, error);
		}
	}

	// обрабатывается ли хоть одно значение параметра
	public static bool IsParamUsed(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID)
	{
		for (int i = 0; i < MaxValues; i++)
		{
			if (IsUsed(Value(list, ConfigID, GroupID, ParameterID, i)))
				return true;
		}
		return false;
	}

	//----------------------------------------------------------------
	// "NAME()" или "NAME(i)"
	public static string Cmd(string name, int index)
	{
		return ConfigParamTools.Request(name, index);
	}

	// адрес из команды чтения: "NAME(1,2)" -> "1,2"
	public static string Address(string readCmd)
	{
		// Uses the first '(' and the last ')'. "N(1,2)" gives "1,2", but "N(1)(2)" gives "1)(2".
		// No brackets, or ')' before '(', gives "".
		int b = readCmd.IndexOf('(');
		int e = readCmd.LastIndexOf(')');
		if (b < 0 || e <= b)
			return "";
		return readCmd.Substring(b + 1, e - b - 1);
	}

	// имя из команды чтения: "NAME(1,2)" -> "NAME"
	public static string Name(string readCmd)
	{
		int b = readCmd.IndexOf('(');
		return b < 0 ? readCmd : readCmd.Substring(0, b);
	}

	// команда записи: NAME(v) или NAME(адрес)(v1)(v2)...
	public static string WriteCmd(string name, string address, params string[] values)
	{
		string cmd = name;
		// A null or empty address adds no address group. ("N", "", "5") gives "N(5)", and ("N",
		// "1,2", "5", "6") gives "N(1,2)(5)(6)".
		if (!string.IsNullOrEmpty(address))
			cmd += "(" + address + ")";
		foreach (string v in values)
			cmd += "(" + v + ")";
		return cmd;
	}

	//----------------------------------------------------------------
	public static bool IsErr(string s)
	{
		// A null value counts as an error, so a missing answer element reads as failure.
		return s == null || s.StartsWith("ERR");
	}

	// чтение R: true, если счетчик ответил значением
	public static bool Read(string cmd, out List<string> values)
	{
		// The return code is not checked. Success is judged only by the first returned value,
		// copied into a new list.
		dll.ReadWithError(cmd);
		values = new List<string>(dll.valuesArr);
		return values.Count > 0 && !IsErr(values[0]);
	}

	// значения параметра из последнего группового чтения F (ключ - имя параметра)
	public static bool GroupRead(string cmd, out List<string> values)
	{
		string[] arr;
		values = null;
		// A null entry under the name is treated the same as an absent name.
		if (!dll.groupValues.TryGetValue(Name(cmd), out arr) || arr == null)
			return false;
		values = new List<string>(arr);
		return values.Count > 0 && !IsErr(values[0]);
	}

	// ответ на чтение: из группы (isGroup; параметра нет в группе - запросом) или запросом R
	public static bool Get(string cmd, bool isGroup, out List<string> values)
	{
		// Falls back to an R request only when the name is absent from the group. If the group
		// holds it with ERR, this returns false without a request.
		if (isGroup && dll.groupValues.ContainsKey(Name(cmd)))
			return GroupRead(cmd, out values);
		return Read(cmd, out values);
	}

	// запись W: true, если счетчик не ответил ошибкой
	public static bool Write(string cmd)
	{
		return ConfigParamTools.Write(cmd);
	}

	//----------------------------------------------------------------
	public static bool ParseHex(string s, out long v)
	{
		return ConfigParamTools.TryParse(s, 16, out v);
	}

	public static bool ParseDec(string s, out long v)
	{
		return ConfigParamTools.TryParse(s, 10, out v);
	}

	public static bool ParseDouble(string s, out double v)
	{
		// Invariant culture: "1.5" parses on any system locale, while "1,5" fails.
		return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
	}

	public static string Hex(long v)
	{
		// At least two uppercase hex digits: 10 gives "0A", 300 gives "12C".
		return v.ToString("X2");
	}

	public static string Dbl(double v)
	{
		// At most six decimals with trailing zeros dropped: 2.50 gives "2.5", 1/3 gives
		// "0.333333".
		return v.ToString("0.######", CultureInfo.InvariantCulture);
	}

	//----------------------------------------------------------------
	public static void SetDate(VALUE* v, int year, int month, int day, int hour, int minute, int second)
	{
		// A value without a date buffer is left unchanged, with no error.
		DATETIME* p = v->pDateTime;
		if (p == null)
			return;
		p->Year = (short)year;
		p->Month = (short)month;
		p->Day = (short)day;
		p->Hour = (short)hour;
		p->Minute = (short)minute;
		p->Second = (short)second;
	}

	// значение поля в значение хоста; false - поле не разобрано
	public static bool SetValue(VALUE* v, string s, Fmt fmt, double scale)
	{
		long l;
		double d;
		switch (fmt)
		{
			case Fmt.Hex:
				if (!ParseHex(s, out l)) return false;
				// With scale > 0 the result goes to DoubleValue. "1F4" (500) with scale 100 gives
				// 5.0. Otherwise the raw integer goes to Value.
				if (scale > 0) v->DoubleValue = l / scale; else v->Value = l;
				return true;
			case Fmt.Dec:
				if (!ParseDec(s, out l)) return false;
				if (scale > 0) v->DoubleValue = l / scale; else v->Value = l;
				return true;
			case Fmt.Double:
				if (!ParseDouble(s, out d)) return false;
				v->DoubleValue = d;
				return true;
			default:
				ConfigParamTools.SetText(v, s);
				return true;
		}
	}

	// значение хоста в текст для счетчика
	public static string GetValue(VALUE* v, Fmt fmt, double scale)
	{
		switch (fmt)
		{
			case Fmt.Hex:
				// Inverse of SetValue. 5.0 with scale 100 gives 500, written as "1F4". Rounding
				// keeps 4.9999999 at 500.
				return Hex(scale > 0 ? (long)Math.Round(v->DoubleValue * scale) : v->Value);
			case Fmt.Dec:
				return (scale > 0 ? (long)Math.Round(v->DoubleValue * scale) : v->Value).ToString(CultureInfo.InvariantCulture);
			case Fmt.Double:
				return Dbl(v->DoubleValue);
			default:
				return ConfigParamTools.GetText(v);
		}
	}

	//----------------------------------------------------------------
	// Простой параметр: значение 0 параметра = первое значение ответа
	public static void ReadScalar(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, string cmd, Fmt fmt, double scale, bool isGroup)
	{
		VALUE* v = Value(list, ConfigID, GroupID, ParameterID, 0);
		if (!IsUsed(v))
			return;
		List<string> values;
		// Short-circuit: values[0] is read only when Get succeeded, which needs at least one
		// value.
		bool ok = Get(cmd, isGroup, out values) && SetValue(v, values[0], fmt, scale);
		// The flag is always rewritten, so a successful read clears an earlier error.
		SetError(v, !ok);
	}

	public static void WriteScalar(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, string name, string address, Fmt fmt, double scale)
	{
		VALUE* v = Value(list, ConfigID, GroupID, ParameterID, 0);
		if (!IsUsed(v))
			return;
		SetError(v, !Write(WriteCmd(name, address, GetValue(v, fmt, scale))));
	}

	//----------------------------------------------------------------
	// Запись ParameterID+1 программы sender.paramIndex0 (особые дни EXDAY, EXFIX, сезоны SESON): set заполняет
	// значения параметра по тексту записи (null - не прочитана)
	public delegate void RecordSetter(string data, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> list);

	// чтение R: name(программа,запись,1)
	public static void ReadRecord(string name, ConfigParametr sender, Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, RecordSetter set)
	{
		if (!IsParamUsed(list, ConfigID, GroupID, ParameterID))
			return;
		List<string> values;
		// The meter numbers records from 1 and ParameterID is 0-based. With paramIndex0 2 and
		// ParameterID 0 the request is "NAME(2,1,1)".
		bool ok = Read(String.Format("{0}({1},{2},1)", name, sender.paramIndex0, ParameterID + 1), out values);
		set(ok ? values[0] : null, ConfigID, GroupID, ParameterID, list);
	}

	// значения параметра по тексту записи data (null, ERR или не разобрана - значения получают признак ошибки):
	// parse разбирает запись, fill ставит значение i из неё
	public delegate void RecordValue<T>(VALUE* v, int i, T record);

	public static void SetRecordValues<T>(string data, Func<string, T> parse, int count, RecordValue<T> fill, Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID) where T : class
	{
		T record = null;
		if (data != null && !IsErr(data))
		{
			// Only these two exceptions mark the record unparsed. Any other exception from parse
			// propagates.
			try { record = parse(data); }
			catch (FormatException) { }
			catch (IndexOutOfRangeException) { }
		}
		for (int i = 0; i < count; i++)
		{
			VALUE* v = Value(list, ConfigID, GroupID, ParameterID, i);
			if (!IsUsed(v))
				continue;
			if (record != null)
				fill(v, i, record);
			// With no record, fill is not called and every used value is flagged as an error.
			SetError(v, record == null);
		}
	}

	// из группового ответа name: записи от firstIndex
	public static void SetReadRecord(string name, int firstIndex, Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, RecordSetter set)
	{
		if (!IsParamUsed(list, ConfigID, GroupID, ParameterID))
			return;
		List<string> values;
		// Position of this record in the group answer. With firstIndex 1, ParameterID 0 gives k =
		// 0. Out of range passes null to set.
		int k = ParameterID + 1 - firstIndex;
		bool ok = GroupRead(name, out values) && k >= 0 && k < values.Count;
		set(ok ? values[k] : null, ConfigID, GroupID, ParameterID, list);
	}

	// запись W: name(программа,запись)(value)
	public static void WriteRecord(string name, ConfigParametr sender, Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, Func<string> value)
	{
		if (!IsParamUsed(list, ConfigID, GroupID, ParameterID))
			return;
		// value() is called only when some value is used. The single write result is flagged on
		// all used values.
		string cmd = WriteCmd(name, String.Format("{0},{1}", sender.paramIndex0, ParameterID + 1), value());
		SetParamError(list, ConfigID, GroupID, ParameterID, !Write(cmd));
	}

	// проверка перед записью: isError - значения параметра получают признак ошибки
	public static void CheckRecord(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, Func<bool> isError)
	{
		// isError is evaluated only when the parameter has a used value.
		if (IsParamUsed(list, ConfigID, GroupID, ParameterID) && isError())
			SetParamError(list, ConfigID, GroupID, ParameterID, true);
	}

	//----------------------------------------------------------------
	// Составной параметр: поля через ','
	public static bool GetFields(string cmd, bool isGroup, out string[] fields, char sep = ',')
	{
		List<string> values;
		fields = null;
		if (!Get(cmd, isGroup, out values))
			return false;
		// Only the first answer value is split. An empty answer gives one empty field.
		fields = values[0].Split(sep);
		return true;
	}

	// поле index ответа в значение хоста
	public static void ReadField(VALUE* v, string cmd, int index, Fmt fmt, double scale, bool isGroup, char sep = ',')
	{
		if (!IsUsed(v))
			return;
		string[] fields;
		bool ok = GetFields(cmd, isGroup, out fields, sep) && index >= 0 && index < fields.Length && SetValue(v, fields[index], fmt, scale);
		SetError(v, !ok);
	}

	// поля ответа в значения 0..n-1 параметра
	public static void ReadFields(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, string cmd, Fmt fmt, double scale, bool isGroup)
	{
		if (!IsParamUsed(list, ConfigID, GroupID, ParameterID))
			return;
		string[] fields;
		bool ok = GetFields(cmd, isGroup, out fields);
		for (int i = 0; i < MaxValues; i++)
		{
			VALUE* v = Value(list, ConfigID, GroupID, ParameterID, i);
			if (IsUsed(v))
				SetError(v, !(ok && i < fields.Length && SetValue(v, fields[i], fmt, scale)));
		}
	}

	// чтение, замена полей (индекс -> текст), запись
	public static bool WriteFields(string readCmd, string name, string address, Dictionary<int, string> changes, char sep = ',')
	{
		string[] fields;
		// Read-modify-write with a fresh R request (no group), so unchanged fields keep the
		// meter's current text.
		if (!GetFields(readCmd, false, out fields, sep))
			return false;
		foreach (KeyValuePair<int, string> c in changes)
		{
			// Any out-of-range index aborts before anything is sent.
			if (c.Key < 0 || c.Key >= fields.Length)
				return false;
			fields[c.Key] = c.Value;
		}
		return Write(WriteCmd(name, address, string.Join(sep.ToString(), fields)));
	}

	public static void WriteField(VALUE* v, string readCmd, string name, string address, int index, Fmt fmt, double scale, char sep = ',')
	{
		if (!IsUsed(v))
			return;
		Dictionary<int, string> changes = new Dictionary<int, string>();
		changes[index] = GetValue(v, fmt, scale);
		SetError(v, !WriteFields(readCmd, name, address, changes, sep));
	}

	// значения 0..n-1 параметра в поля (отсутствующие значения - поля счетчика)
	public static void WriteParamFields(Dictionary<string, IntPtr> list, int ConfigID, int GroupID, int ParameterID, string readCmd, string name, string address, Fmt fmt, double scale)
	{
		Dictionary<int, string> changes = new Dictionary<int, string>();
		for (int i = 0; i < MaxValues; i++)
		{
			VALUE* v = Value(list, ConfigID, GroupID, ParameterID, i);
			if (IsUsed(v))
				changes[i] = GetValue(v, fmt, scale);
		}
		// With no used value, nothing is read or written.
		if (changes.Count == 0)
			return;
		SetParamError(list, ConfigID, GroupID, ParameterID, !WriteFields(readCmd, name, address, changes));
	}

	//----------------------------------------------------------------
	// Битовая маска (hex): значение параметра = бит bit
	public static void ReadBit(VALUE* v, string cmd, int bit, bool isGroup)
	{
		if (!IsUsed(v))
			return;
		List<string> values;
		long mask = 0;
		// A bit outside 0..63 is rejected, matching the width of long.
		bool ok = Get(cmd, isGroup, out values) && ParseHex(values[0], out mask) && bit >= 0 && bit < 64;
		if (ok)
			v->Value = (mask >> bit) & 1;
		SetError(v, !ok);
	}

	public static void WriteBit(VALUE* v, string readCmd, string name, string address, int bit)
	{
		if (!IsUsed(v))
			return;
		List<string> values;
		long mask = 0;
		// A fresh read keeps the other bits. With mask "0A" and bit 0 set, "0B" is written.
		bool ok = Read(readCmd, out values) && ParseHex(values[0], out mask) && bit >= 0 && bit < 64;
		if (ok)
		{
			if (v->Value != 0)
				mask |= 1L << bit;
			else
				mask &= ~(1L << bit);
			ok = Write(WriteCmd(name, address, Hex(mask)));
		}
		SetError(v, !ok);
	}

	//----------------------------------------------------------------
	// "dd.mm.yy" -> значение даты хоста
	public static bool SetDateValue(VALUE* v, string s)
	{
		string[] p = s.Split(Separators);
		long d, m, y;
		if (p.Length < 3 || !ParseDec(p[0], out d) || !ParseDec(p[1], out m) || !ParseDec(p[2], out y))
			return false;
		// The two-digit year is taken as an offset from 2000: "05.03.24" gives 2024-03-05,
		// 00:00:00.
		SetDate(v, (int)(y + 2000), (int)m, (int)d, 0, 0, 0);
		return true;
	}

	public static string GetDateValue(VALUE* v)
	{
		DATETIME* p = v->pDateTime;
		if (p == null)
			return "00.00.00";
		// Day, month and the year modulo 100, so 2024 gives "24". With no date buffer, zeros are
		// written.
		return string.Format("{0:D2}.{1:D2}.{2:D2}", (int)p->Day, (int)p->Month, p->Year % 100);
	}

	// "hh:mm" -> значение времени хоста
	public static bool SetTimeValue(VALUE* v, string s)
	{
		string[] p = s.Split(Separators);
		long h, m;
		if (p.Length < 2 || !ParseDec(p[0], out h) || !ParseDec(p[1], out m))
			return false;
		// A time is stored on a fixed date of 2000-01-01 with seconds 0.
		SetDate(v, 2000, 1, 1, (int)h, (int)m, 0);
		return true;
	}

	public static string GetTimeValue(VALUE* v)
	{
		DATETIME* p = v->pDateTime;
		if (p == null)
			return "00:00";
		return string.Format("{0:D2}:{1:D2}", (int)p->Hour, (int)p->Minute);
	}
}
