/*
 * Builds the relay state item for the state section: a StateItem with a two-entry flag viewer and
 * one group whose value comes from GetReleSMP_EventExecute. The handler reads the output state
 * once per call and writes the same result into every requested value.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.State;
using TPO.Config;
using TPO.Data;

namespace dlms_vers_v2
{
    unsafe partial class StateItemSMPRele
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem item2 = new StateItem(idItem,
                                    3853,
                                    true);
            item2.NeedOpenSession = false;

            TPO.Config.FlagListEditor cfg_Rele = new FlagListEditor();

            // Both flag entries carry the value 1.
            cfg_Rele.AddItem(8103, 1L);
            cfg_Rele.AddItem(8104, 1L);

            item2.AddViewer(cfg_Rele);

            StateGroup stateGrp = new StateGroup(3850);

            stateGrp.AddValue(6002);


            StateParametr stPrmRele = new StateParametr(3853, 0);

            stPrmRele.AddViewer(0);

            stateGrp.AddParametr(stPrmRele);
            // The group value is produced on demand by GetReleSMP_EventExecute through this event
            // subscription.
            stateGrp.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetReleSMP_EventExecute);

            item2.AddGroup(stateGrp);

            return item2;
        }

        /// <summary>
        /// Состояние реле нагрузки - выход разъединителя 0.0.96.3.10.255 (IC70, атрибут 2 output_state):
        /// false - отключено (пункт 8103), true - включено (пункт 8104)
        /// </summary>
        private static unsafe void GetReleSMP_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // A single read serves all values. A null result marks each value as an error; any
            // nonzero IntValue is reported as 1, and zero as 0.
            dlms_vers.VARVALUE_CS output = StateTools.GetDlms(Session, "0.0.96.3.10.255", 70, 2);
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                if (output == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetItem(v, output.IntValue != 0 ? 1 : 0);
            }
        }
    }

}
