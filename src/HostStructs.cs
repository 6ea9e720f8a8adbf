using System.Runtime.InteropServices;

// The host program's structures and handles, as the driver's code uses them. The host allocates them and
// hands pointers to the driver's exports (Module1); where the code calls one field by several names, the
// names share one offset. Offsets that the code reads through raw pointers are kept as the code gives them.

/// <summary>Connection of the host to one meter: the meter's address (identification) and password.</summary>
public unsafe struct SESSION
{
	public char* Address;
	public char* Password;
}

public struct SESSION2
{
	public SESSION Session;
}

public struct HWND__
{
	public int unused;
}

public struct HINSTANCE__
{
	public int unused;
}

/// <summary>
/// Six shorts, 12 bytes. Each field has two names at one offset.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 12)]
public struct DATETIME
{
	[FieldOffset(0)] public short Year;
	[FieldOffset(0)] public short year;
	[FieldOffset(2)] public short Month;
	[FieldOffset(2)] public short month;
	[FieldOffset(4)] public short Day;
	[FieldOffset(4)] public short day;
	[FieldOffset(6)] public short Hour;
	[FieldOffset(6)] public short hour;
	[FieldOffset(8)] public short Minute;
	[FieldOffset(8)] public short minute;
	[FieldOffset(10)] public short Second;
	[FieldOffset(10)] public short second;
}

/// <summary>
/// Eight shorts, 16 bytes, with up to three names per field.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct DT
{
	[FieldOffset(0)] public short Year;
	[FieldOffset(0)] public short nYear;
	[FieldOffset(2)] public short Month;
	[FieldOffset(2)] public short nMonth;
	[FieldOffset(4)] public short Day;
	[FieldOffset(4)] public short Date;
	[FieldOffset(4)] public short nDay;
	[FieldOffset(6)] public short Hour;
	[FieldOffset(6)] public short nHour;
	[FieldOffset(8)] public short Minute;
	[FieldOffset(8)] public short nMinute;
	[FieldOffset(10)] public short Second;
	[FieldOffset(10)] public short nSecond;
	[FieldOffset(12)] public short MiliSecond;
	[FieldOffset(12)] public short MSeconds;
	[FieldOffset(12)] public short nMilliseconds;
	[FieldOffset(14)] public short DayOfWeek;
	[FieldOffset(14)] public short nDayOfWeek;
}

/// <summary>Clock correction asked by the host, in seconds (sign gives the direction).</summary>
public struct CORRECTION
{
	public int Seconds;
}

/// <summary>What SearchEx finds: the meter's identification and its device id in the driver.</summary>
public unsafe struct DEVICE_INFORMATION
{
	public int DeviceID;
	/// <summary>
	/// Inline buffers of 32 UTF-16 characters each, 64 bytes per field.
	/// </summary>
	public fixed char Address[32];
	public fixed char Type[32];
}

public struct ITEM_DESC
{
	public int itemID;
	public int captionID;
	/// <summary>
	/// U1 marshals the bool as one byte to match the host's layout.
	/// </summary>
	[MarshalAs(UnmanagedType.U1)] public bool useArchive;
	public sbyte itemType;
}

public struct ITEM_DESC40
{
	public int itemID;
	public int captionID;
	[MarshalAs(UnmanagedType.U1)] public bool useArchive;
	public sbyte itemType;
	public sbyte sectionType;
	public int parentID;
}

/// <summary>One information item asked by the host (ItemID) and answered by the driver: its caption and text.</summary>
public unsafe struct INFO_DESC
{
	public int ItemID;
	public int CaptionID;
	public char* pText;
	public int Length;
}

public struct CONFIG_DESC
{
	public int GroupCount;
}

public struct GROUP_DESC
{
	public int captionID;
	public int paramCount;
	public int valueCount;
}

public struct GROUP_DESC40
{
	public int captionID;
	public int paramCount;
	public int valueCount;
	[MarshalAs(UnmanagedType.U1)] public bool visible;
	public sbyte version;
}

public struct PARAMETER_DESC
{
	public int captionID;
	public byte ParamType;
}

