/*
 * Builds a relay state item of four parameters sharing one value and fills it from RELE_(n)
 * replies. ReadReleStates does the group read, and GetRele_EventExecute finds each value's reply.
 * ReleStateItem turns the first reply field into an item index of the three-entry state editor.
 * ReadValue carries one command name and its reply text.
 */
using TPO;
using System;
using System.Collections.Generic;
using TPO.State;
using TPO.Config;

namespace v0
{
	partial class StateItemDlmsV1Rele
	{
		public static unsafe StateItem GetItem(int idItem)
		{                
            StateItem result = new StateItem(idItem, 3850, true);
            ReleStateEditor releEditor = new ReleStateEditor();
			// Captions 3851 and 3852 become items 0 and 1; 3854, added next, is item 2, the
			// fallback that ReleStateItem returns.
			for (int i = 0; i < 2; i++)
				releEditor.AddItem(i + 3851, 1L);

            releEditor.AddItem(3854, 1L);
            result.AddViewer(releEditor);

            StateGroup stateGroup = new StateGroup(3850);
            stateGroup.AddValue(6002);

            for (int j = 0; j < 4; j++)
            {
                // Parameters 3101 to 3104, one per relay, each with a single viewer entry.
                StateParametr stateParametrState = new StateParametr(j + 3101, 0);
                stateParametrState.AddViewer(0);
                stateGroup.AddParametr(stateParametrState);
			}

			stateGroup.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetRele_EventExecute);
			result.AddGroup(stateGroup);
			return result;
		}

		/// <summary>
		/// Состояние реле 1..4: RELE_(n) -> "s,c,m", s - состояние выхода (0 - пункт 3851, 1 - пункт 3852, иначе 3854)
		/// </summary>
		private static unsafe void GetRele_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
		{
			List<ReadValue> readList = ReadReleStates(Session, ((StateGroup)sender).ParameterCount);
			for (int i = 0; i < values.Count; i++)
			{
				STATE_VALUE* v = StateSection.GetValue(values[i]);
				string rele = GroupReadTools.GetReadValue("RELE_", v->ParametrID, readList);
				// Only field 0 of the reply is used; int.Parse inside ReleStateItem throws if it
				// is not a plain integer.
				if (StateTools.IsError(rele))
					StateTools.SetError(v);
				else
					StateTools.SetItem(v, ReleStateItem(StateTools.Fields(rele)[0]));
			}
		}

		/// <summary>
		/// Групповое чтение состояний реле RELE_(1)..RELE_(count)
		/// </summary>
		internal static List<ReadValue> ReadReleStates(SESSION Session, int count)
		{
			List<string> list = new List<string>();
			// Example: a count of 4 gives RELE_(1) to RELE_(4) in one request.
			for (int i = 1; i <= count; i++)
				list.Add(string.Format("RELE_({0})", i));
			return GroupReadTools.ReadValues(Session, list);
		}

		/// <summary>
		/// Пункт просмотрщика состояния реле: 0, 1 - как есть, иное - последний пункт
		/// </summary>
		internal static int ReleStateItem(string state)
		{
			// Example: "0" gives 0, "1" gives 1, and "3" or "-1" gives 2.
			int s = int.Parse(state);
			return (s == 0 || s == 1) ? s : 2;
		}
	};        

	class ReadValue
	{
		public string Param;
		public string Value;
		public ReadValue(string param, string value)
		{
			Param = param; 
			Value = value;
		}
		public ReadValue()
		{
			// The parameterless constructor leaves both fields empty rather than null.
			string empty = "";
			Param = empty;
			Value = empty;
		}
	}
};
