using System;
using System.Collections.Generic;
using TPO;
using TPO.Data;
using dlms_vers;
using static dlms_vers.Prot;

namespace dlms_vers_v1
{
    // Чтение данных счётчиков DLMS (dlms_vers.Prot.dll), общее для читателей данных DLMS v1, SMP и СПОДЭС.
    // - Регистр: IC3 / IC4 атрибут 2, IC5 атрибут 3 (последнее среднее); значение = число * 10^scaler (scaler_unit:
    //   IC3 / IC4 атрибут 3, IC5 атрибут 4). Показания и мощности (единицы W, VA, var, Wh, VAh, varh) - в кВт*ч / кВт.
    // - Профиль (IC7) 1.0.99.1.0.255: период записи - атрибут 4 (с), записей в буфере - атрибут 7, столбцы - атрибут 3
    //   (capture_objects: класс, OBIS, атрибут): часы (IC8), статус записи 0.0.96.10.x.255, каналы; буфер (атрибут 2)
    //   читается выборкой по номерам записей (1 - самая старая, "до" 0 - последняя) или по времени первого столбца.
    //   Время записи - конец интервала усреднения; канал MC k - k-й столбец значений (без часов и статуса).
    // - Архивы показаний (IC7): месячный 1.0.98.1.0.255, суточный 1.0.98.2.0.255; запись - срез на начало периода
    //   (время записи - 00:00 первого числа месяца / суток); столбцы - регистры показаний EnergyObis(канал, тариф),
    //   максимум мощности 1.0.1.6.t.255 (атрибут 2 - значение, 5 - время максимума).
    // Сессию DLMS открывает OpenSes, закрывает секция данных в конце запроса (Module1.DlmsSessionOpen).
    internal static unsafe class ReadDataDLMS
    {
        public const string Profile = "1.0.99.1.0.255";
        public const string MonthArchiv = "1.0.98.1.0.255";
        public const string DayArchiv = "1.0.98.2.0.255";

        // столбец буфера профиля / архива
        internal class Column
        {
            public int ClassId;
            public string Obis;
            public int Attr;
            public byte[] Code;
            public VARVALUE_CS ScalerUnit;

            public bool IsClock { get { return ClassId == 8; } }
            public bool IsStatus { get { return Code[0] == 0 && Code[2] == 96 && Code[3] == 10; } }
        }

        // буфер профиля: столбцы, строки и период каждой строки (архивы)
        internal class Buffer
        {
            public List<Column> Columns;
            public List<VARVALUE_CS> Rows;
            public List<DateTime> Times = new List<DateTime>();
            public int Clock;
        }

