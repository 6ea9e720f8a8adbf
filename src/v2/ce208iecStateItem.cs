/*
 * Builds two state items that show the device's event registers and its seal. Register groups call
 * SetRegisters, which reads REGnn() once per parameter and splits the reply into a registration
 * time (value 0, text) and a level (value 1, percent viewer 0..10). GetItem covers registers
 * 2..15, plus register 1 in its own group. GetElPlItem covers registers 12 and 13, plus the
 * STAMP() text.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO;
using TPO.Config;
using TPO.State;

namespace v2
{
    unsafe partial class StateItemCE208iecRegistr
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem stateItem = new StateItem(idItem, 9383, true);
            int viewerStr = stateItem.AddViewer(StateTools.CreateStringEditor());
            // Both viewers go to every register parameter: the string viewer for the time and the
            // percent viewer for the level.
            int viewerPercent = stateItem.AddViewer(new PercentEditor(0, 10));
            StateGroup group_Reset = new StateGroup(9383);
            group_Reset.AddValue(9454);
            group_Reset.AddValue(9455);
            // Fourteen parameters with captions 9460..9473 map to REG02..REG15 through the caption
            // minus 9458.
            for (int i = 0; i < 0x0e; i++)
            {
                var param = new StateParametr(9460 + i, -1);
                param.AddViewer(viewerStr);
                param.AddViewer(viewerPercent);
                group_Reset.AddParametr(param);
            }
            group_Reset.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            stateItem.AddGroup(group_Reset);
            
            StateGroup group_AL1 = new StateGroup(9451);
            group_AL1.AddValue(9454);
            group_AL1.AddValue(9453);
            var param_AL1 = new StateParametr(9453, -1);
            param_AL1.AddViewer(viewerStr);
            param_AL1.AddViewer(viewerPercent);
            group_AL1.AddParametr(param_AL1);
            // Register 1 is fixed here, so this group reads REG01 whatever its parameter caption
            // is.
            group_AL1.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetOneRegTime_EventExecute);
            stateItem.AddGroup(group_AL1);

            return stateItem;
        }

        public static StateItem GetElPlItem(int idItem)
        {
            StateItem stateItem = new StateItem(idItem, 9386, true);
            int viewerStr = stateItem.AddViewer(StateTools.CreateStringEditor());
            int viewerPercent = stateItem.AddViewer(new PercentEditor(0, 10));

            // Seal group with a single value, 6002, and a text-only parameter.
            StateGroup group_AL2 = new StateGroup(9482);
            group_AL2.AddValue(6002);
            var param_AL2 = new StateParametr(9481, -1);
            param_AL2.AddViewer(viewerStr);
            group_AL2.AddParametr(param_AL2);
            group_AL2.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetStatStampEventExecute);
            stateItem.AddGroup(group_AL2);

            StateGroup group_Reset = new StateGroup(9383);
            group_Reset.AddValue(9454);
            group_Reset.AddValue(9455);
            // Captions 9470 and 9471 give 9470 - 9458 = 12 and 13, so this group reads REG12 and
            // REG13.
            for (int i = 0; i < 2; i++)
            {
                var param = new StateParametr(9470 + i, -1);
                param.AddViewer(viewerStr);
                param.AddViewer(viewerPercent);
                group_Reset.AddParametr(param);
            }
            group_Reset.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetSTAT_Reg12_EventExecute);
            stateItem.AddGroup(group_Reset);

            return stateItem;
        }

        /// <summary>
        /// Регистры REG02..REG15 (параметр с заголовком 9458+n - регистр n)
        /// </summary>
        private static unsafe void GetSTAT_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetRegisters((StateGroup)sender, values, 0);
        }

        /// <summary>
        /// Регистры 12 и 13 (ПТС щита КВЗ; параметры 9470, 9471)
        /// </summary>
        private static unsafe void GetSTAT_Reg12_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetRegisters((StateGroup)sender, values, 0);
        }

        /// <summary>
        /// Регистр REG01 (группа одного регистра, параметр 9453)
        /// </summary>
        private static unsafe void GetOneRegTime_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            SetRegisters((StateGroup)sender, values, 1);
        }

        /// <summary>
        /// Пломба STAMP() - текстом, как её даёт счётчик; нет ответа - ошибка
        /// </summary>
        private static unsafe void GetStatStampEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // The seal counts as read only when the call returns 0, a value came back, and that
            // value is not an error marker.
            bool isStamp = dll.ReadWithError("STAMP()") == 0 && dll.valuesArr.Count > 0 && !StateTools.IsError(dll.valuesArr[0]);
            string stamp = isStamp ? dll.valuesArr[0] : null;
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                if (stamp == null)
                    StateTools.SetError(v);
                else
                    StateTools.SetText(v, stamp);
            }
        }

        /// <summary>
        /// REGnn() - "tttttttt,l": t - время регистрации, секунды от 01.01.2000 (шестнадцатеричное) - значение 0 текстом;
        /// l - уровень 0..10 - значение 1 (процентный просмотрщик). register = 0 - номер регистра по заголовку параметра.
        /// </summary>
        private static unsafe void SetRegisters(StateGroup group, List<IntPtr> values, int register)
        {
            // Caches the split reply per parameter, so the two values of one parameter cost a
            // single REGnn() read.
            Dictionary<int, string[]> answers = new Dictionary<int, string[]>();
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                string[] fields;
                if (!answers.TryGetValue(v->ParametrID, out fields))
                {
                    // For example, caption 9465 gives 9465 - 9458 = 7 and the command "REG07()"; a
                    // non-zero register argument overrides the caption.
                    int number = register != 0 ? register : group.GetParametr(v->ParametrID).CaptionID - 9458;
                    string answer = StateTools.ReadValue(string.Format("REG{0:D2}()", number));
                    // No reply becomes an empty field array, which turns every value of that
                    // parameter into an error below.
                    fields = answer == null ? new string[0] : StateTools.Fields(answer);
                    answers[v->ParametrID] = fields;
                }
                // Value IDs beyond the fields in the reply are errors. Value 0 shows the hex
                // seconds as a date, and value 1 shows field 1 as a number, so "1A2B3C4D,7" gives
                // level 7.
                if (v->ValueID >= fields.Length)
                    StateTools.SetError(v);
                else if (v->ValueID == 0)
                    StateTools.SetText(v, Tools.ParseStp32hex(fields[0]).ToString("dd.MM.yyyy HH:mm:ss"));
                else
                    StateTools.SetNumber(v, long.Parse(fields[1]));
            }
        }
    }
}
