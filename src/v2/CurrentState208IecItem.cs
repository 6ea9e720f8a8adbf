/*
 * Builds a state item with one group and one parameter carrying twelve values, each shown through
 * a text, date-time or number viewer. Reading the values is handed to
 * CurrentStateItem.SetCurrentState.
 */
using System.Collections.Generic;
using System;
using TPO;
using TPO.Config;
using TPO.State;
using v2;

namespace v2
{
	partial class CurrentState208IecItem
	{

		public static unsafe StateItem GetItem(int idItem)
		{
			StateItem stateItem = new StateItem(idItem, 405, true);

			StateParametr stateParametr;
			StateGroup stateGroup;
			int i;

			ConfigEditor uTEditor12 = StateTools.CreateStringEditor();
			// AddViewer returns indexes that the parameter refers to later. The number viewer
			// formats with five decimals (F5).
			int id = stateItem.AddViewer(uTEditor12);

			ConfigEditor dateTimeEditor = new DateTimeEditor("dd.MM.yyyy HH:mm:ss");
			int id2 = stateItem.AddViewer(dateTimeEditor);
			ConfigEditor uTEditor = new NumberEditor((double)0, (double)0, "F5");
			int id3 = stateItem.AddViewer(uTEditor);

			//стоп состояния
			stateGroup = new StateGroup(405);
			stateItem.AddGroup(stateGroup);
			stateGroup.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetStateEventExecute);
			stateParametr = new StateParametr(405, -1);
			stateGroup.AddParametr(stateParametr);

			// Value ids 410 to 421 are added in order, and each AddValue is followed by one
			// AddViewer call. Values 0, 1 and 8 to 11 are text, value 2 is date-time, and values 3
			// to 7 are numbers.
			for (i = 0; i < 12; i++)
			{
				stateGroup.AddValue(i + 410);

				switch (i)
				{

					case 0:
					case 1:
					case 8:
					case 9:
					case 10:
					case 11:
						stateParametr.AddViewer(id);
						break;
					case 2:
						stateParametr.AddViewer(id2);
						break;
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
						stateParametr.AddViewer(id3);
						break;
				}
			}

			return stateItem;
		}
		
		/// <summary>
		/// Orders points by minutes since midnight and ignores the tariff; for example, 08:30 is
		/// 510 and sorts before 09:00 at 540.
		/// </summary>
		private static int CompareGRAFByTime(GRAF x, GRAF y)
		{
			int y1 = y.hh * 60 + y.mm;
			int x1 = x.hh * 60 + x.mm;

			return x1.CompareTo(y1);
		}

		/// <summary>
		/// Текущее состояние - как у CE308 IEC (CurrentStateItem.SetCurrentState)
		/// </summary>
		private static unsafe void GetStateEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
		{
			CurrentStateItem.SetCurrentState(Session, values);
		}
	}

}
