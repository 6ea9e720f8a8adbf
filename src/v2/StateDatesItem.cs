/*
 * Builds a state item listing archive pointers and three lists of reset dates, filled from the
 * meter on request. GetItem creates one shared string viewer, a pointer group with four
 * parameters, and three date groups with 36, 128 and 255 values. Each date group's handler calls
 * SetDates with its list name and the same length as its value count. SetDates formats every entry
 * with FormatDate. The pointer handler spreads the single POINT() reply over the parameters.
 */
using TPO;
using System.Collections.Generic;
using System;
using TPO.Config;
using TPO.Data;
using TPO.State;
using static ce308.Prot;

namespace v2
{
    unsafe partial class StateDatesItem
    {
        /// <summary>
        /// Shared by every FormatDate call.
        /// </summary>
        static char[] splitChars = new char[] { '.' };

        public static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 2000, true);

            ConfigEditor editor_134 = TPO.StateTools.CreateStringEditor();
            int idEditor_134 = item.AddViewer(editor_134);

            // The pointer group has the single value 6002. It spreads the four POINT() fields over
            // parameters 472 to 475 instead of over values.
            StateGroup pointers = new StateGroup(471);
            item.AddGroup(pointers);
            pointers.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPointerEventExecute);
            pointers.AddValue(6002);
            for (int i = 0; i < 4; i += 1)
            {
                StateParametr pointerParameter = new StateParametr(472 + i, -1);
                pointerParameter.AddViewer(idEditor_134);
                pointers.AddParametr(pointerParameter);
            }

            #region Дата и время последнего сброса по месяцам
            StateGroup Facts1 = new StateGroup(2001);
            item.AddGroup(Facts1);
            Facts1.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetDatemEventExecute);

            StateParametr stateParameter = new StateParametr(2001, -1);
            Facts1.AddParametr(stateParameter);
            // Each value gets its own reference to the same string viewer. Values 32000 onward
            // stand for positions 0 onward in the DATEM list.
            for (int i = 0; i < 36; i += 1)
            {
                Facts1.AddValue(32000 + i);
                stateParameter.AddViewer(idEditor_134);
            }
            #endregion

            #region Дата и время последних сбросов по интервалам
            StateGroup Facts11 = new StateGroup(2002);
            item.AddGroup(Facts11);
            Facts11.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetDatedEventExecute);

            StateParametr stateParameter1 = new StateParametr(2002, -1);
            Facts11.AddParametr(stateParameter1);
            for (int i = 0; i < 128; i += 1)
            {
                Facts11.AddValue(32000 + i);
                stateParameter1.AddViewer(idEditor_134);
            }
            #endregion

            #region Дата и время последних сбросов по профилю мощности
            StateGroup Facts10 = new StateGroup(2003);
            item.AddGroup(Facts10);
            Facts10.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPrfDatesEventExecute);

            StateParametr stateParameter2 = new StateParametr(2003, -1);
            Facts10.AddParametr(stateParameter2);
            for (int i = 0; i < 255; i += 1)
            {
                Facts10.AddValue(32000 + i);
                stateParameter2.AddViewer(idEditor_134);
            }
            #endregion

            return item;
        }

        /// <summary>
        /// Pads each dot-separated part to two digits, so "5.3.24" becomes "05.03.24". A part with
        /// more digits stays as it is, and an empty or non-numeric part makes int.Parse throw.
        /// </summary>
        private static string FormatDate(string readValue)
        {
            string[] dateSplit = readValue.Split(splitChars);
            string formatDate = int.Parse(dateSplit[0]).ToString("D2");
            for (int i = 1; i < dateSplit.Length; i += 1)
                formatDate += ("." + int.Parse(dateSplit[i]).ToString("D2"));
            return formatDate;
        }

        /// <summary>
        /// Указатели архивов POINT() - "a,b,c,d": поле i - параметр i (472..475), текстом
        /// </summary>
        private static unsafe void GetPointerEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string point = StateTools.ReadValue("POINT()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // A null reply gives no fields, so every value becomes an error. The split is
                // redone for each value with the same result.
                string[] fields = point == null ? new string[0] : StateTools.Fields(point);
                // ParametrID is the field index, so parameter 472 takes field 0 and 475 takes
                // field 3.
                if (v->ParametrID < fields.Length)
                    StateTools.SetText(v, fields[v->ParametrID]);
                else
                    StateTools.SetError(v);
            }
        }

        private static unsafe void GetDatemEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // The length passed here matches the number of values this group registered.
            SetDates(Session, values, "DATEM", 36);
        }

        private static unsafe void GetDatedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetDates(Session, values, "DATED", 128);
        }

        private static unsafe void GetPrfDatesEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetDates(Session, values, "DATEP", 255);
        }

        /// <summary>
        /// Список дат listName (записи "d.m.yy"): значение i - дата i в виде "dd.mm.yy"
        /// </summary>
        internal static unsafe void SetDates(SESSION Session, List<IntPtr> values, string listName, int maxLength)
        {
            List<string> list = dll.IsPLC ? v0.StateItemDlmsV1Symon.GetListPLC(Session, listName, maxLength)
                                          : v0.StateItemDlmsV1Symon.GetList(Session, listName, maxLength);
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // ValueID indexes the list. Entries the meter did not return become errors, and a
                // malformed entry throws from FormatDate.
                if (v->ValueID < list.Count)
                    StateTools.SetText(v, FormatDate(list[v->ValueID]));
                else
                    StateTools.SetError(v);
            }
        }
    }
}
