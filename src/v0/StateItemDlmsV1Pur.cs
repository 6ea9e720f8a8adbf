/*
 * Builds the prepayment item: one value row and two numeric parameters shown through a
 * DoubleViewer created with bounds -10000000000 and 10000000000. On refresh the handler reads
 * PRPAY() once. It puts reply field 0 into the first parameter and field 1 into the second.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.State;
using State = TPO.State;
using Config = TPO.Config;

namespace v0
{
    partial class StateItemDlmsV1Pur
    {
        public unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 5376, true);

            State.StateGroup group = new State.StateGroup(5369);
            group.AddValue(6002);

            {
                DoubleViewer viewer = new DoubleViewer(-10000000000, 10000000000);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetFixedEventExecute);
                item.AddViewer(viewer);
            }

            {
                // Reply fields are matched by ParametrID, so 5372 must be added before 5373.
                State.StateParametr parametr = new State.StateParametr(5372, -1);
                group.AddParametr(parametr);
                parametr.AddViewer(0);
                
            }
            {

                State.StateParametr parametr = new State.StateParametr(5373, -1);
                group.AddParametr(parametr);
                parametr.AddViewer(0);
            }

            item.AddGroup(group);
            return item;
        }


        /// <summary>
        /// Предоплата PRPAY(): два числа через запятую - параметры 5372 и 5373
        /// </summary>
        private static unsafe void GetFixedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string pay = StateTools.ReadValue("PRPAY()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // A null reply gives no fields, so both parameters become errors.
                string[] fields = pay == null ? new string[0] : StateTools.Fields(pay);
                // A reply with only one number fills 5372 and marks 5373 as an error.
                if (v->ParametrID >= fields.Length)
                    StateTools.SetError(v);
                else
                    StateTools.SetDouble(v, StateTools.ParseDouble(fields[v->ParametrID]));
            }
        }
    }
}
