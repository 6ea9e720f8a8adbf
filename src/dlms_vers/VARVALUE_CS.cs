/*
 * Converts DLMS values between their A-XDR byte form and a tree of VARVALUE_CS nodes. Reading
 * copies a record's raw bytes, and Decode walks them with one shared position, building nested
 * items for arrays and structures. Writing builds nodes through the typed constructors, and Encode
 * emits the tag, an optional length and the content, most significant byte first. Numbers keep
 * both IntValue and DoubleValue so callers can read either; strings and dates keep their content
 * in Bytes. DateTimeValue and ToString turn a decoded node into .NET values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace dlms_vers
{
	/// <summary>DLMS data type tags (A-XDR).</summary>
	public enum DlmsType : byte
	{
		Null = 0, Array = 1, Structure = 2, Boolean = 3, BitString = 4, DoubleLong = 5, DoubleLongUnsigned = 6,
		OctetString = 9, VisibleString = 10, Utf8String = 12, Bcd = 13, Integer = 15, Long = 16, Unsigned = 17,
		LongUnsigned = 18, Long64 = 20, Long64Unsigned = 21, Enum = 22, Float32 = 23, Float64 = 24,
		DateTime = 25, Date = 26, Time = 27
	}

	/// <summary>
	/// One DLMS value. Read: new VARVALUE_CS(record->Variable). Write (Protocol.dlms_SetData / dlms_Action):
	/// new VARVALUE_CS(DlmsType.LongUnsigned, 1800), new VARVALUE_CS(DlmsType.OctetString, bytes),
	/// new VARVALUE_CS(DlmsType.VisibleString, "text"), new VARVALUE_CS(dateTime) (12-byte date-time octet string),
	/// new VARVALUE_CS(DlmsType.Structure, item1, item2, ...).
	/// </summary>
	public class VARVALUE_CS
	{
		public DlmsType Type;
		public long IntValue;        // integer kinds, boolean, enum, bcd (floats: truncated)
		public double DoubleValue;   // every number kind
		public byte[] Bytes;         // octet/visible/utf8/bit string, date-time, date, time: the content
		public List<VARVALUE_CS> Items = new List<VARVALUE_CS>();  // array, structure

		/// <summary>
		/// Copies var.Length bytes out of the unmanaged buffer at var.Data and decodes one value
		/// from offset zero; any bytes after that first complete value stay unread.
		/// </summary>
		public unsafe VARVALUE_CS(DLMS_VARIABLE var) {
			byte[] raw = new byte[var.Length];
			Marshal.Copy((IntPtr)var.Data, raw, 0, var.Length);
			int pos = 0;
			this.Decode(raw, ref pos);
		}

		/// <summary>
		/// Used by Decode for array and structure items: the shared pos moves past each child, so
		/// the next sibling starts where this one ended.
		/// </summary>
		private VARVALUE_CS(byte[] raw, ref int pos) {
			this.Decode(raw, ref pos);
		}

		public VARVALUE_CS(DlmsType type, long value) {
			this.Type = type;
			this.IntValue = value;
			this.DoubleValue = value;
		}

		/// <summary>
		/// The cast truncates toward zero, so 2.9 stores IntValue 2, and Encode of an integer kind
		/// sends 2.
		/// </summary>
		public VARVALUE_CS(DlmsType type, double value) {
			this.Type = type;
			this.IntValue = (long)value;
			this.DoubleValue = value;
		}

		public VARVALUE_CS(DlmsType type, byte[] bytes) {
			this.Type = type;
			this.Bytes = bytes;
		}

		/// <summary>
		/// Text becomes bytes in the system's default code page, the same encoding ToString uses to
		/// read octet and visible strings back.
		/// </summary>
		public VARVALUE_CS(DlmsType type, string text) : this(type, Encoding.Default.GetBytes(text)) {
		}

		/// <summary>
		/// Builds the 12-byte DLMS date-time: two year bytes, month, day, day of week (Monday 1
		/// through Sunday 7), hour, minute, second, hundredths 0, deviation 0x8000 (not specified)
		/// and status 0. Because it is typed as an octet string, Encode prefixes it with length 12.
		/// </summary>
		public VARVALUE_CS(DateTime dt) : this(DlmsType.OctetString, new byte[] { (byte)(dt.Year >> 8), (byte)dt.Year,
			(byte)dt.Month, (byte)dt.Day, (byte)(dt.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dt.DayOfWeek), (byte)dt.Hour,
			(byte)dt.Minute, (byte)dt.Second, 0, 0x80, 0, 0 }) {
		}

		public VARVALUE_CS(DlmsType type, params VARVALUE_CS[] items) {
			this.Type = type;
			this.Items.AddRange(items);
		}

		/// <summary>
		/// Gives the fixed content size in bytes per type. The default of 1 covers the one-byte
		/// numbers and also marks the variable-length strings, whose size comes from a length
		/// prefix instead.
		/// </summary>
		private static int Size(DlmsType type) {
			switch (type) {
				case DlmsType.Null: return 0;
				case DlmsType.Long: case DlmsType.LongUnsigned: return 2;
				case DlmsType.DoubleLong: case DlmsType.DoubleLongUnsigned: case DlmsType.Float32: return 4;
				case DlmsType.Long64: case DlmsType.Long64Unsigned: case DlmsType.Float64: return 8;
				case DlmsType.DateTime: return 12;
				case DlmsType.Date: return 5;
				case DlmsType.Time: return 4;
				default: return 1;
			}
		}

		// strings and dates: their value is Bytes
		private static bool HasBytes(DlmsType type) {
			return type == DlmsType.OctetString || type == DlmsType.VisibleString || type == DlmsType.Utf8String || type == DlmsType.BitString
				|| type == DlmsType.DateTime || type == DlmsType.Date || type == DlmsType.Time;
		}

		/// <summary>
		/// Reads a length. A first byte below 0x80 is the length itself; otherwise its low seven
		/// bits count the bytes that follow, most significant first, so 0x82 0x01 0x00 gives 256.
		/// </summary>
		private static int Length(byte[] raw, ref int pos) {
			int first = raw[pos++];
			if (first < 0x80) {
				return first;
			}
			int n = 0;
			for (int i = 0; i < (first & 0x7F); i++) {
				n = (n << 8) | raw[pos++];
			}
			return n;
		}

		private void Decode(byte[] raw, ref int pos) {
			this.Type = (DlmsType)raw[pos++];
			if (this.Type == DlmsType.Array || this.Type == DlmsType.Structure) {
				// Here the length counts items, not bytes; each child decodes itself recursively.
				for (int n = Length(raw, ref pos); n > 0; n--) {
					this.Items.Add(new VARVALUE_CS(raw, ref pos));
				}
				return;
			}
			if (HasBytes(this.Type)) {
				// A bit string's length counts bits and is rounded up to whole bytes, so 12 bits
				// take 2. Date-time, date and time have fixed sizes and no prefix; the other
				// strings read a length prefix.
				int size = this.Type == DlmsType.BitString ? (Length(raw, ref pos) + 7) / 8
					: Size(this.Type) > 1 ? Size(this.Type) : Length(raw, ref pos);
				this.Bytes = new byte[size];
				Array.Copy(raw, pos, this.Bytes, 0, size);
				pos += size;
				return;
			}
			ulong u = 0;
			int bytes = Size(this.Type);
			// Gathers Size bytes, most significant first; Null reads none and stays 0.
			for (int i = 0; i < bytes; i++) {
				u = (u << 8) | raw[pos++];
			}
			if (this.Type == DlmsType.Float32) {
				// Reinterprets the 32 gathered bits as an IEEE single instead of converting the
				// integer value.
				this.DoubleValue = BitConverter.ToSingle(BitConverter.GetBytes((uint)u), 0);
				this.IntValue = (long)this.DoubleValue;
			} else if (this.Type == DlmsType.Float64) {
				this.DoubleValue = BitConverter.Int64BitsToDouble((long)u);
				this.IntValue = (long)this.DoubleValue;
			} else {
				bool signed = this.Type == DlmsType.Integer || this.Type == DlmsType.Long || this.Type == DlmsType.DoubleLong
					|| this.Type == DlmsType.Long64 || this.Type == DlmsType.Bcd;
				// Sign-extends the shorter signed kinds: a Long read as 0xFFFE gives 65534 - 65536
				// = -2. Long64 needs no such step, because the cast to long already wraps.
				this.IntValue = signed && bytes < 8 && (u >> (8 * bytes - 1)) != 0 ? (long)u - (1L << (8 * bytes)) : (long)u;
				// A Long64Unsigned above long.MaxValue is negative in IntValue, so its DoubleValue
				// is taken from the unsigned bits.
				this.DoubleValue = this.Type == DlmsType.Long64Unsigned ? (double)u : this.IntValue;
			}
		}

		/// <summary>The value as A-XDR, as SET and ACTION send it.</summary>
		public byte[] Encode() {
			var raw = new List<byte>();
			this.Encode(raw);
			return raw.ToArray();
		}

		/// <summary>
		/// Writes a length in the same form Length reads: below 0x80 as one byte, 0x80 to 0xFF as
		/// 0x81 n, larger as 0x82 plus two bytes, so 300 becomes 82 01 2C.
		/// </summary>
		private static void AddLength(List<byte> raw, int n) {
			if (n >= 0x100) {
				raw.AddRange(new byte[] { 0x82, (byte)(n >> 8), (byte)n });
			} else {
				if (n >= 0x80) {
					raw.Add(0x81);
				}
				raw.Add((byte)n);
			}
		}

		private void Encode(List<byte> raw) {
			raw.Add((byte)this.Type);
			if (this.Type == DlmsType.Array || this.Type == DlmsType.Structure) {
				AddLength(raw, this.Items.Count);
				foreach (VARVALUE_CS item in this.Items) {
					item.Encode(raw);
				}
				return;
			}
			if (HasBytes(this.Type)) {
				// Only the variable-length kinds get a prefix, and for a bit string it counts
				// bits: 2 bytes send length 16.
				if (Size(this.Type) <= 1) {
					AddLength(raw, this.Type == DlmsType.BitString ? this.Bytes.Length * 8 : this.Bytes.Length);
				}
				raw.AddRange(this.Bytes);
				return;
			}
			// Floats send their IEEE bit pattern. Every other number sends the low Size bytes of
			// IntValue, most significant first, so LongUnsigned 1800 encodes as 12 07 08.
			ulong u = this.Type == DlmsType.Float32 ? BitConverter.ToUInt32(BitConverter.GetBytes((float)this.DoubleValue), 0)
				: this.Type == DlmsType.Float64 ? (ulong)BitConverter.DoubleToInt64Bits(this.DoubleValue) : (ulong)this.IntValue;
			for (int i = Size(this.Type) - 1; i >= 0; i--) {
				raw.Add((byte)(u >> (8 * i)));
			}
		}

		/// <summary>Date and time of a 12-byte date-time (octet string or date-time type); MinValue if none.</summary>
		public DateTime DateTimeValue {
			get {
				byte[] b = this.Bytes;
				// Needs at least 12 bytes with a month of 1 to 12 and a day of 1 to 31; anything
				// else returns MinValue.
				if (b == null || b.Length < 12 || b[2] < 1 || b[2] > 12 || b[3] < 1 || b[3] > 31) {
					return DateTime.MinValue;
				}
				// Hour, minute and second are taken modulo 24 and 60, so a byte above those ranges
				// cannot reach the constructor as is.
				return new DateTime((b[0] << 8) | b[1], b[2], b[3], b[5] % 24, b[6] % 60, b[7] % 60);
			}
		}

		/// <summary>Strings as text, numbers in decimal, arrays and structures as "{a, b}".</summary>
		public override string ToString() {
			switch (this.Type) {
				case DlmsType.Array:
				case DlmsType.Structure:
					return "{" + string.Join(", ", this.Items) + "}";
				case DlmsType.OctetString:
				case DlmsType.VisibleString:
					return Encoding.Default.GetString(this.Bytes);
				case DlmsType.Utf8String:
					return Encoding.UTF8.GetString(this.Bytes);
				case DlmsType.Float32:
				case DlmsType.Float64:
					return this.DoubleValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
				case DlmsType.Long64Unsigned:
					// IntValue holds the raw bits of a Long64Unsigned, so casting back to ulong
					// prints values above long.MaxValue as positive.
					return ((ulong)this.IntValue).ToString();
				default:
					return this.IntValue.ToString();
			}
		}
	}
}
