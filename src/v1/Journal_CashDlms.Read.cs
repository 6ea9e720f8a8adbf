using System;
using TPO.Journal;
using static TPO.Tools;
using static ce308.Prot;

namespace v1
{
    /// <summary>
    /// Запись журнала событий/изменений (кэш GELcc, GLLUP и журналы LGEnn/LGWnn):
    /// "номера,dd.mm.yy,hh:mm:ss,HH,A32" - номера записи ("кэш-журнал-запись" в первой записи ответа кэша,
    /// "журнал-запись" в следующих, номер записи в журналах LGEnn/LGWnn; все шестнадцатеричные),
    /// время события, байт события HH (hex8, hex) и текст A32 (hex32, остаток строки после 4-й запятой, может быть пустым).
    /// </summary>
    static class CashRecords
    {
        /// <summary>
        /// Splits into at most 5 fields, so commas inside A32 stay in hex32. Returns false for
        /// null, fewer than 4 fields, any "ERR" in the record, or a bad date/time. numbers and
        /// hex32 are still filled, and hex8 stays 0.
        /// </summary>
        public static bool Parse(string record, out string numbers, out DateTime dt, out int hex8, out string hex32)
        {
            string[] parts = record == null ? new string[0] : record.Split(new[] { ',' }, 5);

            numbers = parts.Length > 0 ? parts[0] : "";
            hex8 = 0;
            hex32 = parts.Length > 4 ? parts[4] : "";
            dt = DateTime.MinValue;
            // A null record leaves parts empty, so the length test short-circuits before
            // record.Contains is reached.
            if (parts.Length < 4 || record.Contains("ERR") || !v2.IecJournalRecords.ParseDateTime(parts[1], parts[2], out dt))
                return false;
            hex8 = HexParse(parts[3]);
            return true;
        }
    }

    partial class JournalCashDlms
    {
        /// <summary>Сессия открыта журналом (закрывает её JournalSection)</summary>
        static bool isOpenSes
        {
            // The flag lives in JournalSection, so every journal reuses one already opened
            // session.
            get { return JournalSection.isOpenSes; }
            set { JournalSection.isOpenSes = value; }
        }

        /// <param name="numbCash">кэш: 1 - журнал изменений (GEL01), 2 - журнал событий (GEL02)</param>
        public JournalCashDlms(int CaptionID, int SourceID, int numbCash)
        {
            Init(CaptionID, SourceID);
            list = new JournalEventList();
            list.ClearList();
            this.numbCash = numbCash;
        }

        /// <summary>
        /// Читает кэш GELcc(C,n,1): n записей начиная с записи кэша номер C (первая доступная - из GELcc(1,1,1)),
        /// пока ответ не короче запроса (или кончается ERR22 - не поместился); в список - события интервала.
        /// </summary>
        public override unsafe void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            DateTime start = ToDateTime(StartDT);
            DateTime end = ToDateTime(EndDT);

            OpenSession(Session);
            list.ClearList();
            // Ten records per request. A full page of 10 parsed records means more may follow.
            COUNTXX = 10;
            IndexXX = (uint)GetFirstCashNumber();
            while (true)
            {
                // Starts at the requested index. The first record overwrites it with its own cache
                // number, and each later record adds 1.
                uint cashhex = IndexXX;
                int loghex = 0, rechex = 0;
                int read = 0;

                dll.ReadAllWithError(string.Format("GEL{0:D2}({1},{2},1)", numbCash, IndexXX, COUNTXX));
                for (int i = 0; i < dll.valuesArr.Count; i++)
                {
                    string numbers;
                    DateTime dt;
                    int hex8;
                    string hex32;

                    if (!CashRecords.Parse(dll.valuesArr[i], out numbers, out dt, out hex8, out hex32))
                        break;
                    if (i == 0)
                        ParseNumbersFirst(numbers, &cashhex, &loghex, &rechex);
                    else
                        ParseNumbers(numbers, &cashhex, &loghex, &rechex);
                    // The interval is inclusive. Records outside it still count in read, so paging
                    // continues past them.
                    if (dt >= start && dt <= end)
                        SetReadData(cashhex, loghex, dt, rechex, hex8, hex32);
                    read++;
                }
                lastIndex = cashhex;
                // A short page ends reading unless the reply holds ERR22, meaning the page did not
                // fit and more records remain.
                if (read < COUNTXX && !dll.valuesArr.Contains("ERR22"))
                    break;
                // The next page starts after the last cache number seen. With no record parsed,
                // that is one past the requested index.
                IndexXX = cashhex + 1;
            }
            *pCount = (uint)list.GetCount();
        }

        /// <summary>Событие журнала изменений: журнал, уровень доступа, интерфейс, значение, номер записи, номер в кэше</summary>
        private unsafe void GetWriteJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent _event = list.GetEvent(EventID);
            int journal = _event.GetJournalNumber();
            uint hex8 = _event.Gethex8();

            SetDateToBuffer(pEventDT, _event.GetDT());
            StrToWchar(GetCaption(GetJournalWriteCaption(journal)), pValue[0].pText);
            // Bits 7-6 of hex8 are the access level and bits 1-0 the interface, each set as a
            // single flag: hex8 0xC1 gives level flag 8 and interface flag 2.
            IntToBin(1u << (int)(hex8 >> 6), (byte*)pValue[1].pText, pValue[1].nTextLength);
            IntToBin(1u << (int)(hex8 & 3), (byte*)pValue[2].pText, pValue[2].nTextLength);
            // For journal 2 only, non-empty A32 is read as hex seconds since 2000 and shown as a
            // date; other journals show A32 as plain text.
            StrToWchar(journal == 2 && _event.Gethex32() != "" ? GetWroteDateTime(_event.Gethex32()) : _event.Gethex32(), pValue[3].pText);
            *(long*)pValue[4].pText = _event.GetEvNumb();
            *(long*)pValue[5].pText = _event.GetNumbInCash();
        }

        /// <summary>Событие журнала событий: номер в кэше, журнал, номер записи, расшифровка</summary>
        private unsafe void GetEventJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent _event = list.GetEvent(EventID);
            int journal = _event.GetJournalNumber();

            SetDateToBuffer(pEventDT, _event.GetDT());
            *(long*)pValue[0].pText = _event.GetNumbInCash();
            StrToWchar(GetCaption(GetJournalEventCaption(journal)), pValue[1].pText);
            *(long*)pValue[2].pText = _event.GetEvNumb();
            StrToWchar(GetJournalEventA32Transcript(journal, (byte)_event.Gethex8(), _event.Gethex32()), pValue[3].pText);
        }

        /// <summary>Текст события с длительностью: надпись capt_Info; длительность hex32 (сек) с надписью capt_V0</summary>
        private static string GetTextCaption(byte hex8, string hex32, int capt_V0, int capt_Info)
        {
            return Module1.FormatText(hex8, hex32, capt_V0, capt_Info);
        }
    }
}