        public static void OpenSes(SESSION Session, bool* IsOpenSes)
        {
            if (!*IsOpenSes)
            {
                dll.dlms_OpenSession(Session);
                *IsOpenSes = true;
            }
            Module1.DlmsSessionOpen = true;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsEmpty(CData data)
        {
            return data.State == int.MinValue;
        }

        public static List<CData> ToCData(List<CData40> datas)
        {
            List<CData> list = new List<CData>();
            for (int i = 0; i < datas.Count; i++)
                list.Add(new CData((DATA*)datas[i].pdata));
            return list;
        }

        public static void SetValue(CData data, double value)
        {
            data.Value = value;
            Module1.SetDataFlagsValid(data);
        }

        public static VARVALUE_CS Get(SESSION Session, string obis, int classId, int attr)
        {
            return new VARVALUE_CS(dll.dlms_GetData(Session, obis, classId, attr)->Variable);
        }

        public static int ScalerAttr(int classId)
        {
            return classId == 5 ? 4 : 3;
        }

        // W, VA, var, Wh, VAh, varh
        private static bool IsKiloUnit(VARVALUE_CS scalerUnit)
        {
            return scalerUnit != null && scalerUnit.Items.Count > 1 && scalerUnit.Items[1].IntValue >= 27 && scalerUnit.Items[1].IntValue <= 32;
        }

        // число * 10^(scaler - divExp), kilo - показания и мощности в кВт*ч / кВт
        public static double Scale(VARVALUE_CS value, VARVALUE_CS scalerUnit, int divExp, bool kilo)
        {
            int e = -divExp;
            if (scalerUnit != null && scalerUnit.Items.Count > 0)
                e += (int)scalerUnit.Items[0].IntValue;
            if (kilo && IsKiloUnit(scalerUnit))
                e -= 3;
            return e >= 0 ? value.DoubleValue * Math.Pow(10, e) : value.DoubleValue / Math.Pow(10, -e);
        }

        public static double ReadRegister(SESSION Session, string obis, int classId, int attr, int divExp, bool kilo)
        {
            VARVALUE_CS value = Get(Session, obis, classId, attr);
            VARVALUE_CS scalerUnit = Get(Session, obis, classId, ScalerAttr(classId));
            return Scale(value, scalerUnit, divExp, kilo);
        }

        // значение регистра IC3 obis / 10^divExp - в пустые записи канала mcid
        public static void SetRegisterValues(SESSION Session, bool* IsOpenSes, string obis, int divExp, List<CData> datas, int mcid)
        {
            List<CData> list = datas.FindAll(delegate (CData data) { return data.MCID == mcid && IsEmpty(data); });
            if (list.Count == 0)
                return;
            OpenSes(Session, IsOpenSes);
            double value = ReadRegister(Session, obis, 3, 2, divExp, false);
            for (int i = 0; i < list.Count; i++)
                SetValue(list[i], value);
        }

        // регистр показаний канала c (1 A+, 2 A-, 3 R+, 4 R-) по тарифу t: 0 - сумма, 1..10 - тарифы T1..T10,
        // 11..13 - показания фаз A, B, C
        public static string EnergyObis(int c, int t)
        {
            if (t > 10)
                return string.Format("1.0.{0}.8.0.255", c + 20 * (t - 10));
            return string.Format("1.0.{0}.8.{1}.255", c, t);
        }

        // текущие показания: канал MC m - регистр показаний chanels[m], тариф - TariffID
        public static void SetEnergyValues(SESSION Session, bool* IsOpenSes, List<CData> datas, int[] chanels)
        {
            Dictionary<string, double> values = new Dictionary<string, double>();
            for (int i = 0; i < datas.Count; i++)
            {
                CData data = datas[i];
                if (!IsEmpty(data) || data.MCID < 0 || data.MCID >= chanels.Length || data.TariffID < 0)
                    continue;
                string obis = EnergyObis(chanels[data.MCID], data.TariffID);
                double value;
                if (!values.TryGetValue(obis, out value))
                {
                    OpenSes(Session, IsOpenSes);
                    value = ReadRegister(Session, obis, 3, 2, 0, true);
                    values[obis] = value;
                }
                SetValue(data, value);
            }
        }

        #region PROFILE
        // столбцы буфера (capture_objects)
        public static List<Column> ReadColumns(SESSION Session, string obis)
        {
            List<Column> columns = new List<Column>();
            VARVALUE_CS objects = Get(Session, obis, 7, 3);
            for (int i = 0; i < objects.Items.Count; i++)
            {
                Column column = new Column();
                column.ClassId = (int)objects.Items[i].Items[0].IntValue;
                column.Code = objects.Items[i].Items[1].Bytes;
                column.Obis = string.Join(".", Array.ConvertAll(column.Code, delegate (byte b) { return b.ToString(); }));
                column.Attr = (int)objects.Items[i].Items[2].IntValue;
                columns.Add(column);
            }
            return columns;
        }

        // период записи профиля, мин
        public static int ReadPeriod(SESSION Session, string obis)
        {
            return dll.dlms_GetData(Session, obis, 7, 4)->CapturePeriod / 60;
        }

        public static int EntriesInUse(SESSION Session, string obis)
        {
            return (int)Get(Session, obis, 7, 7).IntValue;
        }

        // профиль 1.0.99.1.0.255: столбцы и период, читаются раз на запрос хоста (DataSection.readMC)
        public static List<Column> ProfileColumns;
        public static int ProfilePeriod;

        // true - прочитано сейчас
        public static bool ReadProfileInfo(SESSION Session, bool* IsOpenSes)
        {
            if (DataSection.readMC && ProfileColumns != null)
                return false;
            OpenSes(Session, IsOpenSes);
            ProfilePeriod = ReadPeriod(Session, Profile);
            ProfileColumns = ReadColumns(Session, Profile);
            DataSection.readMC = true;
            return true;
        }

        // номера столбцов значений (без часов и статуса)
        public static List<int> ValueColumns(List<Column> columns)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < columns.Count; i++)
            {
                if (!columns[i].IsClock && !columns[i].IsStatus)
                    list.Add(i);
            }
            return list;
        }

