/*
 * Builds a state item from ELPL_(n) replies and fills its values from them. GetItem sets up a
 * scheme editor with four captions, a 1..100 range viewer and one group of two values over two
 * parameters, then hooks GetELPLState_EventExecute as the group's value source. The handler issues
 * one group read for all parameters and decodes each value from the matching reply.
 */
using TPO;
using System;
using System.Collections.Generic;
using TPO.State;
using TPO.Config;

namespace v0
{
	partial class StateItemDlmsV1Elpl
	{
		public static unsafe StateItem GetItem(int idItem)
		{
            StateItem result = new StateItem(idItem, 5122, true);
			ElPlCondSchemeEditor elPlCondSchemeEditor = new ElPlCondSchemeEditor();
			
            // Adds captions 5113 to 5116, all with value 1.
            for (int i = 0; i < 4; i++)
				elPlCondSchemeEditor.AddItem(5113 + i, 1L);
			
            result.AddViewer(elPlCondSchemeEditor);
			result.AddViewer(new StateRangeStateValueEditor(1L, 100L));
			StateGroup stateGroup = new StateGroup(5122);
			stateGroup.AddValue(5123);
			stateGroup.AddValue(5121);

            StateParametr stateParametrLevelPhase = new StateParametr(5111, -1);
			// Each parameter uses viewer 0 for its first value and viewer 1 for its second.
			stateParametrLevelPhase.AddViewer(0);
			stateParametrLevelPhase.AddViewer(1);

            StateParametr stateParametrDelay = new StateParametr(5112, -1);
			stateParametrDelay.AddViewer(0);
			stateParametrDelay.AddViewer(1);

			stateGroup.AddParametr(stateParametrLevelPhase);
			stateGroup.AddParametr(stateParametrDelay);
			stateGroup.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetELPLState_EventExecute);
			result.AddGroup(stateGroup);
			return result;
		}

		/// <summary>
		/// Электронные пломбы 1, 2: ELPL_(n) -> "hh,cccccccc" (шестнадцатеричные): состояние hh &amp; 3 - пункт 5113+..
		/// (значение 5123), счётчик cccccccc - значение 5121
		/// </summary>
		private static unsafe void GetELPLState_EventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
		{
			List<string> list = new List<string>();
			// One ELPL_(n) request per parameter, with n counting from 1, all sent in one
			// GroupReadTools.ReadValues call.
			for (int i = 1; i <= ((StateGroup)sender).ParameterCount; i++)
				list.Add(string.Format("ELPL_({0})", i));
			List<ReadValue> readList = GroupReadTools.ReadValues(Session, list);

			for (int i = 0; i < values.Count; i++)
			{
				STATE_VALUE* v = StateSection.GetValue(values[i]);
				string elpl = GroupReadTools.GetReadValue("ELPL_", v->ParametrID, readList);
				// An error reply yields no fields, so every value of that parameter falls into the
				// error branch below.
				string[] fields = StateTools.IsError(elpl) ? new string[0] : StateTools.Fields(elpl);
				// Example: the reply "0A,0000001F" gives value 0 the item 0x0A & 3 = 2 and value 1
				// the number 0x1F = 31; a ValueID of 2 or more is an error.
				if (v->ValueID >= fields.Length)
					StateTools.SetError(v);
				else if (v->ValueID == 0)
					StateTools.SetItem(v, (int)(StateTools.ParseHex(fields[0]) & 3));
				else
					StateTools.SetNumber(v, (long)StateTools.ParseHex(fields[1]));
			}
		}
	};
};
