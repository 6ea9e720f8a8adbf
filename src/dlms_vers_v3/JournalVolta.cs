/*
 * Renders journal records whose layout depends on the event type. Field 0 gets the event caption,
 * or the bare number when the type is outside 1..MaxEvent. Fields 1 to 5 are first reset to "----"
 * and then partly filled from FloatValues according to the type. Field 6 always shows Values[4] as
 * hours:minutes:seconds.
 */
using System;
using TPO.Journal;
using TPO;

namespace dlms_vers_v3
{
	class JournalVolta : JournalSpodes
	{
		/// <summary>
		/// Unlike the base constructor, this one takes the first caption id before the event
		/// maximum.
		/// </summary>
		public JournalVolta(int CaptionID, int SourceID, string obis, int valCnt, int firstCaptEventId, int maxEvent)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.obis = obis;
			ValueCnt = valCnt;
			MaxEvent = maxEvent;
			CaptEventId = firstCaptEventId;
		}

		private static unsafe void SetAllNull(JournalEvent ev, EVENT_VALUE* pValue, UInt32 Count)
		{
			TPO.Tools.StrToWchar("----", pValue[1].pText);
			TPO.Tools.StrToWchar("----", pValue[2].pText);
			TPO.Tools.StrToWchar("----", pValue[3].pText);
			TPO.Tools.StrToWchar("----", pValue[4].pText);
			TPO.Tools.StrToWchar("----", pValue[5].pText);
		}

		private static unsafe void SetLimU(JournalEvent ev, EVENT_VALUE* pValue, UInt32 Count)
		{
			double d = ev.FloatValues[1];
			// G6 keeps six significant digits, so 230.1234567 becomes "230.123". ToString without
			// a culture uses the current culture's decimal separator.
			TPO.Tools.StrToWchar(d.ToString("G6"), pValue[1].pText);
		}

		private static unsafe void SetLim(JournalEvent ev, EVENT_VALUE* pValue, UInt32 Count)
		{
			double d = ev.FloatValues[2];
			TPO.Tools.StrToWchar(d.ToString("G4"), pValue[2].pText);
		}

		private static unsafe void SetValueU(JournalEvent ev, EVENT_VALUE* pValue, UInt32 Count)
		{
			double d = ev.FloatValues[1];
			TPO.Tools.StrToWchar(d.ToString("G6"), pValue[3].pText);
		}

		private static unsafe void SetDepth(JournalEvent ev, EVENT_VALUE* pValue, UInt32 Count)
		{
			double d = ev.FloatValues[2];
			TPO.Tools.StrToWchar(d.ToString("G4"), pValue[4].pText);
		}

		private static unsafe void SetTime(JournalEvent ev, EVENT_VALUE* pValue, UInt32 Count)
		{
			double d = ev.FloatValues[3];
			// F2 keeps two decimals, so 1.5 becomes "1.50".
			TPO.Tools.StrToWchar(d.ToString("F2"), pValue[5].pText);
		}

		private static double GetVolta(JournalEvent ev)
		{
			return ev.FloatValues[1];
		}

		private static double GetLim(JournalEvent ev)
		{
			return ev.FloatValues[2];
		}

		private static double GetDuration(JournalEvent ev)
		{
			return ev.FloatValues[3];
		}

		private static Int64 GetWorkTime(JournalEvent ev)
		{
			return ev.Values[4];
		}

		/// <summary>
		/// Writes value slots 0 to 6 and always reads Values[4], so the caller must supply seven
		/// slots and records need at least five values.
		/// </summary>
		public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent ev = list.GetEvent(EventID);

			TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
			int eventType = (int)ev.Values[0];
			if (eventType >= 1 && eventType <= MaxEvent)
			{
				TPO.Tools.StrToWchar(TPO.Tools.GetCaption(eventType + CaptEventId - 1), pValue[0].pText);
			}
			else
			{
				TPO.Tools.StrToWchar(eventType.ToString(), pValue[0].pText);
			}
			SetAllNull(ev, pValue, Count);
			// The switch is on eventType - 1. Type 3 (case 2) fills fields 1 and 2. Type 2 (case
			// 1) and any unlisted type fill fields 3 to 5. Types 11, 12, 25 and 26 fill only field
			// 1. The remaining fields keep "----".
			switch (eventType-1)
			{
				case 0:
				case 2:
				case 4:
				case 6:
				case 8:
				case 12:
				case 14:
				case 16:
				case 18:
				case 20:
				case 22:
					{
						SetLimU(ev, pValue, Count);
						SetLim(ev, pValue, Count);
						break;
					}
				case 1:
				case 3:
				case 5:
				case 7:
				case 9:
				case 13:
				case 15:
				case 17:
				case 19:
				case 21:
				case 23:
				default:
					{
						SetValueU(ev, pValue, Count);
						SetDepth(ev, pValue, Count);
						SetTime(ev, pValue, Count);
						break;
					}
				case 10:
				case 11:
				case 24:
				case 25:
					{
						SetLimU(ev, pValue, Count);
						break;
					}
			}
			TPO.Tools.StrToWchar(SecToDT(ev.Values[4]), pValue[6].pText);
		}
	}
}
