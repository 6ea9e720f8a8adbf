/*
 * Implements exported-style entry points that return int status codes, most of them 0, and write
 * results through raw pointers. It also holds helpers over lists of CData records, which read or
 * change a 32-bit flag word at byte offset 12 of each record's native pdata block; int.MinValue in
 * that word marks an empty record. Archive and group-reading helpers build request strings and add
 * them to an OldGroupReading. The Format* methods turn a status byte and an optional hex string
 * into text using Tools.GetCaption ids. GetEmptyChannelMask passes its range to the FindAll
 * predicate through the static ReadDataTools.minMC and maxMC fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ce308;
using Ce308m;
using GroupIecOld;
using TPO;
using TPO.Data;
using v1;
using v2;

internal partial class Module1
{
	internal static int CloseSession2(SESSION2 session2)
	{
		// Returns the success code without using session2.
		return 0;
	}

	/// <summary>
	/// The caller must pass a writable pointer; the value 2 is stored through an sbyte cast.
	/// </summary>
	internal unsafe static int GetDllType(byte* DllType)
	{
		*(sbyte*)DllType = 2;
		return 0;
	}

	/// <summary>
	/// Caption id 11000 is the same id GetDeviceDescription reports.
	/// </summary>
	internal unsafe static int GetDllDescription(int* CaptionID)
	{
		*CaptionID = 11000;
		return 0;
	}

	internal unsafe static int SetUserType(byte Type, char* pName, char* pPass)
	{
		return 0;
	}

	internal unsafe static int SetProtocol(char* pFileName)
	{
		// The caller's file-name pointer goes straight to the protocol layer, and its status code
		// is returned unchanged.
		return ce308.Prot.dll.LoadComm(pFileName);
	}

	internal unsafe static int SetCommunications(char* pFileName)
	{
		// The file-name pointer and the return code pass through unchanged, as in SetProtocol.
		return ce308.Prot.dll.SetCommDll(pFileName);
	}

	internal unsafe static int GetDllInfo(ushort* pConception)
	{
		*pConception = 1;
		return 0;
	}

	internal unsafe static int GetDeviceDllInfo(byte* pDeviceType)
	{
		*(sbyte*)pDeviceType = 0;
		return 0;
	}

	/// <summary>
	/// pApp and MainHWND are not used; ShowDialog is modal, so this call blocks until the About
	/// window closes.
	/// </summary>
	internal unsafe static int ShowSetting(void* pApp, HWND__* MainHWND)
	{
		new About().ShowDialog();
		return 0;
	}

	/// <summary>
	/// Counts distinct MCID values with a linear IndexOf per record, so cost grows quadratically;
	/// an empty list gives 0, and MCIDs 0,1,0,3 give 3.
	/// </summary>
	internal static int CountChannels(List<CData> datas)
	{
		int num;
		List<int> list;
		checked
		{
			list = new List<int>();
			num = 0;
			if (0 < datas.Count)
			{
				do
				{
					if (list.IndexOf(datas[num].MCID) < 0)
					{
						list.Add(datas[num].MCID);
					}
					num++;
				}
				while (num < datas.Count);
			}
		}
		// The count is read before Clear, so clearing the scratch list does not change the result.
		int result = list.Count;
		list.Clear();
		return result;
	}

	/// <summary>
	/// Same distinct-count scheme as CountChannels, applied to TariffID.
	/// </summary>
	internal static int CountTariffs(List<CData> datas)
	{
		int num;
		List<int> list;
		checked
		{
			list = new List<int>();
			num = 0;
			if (0 < datas.Count)
			{
				do
				{
					if (list.IndexOf(datas[num].TariffID) < 0)
					{
						list.Add(datas[num].TariffID);
					}
					num++;
				}
				while (num < datas.Count);
			}
		}
		int result = list.Count;
		list.Clear();
		return result;
	}

	/// <summary>
	/// Marks tariffs in a byte array that starts from Tools.IntToBinArray(0u); TariffID 0 is
	/// ignored.
	/// </summary>
	internal static byte[] GetTariffMask(List<CData40> datas)
	{
		checked
		{
			byte[] array = Tools.IntToBinArray(0u);
			int num = 0;
			if (0 < datas.Count)
			{
				do
				{
					int tariffID = datas[num].TariffID;
					if (tariffID != 0)
					{
						// Tariffs 1 to 10 map to indices 0 to 9, and 11 and above skip three slots
						// (11 goes to 13), so indices 10 to 12 are never set here; an id beyond
						// the array length throws.
						if (tariffID < 11)
						{
							array[tariffID - 1] = 1;
						}
						else
						{
							array[tariffID + 2] = 1;
						}
					}
					num++;
				}
				while (num < datas.Count);
			}
			return array;
		}
	}

	/// <summary>
	/// Flag word at offset 12: an empty record becomes exactly 1. Otherwise bits 0x11 are added if
	/// bit 0 is clear, then bit 4 is added if bit 0x40 is clear; for example, 0x00 becomes 0x11 and
	/// then 0x15.
	/// </summary>
	internal unsafe static void SetDataFlagsValid(CData pData)
	{
		DATA* ptr = (DATA*)((IntPtr)pData.pdata + 12);
		uint num = (uint)(*(int*)ptr);
		if (num == 2147483648u)
		{
			*(int*)ptr = 1;
			return;
		}
		if ((num & 1u) == 0)
		{
			*(int*)ptr = (int)num | 0x11;
		}
		// The word is re-read after the first update so the 0x40 test sees the latest value.
		ptr = (DATA*)((IntPtr)pData.pdata + 12);
		num = (uint)(*(int*)ptr);
		if ((num & 0x40u) == 0)
		{
			*(int*)ptr = (int)num | 4;
		}
	}

	/// <summary>
	/// An empty record becomes 0. Otherwise bit 8 is set when 0x40 is set, bit 0 is moved to 0x10,
	/// and bit 4 is set when 0x40 is clear; for example, 0x01 becomes 0x10 and then 0x14.
	/// </summary>
	internal unsafe static void SetDataFlagsReset(CData pData)
	{
		DATA* ptr = (DATA*)((IntPtr)pData.pdata + 12);
		uint num = (uint)(*(int*)ptr);
		if (num == 2147483648u)
		{
			*(int*)ptr = 0;
			return;
		}
		if ((num & 0x40u) != 0)
		{
			*(int*)ptr = (int)num | 8;
		}
		ptr = (DATA*)((IntPtr)pData.pdata + 12);
		num = (uint)(*(int*)ptr);
		if ((num & 1u) != 0)
		{
			*(int*)ptr = (int)num & -2;
			ptr = (DATA*)((IntPtr)pData.pdata + 12);
			*(int*)ptr = *(int*)ptr | 0x10;
		}
		ptr = (DATA*)((IntPtr)pData.pdata + 12);
		num = (uint)(*(int*)ptr);
		if ((num & 0x40u) == 0)
		{
			*(int*)ptr = (int)num | 4;
		}
	}

	/// <summary>
	/// An empty record becomes 0x10. Otherwise bit 0 is replaced by 0x10 and bit 4 is added only
	/// when 0x40 is clear; for example, 0x41 becomes 0x50 and stays 0x50.
	/// </summary>
	internal unsafe static void SetDataFlagsInvalid(CData pData)
	{
		DATA* ptr = (DATA*)((IntPtr)pData.pdata + 12);
		uint num = (uint)(*(int*)ptr);
		if (num == 2147483648u)
		{
			*(int*)ptr = 16;
			return;
		}
		if ((num & 1u) != 0)
		{
			*(int*)ptr = (int)num & -2;
			ptr = (DATA*)((IntPtr)pData.pdata + 12);
			*(int*)ptr = *(int*)ptr | 0x10;
		}
		ptr = (DATA*)((IntPtr)pData.pdata + 12);
		num = (uint)(*(int*)ptr);
		if ((num & 0x40u) == 0)
		{
			*(int*)ptr = (int)num | 4;
		}
	}

	/// <summary>
	/// Collects records whose flag word is the empty marker and whose MCID and DT both equal the
	/// arguments exactly.
	/// </summary>
	internal unsafe static List<CData> FindEmptyByTime(List<CData> datas, DateTime dt, int mcid)
	{
		List<CData> list;
		checked
		{
			list = new List<CData>();
			int num = 0;
			if (0 < datas.Count)
			{
				do
				{
					if (*(int*)((IntPtr)datas[num].pdata + 12) == int.MinValue && datas[num].MCID == mcid && datas[num].DT == dt)
					{
						list.Add(datas[num]);
					}
					num++;
				}
				while (num < datas.Count);
			}
		}
		return list;
	}

	/// <summary>
	/// Collects empty records for mcid whose timestamp, moved back by taver minutes, falls on the
	/// same calendar day as dt.
	/// </summary>
	internal unsafe static List<CData> FindEmptyByDay(List<CData> datas, DateTime dt, int mcid, int taver)
	{
		List<CData> list;
		checked
		{
			list = new List<CData>();
			int num = 0;
			if (0 < datas.Count)
			{
				do
				{
					if (*(int*)((IntPtr)datas[num].pdata + 12) == int.MinValue && datas[num].MCID == mcid)
					{
						// The shift assigns an interval-end stamp to the day the interval began;
						// with taver 30, a midnight record counts toward the previous day.
						DateTime dateTime = datas[num].DT.AddMinutes((double)(-(double)taver));
						if (dateTime.Year == dt.Year && dateTime.Month == dt.Month && dateTime.Day == dt.Day)
						{
							list.Add(datas[num]);
						}
					}
					num++;
				}
				while (num < datas.Count);
			}
		}
		return list;
	}

	/// <summary>
	/// Builds the date part of an archive request: month, two-digit year offset from 2000 and the
	/// tariff count in hex (tarifs 15 gives "0F"). The day is added first for DateInDm, and any
	/// other mode gives an empty string.
	/// </summary>
	internal static string FormatArchiveDate(DateInArhiv dateInArhiv, DateTime dt, int tarifs)
	{
		switch (dateInArhiv)
		{
			case DateInArhiv.DateInDw:
			{
				checked
				{
					string text = string.Format("{0:D2}{1:D2}{2:X2}", dt.Month, dt.Year - 2000, tarifs);
					return text;
				}
			}
			case DateInArhiv.DateInDm:
			{
				checked
				{
					string text = string.Format("{0:D2}{1:D2}{2:D2}{3:X2}", dt.Day, dt.Month, dt.Year - 2000, tarifs);
					return text;
				}
			}
			default:
			{
				string text = "";
				return text;
			}
		}
	}

	/// <summary>
	/// Picks a two-character code from the date and energy modes and appends the channel mask as
	/// two hex digits; DateInDm with EnergyDw and chanels 5 gives "1405", and an unmatched pair
	/// leaves only the hex part.
	/// </summary>
	internal static string FormatArchiveCommand(DateInArhiv dateInArhiv, EnergyInArhiv energyInInterval, int chanels)
	{
		string text = "";
		switch (dateInArhiv)
		{
			case DateInArhiv.DateInDw:
				switch (energyInInterval)
				{
					case EnergyInArhiv.EnergyDw:
						text = "12";
						break;
					case EnergyInArhiv.EnergyDm:
						text = "11";
						break;
				}
				break;
			case DateInArhiv.DateInDm:
				switch (energyInInterval)
				{
					case EnergyInArhiv.EnergyDw:
						text = "14";
						break;
					case EnergyInArhiv.EnergyDm:
						text = "13";
						break;
				}
				break;
		}
		return string.Format("{0}{1:X2}", text, chanels);
	}

	internal static string FormatParamName(string param, DateTime dt, int mcid, int tarifid)
	{
		string[] array = new string[4] { "PE", "PI", "QE", "QI" };
		checked
		{
			// mcid indexes the four-entry suffix table, so values outside 0 to 3 throw
			// IndexOutOfRangeException; the result looks like paramPE(month.yy.0.tarifid).
			return string.Format("{0}{1}({2}.{3}.0.{4})", param, array[mcid], dt.Month, dt.Year - 2000, tarifid);
		}
	}

	/// <summary>
	/// Returns -1 when no record in [min,max] is found. It returns 0 when the range width is 0 and
	/// an empty record exists; otherwise it returns a bit mask of channels whose records are empty.
	/// </summary>
	internal unsafe static int GetEmptyChannelMask(int min, int max, List<CData> datas)
	{
		// These statics are read by the FindMCIDbyInterval predicate, so they must be set before
		// FindAll runs.
		ReadDataTools.minMC = min;
		ReadDataTools.maxMC = max;
		List<CData> list = datas.FindAll(ReadDataTools.FindMCIDbyInterval);
		if (list.Count == 0)
		{
			return -1;
		}
		byte[] array = new byte[6] { 0, 0, 0, 0, 0, 0 };
		checked
		{
			int num = 0;
			while (num < list.Count)
			{
				if (*(int*)((IntPtr)list[num].pdata + 12) == int.MinValue)
				{
					int num2 = list[num].MCID - min;
					int index;
					// The offset-to-bit mapping depends on range width. Width 2 uses the offset
					// directly; width 3 moves offset 0 to bit 3; width 4 moves offsets 0 and 1 to
					// bits 3 and 4; other widths use bit 0.
					switch (max - min)
					{
						case 0:
							return 0;
						case 2:
							index = num2;
							break;
						case 3:
							index = (num2 == 0) ? 3 : (num2 - 1);
							break;
						case 4:
							index = (num2 == 0) ? 3 : ((num2 == 1) ? 4 : (num2 - 2));
							break;
						default:
							index = 0;
							break;
					}
					if (index == -1)
					{
						return 0;
					}
					array[index] = 1;
				}
				num++;
			}
			return (int)Tools.BitsToInt(array);
		}
	}

	/// <summary>
	/// A mask of -1 adds nothing, and 0 adds a single request "param()" sized maxlength+6.
	/// Otherwise the set channels are split into requests that each fit lpack.
	/// </summary>
	internal static void AddGroupRequests(string paramName, int min, int max, int maxlength, int lpack, ref OldGroupReading read, List<CData> datas)
	{
		checked
		{
			int num = GetEmptyChannelMask(min, max, datas);
			if (num >= 0)
			{
				if (num == 0)
				{
					read.AddToList(string.Format("{0}()", paramName), maxlength + 6);
					return;
				}
				// Each value costs maxlength+2 bytes and each request has 4 bytes of overhead.
				// With maxlength 8, lpack 25 and three set bits, the code emits two channels
				// (length 24) and then one channel (length 14).
				int num2 = maxlength + 2;
				int num3 = Math.Min((lpack - 4) / num2, Tools.GetSetBitsCount(num));
				int num4 = 0;
				int num5 = 0;
				byte[] array = Tools.IntToBits((ulong)num);
				int num6 = 0;
				if (0 < array.Length)
				{
					do
					{
						if (array[num6] == 1)
						{
							num5++;
							num4 += 1 << num6;
							// If (lpack-4)/num2 is 0, num5 never equals num3, so every channel
							// ends up in the single trailing request.
							if (num5 == num3)
							{
								read.AddToList($"{paramName}({num4:X2})", num5 * num2 + 4);
								num5 = 0;
								num4 = 0;
							}
						}
						num6++;
					}
					while (num6 < array.Length);
					if (num5 > 0)
					{
						read.AddToList($"{paramName}({num4:X2})", num5 * num2 + 4);
					}
				}
			}
		}
	}

	/// <summary>
	/// Parses hex32 as a seconds count from the 2000 epoch built here, prefixes caption 5030, and
	/// formats the date with the current culture's ToString.
	/// </summary>
	internal static string FormatTimeSince2000(string hex32)
	{
		checked
		{
			DateTime dateTime = new DateTime(2000, 1, 1, 0, 0, 0);
			DateTime dateTime2 = dateTime;
			dateTime2 = dateTime2.AddSeconds(Tools.HexParse(hex32));
			return Tools.GetCaption(5030) + " " + dateTime2.ToString();
		}
	}

	/// <summary>
	/// A zero byte yields the capt_none caption. Otherwise each set bit i of the low eight adds
	/// caption capt_V0+i, joined with "; " and skipping captions equal to a single space; 0x05
	/// gives captions capt_V0 and capt_V0+2.
	/// </summary>
	internal static string FormatFlags(byte hex8, string hex32, int capt_V0, int capt_none)
	{
		string text = "";
		if (hex8 == 0)
		{
			text = Tools.GetCaption(capt_none);
		}
		else
		{
			// The BitArray is built from an int, so it holds 32 bits, but only the first 8 are
			// examined.
			bool[] array = new bool[new BitArray(new int[1] { hex8 }).Count];
			((BitArray)new BitArray(new int[1] { hex8 })).CopyTo(array, 0);
			checked
			{
				int num = 0;
				do
				{
					if (array[num])
					{
						string caption = Tools.GetCaption(num + capt_V0);
						if (caption != " ")
						{
							if (text != "")
							{
								text += "; ";
							}
							text += caption;
						}
					}
					num++;
				}
				while (num < 8);
				// A non-empty hex32 is appended raw after "; ".
				if (!(hex32 == ""))
				{
					return text + "; " + hex32;
				}
				return text;
			}
		}
		if (!(hex32 == ""))
		{
			return text + "; " + hex32;
		}
		return text;
	}

	/// <summary>
	/// Looks up caption hex8+capt_V0 and appends hex32 after "; " when it is not empty.
	/// </summary>
	internal static string FormatCaption(byte hex8, string hex32, int capt_V0)
	{
		checked
		{
			string result = ((!(hex32 == "")) ? (Tools.GetCaption(hex8 + capt_V0) + "; " + hex32) : Tools.GetCaption(hex8 + capt_V0));
			return result;
		}
	}

	/// <summary>
	/// The low two bits pick caption 5113 to 5116 and bit 2 adds 5117; caption 5121 and the parsed
	/// hex32 value follow, so 0x06 yields 5115, 5117, 5121 and the number.
	/// </summary>
	internal static string FormatCounter(byte hex8, string hex32)
	{
		string text = "";
		int value = hex8 & 3;
		bool flag = (hex8 & 4u) != 0;
		text = Tools.GetCaption(value + 5113);
		if (flag)
		{
			if (text != "")
			{
				text += "; ";
			}
			text += Tools.GetCaption(5117);
		}
		if (text != "")
		{
			text += "; ";
		}
		text += Tools.GetCaption(5121);
		return text + ": " + Tools.HexParse(hex32);
	}

	/// <summary>
	/// With the high bit set, the low seven bits give 5365 for 64, 5359 for 0, or 5360 plus caption
	/// 5600+code (0x83 uses 5603). Without it, the code gives 5366 for 64, or 5361+code.
	/// </summary>
	internal static string FormatCode(byte hex8)
	{
		checked
		{
			if ((uint)(hex8 & 0x80) > 0u)
			{
				hex8 = (byte)((uint)hex8 & 0x7Fu);
				if (hex8 == 64)
				{
					return Tools.GetCaption(5365);
				}
				if (hex8 == 0)
				{
					return Tools.GetCaption(5359);
				}
				return Tools.GetCaption(5360) + ": " + Tools.GetCaption(hex8 + 5600);
			}
			if (hex8 == 64)
			{
				return Tools.GetCaption(5366);
			}
			return Tools.GetCaption(hex8 + 5361);
		}
	}

	/// <summary>
	/// Formats as unbounded hours, then two-digit minutes and seconds; 3725 gives "1:02:05".
	/// </summary>
	internal static string FormatDuration(ulong sec)
	{
		checked
		{
			ulong num = sec / 3600uL;
			return $"{num}:{(sec - num * 3600) / 60:D2}:{sec - sec / 60 * 60:D2}";
		}
	}

	/// <summary>
	/// Bit 0 chooses caption 7853 (set) or 7854 (clear); a non-empty hex32 adds caption 7865 and
	/// the parsed seconds as h:mm:ss.
	/// </summary>
	internal static string FormatStateDuration(byte hex8, string hex32)
	{
		string text = "";
		text = ((((uint)hex8 & (true ? 1u : 0u)) <= 0) ? (text + Tools.GetCaption(7854)) : (text + Tools.GetCaption(7853)));
		string result = ((!(hex32 == "")) ? (text + "; " + Tools.GetCaption(7865) + " " + FormatDuration((ulong)Tools.HexParse(hex32))) : text);
		return result;
	}

	/// <summary>
	/// Works like FormatFlags, except bits 4 and 5 share one caption placed at bit 4's position:
	/// 3568 for both, 3564 for bit 4 alone, 3565 for bit 5 alone. So 0x31 gives capt_V0 then 3568.
	/// </summary>
	internal static string FormatFlagsCombined(byte hex8, string hex32, int capt_V0, int capt_none)
	{
		string text = "";
		if (hex8 == 0)
		{
			text = Tools.GetCaption(capt_none);
		}
		else
		{
			bool[] array = new bool[new BitArray(new int[1] { hex8 }).Count];
			((BitArray)new BitArray(new int[1] { hex8 })).CopyTo(array, 0);
			checked
			{
				int num = -1;
				if (array[4] && array[5])
				{
					num = 3568;
				}
				else if (array[4])
				{
					num = 3564;
				}
				else if (array[5])
				{
					num = 3565;
				}
				int num2 = 0;
				do
				{
					switch (num2)
					{
						default:
						{
							if (array[num2])
							{
								string caption = Tools.GetCaption(num2 + capt_V0);
								if (caption != " ")
								{
									if (text != "")
									{
										text += "; ";
									}
									text += caption;
								}
							}
							break;
						}
						// Bit 5 is already covered by the combined caption chosen above.
						case 5:
							break;
						case 4:
						{
							if (num < 0)
							{
								break;
							}
							string caption2 = Tools.GetCaption(num);
							if (!(caption2 == " "))
							{
								if (text != "")
								{
									text += "; ";
								}
								text += caption2;
							}
							break;
						}
					}
					num2++;
				}
				while (num2 < 8);
				if (!(hex32 == ""))
				{
					return text + "; " + hex32;
				}
				return text;
			}
		}
		if (!(hex32 == ""))
		{
			return text + "; " + hex32;
		}
		return text;
	}

	/// <summary>
	/// Labels caption 1215 with state caption 7840 plus the low two bits.
	/// </summary>
	internal static string FormatPhaseState(byte hex8)
	{
		checked
		{
			return string.Format("{0}: {1}", Tools.GetCaption(1215), Tools.GetCaption((hex8 & 3) + 7840));
		}
	}

	/// <summary>
	/// Two two-bit fields: bits 0-1 under label 1215 and bits 2-3 under label 1216, both offset
	/// from 7840.
	/// </summary>
	internal static string FormatPhaseStates(byte hex8)
	{
		checked
		{
			return string.Format("{0}: {1}; {2}: {3}", Tools.GetCaption(1215), Tools.GetCaption((hex8 & 3) + 7840), Tools.GetCaption(1216), Tools.GetCaption(((hex8 >> 2) & 3) + 7840));
		}
	}

	/// <summary>
	/// Produces the same string as FormatTimeSince2000.
	/// </summary>
	internal static string FormatTimeSince2000_2(string hex32)
	{
		checked
		{
			DateTime dateTime = new DateTime(2000, 1, 1, 0, 0, 0);
			DateTime dateTime2 = dateTime;
			dateTime2 = dateTime2.AddSeconds(Tools.HexParse(hex32));
			return Tools.GetCaption(5030) + " " + dateTime2.ToString();
		}
	}

	/// <summary>
	/// Produces the same string as FormatFlags.
	/// </summary>
	internal static string FormatFlags2(byte hex8, string hex32, int capt_V0, int capt_none)
	{
		string text = "";
		if (hex8 == 0)
		{
			text = Tools.GetCaption(capt_none);
		}
		else
		{
			bool[] array = new bool[new BitArray(new int[1] { hex8 }).Count];
			((BitArray)new BitArray(new int[1] { hex8 })).CopyTo(array, 0);
			checked
			{
				int num = 0;
				do
				{
					if (array[num])
					{
						string caption = Tools.GetCaption(num + capt_V0);
						if (caption != " ")
						{
							if (text != "")
							{
								text += "; ";
							}
							text += caption;
						}
					}
					num++;
				}
				while (num < 8);
				if (!(hex32 == ""))
				{
					return text + "; " + hex32;
				}
				return text;
			}
		}
		if (!(hex32 == ""))
		{
			return text + "; " + hex32;
		}
		return text;
	}

	/// <summary>
	/// Produces the same string as FormatCaption.
	/// </summary>
	internal static string FormatCaption2(byte hex8, string hex32, int capt_V0)
	{
		checked
		{
			string result = ((!(hex32 == "")) ? (Tools.GetCaption(hex8 + capt_V0) + "; " + hex32) : Tools.GetCaption(hex8 + capt_V0));
			return result;
		}
	}

	/// <summary>
	/// Produces the same string as FormatCounter.
	/// </summary>
	internal static string FormatCounter2(byte hex8, string hex32)
	{
		string text = "";
		int value = hex8 & 3;
		bool flag = (hex8 & 4u) != 0;
		text = Tools.GetCaption(value + 5113);
		if (flag)
		{
			if (text != "")
			{
				text += "; ";
			}
			text += Tools.GetCaption(5117);
		}
		if (text != "")
		{
			text += "; ";
		}
		text += Tools.GetCaption(5121);
		return text + ": " + Tools.HexParse(hex32);
	}

	/// <summary>
	/// Produces the same string as FormatCode.
	/// </summary>
	internal static string FormatCode2(byte hex8)
	{
		checked
		{
			if ((uint)(hex8 & 0x80) > 0u)
			{
				hex8 = (byte)((uint)hex8 & 0x7Fu);
				if (hex8 == 64)
				{
					return Tools.GetCaption(5365);
				}
				if (hex8 == 0)
				{
					return Tools.GetCaption(5359);
				}
				return Tools.GetCaption(5360) + ": " + Tools.GetCaption(hex8 + 5600);
			}
			if (hex8 == 64)
			{
				return Tools.GetCaption(5366);
			}
			return Tools.GetCaption(hex8 + 5361);
		}
	}

	/// <summary>
	/// Produces the same string as FormatDuration.
	/// </summary>
	internal static string FormatDuration2(ulong sec)
	{
		checked
		{
			ulong num = sec / 3600uL;
			return $"{num}:{(sec - num * 3600) / 60:D2}:{sec - sec / 60 * 60:D2}";
		}
	}

	/// <summary>
	/// Produces the same string as FormatStateDuration, using FormatDuration2 for the time part.
	/// </summary>
	internal static string FormatStateDuration2(byte hex8, string hex32)
	{
		string text = "";
		text = ((((uint)hex8 & (true ? 1u : 0u)) <= 0) ? (text + Tools.GetCaption(7854)) : (text + Tools.GetCaption(7853)));
		string result = ((!(hex32 == "")) ? (text + "; " + Tools.GetCaption(7865) + " " + FormatDuration2((ulong)Tools.HexParse(hex32))) : text);
		return result;
	}

	/// <summary>
	/// Produces the same string as FormatFlagsCombined.
	/// </summary>
	internal static string FormatFlagsCombined2(byte hex8, string hex32, int capt_V0, int capt_none)
	{
		string text = "";
		if (hex8 == 0)
		{
			text = Tools.GetCaption(capt_none);
		}
		else
		{
			bool[] array = new bool[new BitArray(new int[1] { hex8 }).Count];
			((BitArray)new BitArray(new int[1] { hex8 })).CopyTo(array, 0);
			checked
			{
				int num = -1;
				if (array[4] && array[5])
				{
					num = 3568;
				}
				else if (array[4])
				{
					num = 3564;
				}
				else if (array[5])
				{
					num = 3565;
				}
				int num2 = 0;
				do
				{
					switch (num2)
					{
						default:
						{
							if (array[num2])
							{
								string caption = Tools.GetCaption(num2 + capt_V0);
								if (caption != " ")
								{
									if (text != "")
									{
										text += "; ";
									}
									text += caption;
								}
							}
							break;
						}
						case 5:
							break;
						case 4:
						{
							if (num < 0)
							{
								break;
							}
							string caption2 = Tools.GetCaption(num);
							if (!(caption2 == " "))
							{
								if (text != "")
								{
									text += "; ";
								}
								text += caption2;
							}
							break;
						}
					}
					num2++;
				}
				while (num2 < 8);
				if (!(hex32 == ""))
				{
					return text + "; " + hex32;
				}
				return text;
			}
		}
		if (!(hex32 == ""))
		{
			return text + "; " + hex32;
		}
		return text;
	}

	/// <summary>
	/// The second field comes from the top two bits (hex8 &gt;&gt; 6, values 0 to 3) under label
	/// 2441 rather than 1216.
	/// </summary>
	internal static string FormatPhaseStateEx(byte hex8)
	{
		checked
		{
			return string.Format("{0}: {1}; {2}: {3}", Tools.GetCaption(1215), Tools.GetCaption((hex8 & 3) + 7840), Tools.GetCaption(2441), Tools.GetCaption((hex8 >> 6) + 7840));
		}
	}

	/// <summary>
	/// Produces the same string as FormatPhaseStates.
	/// </summary>
	internal static string FormatPhaseStates2(byte hex8)
	{
		checked
		{
			return string.Format("{0}: {1}; {2}: {3}", Tools.GetCaption(1215), Tools.GetCaption((hex8 & 3) + 7840), Tools.GetCaption(1216), Tools.GetCaption(((hex8 >> 2) & 3) + 7840));
		}
	}

	internal static DataSection GetDataSection(int DeviceID)
	{
		// Resolves the device through SupportMeters and returns its meter's Data section.
		return SupportMeters.GetMeter(DeviceID).Meter.Data;
	}

	/// <summary>
	/// Reports zero entries through pCount.
	/// </summary>
	internal unsafe static int GetAPCount(int DeviceID, int DataID, int* pCount)
	{
		*pCount = 0;
		return 0;
	}

	/// <summary>
	/// Writes 100 into the first int of the descriptor and Index into the int at byte offset 4.
	/// </summary>
	internal unsafe static int GetAPDesc(int DeviceID, int DataID, int Index, AP_DESC* pDesc)
	{
		*(int*)pDesc = 100;
		*(int*)((IntPtr)pDesc + 4) = Index;
		return 0;
	}

	internal unsafe static int GetSeasonInfo(SESSION Session, int DeviceID, byte* SeasonChange, SEASON_CHANGE_DT* SeasonChangeDT, uint Count)
	{
		return 0;
	}

	internal unsafe static int GetDataEx(SESSION Session, int DeviceID, DATA_EX* pData, uint Count, void* pProcessCallBack)
	{
		return 0;
	}

	/// <summary>
	/// Reports caption 11000 and the number of entries in SupportMeters.
	/// </summary>
	internal unsafe static int GetDeviceDescription(int* pCaptionID, int* SupportDeviceCount)
	{
		*pCaptionID = 11000;
		*SupportDeviceCount = SupportMeters.Count;
		return 0;
	}

	internal unsafe static int SearchEx(SESSION Session, DEVICE_INFORMATION* Information)
	{
		// Forwards to ConnectEx and returns its status code unchanged.
		return ConnectEx(Session, Information);
	}

	/// <summary>
	/// Closes the protocol session regardless of DeviceID and always reports success.
	/// </summary>
	internal static int Disconnect(SESSION Session, int DeviceID)
	{
		ce308.Prot.dll.CloseSes();
		return 0;
	}
}
