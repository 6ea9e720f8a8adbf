using System;
using System.Collections.Generic;
using dlms_vers;

namespace TPO.Journal
{
    /// <summary>
    /// Чтение журналов DLMS: буфер (атрибут 2) профиля IC7 obis за интервал - селективный доступ по времени (c = 1,
    /// границы - время первого столбца), столбцы 1..columns записи (0 - все). Запись буфера - структура
    /// {дата-время, значение1, значение2, ...}; записи вне интервала [StartDT, EndDT] отбрасываются.
    /// Сбой запроса закрывает сеанс сам (dlms_vers.Protocol.CloseByError) и выдается исключением ProtocolException.
    /// </summary>
    static class DlmsJournalRecords
    {
        /// <summary>Открывает сеанс, читает записи интервала, закрывает сеанс</summary>
        public static List<VARVALUE_CS> Read(SESSION Session, string obis, DATETIME StartDT, DATETIME EndDT, int columns)
        {
            // Set before opening, so a failed request closes the session itself; the exception
            // then skips the close below.
            dlms_vers.Protocol.CloseByError = true;
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            List<VARVALUE_CS> entries = ReadBuffer(Session, obis, StartDT, EndDT, columns);
            // Reached only when the read succeeds.
            dlms_vers.Prot.dll.dlms_CloseSession(Session);
            return entries;
        }

        /// <summary>Записи интервала из буфера obis (сеанс открыт)</summary>
        public static unsafe List<VARVALUE_CS> ReadBuffer(SESSION Session, string obis, DATETIME StartDT, DATETIME EndDT, int columns)
        {
            SelAccessParams sel = new SelAccessParams();
            sel.c = 1;
            sel.time_from.dt = StartDT;
            sel.time_to.dt = EndDT;
            // 0 selects all columns; both count fields carry the same number.
            sel.selected_values.n = (ushort)columns;
            sel.selected_values.numbData = (ushort)columns;

            // Class 7, attribute 2 is the profile buffer; the returned result is wrapped at once.
            VARVALUE_CS buffer = new VARVALUE_CS(dlms_vers.Prot.dll.dlms_GetData(Session, obis, 7, 2, &sel)->Variable);

            DateTime start = Tools.ToDateTime(StartDT);
            DateTime end = Tools.ToDateTime(EndDT);
            List<VARVALUE_CS> entries = new List<VARVALUE_CS>();
            foreach (VARVALUE_CS entry in buffer.Items)
            {
                // An entry without items has no time stamp, so it cannot be checked against the
                // range and is skipped.
                if (entry.Items.Count == 0)
                    continue;
                DateTime dt = entry.Items[0].DateTimeValue;
                // Both bounds are inclusive; the range is checked again here on the entries the
                // device returned.
                if (dt >= start && dt <= end)
                    entries.Add(entry);
            }
            return entries;
        }

        /// <summary>
        /// Записи интервала в список событий (по порядку буфера, от старых к новым): Values - значения записи целыми
        /// (нет значений - один 0), FloatValues - они же числами, TextValue - последнее значение текстом (десятичное
        /// число, строка); номер события - первое значение
        /// </summary>
        public static unsafe void ReadEvents(SESSION Session, string obis, int columns, DATETIME StartDT, DATETIME EndDT, JournalEventList list, uint* pCount)
        {
            list.ClearList();
            foreach (VARVALUE_CS entry in Read(Session, obis, StartDT, EndDT, columns))
            {
                List<Int64> values = new List<Int64>();
                List<double> floatValues = new List<double>();
                // Item 0 is the time stamp, so values start at column 1.
                for (int i = 1; i < entry.Items.Count; i++)
                {
                    values.Add(entry.Items[i].IntValue);
                    floatValues.Add(entry.Items[i].DoubleValue);
                }
                // Text comes from the last column; it is empty when the entry holds only the time
                // stamp.
                string text = entry.Items.Count > 1 ? entry.Items[entry.Items.Count - 1].ToString() : "";
                if (values.Count == 0)
                {
                    // Keeps values[0] valid for the event number below; an entry with only a time
                    // stamp becomes event 0.
                    values.Add(0);
                    floatValues.Add(0);
                }
                // The (int) cast keeps only the low 32 bits of a 64-bit value.
                list.AddEvent(entry.Items[0].DateTimeValue, (int)values[0], values, floatValues, text);
            }
            *pCount = (uint)list.GetCount();
        }

        /// <summary>Значения записи начиная со столбца first числами (не более max)</summary>
        public static double[] GetDoubles(VARVALUE_CS entry, int first, int max)
        {
            List<double> values = new List<double>();
            // Stops at the end of the entry or after max values; a first column past the end gives
            // an empty array.
            for (int i = first; i < entry.Items.Count && values.Count < max; i++)
                values.Add(entry.Items[i].DoubleValue);
            return values.ToArray();
        }
    }
}