        // тип величины столбца (MC_INFO.PQType) по его OBIS: показания / энергия за период (D 8, 29) - канал 1..4,
        // средняя мощность (D 4, 5) - 57, 61, 65, 69, мгновенные (D 7) - как у каналов параметров качества
        public static int PQType(Column column)
        {
            int c = column.Code[2], d = column.Code[3], e = column.Code[4];
            if ((d == 8 || d == 29) && c >= 1 && c <= 4)
                return c;
            if ((d == 4 || d == 5) && c >= 1 && c <= 4)
                return 57 + 4 * (c - 1);
            if (d == 7 && c == 81)
                return e == 40 ? 37 : e == 51 ? 38 : e == 62 ? 39 : 0;
            if (d == 7)
            {
                int[] codes = { 1, 10, 21, 11, 41, 12, 61, 13, 3, 14, 23, 15, 43, 16, 63, 17, 9, 6, 29, 7, 49, 8, 69, 9,
                    32, 27, 52, 28, 72, 29, 31, 34, 51, 35, 71, 36, 33, 23, 53, 24, 73, 25, 13, 22, 14, 40, 11, 33, 12, 26, 91, 477 };
                for (int i = 0; i < codes.Length; i += 2)
                {
                    if (codes[i] == c)
                        return codes[i + 1];
                }
            }
            return 0;
        }

        // MC_INFO.PQMSU: 10 - показания и мощности
        public static int PQMSU(Column column)
        {
            int c = column.Code[2] % 20;
            return column.Code[2] < 80 && c >= 1 && c <= 10 ? 10 : 0;
        }

        // MC_INFO канала профиля: k-й столбец значений профиля
        public static void SetProfileMCInfo(SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            ReadProfileInfo(Session, IsOpenSes);
            List<int> values = ValueColumns(ProfileColumns);
            pDesc->PQGroup = 3;
            pDesc->PQType = pDesc->MC < values.Count ? PQType(ProfileColumns[values[pDesc->MC]]) : 0;
            pDesc->PQMSU = pDesc->MC < values.Count ? PQMSU(ProfileColumns[values[pDesc->MC]]) : 0;
        }

        public static void SelectByEntries(SelAccessParams* sel, int fromEntry, int toEntry)
        {
            sel->time_from.i = fromEntry;
            sel->time_to.i = toEntry;
            sel->selected_values.n = 0;
            sel->selected_values.numbData = 0;
            sel->c = 2;
        }

        public static void SelectByTime(SelAccessParams* sel, DateTime from, DateTime to)
        {
            Tools.SetDateToBuffer(&sel->time_from.dt, from);
            Tools.SetDateToBuffer(&sel->time_to.dt, to);
            sel->selected_values.n = 0;
            sel->selected_values.numbData = 0;
            sel->c = 1;
        }

        public static List<VARVALUE_CS> ReadRows(SESSION Session, string obis, SelAccessParams* sel)
        {
            return new VARVALUE_CS(dll.dlms_GetData(Session, obis, 7, 2, sel)->Variable).Items;
        }

        public static List<VARVALUE_CS> ReadRowsByTime(SESSION Session, string obis, DateTime from, DateTime to)
        {
            SelAccessParams sel = new SelAccessParams();
            SelectByTime(&sel, from, to);
            return ReadRows(Session, obis, &sel);
        }

