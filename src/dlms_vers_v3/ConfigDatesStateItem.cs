/*
 * Builds a state item that shows six configuration dates read from the meter, and supplies the
 * handler that fills them. GetItem registers one group of six parameters. When values are
 * requested, the handler maps each parameter index to an OBIS object, reads its date attribute,
 * and writes either the text or an error mark.
 */
using System;
using System.Collections.Generic;
using TPO.State;
using TPO;
using TPO.Config;


namespace dlms_vers_v3
{
	unsafe partial class ConfigDatesStateItem
	{
		public static unsafe StateItem GetItem(int idItem)
		{
			int i;

			StateItem item = new StateItem(idItem, 9050, true);
			item.NeedOpenSession = false;
			StateGroup group;
			group = new StateGroup(9057);
			group.AddValue(6002);
			group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPeredEventExecute);
			Viewer viewer = new Viewer(0, 50);

			item.AddViewer(viewer);
			// Parameter i gets caption 9051 + i. The handler indexes datesE by ParametrID in this
			// same order, so the loop count of six matches the six entries there.
			for (i = 0; i < 6; i++)
			{
				StateParametr parametr;
				parametr = new StateParametr(9051 + i, -1);
				parametr.AddViewer(0);
				group.AddParametr(parametr);
			}
			item.AddGroup(group);
			return item;
		}

		// даты изменения конфигурации 0.0.96.2.E.255 (IC1, атрибут 2 - дата и время): параметр i (9051 + i) - E:
		// 1 - последнее изменение параметров, 2 - последнее изменение тарифного расписания, 5 - последняя калибровка,
		// 6 - активация параметров, 7 - активация пассивного календаря, 12 - последняя установка времени
		static readonly int[] datesE = { 1, 2, 5, 6, 7, 12 };

		static unsafe void GetPeredEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
		{
			int i;

			for (i = 0; i < values.Count; i++)
			{
				STATE_VALUE* v = StateSection.GetValue(values[i]);
				// Example: ParametrID 3 picks datesE[3] = 6, giving "0.0.96.2.6.255". An index
				// above 5 throws IndexOutOfRangeException.
				dlms_vers.VARVALUE_CS date = StateTools.GetDlms(Session, "0.0.96.2." + datesE[v->ParametrID] + ".255", 1, 2);
				string text = date == null ? null : StateTools.DlmsDateText(date);
				if (text == null)
					StateTools.SetError(v);
				else
					StateTools.SetText(v, text);
			}
		}
	}
}
