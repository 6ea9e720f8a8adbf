/*
 * Builds the same power-quality item as StateItemDlmsV1Pke, but with only two parameters. The
 * handler reuses StateItemDlmsV1Pke.SetPkeStates, which takes the bit from the caption id minus
 * 5823. So these parameters read bits 0 and 4, even though their ParametrIDs are 0 and 1.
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
    partial class StateItemDlmsV1Pke208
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

            {
                State.StateParametr parametr;
                parametr = new TPO.State.StateParametr(5823, 1);
                group.AddParametr(parametr);
                parametr.AddViewer(0);

                State.StateParametr parametr2;
                // Changing this caption id changes the bit that is read. SetPkeStates subtracts
                // 5823, so 5827 reads bit 4.
                parametr2 = new TPO.State.StateParametr(5827, 1);
                group.AddParametr(parametr2);
                parametr2.AddViewer(0);
            }
            item.AddGroup(group); 
           
            return item;
        }

        /// <summary>
        /// Показатели качества PKEST() (параметры 5823 и 5827 - биты 0 и 4)
        /// </summary>
        private static unsafe void GetFixedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // sender is the group built in GetItem. SetPkeStates needs it to find each parameter's
            // caption.
            StateItemDlmsV1Pke.SetPkeStates((State.StateGroup)sender, values);
        }
    }
}
