using TPO.Config;
using TPO.Data;
using TPO.State;
using static ce308.Prot;

namespace v2
{
    partial class StateTarifCheckItem
    {
        static char[] splitChars = new char[] { '.' };

         public static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 8687, true);
            //вывести сетку тарифного расписания в часах
            TPO.Config.p Desc3 = new TPO.Config.p();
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
    }
}
