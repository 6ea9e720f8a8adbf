/*
 * Builds state item 2008 for tariff state. It has a viewer of 13 flags and one parameter, whose
 * value is read from the meter's status word 0.0.96.5.0.255 and cut to its low 13 bits.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.State;

namespace dlms_vers_v0
{
    unsafe partial class StateItemDlmsV1Tarif
    {
        //Состояние тарифов
        public static TPO.State.StateItem GetItem(int idItem)
        {
            TPO.State.StateGroup group;

            TPO.State.StateItem item = new TPO.State.StateItem(idItem, 2008, true);
            item.NeedOpenSession = false;

            TPO.State.StateParametr param;

            TPO.Config.FlagListEditor statConf = new TPO.Config.FlagListEditor();

            // Thirteen flags with captions 3751 to 3763, each with value 1, one for each bit the
            // mask keeps.
            for (int i = 0; i < 13; i++)
                statConf.AddItem(i + 3751, 1);
            
            item.AddViewer(statConf);


            group = new TPO.State.StateGroup(2008);
            group.AddValue(6002);
            param = new TPO.State.StateParametr(2008, -1);
            param.AddViewer(0);
            group.AddParametr(param);
            group.OnGetGroupValue += new TPO.State.StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            item.AddGroup(group);
            return item;
        }

        /// <summary>
        /// Gives a number editor with both limits set to 0.
        /// </summary>
        private static TPO.Config.ConfigEditor CreateStringEditor()
        {
            return new TPO.Config.NumberEditor(0, 0);
        }

        /// <summary>
        /// Состояние тарифов - младшие 13 бит слова состояния счётчика 0.0.96.5.0.255 (IC1, атрибут 2; пункты 3751..3763)
        /// </summary>
        private static unsafe void GetSTAT_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // The status word is read once before the loop and serves every requested value, so a
            // failed read marks all of them as errors.
            dlms_vers.VARVALUE_CS stat = StateTools.GetDlms(Session, "0.0.96.5.0.255", 1, 2);
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // On success, bits 13 and above are dropped: a status word of 0x2005 gives 0x0005.
                if (stat == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetItems(v, StateTools.DlmsBits(stat) & StateTools.BitMask(13));
            }
        }
    }
}
