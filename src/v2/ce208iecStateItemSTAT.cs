/*
 * Builds the device state item: one value shown through a variants editor of 34 captions,
 * 9400..9433, filled from a 64-bit mask. The mask joins the 32-bit state word with one bit telling
 * whether the device answers STAMP().
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using System.Globalization;
using TPO;
using TPO.Config;
using TPO.State;

namespace v2
{
    unsafe partial class StateItemCE208iecSTAT
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem stateItem = new StateItem(idItem, 3750, true);
            PercentValueEditor editor = new PercentValueEditor();
            // Every option has the value 1; the mask bits, not these values, decide which captions
            // appear.
            for (int i = 0; i < 34; i++)
            {
                editor.AddItem(9400 + i, 1L);
            }
            stateItem.AddViewer(editor);

            StateGroup group_STAT = new StateGroup(3750);
            group_STAT.AddValue(6002);
            var param_STAT = new StateParametr(3750, -1);
            // Viewer 0 is the PercentValueEditor, the only viewer added to this item.
            param_STAT.AddViewer(0);
            group_STAT.AddParametr(param_STAT);
            group_STAT.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            stateItem.AddGroup(group_STAT);
            return stateItem;
        }

        private static unsafe void GetStateAndIsDKVZ(SESSION session, int* stateVal, bool* isDVKZ, int* model)
        {
            // Group reading fetches the state word (5001) and the model (5005) in one GROUP
            // command; otherwise STAT_() and MODEL() are read one by one. Both are parsed as hex.
            if (dll.IsGroupRead)
            {
                dll.GroupReadIecOld(session, "GROUP(5001()5005())");
                string stateStr = dll.GroupValuesIECOld.GetValues("5001", 0);
                string modelStr = dll.GroupValuesIECOld.GetValues("5005", 0);
                *stateVal = int.Parse(stateStr, NumberStyles.HexNumber);
                *model = int.Parse(modelStr, NumberStyles.HexNumber);
            }
            else
            {
                dll.Read("STAT_()");
                *stateVal = int.Parse(dll.valuesArr[0], NumberStyles.HexNumber);
                dll.Read("MODEL()");
                *model = int.Parse(dll.valuesArr[0], NumberStyles.HexNumber);
            }
            *isDVKZ = dll.ReadWithError("STAMP()") == 0;
        }

        /// <summary>
        /// Состояние: биты 0..31 слова STAT_() (или "5001" группового чтения) - пункты 9400..9431;
        /// пункт 9432 - счётчик отвечает на STAMP() (ДКВЗ есть), пункт 9433 - не отвечает
        /// </summary>
        private static unsafe void GetSTAT_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            int state, model;
            bool isDKVZ;
            GetStateAndIsDKVZ(Session, &state, &isDKVZ, &model);
            // The uint cast keeps a state with bit 31 set from sign-extending into the upper bits:
            // state 0x80000005 with a seal answer gives 0x180000005, which sets items 9400, 9402,
            // 9431 and 9432.
            ulong mask = (uint)state | (isDKVZ ? 1UL << 32 : 1UL << 33);
            for (int i = 0; i < values.Count; i++)
                StateTools.SetItems(StateSection.GetValue(values[i]), mask);
        }
    }
}
