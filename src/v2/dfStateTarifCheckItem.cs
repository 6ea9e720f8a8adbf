/*
 * Shows which tariff the daily schedule assigns to the current meter time, as one marked cell in a
 * 15-item flag grid. The handler reads WATCH(), passes the parsed time to
 * CurrentStateItem.GetScheduleTariff and marks the item for the result.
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
    unsafe partial class StateTarifCheckItem
    {
        static char[] splitChars = new char[] { '.' };

         public static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 8687, true);
            //вывести сетку тарифного расписания в часах
            TPO.Config.FlagListEditor Desc3 = new TPO.Config.FlagListEditor();
            for (int j = 0; j < 15; j += 1)
            {
                Desc3.AddItem(8670 + j, 1);
            }
            int idViewerDesc = item.AddViewer(Desc3);

            StateGroup groupCurrTarifsGrid = new StateGroup(8685);
            item.AddGroup(groupCurrTarifsGrid);
            groupCurrTarifsGrid.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetTarifEventExecute);

            StateParametr parameter = new StateParametr(8686, -1);
            groupCurrTarifsGrid.AddParametr(parameter);
            groupCurrTarifsGrid.AddValue(6002);
            parameter.AddViewer(idViewerDesc);
            return item;

        }

        /// <summary>
        /// Тариф по суточному графику на время счётчика: тариф t - пункт t-1 (8670..8684)
        /// </summary>
        private static unsafe void GetTarifEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            string watch = StateTools.ReadValue("WATCH()");
            // A missing WATCH() reply gives tariff 0, the same as an empty schedule.
            int tarif = watch == null ? 0 : CurrentStateItem.GetScheduleTariff(Session, StateTools.ParseWatch(watch));
            for (int i = 0; i < values.Count; i++)
            {
                STATE_VALUE* v = StateSection.GetValue(values[i]);
                // Only tariffs 1 to 15 have a cell: tariff 3 selects item index 2, which is
                // caption 8672. A tariff of 0 or above 15 becomes an error.
                if (tarif < 1 || tarif > 15)
                    StateTools.SetError(v);
                else
                    StateTools.SetItem(v, tarif - 1);
            }
        }
    }
}