        public static List<VARVALUE_CS> ReadRowsByEntries(SESSION Session, string obis, int fromEntry, int toEntry)
        {
            SelAccessParams sel = new SelAccessParams();
            SelectByEntries(&sel, fromEntry, toEntry);
            return ReadRows(Session, obis, &sel);
        }

        public static int FindClock(List<Column> columns)
        {
            return columns.FindIndex(delegate (Column column) { return column.IsClock; });
        }

        public static int FindColumn(List<Column> columns, string obis, int attr)
        {
            return columns.FindIndex(delegate (Column column) { return column.Obis == obis && column.Attr == attr; });
        }

        // время строки по столбцу часов (до минуты); MinValue - нет
        public static DateTime RowTime(VARVALUE_CS row, int clock)
        {
            if (clock < 0 || clock >= row.Items.Count)
                return DateTime.MinValue;
            return row.Items[clock].DateTimeValue;
        }

        // значение столбца строки; null - нет значения
        public static double? ColumnValue(SESSION Session, List<Column> columns, VARVALUE_CS row, int index)
        {
            if (index < 0 || index >= row.Items.Count || row.Items[index].Type == DlmsType.Null)
                return null;
            Column column = columns[index];
            if (column.ScalerUnit == null && (column.ClassId == 3 || column.ClassId == 4 || column.ClassId == 5))
                column.ScalerUnit = Get(Session, column.Obis, column.ClassId, ScalerAttr(column.ClassId));
            return Scale(row.Items[index], column.ScalerUnit, 0, true);
        }

        // строки профиля - в пустые записи того же времени: канал MC k - k-й столбец значений; taver > 0 - записи
        // каналов мощности: энергия за интервал переводится в среднюю мощность (* 60 / taver); stateOf - состояние
        // записи по статусу строки (null - значение достоверно)
        public static void SetProfileRows(SESSION Session, List<Column> columns, List<VARVALUE_CS> rows, List<CData> datas, int taver, Func<int, uint> stateOf)
        {
            int clock = FindClock(columns);
            int status = columns.FindIndex(delegate (Column column) { return column.IsStatus; });
            List<int> values = ValueColumns(columns);
            for (int r = 0; r < rows.Count; r++)
            {
                DateTime dt = RowTime(rows[r], clock);
                dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
                for (int i = 0; i < datas.Count; i++)
                {
                    CData data = datas[i];
                    if (!IsEmpty(data) || data.DT != dt || data.MCID < 0 || data.MCID >= values.Count)
                        continue;
                    double? value = ColumnValue(Session, columns, rows[r], values[data.MCID]);
                    if (value == null)
                        continue;
                    int c = columns[values[data.MCID]].Code[3];
                    data.Value = taver > 0 && (c == 8 || c == 29) ? (double)value * 60 / taver : (double)value;
                    if (stateOf != null && status >= 0 && status < rows[r].Items.Count)
                        data.State = (int)stateOf((int)rows[r].Items[status].IntValue);
                    else
                        Module1.SetDataFlagsValid(data);
                }
            }
        }

