/*
 * Defines the general state item, which shows three elapsed-time counters. Each of its three
 * groups holds one text value. A shared handler reads the matching class 3 register in seconds and
 * formats it as hours, minutes and seconds.
 */
using TPO;
using TPO.Config;
using TPO.State;
using System;
using System.Collections.Generic;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    unsafe partial class StateGeneral
    {
        public static StateItem GetItem(int idItem)
        {
            // NeedOpenSession is false because the handler opens its own DLMS access when it reads
            // registers.
            StateItem group = new StateItem(idItem, 3500, true);
            group.NeedOpenSession = false;
            UnsignedEditor global = new UnsignedEditor(0, 50);
            // This is viewer 0 of the item, which each group's parameter refers to through
            // AddViewer(0).
            group.AddViewer(global);

            // The first group shows value id 10204 under caption 10691. The other two reuse their
            // caption id as the value id.
            group.AddGroup(GetGroup(10691, 10204));

 
            group.AddGroup(GetGroup(10692, 10692));

            group.AddGroup(GetGroup(10693, 10693));

            return group;
        }

        public static unsafe StateGroup GetGroup(int groupCaptionId, int valueId)
        {
            StateGroup group = new StateGroup(groupCaptionId);
            group.AddValue(6002);
            group.OnGetGroupValue += GetPeredEventExecute;


            StateParametr work_HH = new StateParametr(valueId, -1);
            work_HH.AddViewer(0);
            group.AddParametr(work_HH);

            return group;
        }

        /// <summary>
        /// Время работы (регистры IC3, секунды) в виде "ч:мм:сс": группа 10691 - время работы счётчика 0.0.96.8.0.255,
        /// 10692 - время работы от батареи 0.0.96.6.0.255, 10693 - оставшееся время работы батареи 0.0.96.6.6.255
        /// </summary>
        private static readonly string[] workObis = { "0.0.96.8.0.255", "0.0.96.6.0.255", "0.0.96.6.6.255" };

        /// <summary>
        /// v-&gt;GroupID is used directly as the index into workObis, so the groups and the array
        /// entries have to stay in the same order. A missing or negative reading shows an error.
        /// Any other reading is rounded to whole seconds.
        /// </summary>
        private static unsafe void GetPeredEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                double? sec = StateTools.GetDlmsRegister(Session, workObis[v->GroupID]);
                if (sec == null || sec < 0)
                    StateTools.SetError(v);
                else
                    StateTools.SetText(v, SecToDT((UInt64)Math.Round(sec.Value)));
            }
        }

        /// <summary>
        /// Hours are not wrapped at 24. For example, 3725 gives "1:02:05" and 90000 gives
        /// "25:00:00".
        /// </summary>
        private static String SecToDT(UInt64  sec)
        {
            UInt64 i;
            i = sec / 3600;
            return (String.Format("{0}:{1:D2}:{2:D2}", i, (sec - i * 3600) / 60, sec - (sec / 60) * 60));
        }
    }
}
