/*
 * Builds state item 453, whose single group holds four parameters with IDs 454 to 457. When the
 * host asks for a value, the handler fills it by reading a pulse ratio from the meter over DLMS
 * (IC1, attribute 2).
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.State;

namespace dlms_vers_v0
{
    unsafe partial class StateItemDlmsV1ImpPered
    {
        public static TPO.State.StateItem GetItem(int idItem)
        {
            TPO.State.StateItem item = new StateItem(idItem, 453, true);
            item.NeedOpenSession = false;

            TPO.State.StateGroup group = new StateGroup(453);
            group.AddValue(6002);
            group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPeredEventExecute);

            TPO.State.StateParametr param;

            TPO.Config.NumberEditor PereConf = new TPO.Config.NumberEditor(0, 50);
            item.AddViewer(PereConf);
       

            // Each pass adds one parameter, so there are four in all, matching the four entries of
            // constE.
            for (int i = 0; i < 4; i++)
            {
                param = new StateParametr(454 + i, -1);
                param.AddViewer(0);
                group.AddParametr(param);
            }
            item.AddGroup(group);

            return item;
        }

        /// <summary>
        /// Передаточные числа импульсов (IC1, атрибут 2): параметр i (454 + i) - 1.0.0.3.E.255, E = 3, 4 (поверочный
        /// выход активной и реактивной энергии), 6, 7 (импульсный выход активной и реактивной энергии)
        /// </summary>
        private static readonly int[] constE = { 3, 4, 6, 7 };

        private static unsafe void GetPeredEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // constE is indexed by the value's ParametrID, which must be 0 to 3: for
                // ParametrID 1 the object read is 1.0.0.3.4.255. Each requested value makes its
                // own read.
                dlms_vers.VARVALUE_CS constant = StateTools.GetDlms(Session, string.Format("1.0.0.3.{0}.255", constE[v->ParametrID]), 1, 2);
                // A failed read marks only this value as an error, and the loop goes on with the
                // others.
                if (constant == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetDouble(v, constant.DoubleValue);
            }
        }
    }
}
