using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using TPO.State;

namespace v0
{
    /// <summary>
    /// ПКЭ по напряжению фаз A, B, C: в норме / вне нормы (пункты 7855, 7856, как в StateItemDlmsV1Pke)
    /// </summary>
    class StateItemPkeVolta
    {
        public static unsafe StateItem GetItem(int idItem)
        {
            // This default form uses a fresh editor and the PKEU_() reader. The overload lets
            // other meter versions reuse the same layout.
            return GetItem(idItem, new FlagListEditor(), GetPkeVoltaEventExecute);
        }

        // тот же пункт с другим просмотрщиком флагов и чтением (также у dlms_vers_v3.StatePke)
        internal static unsafe StateItem GetItem(int idItem, FlagListEditor viewer, StateGroup.GetGroupValueExecute getGroupValue)
        {
            StateItem item = new StateItem(idItem, 11110, true);
            for (int i = 0; i < 2; i++)
                viewer.AddItem(7855 + i, 1);
            item.AddViewer(viewer);

            StateGroup group = new StateGroup(11110);
            group.AddValue(6002);
            // There are three parameters, 11111..11113, in phase order A, B, C. The reader takes
            // the bit from the parameter's position, so this order is the bit order.
            for (int i = 0; i < 3; i++)
            {
                StateParametr parametr = new StateParametr(11111 + i, -1);
                parametr.AddViewer(0);
                group.AddParametr(parametr);
            }
            group.OnGetGroupValue += getGroupValue;
            item.AddGroup(group);
            return item;
        }

        /// <summary>
        /// PKEU_() - шестнадцатеричное слово: бит f = 1 - напряжение фазы f вне нормы
        /// </summary>
        private static unsafe void GetPkeVoltaEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string pke = StateTools.ReadValue("PKEU_()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // Here the bit index is ParametrID, the position in the group, not the caption.
                // For example, the word "5" marks phases A and C out of norm.
                if (pke == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetItem(v, (int)((StateTools.ParseHex(pke) >> v->ParametrID) & 1));
            }
        }
    }
}
