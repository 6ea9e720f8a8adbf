/*
 * Builds a state item of four groups of up to 20 records and reads each record with FIXEg(k),
 * where g is the group number plus one and k is the record number plus one. A static limit,
 * maxEvent, is reset to 20 by BegoreExecute before each read. It is lowered at the first record
 * that fails to read, so later records are marked as errors without a request. Each record is read
 * once per call, and its comma-separated fields fill the parameter's values in order.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.State;
using TPO.Config;

namespace v0
{
	partial class StateItemDlmsV1Ene
	{
		public static unsafe StateItem GetItem(int idItem)
		{
			StateItem result = new StateItem(idItem, 3001, true);
            for (int i = 0; i < 4; i++)
			{
                StateGroup group = new StateGroup(3022 + i);
                // The 13 values 3050..3062 plus 1215 and 1216 give 15 values per group.
                for (int j = 0; j < 13; j++)
					group.AddValue(3050 + j);
				
                group.AddValue(1215);
				group.AddValue(1216);
				group.OnGetGroupValue += new StateGroup.GetGroupValueExecute(GetFixedEventExecute);
				// One string editor is added to the item for each of the four groups.
				result.AddViewer(StateTools.CreateStringEditor());

                for (int k = 0; k < 20; k++)
                {
					StateParametr parametr = new StateParametr(3002 + k, -1);
					for (int l = 0; l < 13; l++)
						parametr.AddViewer(0);
					
					parametr.AddViewer(0);
					parametr.AddViewer(0);
					parametr.AddViewer(0);
					group.AddParametr(parametr);
				}
				result.AddGroup(group);
			}
			result.OnBefoRead += new StateItem.StateValueExecute(BegoreExecute);
            return result;
		}

        /// <summary>
        /// Shared by all four groups and kept between calls, so BegoreExecute must reset it before
        /// each read.
        /// </summary>
        private static int maxEvent = 20;

		private static unsafe void BegoreExecute(SESSION Session, List<IntPtr> values, void* pProcessCallBack)
		{
			maxEvent = 20;
		}

		/// <summary>
		/// Энергия, зафиксированная по событиям: группа g (0..3) - FIXEg+1(k), запись k (параметр, до 20):
		/// "v0,...,v12,s13,s14" - 15 полей, по полю на значение, текстом. Ответ ошибкой - записей больше нет.
		/// </summary>
		private static unsafe void GetFixedEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
		{
			int energy = ((StateGroup)sender).GroupID;
			Dictionary<int, string[]> records = new Dictionary<int, string[]>();
			for (int i = 0; i < values.Count; i++)
			{
				STATE_VALUE* v = StateSection.GetValue(values[i]);
				int k = v->ParametrID;
				string[] fields;
				// Records at or past the limit found so far are not requested.
				if (k >= maxEvent)
				{
					StateTools.SetError(v);
					continue;
				}
				if (!records.TryGetValue(k, out fields))
				{
					// Example: group 2, parameter 0 sends "FIXE3(1)".
					string record = StateTools.ReadValue(string.Format("FIXE{0}({1})", energy + 1, k + 1));
					if (record == null)
					{
						// A null reply ends the records; since maxEvent is static, any group
						// handled after this one in the same read also stops at record k.
						maxEvent = k;
						StateTools.SetError(v);
						continue;
					}
					fields = StateTools.Fields(record);
					// Caching keeps all values of one record to a single request.
					records[k] = fields;
				}
				if (v->ValueID < fields.Length)
					StateTools.SetText(v, fields[v->ValueID]);
				else
					StateTools.SetError(v);
			}
		}
    };
};
