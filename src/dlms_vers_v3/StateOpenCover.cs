/*
 * Builds a state item with three groups of four parameters, and supplies the handler that fills
 * them. The handler turns each requested value's group and parameter indexes into an OBIS object.
 * It then reads a count, a date or a duration, and writes either the text or an error mark.
 */
using System;
using System.Collections.Generic;
using TPO.State;
using TPO;
using TPO.Config;

namespace dlms_vers_v3
{
	// состояния отпирания крышки
	unsafe partial class StateOpenCover
	{
		public static StateItem GetItem(int idItem)
		{
			StateItem item = new StateItem(idItem, 9070, true);
			item.NeedOpenSession = false;
			Viewer viewer = new Viewer(0, 50);

			item.AddViewer(viewer);
			// Group order matters because the handler indexes coverE by GroupID: the first, second
			// and third groups map to offsets 0, 5 and 15.
			item.AddGroup(GetGroup(9071, 9074));
			item.AddGroup(GetGroup(9072, 9079));
			item.AddGroup(GetGroup(9083, 9084));
			return item;
		}


		public static unsafe StateGroup GetGroup(int groupCaptionId, int firstParametrCaption)
		{
			int i;

			StateGroup group;
			group = new StateGroup(groupCaptionId);
			group.AddValue(6002);
			group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetPeredEventExecute);
			for (i=0; i<4; i++)
			{
				StateParametr parametr;
				parametr = new StateParametr(firstParametrCaption+i, -1);
				parametr.AddViewer(0);
				group.AddParametr(parametr);
			}

			return group;
		}

		// события вскрытия 0.0.96.20.E.255: группа 9071 - крышка корпуса (E от 0), 9072 - крышка клеммников (E от 5),
		// 9083 - магнитное поле (E от 15); параметры группы: число событий (IC1), время последнего (IC1, дата и время),
		// длительность последнего и суммарная длительность (IC3, секунды, как час:минута:сек)
		static readonly int[] coverE = { 0, 5, 15 };

		static unsafe void GetPeredEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
		{
			int i;

			for (i = 0; i < values.Count; i++)
			{
				STATE_VALUE* v = StateSection.GetValue(values[i]);
				// Example: GroupID 1 and ParametrID 3 give 5 + 3 = 8, so the object is
				// "0.0.96.20.8.255".
				string obis = "0.0.96.20." + (coverE[v->GroupID] + v->ParametrID) + ".255";
				string text = null;
				if (v->ParametrID < 2)
				{
					dlms_vers.VARVALUE_CS value = StateTools.GetDlms(Session, obis, 1, 2);
					if (value != null)
						text = v->ParametrID == 0 ? value.ToString() : StateTools.DlmsDateText(value);
				}
				else
				{
					double? sec = StateTools.GetDlmsRegister(Session, obis);
					// A missing or negative register value becomes an error. Math.Round rounds
					// halves to even, so 2.5 s shows as "0:00:02".
					if (sec != null && sec >= 0)
						text = SecToDT((ulong)Math.Round(sec.Value));
				}
				if (text == null)
					StateTools.SetError(v);
				else
					StateTools.SetText(v, text);
			}
		}

		// число секунд как час:минута:сек
		static string SecToDT(ulong sec)
		{
			// Example: 3725 gives 1 h, 2 min and 5 s, printed "1:02:05".
			ulong h = sec/3600;
			ulong m = (sec-h*3600)/60;
			ulong s = (sec-sec/60*60);
			string S1 = h+":"+m.ToString("D2")+":"+s.ToString("D2");
			return S1;
		}
	}
}
