/*
 * Static helpers that convert between several forms the program exchanges: raw pointers and
 * managed byte arrays, ASCII and UTF-16 strings, packed BCD and ASCII digits, integers and arrays
 * holding one bit per byte (least significant first), hex text, and date/time values. The only
 * shared state is the caption table, which GetCaption loads from an embedded resource on first use
 * and reuses afterwards. The pointer methods copy without bounds checks, so callers must pass
 * buffers at least as large as the data written or read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WCHAR = System.Char;

namespace TPO
{
    class Tools
    {
        /// <summary>
        /// Reads the null-terminated UTF-16 string at pValue only to learn its length. It then
        /// returns true only if every character is a decimal digit, so an empty string returns
        /// true.
        /// </summary>
        unsafe public static bool IsValidUTF7Value(char* pValue)
        {
            int I;
            WCHAR wCh;
            string strValue= System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)pValue);
            
            for (I = 0; I < strValue.Length; I++)
            {
                wCh = *(((WCHAR*)pValue)+I);
                if ((wCh < '0') || (wCh > '9'))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Copies every byte of buffer to buf and stores the count in *len, so buf must have room
        /// for buffer.Length bytes.
        /// </summary>
        unsafe public static void SetArray(byte[] buffer, byte* buf, uint* len)
        {
            int i;
            for (i = 0; i < buffer.Length; i++)
            {
                *(buf + i) = buffer[i];
            }
            *len = (uint)buffer.Length;
        }
        /// <summary>
        /// Copies len bytes starting at buf into a new managed array.
        /// </summary>
        unsafe  public static byte[] GetArray(byte* buf, uint len)
        {
            uint i;
            byte[] buffer = new byte[len];
            for (i = 0; i < len; i++)
            {
                buffer[i] = *(buf + i);
            }

            return buffer;
        }
        public static String ToString(byte[] b)
        {
            uint len = (uint)b.Length;
            return Encoding.ASCII.GetString(b, 0, (int)len);
        }
        unsafe  public static string ToString(WCHAR* wstr)
        {
            return System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)wstr);
        }
        /// <summary>
        /// Decodes only the first len bytes as ASCII.
        /// </summary>
        public static String ToString(byte[] buffer, uint len)
        {
            return Encoding.ASCII.GetString(buffer, 0, (int)len);
        }

        /// <summary>
        /// Returns 64 bytes, each 0 or 1, holding the bits of val from least significant upward;
        /// for val = 6 the array starts 0, 1, 1, 0.
        /// </summary>
        public static byte[] IntToBits(ulong val)
        {
            int i;
            byte[] res = new byte[sizeof(UInt64)*8];

            for (i = 0; i < sizeof(UInt64) * 8; ++i)
            {
                res[i] = 0;
                if (((byte)val & 1) != 0)
                    res[i] = 1;
                else
                    res[i] = 0;

             
                val = val >> 1;
            }
            return res;
        }
        /// <summary>
        /// Returns the first length bytes of buffer in reverse order, so length must not exceed
        /// buffer.Length.
        /// </summary>
        public static byte[] Otherwise(byte[] buffer, byte length)
        {
            int i;
            List<byte> list = new List<byte>();
            for (i = 0; i < length; i++)
            {
                list.Insert(0, buffer[i]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Expands length packed BCD bytes into ASCII digits, two per byte, with the high nibble
        /// first. With isotherwise the byte order is also reversed, so {0x34, 0x12} gives "1234",
        /// which undoes ToBCD(string, byte).
        /// </summary>
        public static byte[] FromBCD(byte[] buffer, byte length, bool isotherwise)
        {
            List<byte> list = new List<byte>();
            int j = 0;
            byte val;
            byte c1;
            byte d1;
            for (int i = 0; i < length; i++)
            {
                byte val1 = buffer[j];
                d1 = (byte)(val1 & 0x0F);
                c1 = (byte)((uint)val1 >> 4);
                if (isotherwise)
                {
                    list.Insert(0, (byte)(d1 + 48) );
                    list.Insert(0, (byte)(c1 + 48) );
                }
                else
                {
                    list.Add( (byte)(c1 + 48));
                    list.Add( (byte)(d1 + 48));
                }
                j++;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns all of buffer in reverse order.
        /// </summary>
        public static byte[] Oterwise(byte[] buffer)
        {
            int i;
            List<byte> list = new List<byte>();
            for (i = 0; i < buffer.Length; i++)
            {
                list.Insert(0, buffer[i]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Writes six 16-bit values (year, month, day, hour, minute, second) at byte offsets 0 to
        /// 10, so it relies on DATETIME starting with exactly that layout.
        /// </summary>
        unsafe public static void SetDateToBuffer(DATETIME* buffer, DateTime dt)
        {
            *(Int16*)(buffer) = (Int16)dt.Year;
            *(Int16*)((byte*)buffer +2) = (Int16)dt.Month;
            *(Int16*)((byte*)buffer + 4) = (Int16)dt.Day;

            *(Int16*)((byte*)buffer + 6) = (Int16)dt.Hour;
            *(Int16*)((byte*)buffer + 8) = (Int16)dt.Minute;
            *(Int16*)((byte*)buffer + 10) = (Int16)dt.Second;
        }
        /// <summary>
        /// Numbers days from Sunday = 0 to Saturday = 6.
        /// </summary>
        public static byte GetDayOfWeek(DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return 0;
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Saturday:
                    return 6;
            }
            return 0;
        }

        /// <summary>
        /// Packs digits by taking the low nibble of each, two per output byte, with the earlier
        /// digit in the high nibble. For an odd length the first output byte gets a zero high
        /// nibble, so digits 1, 2, 3 give 0x01, 0x23. With isotherwise the output bytes are
        /// reversed.
        /// </summary>
        public static byte[] ToBCD(byte[] buffer, byte length, bool isotherwise)
        {
            int i, num1,j;
            int num2;

            List<byte> list = new List<byte>();
            // j is just length; its parity decides whether pairs start at index -1 (odd length) or
            // 0 (even length).
            for (i = 0; i < (j=length); i += 2)
            {
                if ((j % 2) != 0)
                    num1 = i - 1;
                else
                    num1 = i - 0;
                if (num1 >= 0)
                    num2 = (buffer[num1] & 0x0F) << 4;
                else
                    num2 = 0;
                byte c1 = (byte )((buffer[num1 + 1] & 0x0F) + num2);
                if (isotherwise)
                    list.Insert(0, c1);
                else
                    list.Add(c1);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Left-pads str with '0' to reslength*2 digits, then packs it with the byte order
        /// reversed: "123" with reslength 2 becomes "0123" and then {0x23, 0x01}. A longer str is
        /// not cut, so the result can exceed reslength bytes.
        /// </summary>
        public static byte[] ToBCD(string str, byte reslength)
        {
            int i = (int)(reslength * 2);
            if (str.Length < i)
                str = new string('0', i - str.Length) + str;

            byte[] buffer = Encoding.ASCII.GetBytes(str);
            return Tools.ToBCD(buffer, (byte)(ushort)buffer.Length, true);
        }

        /// <summary>
        /// Emits two uppercase hex digits per byte with no separator: {0x0A, 0xFF} gives "0AFF",
        /// and an empty array gives "".
        /// </summary>
        public static string ToHex(byte[] b)
        {
            int i;
            string s= "";

            for (i = 0; i < b.Length; i++)
            {
                byte b1 = b[i];
                s += b1.ToString("X2");
            }
            return s;
        }

        /// <summary>
        /// Converts one packed BCD byte to its value: 0x59 gives 5*10 + 9 = 59.
        /// </summary>
        public static byte ToInt(byte b)
        {           
            return (byte)(((uint)(b >> 4)) * 10 + (b & 0x0F));
        }

        /// <summary>
        /// Uses the same numbering as GetDayOfWeek, with Sunday = 0.
        /// </summary>
        public static byte GetDayOfWeekWr(DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return 0;
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Saturday:
                    return 6;
            }
            return 0;
        }

        /// <summary>
        /// Numbers days from Monday = 0 to Sunday = 6, so a Sunday gives 6.
        /// </summary>
        public static byte GetDayOfWeek_toTPO(DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return 6;
                case DayOfWeek.Monday:
                    return 0;
                case DayOfWeek.Tuesday:
                    return 1;
                case DayOfWeek.Wednesday:
                    return 2;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 4;
                case DayOfWeek.Saturday:
                    return 5;
            }
            return 0;
        }

        /// <summary>
        /// Drops everything from the first comma, unless the comma is the first character. It then
        /// parses the rest with "." as the decimal separator, so "12.5,7" gives 12.5.
        /// </summary>
        public static double ToDouble(String str)
        {
            int il = str.IndexOf(",");
            
            if (il > 0)
                str = str.Substring(0, il);

            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");

            return Double.Parse(str, provider);
        }

        /// <summary>
        /// Writes the lowest len bits of val into len bytes, one 0 or 1 per byte, least significant
        /// first.
        /// </summary>
        unsafe public static void IntToBin(UInt32 val, byte* lpBuf, int len)
        {
            int i;
            for (i = 0; i < len; ++i)
            {
                *(sbyte*)(lpBuf + (i)) = 0;
                *(sbyte*)(lpBuf + (i)) = (sbyte)((byte)val & 1);
                val = val >> 1;
            }
        }
        /// <summary>
        /// Works like IntToBin for all 64 bits, so lpBuf must hold 64 bytes.
        /// </summary>
        unsafe public static void Int64ToBin(UInt64 val, byte* lpBuf)
        {
            int i;
            for (i = 0; i < sizeof(UInt64) * 8; ++i)
            {
                *(sbyte*)(lpBuf + (i)) = 0;
                if (((UInt64)val & 1) != 0)
                    *(sbyte*)(lpBuf + (i)) = 1;
                else
                    *(sbyte*)(lpBuf + (i)) = 0;

                val = val >> 1;
            }
        }
        /// <summary>
        /// Rebuilds a number from len bytes holding 0 or 1, least significant first. Each loop pass
        /// adds two bits, and a leftover odd bit is added afterwards. For {1, 0, 1}: the pass gives
        /// val1 = 1 and val3 = 0, i ends at 2, sum = 1*4, and the total is 5.
        /// </summary>
        unsafe public static UInt32 BitsToINT32(byte* buf, int len)
        {
            int i;
            UInt32 f;

            UInt32 val1 = 0;

            UInt32 sum = 0,val3=0;

            f = 1;
            for (i = 0; (i + 1) < len; i++)
            {
                if ((i + 1) < len)
                {
                    val1 = (((UInt32)(*(buf + i))) * f) + val1;
                    f = f << 1;
                    val3 = (((UInt32)(*(buf + i+1)))*f) + val3;
                    f = f << 1;
                    i++;
                }
            }
            if (i < len)
                sum = ((UInt32)(*(buf + i))) * f;
            sum += val3 + val1;

            return sum;
        }
        /// <summary>
        /// Sums buff[i] * 2^(i-from) over length bytes, turning a slice of a one-bit-per-byte array
        /// back into a number.
        /// </summary>
        public static UInt64 BitsToInt(byte[] buff, int from, int length)
        {
            int i;
            UInt64 res = 0;

            UInt64 f;

            f = 1;
            for (i = from; i < from + length; i++)
            {
                res = res + ((uint)(buff[i])) * f;
                f = f * 2;
            }
            return res;
        }
        /// <summary>
        /// Does the same sum over the whole array.
        /// </summary>
        public static UInt64 BitsToInt(byte[] buff)
        {
            int i;
            UInt64 res = 0;

            UInt64 f;

            f = 1;
            for (i = 0; i < buff.Length; i++)
            {
                res = res + ((uint)(buff[i])) * f;
                f = f * 2;
            }
            return res;
        }

        /// <summary>
        /// Gives the 32-bit form of IntToBits: 32 bytes, least significant bit first.
        /// </summary>
        public static byte[] IntToBinArray(UInt32 val)
        {
            int i;
            byte[] res = new byte[32];

            for (i = 0; i < 32; i++)
            {
                res[i] = 0;
                int count =(int)((UInt32)val & 0x1);

                res[i]=(byte)count;
                val = val >> 1;
            }
            return res;
        }

        /// <summary>
        /// Returns the index of the first 1 after index, or -1 if there is none; passing -1
        /// searches from the start.
        /// </summary>
        public static int GetNextSetBit(byte[] buff, int index)
        {
            int i, len;
            len = buff.Length;
            for (i = index + 1; i < len; i++)
            {
                if (buff[i] == 1)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Parses hex digits without a "0x" prefix. Values from 80000000 up come back negative, so
        /// "FFFFFFFF" gives -1.
        /// </summary>
        public static int StrToHex(string str)
        {
            return Int32.Parse(str, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Returns the text before the first "(", so "Energy(1)" gives "Energy". With no "(" it
        /// returns "".
        /// </summary>
        public static string GetParamName(string val)
        {
            int i;

            i = val.IndexOf("(");

            if (i < 0)
                return "";

            return val.Substring(0, i);
        }

        /// <summary>
        /// Checks exactly 32 bits, so a negative value is still counted correctly despite the
        /// sign-filling shift: -1 gives 32.
        /// </summary>
        public static int GetSetBitsCount(int value)
        {
            uint i;
            int result = 0;


            for (i = 32; i > 0; i--)
            {
                if ((value & 0x1) != 0)
                    result++; ;
                value = value >> 1;
            }
            return result;
        }
        /// <summary>
        /// Counts the entries equal to 1 in a one-bit-per-byte array.
        /// </summary>
        public static int GetSetBitsCount(byte[] buff)
        {
            int res = 0;
            for (int i = 0; i < buff.Length; ++i)
            {
                if (buff[i] == 1)
                    res++;
            }
            return res;
        }
        public static int HexParse(string str)
        {
            return Int32.Parse(str, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Adds value, read as hex seconds, to the fixed base dt0, so "3C" gives one minute past
        /// that base. Because it is parsed as Int32, values from 80000000 up land before the base.
        /// </summary>
        public static DateTime ParseStp32hex(string value)
        {
            DateTime dt0 = new DateTime(2000, 1, 1, 0, 0, 0);
            DateTime dt = dt0;

            dt = dt.AddSeconds(Int32.Parse(value, System.Globalization.NumberStyles.HexNumber));
            return dt;
        }
        public static UInt32 HexUint32Parse(string str)
        {
            return UInt32.Parse(str, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Formats a second count as hours:minutes:seconds without wrapping hours at 24: 90061
        /// gives "25:01:01".
        /// </summary>
        public static string SecToDT(Int64 sec)
        {
            Int64 hour, min, sec1;

            hour = sec / 3600;

            min = (sec - hour * 3600) / 60;

            sec1 = sec - (sec / 60) * 60;

            return string.Format("{0}:{1:D2}:{2:D2}", ((UInt64)hour), ((UInt64)min), (UInt64)sec1);
        }
            /// <summary>
            /// Returns midnight of dt's day with DateTimeKind.Unspecified, whatever kind dt has.
            /// </summary>
            public static DateTime GetDay(DateTime dt)
        {
            DateTime aux = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            return aux;
        }

        /// <summary>
        /// Caption table keyed by id. It is filled on the first GetCaption call and reused
        /// afterwards.
        /// </summary>
        static Dictionary<int, string> captions;

        /// <summary>Текст заголовка из таблицы заголовков драйвера; отсутствующий id возвращается числом.</summary>
        public static string GetCaption(int captionID)
        {
            // Each resource line has the form "id<TAB>text". Lines with no tab, a tab at the start
            // or a non-integer id are skipped, and a repeated id keeps its last text. The table is
            // stored only after the whole resource is read, so a failure to open or read it leaves
            // captions null and the next call tries again.
            if (captions == null)
            {
                Dictionary<int, string> table = new Dictionary<int, string>();
                using (System.IO.Stream stream = typeof(Tools).Assembly.GetManifestResourceStream("ce308.captions.txt"))
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream, Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int tab = line.IndexOf('\t');
                        int id;
                        if (tab > 0 && int.TryParse(line.Substring(0, tab), out id))
                            table[id] = line.Substring(tab + 1);
                    }
                }
                captions = table;
            }
            string text;
            return captions.TryGetValue(captionID, out text) ? text : captionID.ToString();
        }

        /// <summary>
        /// Copies str followed by a terminating '\0', so buffer needs room for str.Length + 1
        /// characters.
        /// </summary>
        unsafe public static void StrToWchar(string str, WCHAR* buffer)
        {
            int i;
            for (i = 0; i < str.Length; i++)
                buffer[i] = str[i];
            buffer[i] = '\0';
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException if any field is outside DateTime's ranges, for
        /// example month 0.
        /// </summary>
        public static DateTime ToDateTime(DATETIME dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
        }

        /// <summary>
        /// Writes the bits starting start bytes past lpBuf.
        /// </summary>
        unsafe public static void IntToBin(UInt32 val, byte* lpBuf, int len, int start)
        {
            IntToBin(val, lpBuf + start, len);
        }
    }
}
