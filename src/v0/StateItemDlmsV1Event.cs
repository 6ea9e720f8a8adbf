/*
 * Builds the fixed-events item: two value rows, 7491 and 7492, each showing one event word from
 * EVENT() through a flag-list viewer. The viewer has 32 event items followed by one extra item.
 * The handler passes the word as a bit set, so bit i selects item i. A zero word is replaced by
 * bit 32, which selects only the extra item.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using TPO;
using TPO.Config;
using TPO.State;
using State = TPO.State;
using Config = TPO.Config;
namespace v0
{
    partial class StateItemDlmsV1Event
    {
        public  unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 7490, true);

            {
                State.StateGroup group = new TPO.State.StateGroup(7490);
                group.AddValue(7491);
                group.AddValue(7492);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetFixedEventExecute);
                {
                    FlagListEditor viewer = new FlagListEditor();
                    // The order of items is the bit mapping. Items 5601 to 5632 stand for bits 0
                    // to 31, so item 4276 must come last, at position 32.
                    for (int i = 0; i < 32; i++)
                    {
                        viewer.AddItem(5601 + i, 1);
                    }
                    viewer.AddItem(4276, 1);
                    item.AddViewer(viewer);
                }
                {
                    State.StateParametr parametr = new State.StateParametr(7490, -1);
                    parametr.AddViewer(0);
                    parametr.AddViewer(0);
                    group.AddParametr(parametr);
                }
                item.AddGroup(group);
            }
            return item;
        }
        private  unsafe static void EventValueToBuffer(byte* valueBuffer, int val)
        {
            int[] array = new int[1];
            array[0] = val;
            BitArray array2 = new BitArray(array);
            bool[] array3 = new bool[array2.Count];
            array2.CopyTo(array3, 0);
            for (int i = 0; i < 32; i++)
            {
                *(((bool*)valueBuffer)) = array3[i];
                valueBuffer++;
            }
            if (val == 0)
                *valueBuffer = 1;
        }

        /// <summary>
        /// Зафиксированные события EVENT(): два шестнадцатеричных слова событий через запятую (значения 7491, 7492).
        /// Бит i слова - событие с кодом i+1 (пункт 5601+i); слово 0 - пункт "нет событий".
        /// Просмотрщик флагов (список) получает пункты битами в Value.
        /// </summary>
        private static unsafe void GetFixedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string events = StateTools.ReadValue("EVENT()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // A null reply gives no fields, so every row is marked as an error.
                string[] fields = events == null ? new string[0] : StateTools.Fields(events);
                // ValueID 0 takes the first word and 1 the second. A reply with only one word
                // marks row 7492 as an error.
                if (v->ValueID >= fields.Length)
                {
                    StateTools.SetError(v);
                    continue;
                }
                uint word = (uint)StateTools.ParseHex(fields[v->ValueID]);
                // For example, word 0x5 selects items 0 and 2 (codes 1 and 3). Word 0 becomes 1UL
                // << 32 and selects only item 4276.
                StateTools.SetItems(v, word != 0 ? word : 1UL << 32);
            }
        }
    }
}
