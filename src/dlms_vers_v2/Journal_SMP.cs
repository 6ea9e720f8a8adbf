/*
 * Decodes the events of one SMP journal into a numeric code and three text columns, and builds
 * that journal. GetJournalEventCode packs the event's first value together with the source id.
 * GetJournalEventDesc turns the same value into a numbered caption for column 0 and, for selected
 * codes, a caption and a detail text for columns 1 and 2. For some codes the detail text is a
 * count of seconds, which SecToDT renders as hours, minutes and seconds. Both methods find the
 * event in the shared list by its id.
 */
namespace dlms_vers_v2
{
    partial class Journal_SMP : TPO.Journal.JSource
    {
        protected uint lastIndex;
        /// <summary>
        /// Events for this source; both description methods look events up here by id.
        /// </summary>
        protected TPO.Journal.JournalEventList list;
        unsafe public override void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            TPO.Journal.JournalEvent jEv = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, jEv.DT);
            *pCode = jEv.Values[0] + ((int)SourceID << 8);
        }
        /// <summary>
        /// Formats a count of seconds as H:MM:SS with unbounded hours. For example, 3725 gives H =
        /// 1, (3725 - 3600) / 60 = 2 and 3725 - 3720 = 5, printed as 1:02:05; 90000 gives 25:00:00.
        /// </summary>
        public static string SecToDT(ulong sec)
        {
            ulong H;

            H = sec / 3600; //часы
            return string.Format("{0}:{1:D2}:{2:D2}", H, ((sec - (H * 3600)) / 60), sec - ((sec / 60) * 60));
        }

        public unsafe override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            TPO.Journal.JournalEvent jEv = list.GetEvent(EventID);
            TPO.Tools.SetDateToBuffer(pEventDT, jEv.DT);
            long val = jEv.Values[0];
            string s;

            // The caption for column 0 comes from two offset ranges. Codes below 126 map to the
            // code plus 8749 (5 gives 8754), and codes 201 to 271 map to the code plus 10800 (210
            // gives 11010). Any other code shows only its number and a period.
            if (val < 126)
                s = val.ToString() + ". " + TPO.Tools.GetCaption((int)val + 8749);
            else if (val > 200 && val < 272)
                s = val.ToString() + ". " + TPO.Tools.GetCaption((int)val + 10800);
            else
                s = val.ToString() + ". ";


            if (jEv.Values[0] > 201)
            {
                long dt = long.Parse(jEv.TextValue);
            }

            // Column 0 is written for every event. Columns 1 and 2 are written only for the codes
            // listed below, so other codes leave those buffers as the caller provided them.
            TPO.Tools.StrToWchar(s, pValue->pText);



            // Each case writes a fixed caption to column 1 and TextValue to column 2. In the
            // grouped cases and for codes 5 and 6, TextValue is written as is. In the other
            // single-code cases, from 57 upward, it is parsed as seconds and shown through
            // SecToDT.
            switch (jEv.Values[0])
            {
                case 5:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8901), pValue[1].pText);
                    TPO.Tools.StrToWchar(jEv.TextValue, pValue[2].pText);
                    break;
                case 6:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8900), pValue[1].pText);
                    TPO.Tools.StrToWchar(jEv.TextValue, pValue[2].pText);
                    break;

                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8902), pValue[1].pText);
                    TPO.Tools.StrToWchar(jEv.TextValue, pValue[2].pText);
                    break;

                case 29:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                case 36:
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8902), pValue[1].pText);
                    TPO.Tools.StrToWchar(jEv.TextValue, pValue[2].pText);
                    break;

                case 46:
                case 47:
                case 48:
                case 58:
                case 59:
                case 60:
                case 92:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8903), pValue[1].pText);
                    TPO.Tools.StrToWchar(jEv.TextValue, pValue[2].pText);
                    break;

                case 91:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8910), pValue[1].pText);
                    // ulong.Parse throws on an empty, negative or non-numeric TextValue, so this
                    // and the other SecToDT cases need a plain digit string.
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 63:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8914), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 57:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8909), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 61:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8914), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 65:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8911), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 67:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8906), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 69:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8912), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 77:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8904), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 79:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8905), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 81:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8907), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 83:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8913), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 89:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8908), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;

                case 122:
                    TPO.Tools.StrToWchar(TPO.Tools.GetCaption(8915), pValue[1].pText);
                    TPO.Tools.StrToWchar(SecToDT(ulong.Parse(jEv.TextValue)), pValue[2].pText);
                    break;
            }

        }
    }

    /// <summary>
    /// Builds the SMP journal with three string columns that line up with pValue[0], pValue[1] and
    /// pValue[2] in Journal_SMP.GetJournalEventDesc.
    /// </summary>
    class JJournalsDlmsV1SMP
    {
        public static TPO.Journal.JJournal CreateJournalSmp(int idItem)
        {
            TPO.Journal.JJournal jJournal = new TPO.Journal.JJournal(idItem, 8158, true);
            TPO.Journal.JEventValue Ev1, Ev2, Ev3;
            Ev1 = new TPO.Journal.JEventValue(8159, "", TPO.Journal.JEventValue.ViewerTypes.StringTextBox);
            Ev2 = new TPO.Journal.JEventValue(8160, "", TPO.Journal.JEventValue.ViewerTypes.StringTextBox);
            Ev3 = new TPO.Journal.JEventValue(8161, "", TPO.Journal.JEventValue.ViewerTypes.StringTextBox);
            jJournal.AddJEventValue(Ev1);
            jJournal.AddJEventValue(Ev2);
            jJournal.AddJEventValue(Ev3);
            jJournal.AddJSource(new Journal_SMP(8158, 56));
            return jJournal;
        }
    }
}
