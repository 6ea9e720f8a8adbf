/*
 * Static conversion helpers that move data between native pointers, managed byte arrays, ASCII
 * text, packed BCD, bit arrays and dates. Each method works on its own input, except ToBCD(string,
 * byte), which pads the text and then packs it through the byte-array overload. Every bit array
 * here keeps the least significant bit at index 0, so IntToBits, IntToBinArray, IntToBin and
 * Int64ToBin produce what BitsToInt and BitsToINT32 read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;

namespace TPO
{
	class Tools
	{
		public static int result = 0;

		/// <summary>
		/// Reads the null-terminated UTF-16 text only to learn its length, then accepts it only if
		/// every character is '0' to '9'; an empty string returns true.
		/// </summary>
		unsafe public static bool IsValidUTF7Value(char* pValue)
		{
			string item;
			int i;

			item = Marshal.PtrToStringUni((IntPtr)pValue);
			for (i = 0; i < item.Length; i++)
			{
				if ((pValue[i] < '0') || (pValue[i] > '9'))
					return false;
			}
			return true;
		}

        /// <summary>
        /// Copies the whole managed buffer into native memory and reports the count through len;
        /// the caller must supply at least buffer.Length bytes at buf.
        /// </summary>
        unsafe public static void SetArray(byte[] buffer, byte* buf, uint* len)
        {
            int i;
            for (i = 0; i < buffer.Length; i++)
                buf[i] = buffer[i];

            *len = (uint)buffer.Length;
        }

        /// <summary>
        /// Copies len bytes out of native memory into a new array; len 0 gives an empty array.
        /// </summary>
        unsafe public static byte[] GetArray(byte* buf, uint len)
        {
            uint i;
            byte[] resp = new byte[len];
            for (i = 0; i < len; i++)
                resp[i] = (byte)(buf[i]);

            return resp;
        }

        /// <summary>
        /// Bytes above 0x7F decode to '?' under the ASCII encoding.
        /// </summary>
        public static string ToString(byte[] b)
        {
            uint i = (uint)b.Length;
            return ASCIIEncoding.ASCII.GetString(b, 0, (int)i);
        }

        unsafe public static string ToString(char* wstr)
        {
            return Marshal.PtrToStringUni((IntPtr)wstr);
        }

        /// <summary>
        /// Decodes only the first len bytes; a len beyond the buffer throws.
        /// </summary>
        public static string ToString(byte[] buffer, uint len)
        {
            return ASCIIEncoding.ASCII.GetString(buffer, 0, (int)len);
        }

        /// <summary>
        /// Example: val 6 gives bits[1] = 1 and bits[2] = 1, all other entries 0.
        /// </summary>
        public static byte[] IntToBits(UInt64 val)
        {
			int i;
			byte[] bits = new byte[64];

			for (i = 0; i < 64; i++)
			{
				bits[i] = 0;
				if ((val & 1) != 0)
				{
					bits[i] = 1;
				}
				else
				{
					bits[i] = 0;
				}
				val >>= 1;
			}

			return bits;
		}

        /// <summary>
        /// Reverses the first length bytes by inserting each at the front, so {1,2,3} with length 3
        /// gives {3,2,1}; a length beyond the buffer throws.
        /// </summary>
        public static byte[] Otherwise(byte[] buffer, byte length)
        {
            int i;

			List<byte> resp = new List<byte>();
            for (i = 0; i < length; i++)
			{
                resp.Insert(0, buffer[i]);
			}
			return resp.ToArray();
        }

        /// <summary>
        /// Expands each packed byte into two ASCII digits, high nibble first. For {0x12,0x34}, the
        /// normal order gives "1234". With isotherwise, each pair is inserted at the front, low
        /// digit first, so the byte order reverses while each pair stays intact, giving "3412".
        /// Nibbles above 9 give characters past '9'.
        /// </summary>
        public static byte[] FromBCD(byte[] buffer, byte length, bool isotherwise)
        {
            List<byte> resp = new List<byte>();
            byte low, high, c;
            int i = 0;
            for (i = 0; i < length; i++)
            {
                c = buffer[i];
                low = (byte)(c & 0xf);
                high = (byte)(c >> 4);
                if (isotherwise)
                {
					resp.Insert(0, (byte)(low + '0'));
					resp.Insert(0, (byte)(high + '0'));
                }
                else
                {
					resp.Add((byte)(high + '0'));
					resp.Add((byte)(low + '0'));
				}
            }
            return resp.ToArray();
        }

        public static byte[] Oterwise(byte[] buffer)
        {
            int i;
            List<byte> resp = new List<byte>();
            for (i = 0; i < buffer.Length; i++)
            {
                resp.Insert(0, buffer[i]);
            }
            return resp.ToArray();
        }

        /// <summary>
        /// Copies the calendar fields as shorts and drops milliseconds.
        /// </summary>
        unsafe public static void SetDateToBuffer(DATETIME* buffer, DateTime dt)
        {
			buffer->year = (short)dt.Year;
			buffer->month = (short)dt.Month;
			buffer->day = (short)dt.Day;
			buffer->hour = (short)dt.Hour;
			buffer->minute = (short)dt.Minute;
			buffer->second = (short)dt.Second;
        }

        /// <summary>
        /// Sunday is 0 and Saturday is 6, matching the DayOfWeek enum values.
        /// </summary>
        public static byte GetDayOfWeek(DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday: return 0;
                case DayOfWeek.Monday: return 1;
                case DayOfWeek.Tuesday: return 2;
                case DayOfWeek.Wednesday: return 3;
                case DayOfWeek.Thursday: return 4;
                case DayOfWeek.Friday: return 5;
                case DayOfWeek.Saturday: return 6;
                default: return 0;
            }
        }

        /// <summary>
        /// Packs pairs of digit characters into bytes using only the low nibble of each character.
        /// An odd length shifts the index back by one, so the first byte gets a zero high nibble.
        /// Example "123": i=0 gives idx -1 and byte 0x01, i=2 gives idx 1 and byte 0x23, so the
        /// result is {0x01,0x23}, or {0x23,0x01} with isotherwise.
        /// </summary>
        public static byte[] ToBCD(byte[] buffer, byte length, bool isotherwise)
        {
            int i, idx;
            List<byte> resp = new List<byte>();

            byte ret;
            byte l, h;

            i = 0;

            int len = length;
            int mod = (length % 2);
            for (; i < len; i += 2)
            {
                if (mod != 0)
                    idx = i - 1;
                else
                    idx = i;

                if (idx >= 0)
                    h = (byte)(((buffer[idx]) & 0x0F) << 4); //H(B[idx])*10
                else
                    h = 0;
                l = (byte)((buffer[idx + 1]) & 0x0F); //L(B[idx])
                ret = (byte)(l + h);

                if (isotherwise)
                {
                    resp.Insert(0, ret);
                }
                else
                {
					resp.Add(ret);
				}
            }
            return resp.ToArray();
        }

        /// <summary>
        /// Left-pads with '0' to reslength*2 digits and packs them with the least significant byte
        /// first. For "123" and reslength 2, the padded "0123" becomes {0x23,0x01}. Longer text is
        /// not cut and yields more bytes. Its length is passed on as a byte, so it must stay under
        /// 256.
        /// </summary>
        public static byte[] ToBCD(string str, byte reslength)
        {
			int size = reslength * 2;
            if (str.Length < size)
            {
                str = new string('0', size - str.Length) + str;
            }
            byte[] buffer = ASCIIEncoding.ASCII.GetBytes(str);
            return ToBCD(buffer, (byte)buffer.Length, true);
        }

        /// <summary>
        /// Two uppercase hex digits per byte, so {0x0A,0xFF} gives "0AFF" and an empty array gives
        /// "".
        /// </summary>
        public static string ToHex(byte[] b)
        {
            int i;
            string strvalue;
            strvalue = "";
            for (i = 0; i < b.Length; i++)
            {
                byte val = b[i];
                strvalue += (val).ToString("X2");
            }

            return strvalue;
        }

        /// <summary>
        /// Decodes one BCD byte into binary: 0x45 gives 4*10+5 = 45.
        /// </summary>
        public static byte ToInt(byte b)
        {
			return (byte)((b >> 4) * 10 + (b & 0xf));
		}

        public static byte GetDayOfWeekWr(System.DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday: return 0;
                case DayOfWeek.Monday: return 1;
                case DayOfWeek.Tuesday: return 2;
                case DayOfWeek.Wednesday: return 3;
                case DayOfWeek.Thursday: return 4;
                case DayOfWeek.Friday: return 5;
                case DayOfWeek.Saturday: return 6;

                default: return 0;
            }
        }

        /// <summary>
        /// Monday is 0 and Sunday is 6.
        /// </summary>
        public static byte GetDayOfWeek_toTPO(System.DateTime dt)
        {
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday: return 6;
                case DayOfWeek.Monday: return 0;
                case DayOfWeek.Tuesday: return 1;
                case DayOfWeek.Wednesday: return 2;
                case DayOfWeek.Thursday: return 3;
                case DayOfWeek.Friday: return 4;
                case DayOfWeek.Saturday: return 5;

                default: return 0;
            }
        }

        /// <summary>
        /// The fixed en-US culture makes '.' the decimal separator whatever the thread culture, so
        /// "3.14" parses to 3.14.
        /// </summary>
        public static double ToDouble(string str)
        {
            CultureInfo info = new CultureInfo("en-US");
            return double.Parse(str, info);
        }

        /// <summary>
        /// Writes the low len bits of val, least significant first; entries past bit 31 come out 0
        /// because val has shifted to zero.
        /// </summary>
        unsafe public static void IntToBin(UInt32 val, byte* lpBuf, int len)
        {
            int i;
            for (i = 0; i < len; i++)
            {
                lpBuf[i] = 0;
                lpBuf[i] = (byte)(val & 1);
                val >>= 1;
            }

        }

        /// <summary>
        /// lpBuf must hold 64 bytes.
        /// </summary>
        unsafe public static void Int64ToBin(UInt64 val, byte* lpBuf)
        {
            int i;
            for (i = 0; i < 64; i++)
            {
                lpBuf[i] = 0;
                if ((val & 1) != 0)
                    lpBuf[i] = 1;
                else
                    lpBuf[i] = 0;
                val >>= 1;
            }
        }

        /// <summary>
        /// Sums buf[i] * 2^i, taking entries two at a time: even positions accumulate in odd and
        /// odd positions in bitblocksum. A trailing odd entry is added on its own afterwards.
        /// Example {1,0,1} with len 3: the loop gives odd = 1, then the leftover adds 1*4,
        /// returning 5.
        /// </summary>
        unsafe public static uint BitsToINT32(byte* buf, int len)
        {
            int i;
            uint bitvalue, bitblocksum, bitvalue1;
            uint odd = 0;
            bitblocksum = 0;
            bitvalue1 = 0;
            bitvalue = 1;
            for (i = 0; i < (len & ~1); i += 2)
            {
                odd = (uint)((buf[i]) * bitvalue + odd);
                bitvalue = (uint)(bitvalue << 1);
                bitblocksum = (uint)((buf[i + 1]) * bitvalue + bitblocksum);
                bitvalue = (uint)(bitvalue << 1);
            }
            if (i < len)
                bitvalue1 = (uint)(buf[i] * bitvalue);
            return (bitblocksum + odd + bitvalue1);
        }

        /// <summary>
        /// Inverse of IntToBits: {0,1,1} gives 6. Entries past index 63 get a weight that has
        /// shifted to 0.
        /// </summary>
        public static UInt64 BitsToInt(byte[] buff)
        {
            int i;
            UInt64 bitvalue, bitblocksum;
            bitblocksum = 0;
            bitvalue = 1;
            for (i = 0; i < buff.Length; i++)
            {
                bitblocksum = buff[i] * bitvalue + bitblocksum;
				bitvalue = bitvalue << 1;
            }

            return bitblocksum;
        }

        public static byte[] IntToBinArray(UInt32 val)
        {
            int i;
            byte[] buff = new byte[32];
            for (i = 0; i < 32; i++)
            {
                buff[i] = 0;
                byte b= (byte)((int)val & 1);
                buff[i] = b;
                val >>= 1;
            }
            return buff;
        }

        /// <summary>
        /// Scans from index+1 for the first entry equal to 1 and returns -1 if none is found; pass
        /// -1 to start at 0. For {0,1,0,1} with index 1, it returns 3.
        /// </summary>
        public static int GetNextSetBit(byte[] buff, int index)
        {
            int i;
            int length0 = buff.Length;
            i = index+1;
            while (i < length0)
            {
                if (buff[i] == 1)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Takes hex digits without a "0x" prefix: "1F" gives 31, and "FFFFFFFF" gives -1.
        /// </summary>
        public static int StrToHex(string str)
        {
            return int.Parse(str, NumberStyles.HexNumber);
        }

        /// <summary>
        /// Returns midnight of the same date, built without a DateTimeKind, so its Kind is
        /// Unspecified.
        /// </summary>
        public static DateTime GetDay(DateTime dt)
        {
            DateTime aux = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            return aux;
        }
    }
}
