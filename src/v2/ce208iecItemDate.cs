/*
 * Builds the date state item with four groups, each showing its dates as text through one shared
 * string viewer. Monthly, daily and profile lists come from DATEM, DATED and DATEP through
 * StateDatesItem.SetDates, with 36, 128 and 255 entries. Profile-25 dates come from DAT25 as one
 * joined line.
 */
using System.Collections.Generic;
using TPO;
using TPO.State;
using System;

namespace v2
{
    unsafe partial class StateDates208IecItem
    {
        /// <summary>
        /// Date parts are split on dots only.
        /// </summary>
        static char[] splitChars = new char[]{'.'};
        public static StateItem GetItem(int idItem)
        {
            StateItem stateItem = new StateItem(idItem, 2000, true);
            int viewer = stateItem.AddViewer(StateTools.CreateStringEditor());

            StateGroup group_30 = new StateGroup(2001);
            stateItem.AddGroup(group_30);
            group_30.OnGetGroupValue += new StateGroup.GetGroupValueExecute(StateDates208IecItem.GetDatemEventExecute);
            StateParametr parametr_30 = new StateParametr(2001, -1);
            group_30.AddParametr(parametr_30);
            // One value per date, with IDs from 32001 onward and the viewer added once per value;
            // the count matches the 36 passed to SetDates.
            for (int i = 0; i < 36; i++)
            {
                group_30.AddValue(32001 + i);
                parametr_30.AddViewer(viewer);
            }

            StateGroup group_96 = new StateGroup(2002);
            stateItem.AddGroup(group_96);
            group_96.OnGetGroupValue += new StateGroup.GetGroupValueExecute(StateDates208IecItem.GetDatedEventExecute);
            StateParametr parametr_96 = new StateParametr(2002, -1);
            group_96.AddParametr(parametr_96);
            // Same layout, with 128 values here for DATED and 255 below for DATEP.
            for (int i = 0; i < 128; i++)
            {
                group_96.AddValue(32001 + i);
                parametr_96.AddViewer(viewer);
            }

            StateGroup group_255 = new StateGroup(2003);
            stateItem.AddGroup(group_255);
            group_255.OnGetGroupValue += new StateGroup.GetGroupValueExecute(StateDates208IecItem.GetPrfDatesEventExecute);
            StateParametr parametr2 = new StateParametr(2003, -1);
            group_255.AddParametr(parametr2);
            for (int i = 0; i < 255; i++)
            {
                group_255.AddValue(32001 + i);
                parametr2.AddViewer(viewer);
            }           
                        
            // The profile-25 group has a single value, ID 6002, so all its dates share one text.
            StateGroup group_12 = new StateGroup(9480);
            stateItem.AddGroup(group_12);
            group_12.OnGetGroupValue += new StateGroup.GetGroupValueExecute(StateDates208IecItem.GetPrf25DatesEventExecute);
            StateParametr parametr_12 = new StateParametr(9480, -1);
            group_12.AddParametr(parametr_12);
            group_12.AddValue(6002);
            parametr_12.AddViewer(viewer);
            return stateItem;
        }


        /// <summary>
        /// Parses each dot-separated part as an integer and pads it to two digits: "1.2.24" becomes
        /// "01.02.24", while "2024" stays as is. A non-numeric or empty part throws.
        /// </summary>
        static string FormatDate(string readValue)
        {
            string[] strArray = readValue.Split(splitChars);
            string str2 = int.Parse(strArray[0]).ToString("D2");
            for (int i = 1; i < strArray.Length; i++)
            {
                str2 = str2 + "." + int.Parse(strArray[i]).ToString("D2");
            }
            return str2;
        }

        private static unsafe void GetDatemEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            StateDatesItem.SetDates(Session, values, "DATEM", 36);
        }

        private static unsafe void GetDatedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            StateDatesItem.SetDates(Session, values, "DATED", 128);
        }

        private static unsafe void GetPrfDatesEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            StateDatesItem.SetDates(Session, values, "DATEP", 255);
        }

        /// <summary>
        /// Даты профиля 25: список DAT25 (до 12 записей "d.m.yy") одной строкой, через "; "
        /// </summary>
        private static unsafe void GetPrf25DatesEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Connections flagged IsPLC use GetListPLC, and all others use GetList.
            List<string> list = ce308.Prot.dll.IsPLC ? v0.StateItemDlmsV1Symon.GetListPLC(Session, "DAT25", 12)
                                                     : v0.StateItemDlmsV1Symon.GetList(Session, "DAT25", 12);
            string text = "";
            // Entries are joined with "; " after formatting, so "1.2.24" and "15.3.24" give
            // "01.02.24; 15.03.24".
            for (int i = 0; i < list.Count; i++)
                text += (i > 0 ? "; " : "") + FormatDate(list[i]);
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // An empty list marks every value as an error; otherwise each value gets the same
                // joined text.
                if (list.Count == 0)
                    StateTools.SetError(v);
                else
                    StateTools.SetText(v, text);
            }
        }
    }
}
