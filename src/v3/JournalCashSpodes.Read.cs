/*
 * Reads the meter's common journal cache through repeated GLLUP requests and keeps the records
 * that fall in the requested interval. GetJournalEvents starts at the first available cache number
 * and parses each answer line. It tags change-journal records by adding 100 to their journal
 * number, and moves IndexXX past the last parsed cache number until the meter signals the end.
 * GetJournalEventDesc removes that tag to choose a change or event caption and fills six output
 * values.
 */
using System;
using static ce308.Prot;
using TPO;
using TPO.Journal;

namespace v3
{
    partial class JournalCashSpodes
    {
        /// <summary>Номера журналов изменений хранятся в событии как 100 + номер</summary>
        const int writeJournal = 100;

        public JournalCashSpodes(int CaptionID, int SourceID, int numbCash)
        {
            this.Init(CaptionID, SourceID);
            this.list = new JournalEventList();
            this.list.ClearList();
            this.numbCash = numbCash;
        }

        /// <summary>
        /// Читает общий кэш GLLUP(C,n): n записей начиная с записи кэша номер C (первая доступная - из GLLUP(1,1)).
        /// Номера записи "C-L-R" / "L-R" - журнал событий, "C=L=R" / "L=R" - журнал изменений;
        /// ответ из одного номера кэша - записей больше нет; ответ, кончающийся ERR22, не поместился - спросить дальше.
        /// </summary>
        unsafe public override void GetJournalEvents(SESSION Session, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
        {
            DateTime start = Tools.ToDateTime(StartDT);
            DateTime end = Tools.ToDateTime(EndDT);
            bool last = false;

            this.OpenSession(Session);
            this.list.ClearList();
            // Each request asks for ten records. A batch that yields fewer than ten, with no ERR22
            // in the answer, ends the loop; for example, 7 parsed records out of 10 means the
            // cache is exhausted.
            this.COUNTXX = 10;
            this.IndexXX = (uint)this.GetFirstCashNumber();
            while (!last)
            {
                uint cashhex = this.IndexXX;
                int loghex = 0, rechex = 0;
                int read = 0;

                dll.ReadAllWithError(string.Format("GLLUP({0},{1})", this.IndexXX, this.COUNTXX));
                for (int i = 0; i < dll.valuesArr.Count; i++)
                {
                    string numbers;
                    DateTime dt;
                    int hex8;
                    string hex32;

                    // ERR22 means the answer was cut short. The batch stops here, but the outer
                    // loop continues from the next cache number.
                    if (dll.valuesArr[i] == "ERR22")
                        break;
                    // For the first line, the leading field supplies the cache, journal and record
                    // numbers, and a true result from ParseNumbersAndReturnIsLast ends reading. An
                    // ERR line or a line that fails to parse also ends it.
                    if (dll.valuesArr[i].Contains("ERR")
                        || (i == 0 && this.ParseNumbersAndReturnIsLast(dll.valuesArr[0].Split(',')[0], &cashhex, &loghex, &rechex))
                        || !v1.CashRecords.Parse(dll.valuesArr[i], out numbers, out dt, out hex8, out hex32))
                    {
                        last = true;
                        break;
                    }
                    if (i > 0)
                        this.ParseNumbers(numbers, &cashhex, &loghex, &rechex);
                    if (numbers.Contains("="))
                        loghex += writeJournal;
                    // Records outside the interval still count toward read, so the batch-size test
                    // above measures what the meter returned.
                    if (dt >= start && dt <= end)
                        this.SetReadData(cashhex, loghex, dt, rechex, hex8, hex32);
                    read++;
                }
                this.lastIndex = cashhex;
                if (read < this.COUNTXX && !dll.valuesArr.Contains("ERR22"))
                    break;
                this.IndexXX = cashhex + 1;
            }
            *pCount = (uint)this.list.GetCount();
        }

        /// <summary>Номер в кэше, журнал, расшифровка (изменение - значение), номер записи, уровень доступа и интерфейс изменения</summary>
        unsafe public override void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            JournalEvent journalEvent = this.list.GetEvent(EventID);
            int journal = journalEvent.GetJournalNumber();
            uint hex8 = journalEvent.Gethex8();
            // Journal numbers above writeJournal come from the change journal, and subtracting
            // writeJournal restores that journal's number for its caption.
            bool write = journal > writeJournal;

            Tools.SetDateToBuffer(pEventDT, journalEvent.GetDT());
            *(long*)pValue[0].pText = journalEvent.GetNumbInCash();
            if (write)
            {
                Tools.StrToWchar(Tools.GetCaption(this.GetJournalWriteCaption(journal - writeJournal)), pValue[1].pText);
                Tools.StrToWchar(journalEvent.Gethex32(), pValue[2].pText);
                // For a change, the top two bits and the low two bits of hex8 each select one set
                // bit. For example, hex8 0x81 gives 4 in slot 4 and 2 in slot 5. Event records
                // write 0 to both slots.
                Tools.IntToBin(1u << (int)(hex8 >> 6), (byte*)pValue[4].pText, pValue[4].nTextLength);
                Tools.IntToBin(1u << (int)(hex8 & 3), (byte*)pValue[5].pText, pValue[5].nTextLength);
            }
            else
            {
                Tools.StrToWchar(Tools.GetCaption(this.GetJournalEventCaption(journal)), pValue[1].pText);
                Tools.StrToWchar(this.GetJournalEventA32Transcript(journal, (byte)hex8, journalEvent.Gethex32()), pValue[2].pText);
                Tools.IntToBin(0, (byte*)pValue[4].pText, pValue[4].nTextLength);
                Tools.IntToBin(0, (byte*)pValue[5].pText, pValue[5].nTextLength);
            }
            *(long*)pValue[3].pText = journalEvent.GetEvNumb();
        }
    }
}
