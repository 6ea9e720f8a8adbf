/*
 * Defines the power quality state item for the phase voltages. The item layout comes from v0, and
 * the handler here sets a flag per phase by comparing each voltage with the nominal voltage.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.State;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    unsafe class StatePke
    {
        /// <summary>
        /// ПКЭ по напряжению фаз A, B, C: в норме / вне нормы (пункты 7855, 7856)
        /// </summary>
        public static StateItem GetItem(int idItem)
        {
            StateItem item = v0.StateItemPkeVolta.GetItem(idItem, new TPO.Config.FlagListEditor(), GetPkeEventExecute);
            // The handler reads registers itself, so the item does not ask for an open session.
            item.NeedOpenSession = false;
            return item;
        }

        /// <summary>
        /// Напряжение фазы f (1.0.32/52/72.7.0.255, IC3) вне нормы, если отклоняется от номинального
        /// (1.0.0.6.0.255, IC3) больше чем на 10 %
        /// </summary>
        private static void GetPkeEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Read once before the loop and shared by all three phases. If it is missing, every
            // value shows an error.
            double? nominal = StateTools.GetDlmsRegister(Session, "1.0.0.6.0.255");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                double? u = StateTools.GetDlmsRegister(Session, string.Format("1.0.{0}.7.0.255", 32 + 20 * v->ParametrID));
                if (nominal == null || u == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetItem(v, Math.Abs(u.Value - nominal.Value) > 0.1 * nominal.Value ? 1 : 0);
            }
        }

        private static String SecToDT(UInt64 sec)
        {
            UInt64 i;
            i = sec / 3600;
            return (String.Format("{0}:{1:D2}:{2:D2}", i, (sec - i * 3600) / 60, sec - (sec / 60) * 60));
        }


    }
}
