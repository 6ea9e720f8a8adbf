/*
 * Builds the relay item for four relays, each with three value rows: output state, control state
 * and control mode. Three viewers are added in that order: output flags, control flags and text.
 * Every relay parameter refers to all three, so row k uses viewer k. On refresh the handler reads
 * the relay replies through StateItemDlmsV1Rele.ReadReleStates. It finds each relay's reply by its
 * position among the RELE_ answers.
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
    partial class StateItemDlmsV1ReleSpodes
    {
        public unsafe static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 3850, true);
            {
                Config.FlagListEditor viewer = new Config.FlagListEditor();
                viewer.AddItem(3851, 1);
                viewer.AddItem(3852, 1);
                viewer.AddItem(3854, 1);
                item.AddViewer(viewer);
            }

            {
                Config.FlagListEditor viewer = new Config.FlagListEditor();
                viewer.AddItem(3855, 1);
                viewer.AddItem(3856, 1);
                viewer.AddItem(3857, 1);
                item.AddViewer(viewer);
            }
            // Viewer 2 is a plain text editor for the mode row, which shows the reply field as it
            // comes.
            item.AddViewer(new Config.TextEditor(0, 0));
        {
            State.StateGroup group = new TPO.State.StateGroup(3850);
            group.AddValue(3858);
            group.AddValue(3859);
            group.AddValue(3860);
            for (int i = 0; i < 4; i++)
            {
                // Parameters 3101 to 3104 get ParametrIDs 0 to 3. The handler uses that number as
                // the position of the matching RELE_ answer.
                TPO.State.StateParametr parametr = new TPO.State.StateParametr(3101+i, 0);
                parametr.AddViewer(0);        
                parametr.AddViewer(1);
                parametr.AddViewer(2);
                group.AddParametr(parametr);
            }
            group.OnGetGroupValue += new State.StateGroup.GetGroupValueExecute(GetRele_EventExecute);
            item.AddGroup(group);
        }
            return item;
        }

        /// <summary>
        /// Состояние реле 1..4: RELE_(n) -> "s,c,m": значение 3858 - состояние выхода s (как в StateItemDlmsV1Rele),
        /// 3859 - состояние управления c (0..2, пункты 3855..3857), 3860 - режим управления m текстом
        /// </summary>
        private static unsafe void GetRele_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            // The group's parameter count, four here, is passed on, so the read is sized to the
            // relays built above.
            List<ReadValue> readList = StateItemDlmsV1Rele.ReadReleStates(Session, ((State.StateGroup)sender).ParameterCount);
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // A relay with no matching answer gets an empty string.
                string rele = GroupReadTools.GetReadValue("RELE_", v->ParametrID, readList);
                // An error reply gives no fields, so every row of that relay is marked as an
                // error.
                string[] fields = StateTools.IsError(rele) ? new string[0] : StateTools.Fields(rele);
                // A short reply marks only the rows it lacks. For example, "1,0" fills rows 0 and
                // 1 and marks row 2 as an error.
                if (v->ValueID >= fields.Length)
                {
                    StateTools.SetError(v);
                    continue;
                }
                switch (v->ValueID)
                {
                    case 0:
                        StateTools.SetItem(v, StateItemDlmsV1Rele.ReleStateItem(fields[0]));
                        break;
                    case 1:
                        // int.Parse throws on a non-numeric field. A number outside 0 to 2 has no
                        // item in viewer 1 and becomes an error.
                        int c = int.Parse(fields[1]);
                        if (c >= 0 && c <= 2)
                            StateTools.SetItem(v, c);
                        else
                            StateTools.SetError(v);
                        break;
                    default:
                        StateTools.SetText(v, fields[2]);
                        break;
                }
            }
        }
    }
}