        // профиль за сутки по времени записей: сутки записи - по времени начала интервала
        public static void SetProfileByDays(SESSION Session, bool* IsOpenSes, List<CData> datas, bool power)
        {
            List<CData> empty = datas.FindAll(IsEmpty);
            if (empty.Count == 0)
                return;
            ReadProfileInfo(Session, IsOpenSes);
            if (ProfilePeriod <= 0)
                return;
            DateTime DTcurr = ReadDataTools.GetCurrentDTTime(Session);
            List<DateTime> days = new List<DateTime>();
            for (int i = 0; i < empty.Count; i++)
            {
                DateTime day = Tools.GetDay(empty[i].DT.AddMinutes(-1));
                if (empty[i].DT <= DTcurr && days.IndexOf(day) < 0)
                    days.Add(day);
            }
            for (int d = 0; d < days.Count; d++)
            {
                List<CData> list = empty.FindAll(delegate (CData data) { return Tools.GetDay(data.DT.AddMinutes(-1)) == days[d]; });
                DateTime from = DateTime.MaxValue, to = DateTime.MinValue;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].DT < from)
                        from = list[i].DT;
                    if (list[i].DT > to)
                        to = list[i].DT;
                }
                List<VARVALUE_CS> rows = ReadRowsByTime(Session, Profile, from, to);
                SetProfileRows(Session, ProfileColumns, rows, list, power ? ProfilePeriod : 0, null);
            }
        }
        #endregion

        #region ARCHIVE
        // начало периода архива: сутки или месяц
        public static DateTime PeriodOf(DateTime dt, bool day)
        {
            if (day)
                return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0);
        }

        public static DateTime NextPeriod(DateTime dt, bool day)
        {
            return day ? dt.AddDays(1) : dt.AddMonths(1);
        }

        // периодов от from до to
        public static int PeriodsBetween(DateTime from, DateTime to, bool day)
        {
            if (day)
                return (int)(to - from).TotalDays;
            return (to.Year - from.Year) * 12 + to.Month - from.Month;
        }

        // самый ранний период пустых записей
        public static DateTime OldestPeriod(List<CData> datas, DateTime current, bool day)
        {
            DateTime oldest = current;
            for (int i = 0; i < datas.Count; i++)
            {
                DateTime p = PeriodOf(datas[i].DT, day);
                if (IsEmpty(datas[i]) && p < oldest)
                    oldest = p;
            }
            return oldest;
        }

        static Buffer ToBuffer(List<Column> columns, List<VARVALUE_CS> rows, bool day)
        {
            Buffer buffer = new Buffer();
            buffer.Columns = columns;
            buffer.Rows = rows;
            buffer.Clock = FindClock(columns);
            for (int i = 0; i < rows.Count; i++)
                buffer.Times.Add(PeriodOf(RowTime(rows[i], buffer.Clock), day));
            return buffer;
        }

        // записи архива с периодами от from до to
        public static Buffer ReadArchivByTime(SESSION Session, string obis, bool day, DateTime from, DateTime to)
        {
            List<Column> columns = ReadColumns(Session, obis);
            return ToBuffer(columns, ReadRowsByTime(Session, obis, from, NextPeriod(to, day).AddSeconds(-1)), day);
        }

        // записи архива с номерами от fromEntry до последней
        public static Buffer ReadArchivByEntries(SESSION Session, string obis, bool day, int fromEntry)
        {
            List<Column> columns = ReadColumns(Session, obis);
            return ToBuffer(columns, ReadRowsByEntries(Session, obis, fromEntry < 1 ? 1 : fromEntry, 0), day);
        }

        // срезы архива в пустые записи: столбец записи - columnOf (-1 - нет); записей периода в архиве больше одной
        // (часы переводились назад) - недостоверно
        public static void SetArchivValues(SESSION Session, Buffer buffer, bool day, List<CData> datas, DateTime current, Func<CData, int> columnOf)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                CData data = datas[i];
                DateTime label = PeriodOf(data.DT, day);
                if (!IsEmpty(data) || label > current)
                    continue;
                List<int> idx = ReadDataTools.GetIndexes(buffer.Times, label);
                int column = columnOf(data);
                if (idx.Count == 0 || column < 0)
                    continue;
                double? value = ColumnValue(Session, buffer.Columns, buffer.Rows[idx[0]], column);
                if (value == null)
                    continue;
                data.Value = (double)value;
                if (idx.Count > 1)
                    Module1.SetDataFlagsInvalid(data);
                else
                    Module1.SetDataFlagsValid(data);
            }
        }

        // столбец показаний канала MC k по порядку столбцов сумм (1.0.c.8.0.255) архива
        public static int TotalColumn(List<Column> columns, int mc)
        {
            for (int i = 0; i < columns.Count; i++)
            {
                Column column = columns[i];
                if (column.Attr == 2 && column.Code[0] == 1 && column.Code[2] >= 1 && column.Code[2] <= 4 && column.Code[3] == 8 && column.Code[4] == 0 && mc-- == 0)
                    return i;
            }
            return -1;
        }
        #endregion
    }
}
