using System;
using TPO.Config;
using TPO.Data;
using TPO.State;
using TPO;
using static ce308.Prot;

namespace v2
{
    partial class CurrentStateItem
    {
        public static StateItem GetItem(int idItem)
        {
            StateItem item = new StateItem(idItem, 405, true);

            //установка вывода строки
            ConfigEditor confEditor = StateTools.CreateStringEditor();
            int editStr = item.AddViewer(confEditor);

            //установка вывода даты - времени
            DateTimeEditor dateTimeEditor = new DateTimeEditor("dd.MM.yyyy HH:mm:ss");
            int idViewDateTimeEr = item.AddViewer(dateTimeEditor);

            TPO.Config.n conEditAsDouble0 = new TPO.Config.n(0d, 0d, "F5");
            int idViewDouble0 = item.AddViewer(conEditAsDouble0);

            #region Текущее состояние

            StateGroup group = new StateGroup(405);
            item.AddGroup(group);
            group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetStateEventExecute);


            StateParametr parameter = new StateParametr(405, -1);
            group.AddParametr(parameter);
            for (int i = 0; i < 12; i += 1)
            {
                group.AddValue(410 + i);
                int idStrViewer;
                switch (i)
                {
                    case 2:
                        idStrViewer = idViewDateTimeEr;
                        break;
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        idStrViewer = idViewDouble0;
                        break;
                    default:
                        idStrViewer = editStr;
                        break;
                }
                parameter.AddViewer(idStrViewer);
            }
            #endregion
            return item;
        }

        private static int CompareGRAFByTime(GRAF x, GRAF y)
        {
            int yMin = y.hh * 60 + y.mm;
            int xMin = x.hh * 60 + x.mm;
            return xMin.CompareTo(yMin);
        }
    }
}
