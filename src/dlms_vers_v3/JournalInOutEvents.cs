/*
 * Renders a journal record whose event code is a bit set. Bits 256, 512 and 1024 of Values[0] each
 * become a two-byte flag pair in fields 0, 1 and 2. Values[1] becomes hours:minutes:seconds in
 * field 3.
 */
using System;
using TPO.Journal;
using TPO;

namespace dlms_vers_v3
{
	class JournalInOutEvents : JournalSpodes
	{
		public JournalInOutEvents(int CaptionID, int SourceID, string obis, int valCnt, int maxEvents, int captID)
		{
			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.obis = obis;
			ValueCnt = valCnt;
			MaxEvent = maxEvents;
			CaptEventId = captID;
		}

		public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			JournalEvent ev = list.GetEvent(EventID);
			TPO.Tools.SetDateToBuffer(pEventDT, ev.DT);
			int Events = (int)ev.Values[0];

			byte* pV0 = (byte*)pValue[0].pText;
			// A clear bit writes bytes 1,0 and a set bit writes 0,1. Example: code 768 sets 256
			// and 512, so fields 0 and 1 get 0,1 and field 2 gets 1,0.
			if ((Events & 256) == 0)
			{
				*(sbyte*)pV0 = (SByte)1;
				*(byte*)((byte*)pV0 + 1) = (byte)0;
			}
			else
			{
				*(sbyte*)pV0 = (SByte)0;
				*(byte*)((byte*)pV0 + 1) = (byte)1;
			}
			byte* pV1 = (byte*)pValue[1].pText;
			if ((Events & 512) == 0)
			{
				*(sbyte*)pV1 = (SByte)1;
				*(byte*)((byte*)pV1 + 1) = (byte)0;
			}
			else
			{
				*(sbyte*)pV1 = (SByte)0;
				*(byte*)((byte*)pV1 + 1) = (byte)1;
			}
			byte* pV2 = (byte*)pValue[2].pText;
			if ((Events & 1024) == 0)
			{
				*(sbyte*)pV2 = (SByte)1;
				*(byte*)((byte*)pV2 + 1) = (byte)0;
			}
			else
			{
				*(sbyte*)pV2 = (SByte)0;
				*(byte*)((byte*)pV2 + 1) = (byte)1;
			}
			TPO.Tools.StrToWchar(SecToDT(ev.Values[1]), pValue[3].pText);
		}
	};
}
