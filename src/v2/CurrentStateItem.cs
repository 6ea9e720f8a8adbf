/*
 * Builds a state item showing twelve current-state values and fills them on request by reading the
 * meter. GetItem registers three viewers and one group, whose handler forwards to SetCurrentState.
 * SetCurrentState reads WATCH(), TARIF(), ENTAR(), STAT_() and SNUMB() once each, prepares the
 * texts, then writes each requested value by its position. GetScheduleTariff turns the GRAF_ list
 * and the meter time into the tariff scheduled for that moment. StateTarifCheckItem also uses it.
 */
using System.Collections.Generic;
using System;
using TPO.Config;
using TPO.Data;
using TPO.State;
using TPO;
using static ce308.Prot;

namespace v2
{
    unsafe partial class CurrentStateItem
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 405, true);

            //установка вывода строки
            ConfigEditor confEditor = StateTools.CreateStringEditor();
            int editStr = item.AddViewer(confEditor);

            //установка вывода даты - времени
            DateTimeEditor dateTimeEditor = new DateTimeEditor("dd.MM.yyyy HH:mm:ss");
            int idViewDateTimeEr = item.AddViewer(dateTimeEditor);

            TPO.Config.NumberEditor conEditAsDouble0 = new TPO.Config.NumberEditor(0d, 0d, "F5");
            int idViewDouble0 = item.AddViewer(conEditAsDouble0);

            #region Текущее состояние

            StateGroup group = new StateGroup(405);
            item.AddGroup(group);
            group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetStateEventExecute);


            StateParametr parameter = new StateParametr(405, -1);
            group.AddParametr(parameter);
            // Viewers are added to the single parameter in the same order as values 410 to 421, so
            // the k-th viewer shows value k. Position 2 gets the date-time viewer, positions 3 to
            // 7 get the F5 number viewer, and the rest get the string viewer.
            for (int i = 0; i < 12; i += 1)
            {
                group.AddValue(410 + i);
                int idStrViewer;
                switch (i)
                {
                    case 2:
                        idStrViewer = idViewDateTimeEr;
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        idStrViewer = idViewDouble0;
                        break;
                    default:
                        idStrViewer = editStr;
                        break;
                }
                parameter.AddViewer(idStrViewer);
            }
            #endregion
            return item;
        }

        private static int CompareGRAFByTime(GRAF x, GRAF y)
        {
            // Compares entries by minutes since midnight, so 07:30 becomes 450.
            int yMin = y.hh * 60 + y.mm;
            int xMin = x.hh * 60 + x.mm;
            return xMin.CompareTo(yMin);
        }

        private static unsafe void GetStateEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Only the session and the value list are passed on. The sender, callback pointer and
            // session-open flag are unused here.
            SetCurrentState(Session, values);
        }

        /// <summary>
        /// Текущее состояние (значения 410..421):
        /// 0 - тариф, который ведёт счётчик, TARIF() -> "Tn"; 1 - тариф по суточному графику GRAF_ на время счётчика;
        /// 2 - время счётчика WATCH(); 3..7 - энергия ENTAR() (сумма, T1..T4); 8 - время компьютера при чтении;
        /// 9 - расхождение времени счётчика и компьютера, с; 10 - STAT_() как есть; 11 - SNUMB() как есть
        /// </summary>
        internal static unsafe void SetCurrentState(SESSION Session, List<IntPtr> values)
        {
            string[] texts = new string[12];
            // pcTime is taken once, before any read, and serves both value 8 and the offset in
            // value 9.
            DateTime pcTime = DateTime.Now;
            string watch = StateTools.ReadValue("WATCH()");
            string tarif = StateTools.ReadValue("TARIF()");
            string entar = StateTools.ReadValue("ENTAR()");
            string[] energy = entar == null ? new string[0] : StateTools.Fields(entar);
            DateTime meterTime = DateTime.MinValue;

            if (tarif != null)
                texts[0] = "T" + int.Parse(tarif);
            if (watch != null)
            {
                meterTime = StateTools.ParseWatch(watch);
                int scheduleTarif = GetScheduleTariff(Session, meterTime);
                if (scheduleTarif > 0)
                    texts[1] = "T" + scheduleTarif;
                // Math.Round uses banker's rounding by default, so an offset of 2.5 s gives "2 s"
                // and 3.5 s gives "4 s". A meter ahead of the PC gives a positive number.
                texts[9] = ((long)Math.Round((meterTime - pcTime).TotalSeconds)).ToString() + " s";
            }
            texts[8] = pcTime.ToString("dd.MM.yyyy HH:mm:ss");
            texts[10] = StateTools.ReadValue("STAT_()");
            texts[11] = StateTools.ReadValue("SNUMB()");

            // ValueID indexes texts directly, so it must be 0 to 11. A text left null becomes an
            // error: no TARIF() reply, no WATCH() reply, or no schedule.
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                int id = v->ValueID;
                if (id == 2)
                {
                    if (watch == null)
                        StateTools.SetError(v);
                    else
                        StateTools.SetDateTime(v, meterTime);
                }
                else if (id >= 3 && id <= 7)
                {
                    // ENTAR() field 0 goes to value 3 and field 4 to value 7. If the reply has
                    // fewer fields, the remaining values become errors.
                    if (id - 3 < energy.Length)
                        StateTools.SetDouble(v, StateTools.ParseDouble(energy[id - 3]));
                    else
                        StateTools.SetError(v);
                }
                else if (texts[id] == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetText(v, texts[id]);
            }
        }

        /// <summary>
        /// Тариф по суточному графику GRAF_ (до 12 записей "hh:mm:t") на время счётчика: последняя запись с
        /// временем не позже текущего; до первой записи суток действует последняя запись. 0 - графика нет.
        /// </summary>
        internal static int GetScheduleTariff(SESSION Session, DateTime meterTime)
        {
            // Entries where isnull() is true are dropped, so a list with no usable entry yields 0.
            List<string> list = dll.IsPLC ? v0.StateItemDlmsV1Symon.GetListPLC(Session, "GRAF_", 12)
                                          : v0.StateItemDlmsV1Symon.GetList(Session, "GRAF_", 12);
            List<GRAF> grafs = new List<GRAF>();
            for (int i = 0; i < list.Count; i++)
            {
                GRAF graf = new GRAF(list[i]);
                if (!graf.isnull())
                    grafs.Add(graf);
            }
            if (grafs.Count == 0)
                return 0;
            // List.Sort is not stable, so among entries with equal times the one chosen is not
            // fixed.
            grafs.Sort(CompareGRAFByTime);

            int minutes = meterTime.Hour * 60 + meterTime.Minute;
            // Starting from the latest entry covers times before the day's first switch. Take
            // entries 07:00 T1 and 23:00 T2. At 03:15 no entry qualifies, so T2 from the previous
            // evening applies. At 08:00 the loop ends on 07:00 and returns 1.
            GRAF current = grafs[grafs.Count - 1];
            for (int i = 0; i < grafs.Count; i++)
            {
                if (grafs[i].hh * 60 + grafs[i].mm <= minutes)
                    current = grafs[i];
            }
            return current.tt;
        }
    }
}
