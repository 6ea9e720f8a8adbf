/*
 * Builds a state item with one value row and two counter parameters shown as strings. On each
 * refresh the handler reads CNT1_() and CNT2_(). It shows the first field of each reply under the
 * matching parameter.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.State;

namespace v0
{
    /// <summary>
    /// Счётчики CNT1, CNT2 (их сбрасывают команды CNTCommandItem 7592, 7593): последнее значение каждого
    /// </summary>
    class StateItemDlmsV1Cnt
    {
        public static unsafe StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 11101, true);
            // AddViewer returns the viewer's index, and both parameters refer to the viewer by
            // that index.
            int viewer = item.AddViewer(StateTools.CreateStringEditor());

            StateGroup group = new StateGroup(11101);
            group.AddValue(6002);
            for (int i = 0; i < 2; i++)
            {
                // The handler uses ParametrID to index its two-element reply array, so the order
                // of adding decides that 7592 shows CNT1 and 7593 shows CNT2.
                StateParametr parametr = new StateParametr(7592 + i, -1);
                parametr.AddViewer(viewer);
                group.AddParametr(parametr);
            }
            group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetCNTEventExecute);
            item.AddGroup(group);
            return item;
        }

        /// <summary>
        /// CNTn_() - список записей "c,d", первая запись - последняя; показывается c
        /// </summary>
        private static unsafe void GetCNTEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string[] counters = new string[2];
            // Both counters are read once, before the loop, so every requested value reuses the
            // same two replies.
            for (int i = 0; i < 2; i++)
                counters[i] = StateTools.ReadValue(string.Format("CNT{0}_()", i + 1));

            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // A null reply counts as a failed read and marks the value as an error instead of
                // showing text.
                if (counters[v->ParametrID] == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetText(v, StateTools.Fields(counters[v->ParametrID])[0]);
            }
        }
    }
}
