/*
 * Builds the vector diagram state item, with three phase parameters of four values each, and fills
 * it from one VECT_ read per phase. The public GetItem uses this class's reader. The internal
 * overload accepts any group handler, so the same layout can be filled another way.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.State;

namespace v2
{
    /// <summary>
    /// Векторная диаграмма: по фазам A, B, C напряжение, ток и их углы
    /// </summary>
    class StateVectItem
    {
        public static unsafe StateItem GetItem(int idItem)
        {
            return GetItem(idItem, GetVectEventExecute);
        }

        // тот же пункт с другим чтением (также у dlms_vers_v3.StateItemVect)
        internal static unsafe StateItem GetItem(int idItem, StateGroup.GetGroupValueExecute getGroupValue)
        {
            StateItem item = new StateItem(idItem, 11120, true);
            // One F2 viewer serves all twelve cells, and each parameter holds four references to
            // it, one per value.
            int viewer = item.AddViewer(new NumberEditor((double)0, (double)0, "F2"));

            StateGroup group = new StateGroup(11120);
            for (int i = 0; i < 4; i++)
                group.AddValue(11121 + i);
            for (int f = 0; f < 3; f++)
            {
                StateParametr parametr = new StateParametr(11111 + f, -1);
                for (int i = 0; i < 4; i++)
                    parametr.AddViewer(viewer);
                group.AddParametr(parametr);
            }
            group.OnGetGroupValue += getGroupValue;
            item.AddGroup(group);
            return item;
        }

        /// <summary>
        /// VECT_(f) - "u,i,au,ai": напряжение, ток, угол напряжения, угол тока фазы f (1..3)
        /// </summary>
        private static unsafe void GetVectEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string[] phases = new string[3];
            for (int f = 0; f < 3; f++)
                phases[f] = StateTools.ReadValue(string.Format("VECT_({0})", f + 1));

            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // ParametrID 0 to 2 picks the phase reply and ValueID 0 to 3 picks the field.
                // ParametrID 1 with ValueID 3 takes field 3 of VECT_(2). A null reply or a short
                // field list marks the cell as an error.
                string[] fields = phases[v->ParametrID] == null ? new string[0] : StateTools.Fields(phases[v->ParametrID]);
                if (v->ValueID < fields.Length)
                    StateTools.SetDouble(v, StateTools.ParseDouble(fields[v->ValueID]));
                else
                    StateTools.SetError(v);
            }
        }
    }
}
