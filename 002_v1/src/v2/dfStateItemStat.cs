using TPO.Config;
using TPO.Data;
using TPO.State;
using static ce308.Prot;

namespace v2
{
    partial class StateItemStat
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 3750, true);
            //Вывод в параграфе "Статус" вьювер выводит полоску
            TPO.Config.p imageViewer_129 = new TPO.Config.p();
                for (int j = 0; j < 15-1; j += 1)
                {
                    imageViewer_129.AddItem(1170 + j, 1);
                }
            item.AddViewer(imageViewer_129);

            //Вывод в параграфе "Статус" вьювер выводит флажки
            TPO.Config.p imageViewer_11711 = new TPO.Config.p();
                imageViewer_11711.AddItem(1190, 1);
                imageViewer_11711.AddItem(1191,1);
                imageViewer_11711.AddItem(2205, 1);
            item.AddViewer(imageViewer_11711);

            StateGroup sgroup1 = new StateGroup(3750);
                     sgroup1.AddValue(3750);
                     sgroup1.AddValue(1700);
                     sgroup1.AddValue(1701);
                     StateParametr parametr = new StateParametr(3750, -1);
                     parametr.AddViewer(0);
                     parametr.AddViewer(1);
                     parametr.AddViewer(1);
                     sgroup1.AddParametr(parametr);
                     sgroup1.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetSTAT_EventExecute);
            item.AddGroup(sgroup1);


            // Вывод текущих состояний фаз в параграфе "Статус" вьювер с выводом кода. 
            TPO.Config.p imageViewer_CPH = new TPO.Config.p();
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
            TPO.Config.p imageViewer_11711COVER = new TPO.Config.p();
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
    }
}