public struct PARAMETER_DESC40
{
	public int captionID;
	public byte ParamType;
	public byte Visible;
	public sbyte version;
}

/// <summary>
/// One configuration value of the host (stride 32): its key (ConfigID, GroupID, ParameterID, ValueID), then the
/// value, whose kind the value's editor gives: an integer, list value or flag in Value, a real number in
/// DoubleValue, a text in the host's buffer pText (TextLength characters with the terminating zero), a date/time
/// in the host's DATETIME at pDateTime. Byte 24 is the value's error flag: the host sets it to 1 for a value that
/// is not to be read or written, the driver sets it to 1 when the meter refused or lacks the value, else 0.
/// CFG_PARAM, TPOValue, ConfigValue and param are the same record under the names other files use.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct VALUE
{
	[FieldOffset(0)] public int ConfigID;
	[FieldOffset(4)] public int GroupID;
	[FieldOffset(8)] public int ParameterID;
	[FieldOffset(12)] public int ValueID;
	/// <summary>
	/// Value, DoubleValue, pText and pDateTime share bytes 16..23. Writing one overwrites the
	/// others, and the value's editor decides which one is valid.
	/// </summary>
	[FieldOffset(16)] public long Value;
	[FieldOffset(16)] public double DoubleValue;
	[FieldOffset(16)] public char* pText;
	[FieldOffset(16)] public DATETIME* pDateTime;
	/// <summary>
	/// TPOValue.ValueType, ConfigValue.Value and param.change are this same byte.
	/// </summary>
	[FieldOffset(24)] public byte Error;
	[FieldOffset(28)] public int TextLength;

	/// <summary>
	/// Returns the error byte as is: 0 or 1.
	/// </summary>
	public int isError()
	{
		return Error;
	}
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct CFG_PARAM
{
	[FieldOffset(0)] public VALUE Value;
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct TPOValue
{
	[FieldOffset(0)] public VALUE Data;
	[FieldOffset(24)] public byte ValueType;
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct ConfigValue
{
	[FieldOffset(0)] public VALUE Data;
	[FieldOffset(24)] public byte Value;
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct param
{
	[FieldOffset(0)] public VALUE Data;
	[FieldOffset(24)] public byte change;
}

public struct REFRESH_VIEW
{
	public sbyte Refresh;
}

/// <summary>
/// An editor of a configuration or command value (TPO.EDITOR_TYPE in type). The fields after type depend on it:
/// list kinds give itemCount (the items come one by one in EDITOR_ITEM_DESC); integer numbers minLong/maxLong,
/// real numbers minValue/maxValue, both with the display format in maskFormat (empty: none); texts and passwords
/// minLength/maxLength in characters; dates minLimit/maxLimit and the mask in maskFormat. min = max = 0: no limit.
/// fmask holds the kind's flags (PARAM_FLAGS of a number). minLimit, maxLimit and maskFormat are buffers of the host:
/// it points them at its DATETIME and character buffers before every GetEditorDesc (the driver writes through them).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct EDITOR_DESC
{
	[FieldOffset(0)] public sbyte type;
	[FieldOffset(1)] public byte fmask;
	/// <summary>
	/// Fields at 8 and at 16 overlay each other; which one is valid follows type. minLength and
	/// maxLength are the low 4 bytes of minLong and maxLong.
	/// </summary>
	[FieldOffset(8)] public DATETIME* minLimit;
	[FieldOffset(8)] public double minValue;
	[FieldOffset(8)] public long minLong;
	[FieldOffset(8)] public int minLength;
	/// <summary>
	/// itemCount shares bytes with the max fields, so a list editor's count is read from here.
	/// </summary>
	[FieldOffset(16)] public int itemCount;
	[FieldOffset(16)] public DATETIME* maxLimit;
	[FieldOffset(16)] public double maxValue;
	[FieldOffset(16)] public long maxLong;
	[FieldOffset(16)] public int maxLength;
	[FieldOffset(24)] public char* maskFormat;
}

/// <summary>One item of a list editor: its caption and the value it stands for.</summary>
public struct EDITOR_ITEM_DESC
{
	public int captionID;
	public long value;
}

/// <summary>
/// A viewer of a state value (TPO.VIEWER_TYPE in type; Align, ViewerType and wStructType are the names the code
/// gives that byte). List viewers give the count of items in ItemsCount (captions come one by one through
/// GetViewerItemDesc), the others 0; a date viewer gives its mask in format, a buffer of the host.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
public unsafe struct VIEWER_DESC
{
	/// <summary>
	/// All four names are one byte. Through Align, values below 0 read as 128..255.
	/// </summary>
	[FieldOffset(0)] public sbyte type;
	[FieldOffset(0)] public sbyte ViewerType;
	[FieldOffset(0)] public sbyte wStructType;
	[FieldOffset(0)] public byte Align;
	/// <summary>
	/// ItemsCount, WorkMode, captionWidth and idHost are one int.
	/// </summary>
	[FieldOffset(8)] public int ItemsCount;
	[FieldOffset(8)] public int WorkMode;
	[FieldOffset(8)] public int captionWidth;
	[FieldOffset(8)] public int idHost;
	[FieldOffset(16)] public char* format;
}

public struct STATE_GROUP_DESC
{
	public int captionID;
	public int paramCount;
	public int valueCount;
}

/// <summary>
/// One state value (stride 32): its key, then the value as the value's viewer shows it: a text in the host's buffer
/// pText (TextLength characters with the terminating zero), or an integer / list item value in Value.
/// A number viewer with a fractional format gets DoubleValue; a date-time viewer gets the host's DATETIME buffer
/// pDateTime filled; a list viewer gets the items it shows as bits in Value (bit i = item i).
/// Error is set to 1 when the meter gave no value.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct STATE_VALUE
{
	[FieldOffset(0)] public int StateID;
	[FieldOffset(4)] public int GroupID;
	[FieldOffset(8)] public int ParametrID;
	[FieldOffset(12)] public int ValueID;
	[FieldOffset(16)] public long Value;
	[FieldOffset(16)] public char* pText;
	[FieldOffset(16)] public double DoubleValue;
	[FieldOffset(16)] public DATETIME* pDateTime;
	/// <summary>
	/// Unlike VALUE, TextLength sits at 24 and Error is an int at 28, so the two records cannot be
	/// read through each other.
	/// </summary>
	[FieldOffset(24)] public int TextLength;
	[FieldOffset(28)] public int Error;
}

public struct COMMAND_VALUE
{
	public int ValueID;
	public int Reserved;
	public long Value;
}

public struct COMMAND_VALUE_DESC
{
	public int captionID;
	public int editorID;
}

public struct JOURNAL_SOURCE_DESC
{
	public int captionID;
	public int sourceID;
}

/// <summary>Description of a journal event value: caption, viewer (0 Int64, 1 double, 2 text, 3 date-time, 4 flag list),
/// list item count and the value's format text (written into the host's buffer format).</summary>
public unsafe struct EVENT_VALUE_DESC
{
	public int captionID;
	public char* format;
	public int itemCount;
	public int viewer;
}

/// <summary>
/// One value of a journal event (an array element, stride 24): the host's buffer pText and its length in
/// characters (or bytes, for flag lists: one byte per flag). The 32-bit original read the buffer pointer as an int
/// at byte 12 of each 16-byte element; here it is the pointer field pText of element i (pText1 is the same field).
/// What the driver writes into the buffer follows the value's viewer (EVENT_VALUE_DESC.viewer): Int64TextBox - a long,
/// DoubleTextBox - a double, StringTextBox - zero-terminated text, DateTimePicker - a DATETIME, ListBox - one byte
/// per list item (1 = set).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
public unsafe struct EVENT_VALUE
{
	[FieldOffset(0)] public int ValueID;
	[FieldOffset(8)] public int nTextLength;
	/// <summary>
	/// On 64-bit the pointer lies at 16 in each 24-byte element. pText and pText1 are one field.
	/// </summary>
	[FieldOffset(16)] public char* pText;
	[FieldOffset(16)] public char* pText1;
}

/// <summary>
/// Time takes bytes 24..35, and the size is padded to 40.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 40)]
public struct DATA
{
	[FieldOffset(0)] public int MCID;
	[FieldOffset(4)] public int TariffID;
	[FieldOffset(8)] public int DataID;
	[FieldOffset(12)] public int State;
	[FieldOffset(16)] public double Value;
	[FieldOffset(24)] public DATETIME Time;
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
public struct DATA40
{
	[FieldOffset(0)] public int MCID;
	[FieldOffset(4)] public int TariffID;
	[FieldOffset(8)] public int DataID;
	[FieldOffset(12)] public int State;
	[FieldOffset(16)] public double Value;
	[FieldOffset(24)] public DATETIME Time;
	/// <summary>
	/// OldDataFl and Index sit in the bytes after Time, so DATA40 is 48 bytes and is not
	/// interchangeable with DATA.
	/// </summary>
	[FieldOffset(36)] [MarshalAs(UnmanagedType.U1)] public bool OldDataFl;
	[FieldOffset(40)] public uint Index;
}

public struct DATA_EX
{
	public DATA40 Data;
}

/// <summary>
/// Interval of a data item that the host asks (stride 8): DataID, then what the driver answers: the value type
/// (byte 4), the period type (byte 5, 1 = minutes, 3 = day, 4 = month, ...) and the period length (short 6, e.g.
/// the averaging time of a profile in minutes). The readers call these three fields by several names.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct DATA_INFO
{
	[FieldOffset(0)] public int DataID;
	/// <summary>
	/// Bytes 4, 5 and 6..7 each have several names; the reader decides what they mean.
	/// </summary>
	[FieldOffset(4)] public byte ValueType;
	[FieldOffset(4)] public byte Depth;
	[FieldOffset(4)] public byte totalCountLen;
	[FieldOffset(4)] public byte Partition;
	[FieldOffset(4)] public byte zonnumused;
	[FieldOffset(4)] public byte fixInterval;
	[FieldOffset(5)] public byte PeriodType;
	[FieldOffset(5)] public byte ChanelsCount;
	[FieldOffset(5)] public byte IsVirtualAreaFixInc;
	[FieldOffset(5)] public byte InfoMask;
	[FieldOffset(5)] public byte intervalType;
	/// <summary>
	/// unit is the signed view of byte 5, so 0xFF reads as -1.
	/// </summary>
	[FieldOffset(5)] public sbyte unit;
	/// <summary>
	/// PeriodCount and the short names are the same two bytes: 40000 as ushort reads as -25536
	/// through Period.
	/// </summary>
	[FieldOffset(6)] public ushort PeriodCount;
	[FieldOffset(6)] public short Period;
	[FieldOffset(6)] public short areaFixLen;
	[FieldOffset(6)] public short Tarif;
	[FieldOffset(6)] public short taver;
	[FieldOffset(6)] public short countInterval;
}

public struct DATA_DESC
{
	public int MCcount;
	public int tariffCount;
	public sbyte notFixed;
	public byte ValueType;
	public byte PeriodType;
	public ushort PeriodCount;
}

public struct MC_DESC
{
	public int captionID;
	public int MCID;
}

/// <summary>
/// Measuring channel of a data item (stride 20): DataID, the channel index (MC), then what the driver answers:
/// PQGroup (= ParamType), PQType (= PNumber, the quantity) and PQMSU (= ParamLen), in the order of the
/// DataMC constructor (ReadDataPaver.GetPAVERMCInfo answers 3 / 57 / 10 for DataMC(7930, 3, 57, 10)).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
public struct MC_INFO
{
	[FieldOffset(0)] public int DataID;
	[FieldOffset(4)] public int MC;
	/// <summary>
	/// Each answer field has two names at one offset.
	/// </summary>
	[FieldOffset(8)] public int PQGroup;
	[FieldOffset(8)] public int ParamType;
	[FieldOffset(12)] public int PQType;
	[FieldOffset(12)] public int PNumber;
	[FieldOffset(16)] public int PQMSU;
	[FieldOffset(16)] public int ParamLen;
}

public struct TARIFF_DESC
{
	public int captionID;
	public int index;
}

public struct AP_DESC
{
	public int captionID;
	public int index;
}

public struct SEASON_CHANGE_DT
{
	public DATETIME DT;
}
