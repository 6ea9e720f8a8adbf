/*
 * Builds the status item from StateItemDlmsV1State and adds a temperature group. Group 3750 shows
 * the 56-bit status word through the flag list. Group 445 has a string viewer and one parameter
 * that shows the TERMO() reply as text. Each group has its own handler.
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
    partial class StateItemDlmsV1StateSPODES
    {
        
        public  unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 3750, true);

            {
                Config.FlagListEditor viewer = new Config.FlagListEditor();
                for (int i = 0; i < 56; i++)
                {
                    // The 56 items match the 56 bits passed to SetStatusWord, and item i stands
                    // for bit i.
                    viewer.AddItem(3751 + i, 1);
                }
                item.AddViewer(viewer);
            }
        {
            State.StateGroup group = new TPO.State.StateGroup(3750);
            group.AddValue(6002);
            {
                State.StateParametr parametr = new State.StateParametr(3750, -1);
                parametr.AddViewer(0);
                group.AddParametr(parametr);
                group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
                item.AddGroup(group);
            }
        }
        {
            ConfigEditor cet = TPO.StateTools.CreateStringEditor();
            // The string viewer is added after the flag list. Parameter 445 refers to it through
            // the returned index h1, while the status parameter uses viewer 0.
            int h1 = item.AddViewer(cet);
            State.StateGroup group = new TPO.State.StateGroup(445);
            group.AddValue(6002);
            State.StateParametr parametr = new State.StateParametr(445, -1);
            parametr.AddViewer(h1);
            group.AddParametr(parametr);
            group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetTermoExecute);
            item.AddGroup(group);
        }
            return item;
        }


        /// <summary>
        /// Слово состояния STAT_(): бит i - пункт i просмотрщика (56 пунктов)
        /// </summary>
        private static unsafe void GetSTAT_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            StateTools.SetStatusWord(values, 56);
        }

        /// <summary>
        /// Температура TERMO() - текстом, как её даёт счётчик
        /// </summary>
        private static unsafe void GetTermoExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Read once per refresh. A null reply marks every value as an error; otherwise the
            // reply is shown unchanged.
            string termo = StateTools.ReadValue("TERMO()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                if (termo == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetText(v, termo);
            }
        }
    }
}
