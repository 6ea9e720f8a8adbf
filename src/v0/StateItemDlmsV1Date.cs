/*
 * Describes the archive date lists as one state item with five groups: months (2001), days (2002),
 * years (2004), profile (2003) and maximums (2005). Each group reads its list once and fills value
 * row i from list entry i. Value rows use ids from 32000 upward, and every parameter refers to
 * viewer 0, the only text editor. GetItemSpodes builds the same groups, ids and row counts. Its
 * profile group is the only difference: its handler adds the time to the date.
 */
using static ce308.Prot;
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.State;
using State = TPO.State;
using Config = TPO.Config;
namespace v0
{
    partial class StateItemDlmsV1Date
    {
        public unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 2000, true);

            {
                // This is the item's first viewer, so it is the viewer 0 that every parameter
                // below refers to.
                TextEditor viewer = new TextEditor(0, 50);
                item.AddViewer(viewer);
            }
            {
                TPO.State.StateGroup group = new TPO.State.StateGroup(2001);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatemEventExecute);
                {
                    State.StateParametr parametr = new State.StateParametr(2001, 0);
                    State.StateParametr parametr2 = new State.StateParametr(2011, 0);
                    // Forty rows, the same as the limit 40 that GetDatemEventExecute passes for
                    // LST02. Each row also adds one viewer entry to each parameter, and every
                    // entry points to viewer 0.
                    for (int i = 0; i < 40; i++)
                    {
                        group.AddValue(32000 + i);
                        parametr2.AddViewer(0);
                        parametr.AddViewer(0);
                    }

                    // The order of adding sets ParametrID. 2001 is added first and takes the date
                    // branch of SetListDates, and 2011 takes the time field.
                    group.AddParametr(parametr);
                    group.AddParametr(parametr2);
                }
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2002);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatedEventExecute);
                // There is only one parameter, so every daily row takes the date branch and shows
                // no separate time.
                State.StateParametr parametr = new State.StateParametr(2002, -1);
                for (int i = 0; i < 128; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);
                item.AddGroup(group);
            }
            {
                TPO.State.StateGroup group = new TPO.State.StateGroup(2004);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatYearEventExecute);

                // Years use the same date and time parameters as the month group, over 10 rows,
                // the same as the limit passed for LST03.
                State.StateParametr parametr = new State.StateParametr(2004, 1);
                State.StateParametr parametr2 = new State.StateParametr(2012, 1);
                for (int i = 0; i < 10; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                    parametr2.AddViewer(0);
                }

                group.AddParametr(parametr);
                group.AddParametr(parametr2);
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2003);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatPrfEventExecute);
                // Profile dates take 256 rows, the same as the LST04 limit. Here the date is shown
                // without a time.
                State.StateParametr parametr = new State.StateParametr(2003, -1);
                for (int i = 0; i < 256; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2005);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatMaxEventExecute);
                // There are 13 rows for the maximum dates, the same as the limit passed for LST05.
                State.StateParametr parametr = new State.StateParametr(2005, -1);
                for (int i = 0; i < 13; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
            return item;
        }

        /// <summary>
        /// Must keep the same groups, ids and row counts as GetItem. Only the handler of the 2003
        /// group differs.
        /// </summary>
        public unsafe static StateItem GetItemSpodes(int idItem)
        {
            StateItem item = new StateItem(idItem, 2000, true);

            {
                TextEditor viewer = new TextEditor(0, 50);
                item.AddViewer(viewer);
            }
            {
                State.StateGroup group = new State.StateGroup(2001);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatemEventExecute);
                {
                    State.StateParametr parametr = new State.StateParametr(2001, 0);
                    State.StateParametr parametr2 = new State.StateParametr(2011, 0);
                    for (int i = 0; i < 40; i++)
                    {
                        group.AddValue(32000 + i);
                        parametr2.AddViewer(0);
                        parametr.AddViewer(0);
                    }

                    group.AddParametr(parametr);
                    group.AddParametr(parametr2);
                }
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2002);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatedEventExecute);
                State.StateParametr parametr = new State.StateParametr(2002, -1);
                for (int i = 0; i < 128; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);
                item.AddGroup(group);
            }
            {
                TPO.State.StateGroup group = new TPO.State.StateGroup(2004);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatYearEventExecute);

                State.StateParametr parametr = new State.StateParametr(2004, 1);
                State.StateParametr parametr2 = new State.StateParametr(2012, 1);
                for (int i = 0; i < 10; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                    parametr2.AddViewer(0);
                }

                group.AddParametr(parametr);
                group.AddParametr(parametr2);
                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2003);
                // The time is passed through, so a profile row shows its date followed by, for
                // example, " 12:30:00". Entries with no time part show the date alone.
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatPrfSpodesEventExecute);
                State.StateParametr parametr = new State.StateParametr(2003, -1);
                for (int i = 0; i < 256; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
            {
                State.StateGroup group = new State.StateGroup(2005);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetDatMaxEventExecute);
                State.StateParametr parametr = new State.StateParametr(2005, -1);
                for (int i = 0; i < 13; i++)
                {
                    group.AddValue(32000 + i);
                    parametr.AddViewer(0);
                }

                group.AddParametr(parametr);

                item.AddGroup(group);
            }
          
            return item;
        }

        // Списки дат архивов LSTnn: 01 - сутки, 02 - месяцы, 03 - годы (как в ReadDataArhiv), 04 - профиль, 05 - максимумы.
        // Запись списка: "dd.mm.yy" или "dd.mm.yy,hh:mm:ss".

        private static unsafe void GetDatemEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // The handlers differ only in list name, row limit and time flag. Each limit equals
            // the number of rows its group was built with.
            SetListDates(Session, values, "LST02", 40, false);
        }

        private static unsafe void GetDatedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetListDates(Session, values, "LST01", 128, false);
        }

        private static unsafe void GetDatYearEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetListDates(Session, values, "LST03", 10, false);
        }

        private static unsafe void GetDatPrfEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetListDates(Session, values, "LST04", 256, false);
        }

        private static unsafe void GetDatPrfSpodesEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Reads the same LST04 list as GetDatPrfEventExecute, but with withTime set.
            SetListDates(Session, values, "LST04", 256, true);
        }

        private static unsafe void GetDatMaxEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetListDates(Session, values, "LST05", 13, false);
        }

        /// <summary>
        /// Значение i - запись i списка: параметр 0 - дата записи (с временем, если withTime), параметр 1 - время записи
        /// </summary>
        private static unsafe void SetListDates(SESSION Session, List<IntPtr> values, string listName, int maxLength, bool withTime)
        {
            // dll.IsPLC chooses how the list is read. Either way maxLength is passed on, and the
            // entries come back as strings.
            List<string> list = dll.IsPLC ? StateItemDlmsV1Symon.GetListPLC(Session, listName, maxLength)
                                          : StateItemDlmsV1Symon.GetList(Session, listName, maxLength);
            // ValueID is the position in the list, so row 0 shows the first entry.
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // Rows past the end of the list become errors. For example, when LST02 returns 5
                // entries, rows 5 to 39 are marked as errors.
                if (v->ValueID >= list.Count)
                {
                    StateTools.SetError(v);
                    continue;
                }
                // An entry with a time part gives a second field, and an entry without one gives a
                // single field.
                string[] fields = StateTools.Fields(list[v->ValueID]);
                // ParametrID 0 gets the date. Any other parameter gets the time field, and an
                // entry with no time marks that parameter as an error.
                if (v->ParametrID == 0)
                {
                    string text = StateTools.FormatDate(fields[0]);
                    // Both conditions are needed: without the length check, a date-only entry
                    // would raise an index error when withTime is set.
                    if (withTime && fields.Length > 1)
                        text += " " + fields[1];
                    StateTools.SetText(v, text);
                }
                else if (fields.Length > 1)
                    StateTools.SetText(v, fields[1]);
                else
                    StateTools.SetError(v);
            }
        }
    }
}
