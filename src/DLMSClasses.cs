global using DLMS_DATA = global::DLMSClasses;
using System.Runtime.InteropServices;

// The protocol DLL's records for DLMS requests (dlms_vers.Protocol). DLMS_DATA is the same record (alias above).

/// <summary>
/// The answer record of one DLMS request, filled by the protocol DLL's SendToDlms and reused by the next request.
/// Variable (= DlmsVarValue): the value of the attribute read, as A-XDR (read it with dlms_vers.VARVALUE_CS).
/// The class views hold the scalar attributes the driver reads at fixed places: Profile.B21 = clock (IC8) attr 8
/// (daylight savings enabled), CalendarClock.B40 = clock attr 4 (status), uint at 208 = demand register (IC5)
/// attr 8 (period, s), int at 268 = profile (IC7) attr 4 (capture period, s). Class and attribute at 496/500.
/// (Variable is small on purpose: Mono cannot copy a 64 KB struct by value.)
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 65536)]
public struct DLMSClasses
{
	/// <summary>
	/// Profile and CalendarClock overlay each other at offset 0, so Profile.B21 is record byte 21
	/// and CalendarClock.B40 is record byte 40.
	/// </summary>
	[FieldOffset(0)] public DLMS_PROFILE Profile;
	[FieldOffset(0)] public DLMS_CALENDAR_CLOCK CalendarClock;
	[FieldOffset(208)] public uint RegisterPeriod;
	[FieldOffset(268)] public int CapturePeriod;
	[FieldOffset(496)] public int ClassId;
	[FieldOffset(500)] public int Attribute;
	/// <summary>
	/// Variable and DlmsVarValue are the same bytes. On 64-bit DLMS_VARIABLE takes 16 bytes (4 + 4
	/// + 8), so the data area starts at 512 + 16 = 528 and holds 65536 - 528 = 65008 bytes.
	/// </summary>
	[FieldOffset(512)] public DLMS_VARIABLE Variable;
	[FieldOffset(512)] public DLMS_VARIABLE DlmsVarValue;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
public struct DLMS_PROFILE
{
	[FieldOffset(21)] public byte B21;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
public struct DLMS_CALENDAR_CLOCK
{
	[FieldOffset(40)] public byte B40;
}

/// <summary>A DLMS value: its data type tag, and Length bytes of A-XDR (tag included) at Data, which points into
/// the record (offset 528, up to 65008 bytes).</summary>
public unsafe struct DLMS_VARIABLE
{
	public int Type;
	public int Length;
	/// <summary>
	/// Points into the record itself. A copy of the record keeps pointing at the bytes of the
	/// record it came from.
	/// </summary>
	public byte* Data;
}

/// <summary>Selective access to a profile buffer (dlms_vers.Protocol.dlms_GetData with access).</summary>
public struct SelAccessParams
{
	public SEL_ACCESS_BOUND time_from;          // c = 2: first entry (i, from 1); c = 1: first time (dt)
	public SEL_ACCESS_BOUND time_to;            // c = 2: last entry (i, 0 = the last one); c = 1: last time (dt)
	public SEL_ACCESS_VALUES selected_values;   // n: columns 1..n of each entry (0 = all); numbData: values per entry
	public byte c;                              // access selector: 1 = by time range (first column), 2 = by entries
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
public struct SEL_ACCESS_BOUND
{
	/// <summary>
	/// i and dt share the same bytes; c decides which one counts. Size 12 matches DATETIME.
	/// </summary>
	[FieldOffset(0)] public int i;
	[FieldOffset(0)] public DATETIME dt;
}

public struct SEL_ACCESS_VALUES
{
	public ushort n;
	public ushort numbData;
}

/// <summary>One byte describing a profile channel (PrfDecode.SetNamePhase_308): bits 0-3 the kind of value,
/// bits 4-5 the phase, bits 6-7 kept.</summary>
[StructLayout(LayoutKind.Sequential, Size = 1)]
public struct COND_PROF_PART
{
	public byte Value;
}
