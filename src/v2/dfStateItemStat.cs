/*
 * Builds the status state item with three flag groups and two simple groups; each flag group is
 * decoded from one hexadecimal meter reply. STAT_() fills three values through two viewers and
 * CPHAS() fills one value as a per-phase state grid. COVER() fills one value of seven flags. V_BAT
 * and TSTOF are added through StateTools.AddSimpleGroup. Each handler reads its reply once and
 * sets every requested value from it, or marks it as an error when the reply is missing.
 */
using TPO;
using System;
using System.Collections.Generic;
using TPO.Config;
using TPO.Data;
using TPO.State;
using static ce308.Prot;

namespace v2
{
    unsafe partial class StateItemStat
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 3750, true);
            //Вывод в параграфе "Статус" вьювер выводит полоску
            TPO.Config.FlagListEditor imageViewer_129 = new TPO.Config.FlagListEditor();
                // The loop adds 14 items, 1170 to 1183.
                for (int j = 0; j < 15-1; j += 1)
                {
                    imageViewer_129.AddItem(1170 + j, 1);
                }
            // The return value is ignored because the literal indices 0 and 1 below assume this
            // and the next viewer are the first two added to the item.
            item.AddViewer(imageViewer_129);

            //Вывод в параграфе "Статус" вьювер выводит флажки
            TPO.Config.FlagListEditor imageViewer_11711 = new TPO.Config.FlagListEditor();
                imageViewer_11711.AddItem(1190, 1);
                imageViewer_11711.AddItem(1191,1);
                imageViewer_11711.AddItem(2205, 1);
            item.AddViewer(imageViewer_11711);

            StateGroup sgroup1 = new StateGroup(3750);
                     sgroup1.AddValue(3750);
                     sgroup1.AddValue(1700);
                     sgroup1.AddValue(1701);
                     // Value 3750 uses viewer 0, while values 1700 and 1701 share viewer 1.
                     StateParametr parametr = new StateParametr(3750, -1);
                     parametr.AddViewer(0);
                     parametr.AddViewer(1);
                     parametr.AddViewer(1);
                     sgroup1.AddParametr(parametr);
                     sgroup1.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            item.AddGroup(sgroup1);


            // Вывод текущих состояний фаз в параграфе "Статус" вьювер с выводом кода. 
            TPO.Config.FlagListEditor imageViewer_CPH = new TPO.Config.FlagListEditor();
            // Twelve items, four per phase: phase f in state s maps to item 4f + s.
            for (int j = 0; j < 12; j++)
            {
                imageViewer_CPH.AddItem(458 + j, 1);
            }
            int idViewerCPH = item.AddViewer(imageViewer_CPH);

            StateGroup sgroupDgn = new StateGroup(470);
                     sgroupDgn.AddValue(6002);
                     StateParametr paramDgn = new StateParametr(470,-1);
                     paramDgn.AddViewer(idViewerCPH);
                     sgroupDgn.AddParametr(paramDgn);
                     sgroupDgn.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetCPHASEventExecute);
            item.AddGroup(sgroupDgn);




            //Вывод в параграфе "Статус" вьювер выводит  вскрытие
            TPO.Config.FlagListEditor imageViewer_11711COVER = new TPO.Config.FlagListEditor();
                for (int j = 0; j < 7; j += 1)
                {
                    imageViewer_11711COVER.AddItem(481 + j, 1);
                }
            int idImageViewer = item.AddViewer(imageViewer_11711COVER);

            StateGroup sgroupCOVERS = new StateGroup(480);
                     sgroupCOVERS.AddValue(6002);
                     StateParametr parameterCOVERS = new StateParametr(480, -1);
                     parameterCOVERS.AddViewer(idImageViewer);
                     sgroupCOVERS.AddParametr(parameterCOVERS);
                     sgroupCOVERS.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetCOVEREventExecute);
            item.AddGroup(sgroupCOVERS);

            TPO.StateTools.AddSimpleGroup(item, 1193, 1193, "V_BAT");
            TPO.StateTools.AddSimpleGroup(item, 1195, 1195, "TSTOF");
            return item;
        }

        /// <summary>
        /// STAT_() - "w0,w1,w2" шестнадцатеричные: w0 - 14 бит состояния (значение 3750, пункты 1170..1183),
        /// w1, w2 - по 3 флага (значения 1700, 1701, пункты 1190, 1191, 2205)
        /// </summary>
        private static unsafe void GetSTAT_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string stat = StateTools.ReadValue("STAT_()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                string[] fields = stat == null ? new string[0] : StateTools.Fields(stat);
                // ValueID picks the field. Field 0 is masked to 14 bits, and fields 1 and 2 to 3
                // bits.
                if (v->ValueID >= fields.Length)
                    StateTools.SetError(v);
                else
                    StateTools.SetItems(v, StateTools.ParseHex(fields[v->ValueID]) & StateTools.BitMask(v->ValueID == 0 ? 14 : 3));
            }
        }

        /// <summary>
        /// CPHAS() - шестнадцатеричное: по 2 бита состояния на фазу (фаза f - биты 2f, 2f+1);
        /// пункт фазы f с состоянием s - 4f+s (пункты 458..469)
        /// </summary>
        private static unsafe void GetCPHASEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string cphas = StateTools.ReadValue("CPHAS()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                if (cphas == null)
                {
                    StateTools.SetError(v);
                    continue;
                }
                // Each phase's 2-bit state sets exactly one bit. Reply "24" is 36, binary 100100.
                // Phase 0 has state 0 and sets bit 0, phase 1 has state 1 and sets bit 5, and
                // phase 2 has state 2 and sets bit 10. The mask is 1 + 32 + 1024 = 1057. Reply
                // bits above bit 5 are ignored.
                ulong phases = StateTools.ParseHex(cphas);
                ulong mask = 0;
                for (int f = 0; f < 3; f++)
                    mask |= 1UL << (4 * f + (int)((phases >> (2 * f)) & 3));
                StateTools.SetItems(v, mask);
            }
        }

        /// <summary>
        /// COVER() - шестнадцатеричное: бит i - вскрытие i (пункты 481..487)
        /// </summary>
        private static unsafe void GetCOVEREventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string cover = StateTools.ReadValue("COVER()");
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                if (cover == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetItems(v, StateTools.ParseHex(cover) & StateTools.BitMask(7));
            }
        }
    }
}
