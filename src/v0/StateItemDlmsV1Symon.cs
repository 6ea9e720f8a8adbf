/*
 * Builds a state item of two counters over twelve records read from the CNT1_ list and fills its
 * values from that list. dll.IsPLC picks one of two ways to read the list. GetListPLC asks for
 * fixed chunks of up to ten entries; GetList asks for the whole list and resumes after an ERR22
 * reply. GetCNT1Execute then finds each of the 24 value slots with GetState and takes field 0 or 1
 * of the matching record.
 */
using System;
using System.Collections.Generic;
using TPO.State;
using TPO.Config;
using static ce308.Prot;

namespace v0
{
	partial class StateItemDlmsV1Symon
	{
		public static unsafe StateItem GetItem(int idItem)
		{
            StateItem stateItem = new StateItem(idItem, 4915, true);

            stateItem.AddViewer(new RangeViewer(0L, 10L));
            
            StateGroup stateGroup = new StateGroup(4915);
            // Values 2051 to 2062, one per record.
            for (int i = 0; i < 12; i++)
				stateGroup.AddValue(2051 + i);

			StateParametr cntCurrent    = new StateParametr(4916, 0);
			StateParametr cntDay        = new StateParametr(4917, 0);
            uint          num2          = 12;
			// The do-while body runs exactly 12 times, adding viewer entry 0 to both parameters
			// once per value.
			do
			{
                cntCurrent.AddViewer(0);
				cntDay.AddViewer(0);
                num2 -= 1u;
			}
			while (num2 > 0u);				
			
            stateGroup.AddParametr(cntCurrent);
			stateGroup.AddParametr(cntDay);
			stateGroup.OnGetGroupValue +=  new StateGroup.GetGroupValueExecute(GetCNT1Execute);
			stateItem.AddGroup(stateGroup);
			return stateItem;
		}

        public static List<string> GetListPLC(SESSION Session, string paramName, int maxLength)
        {
            String[] values = null;
            int      step;
            
            List<string> list = new List<string>();
            int wayStep = 0;
            while (wayStep < maxLength)
            {
                //Проходы
                int currentStep;
                // Chunks hold at most 10 entries; with maxLength 12 the first request is
                // "CNT1_(1,10)", then wayStep 10 gives currentStep 2 and "CNT1_(11,2)".
                if (wayStep + 10 <= maxLength)
                    currentStep = 10;
                else
                    currentStep = maxLength - wayStep;

                dll.ReadFastWithERR(Session, string.Format("{0}({1},{2})", paramName, wayStep + 1, currentStep));

                // Replies are taken from dll.groupValues under the bare name; if there is no
                // entry, the read ends with what has been gathered so far.
                if (!dll.groupValues.TryGetValue(paramName, out values))
                    return list;

                for (step = 0; step < values.Length; step++)
                {
                    // Any entry containing "ERR" ends the list at that point, and the rest of the
                    // chunk is dropped.
                    if (values[step].Contains("ERR")) return list;
                    list.Add(values[step]); 
                }
                // wayStep moves by 10 even when a chunk returned fewer entries.
                wayStep += 10;
            }
            return list;
        }

        public static List<string> GetList(SESSION Session, String paramName, int maxLength)
        {
            String currentParamName;
            int    step;
            int    errCount;
            bool   isGoing;        //Идет чтение

            List<string> list = new List<string>();
            
            // Cleared first, so entries from an earlier read are not taken as this reply.
            dll.valuesArr.Clear(); // возможны ранее прочитанные 

            int wayStep = 1;
            while (true)
            { 
                isGoing = false;
                // errCount is the number of entries still wanted, counting from wayStep itself.
                errCount = maxLength - wayStep + 1;

                // The first pass asks for the whole list; later passes ask from the first entry
                // not yet received.
                if (wayStep == 1) currentParamName = paramName + "()";
                else              currentParamName = string.Format("{0}({1},{2})", paramName, wayStep, errCount);
                
                dll.ReadGroup(Session, currentParamName);

                for (step = 0; step < dll.valuesArr.Count; step++)
                {
                    // "ERR22" must be tested before the general "ERR" check, which would also
                    // match it; it marks that the read continues with a further request.
                    if (dll.valuesArr[step].Contains("ERR22"))
                    { isGoing = true; continue; }
                    if (dll.valuesArr[step].Contains("ERR"))
                        return list;
                    
                    // wayStep counts good entries, so after five good entries and an ERR22 on a
                    // list of 12, the next request is "CNT1_(6,7)".
                    list.Add(dll.valuesArr[step]); wayStep += 1;
                }

                // Without an ERR22, the list ends after this pass.
                if (isGoing) continue;
                return list;
            }
        }

        private static unsafe STATE_VALUE* GetState(int paramrtrId, int valueId, List<IntPtr> values)
        {
            STATE_VALUE * ptr;
            int idx = 0;
            // Linear search over the group's values for the pair of parameter and value IDs;
            // returns null when no slot matches.
            if (0 < values.Count)
            {
                do
            	{
                    ptr = StateSection.GetValue(values[idx]);
                    if (ptr->ParametrID == paramrtrId &&
                        ptr->ValueID == valueId)
                        return ptr;
                    idx++;
            	}
                while (idx < values.Count);
            }
            return null;
        }

        /// <summary>
        /// Список CNT1_ (до 12 записей "c,d"): значение i - запись i; параметр 0 - c (текущий), 1 - d (за сутки)
        /// </summary>
        private static unsafe void GetCNT1Execute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<string> list = dll.IsPLC ? GetListPLC(Session, "CNT1_", 12) : GetList(Session, "CNT1_", 12);
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < 12; i++)
                {
                    STATE_VALUE* v = GetState(p, i, values);
                    // Slots the host did not request are skipped.
                    if (v == null)
                        continue;
                    // Example: record "15,3" gives parameter 0 the number 15 and parameter 1 the
                    // number 3; a missing record or field sets an error.
                    string[] fields = i < list.Count ? list[i].Split(',') : new string[0];
                    if (p < fields.Length)
                        TPO.StateTools.SetNumber(v, long.Parse(fields[p]));
                    else
                        TPO.StateTools.SetError(v);
                }
            }
        }
    };
};
