/*
 * Builds the tariff item: one value row and one parameter with a flag-list viewer of 13 items.
 * These are ids 3751 to 3763, the same ids as the first 13 status items. The handler fills the
 * value from the status word, limited to 13 bits.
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
    partial class StateItemDlmsV1Tarif
    {
        public unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 2008, true);

            {
                Config.FlagListEditor viewer = new Config.FlagListEditor();
                // Item i stands for bit i. The 13 here matches the bit count passed to
                // SetStatusWord.
                for (int i = 0; i < 13; i++)
                {
                    viewer.AddItem(3751 + i, 1);
                }
                item.AddViewer(viewer);
            }

            State.StateGroup group = new TPO.State.StateGroup(2008);
            group.AddValue(6002);
            {
                State.StateParametr parametr = new State.StateParametr(2008, -1);
                parametr.AddViewer(0);
                group.AddParametr(parametr);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
                item.AddGroup(group);
            }
            return item;
        }
        private static ConfigEditor CreateStringEditor()
        {
            return new TPO.Config.TextEditor(0, 0);
        }

        /// <summary>
        /// Состояние тарифов - младшие 13 бит слова состояния STAT_() (пункты 3751..3763)
        /// </summary>
        private static unsafe void GetSTAT_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            StateTools.SetStatusWord(values, 13);
        }
    }
}
