/*
 * Builds the power-quality item: one value row, four parameters with caption ids 5823 to 5826, and
 * a two-item viewer (in norm, out of norm). The handler reads PKEST() once. For each value it
 * takes the bit whose position is the parameter's caption id minus 5823, and that bit selects
 * viewer item 0 or 1. StateItemDlmsV1Pke208 reuses the same SetPkeStates.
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
    partial class StateItemDlmsV1Pke
    {
        public unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 5821, true);
            State.StateGroup group = new TPO.State.StateGroup(5821);
            group.AddValue(6002);   
            {

                Config.FlagListEditor viewer = new Config.FlagListEditor();
                for (int i = 0; i < 2; i++)
                {
                    viewer.AddItem(7855 + i, 1);
                }
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetFixedEventExecute);
                item.AddViewer(viewer);
            }
            for (int i = 0; i < 4; i++)
            {
                State.StateParametr parametr;
                // Caption ids 5823 to 5826 select bits 0 to 3 in SetPkeStates, so the ids must
                // start at 5823.
                parametr = new TPO.State.StateParametr(5823 + i, 1);
                group.AddParametr(parametr);
                parametr.AddViewer(0);
            }
            item.AddGroup(group);
            return item;
        }

        /// <summary>
        /// Показатели качества PKEST(): шестнадцатеричное слово, бит (заголовок параметра - 5823) = 1 - показатель
        /// вне нормы (пункт 7856), 0 - в норме (пункт 7855)
        /// </summary>
        private static unsafe void GetFixedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetPkeStates((State.StateGroup)sender, values);
        }

        /// <summary>
        /// The group is needed to look up each value's parameter caption. The bit comes from the
        /// caption, not from ParametrID.
        /// </summary>
        internal static unsafe void SetPkeStates(State.StateGroup group, List<IntPtr> values)
        {
            string pke = StateTools.ReadValue("PKEST()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // A null reply marks every value as an error.
                if (pke == null)
                {
                    StateTools.SetError(v);
                    continue;
                }
                // Going by the caption lets a group skip bits. For example, caption 5827 gives bit
                // 4, and reply 10 (hex) shows item 1, out of norm.
                int bit = group.GetParametr(v->ParametrID).CaptionID - 5823;
                StateTools.SetItem(v, (int)((StateTools.ParseHex(pke) >> bit) & 1));
            }
        }
    }
}
