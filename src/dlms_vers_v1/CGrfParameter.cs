/*
 * Static schedule checks over the GRAF type that follow the same logic as the private helpers in
 * CGrfItemDlmsV1. They scan stored values per schedule through ConfigSection.GetValueFomDict, and
 * they check lists of entries for emptiness or for conflicting times. IsAllGrfNull calls
 * IsTarifAllNull for each of schedules 0 to 31.
 */
using System.Collections.Generic;
using TPO.Config;
using System.Runtime.InteropServices;

namespace dlms_vers_v1
{
    partial class CGrfParameter
    {
        /// <summary>
        /// Returns false as soon as one schedule has a non-zero entry or a missing time value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAllGrfNull(int ConfigID, int GroupID, Dictionary<string, System.IntPtr> cValueList)
        {
            for (int i = 0; i < 32; i += 1)
            {
                if (!IsTarifAllNull(ConfigID, GroupID, i, cValueList))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True for an empty list.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAllNull(List<GRAF> grfsList)
        {
            for (int i = 0; i < grfsList.Count; i += 1)
            {
                if (!grfsList[i].isnull())
                    return false;
            }
            return true;
        }


        /// <summary>
        /// True when two non-empty entries have the same hh and mm but a different tt, for example
        /// (6:30,1) and (6:30,3). Exact duplicates and empty entries pass, and a list of zero or
        /// one entry gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsErrorInGrf(List<GRAF> grfList)
        {
            GRAF grf1;
            GRAF grf2;
            int j;



            for (int i = 0; i < grfList.Count - 1; i += 1)
            {
                grf1 = grfList[i];


                if (!grf1.isnull())
                {
                    j = i + 1;
                    if (i + 1 < grfList.Count)
                    {
                        do
                        {
                            grf2 = grfList[j];

                            if (!grf2.isnull() && grf1.hh == grf2.hh && grf1.mm == grf2.mm && grf1.tt != grf2.tt)
                                return true;


                            j = j + 1;
                        }
                        while (j < grfList.Count);

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks value indexes in pairs, with time at i and tariff at i + 1, for i = 0, 2, up to
        /// 30. A null time returns false at once. One GRAF instance is reused for every pair.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsTarifAllNull(int ConfigID, int GroupID, int GrfID, Dictionary<string, System.IntPtr> cValueList)
        {
            int i;
            VALUE* time;
            VALUE* tarifItem;
            GRAF grf = new GRAF();

            i = 0;
            do
            {
                time = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i);
                if (time == null)
                    return false;

                tarifItem = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i + 1);
                grf.GetFromValue(tarifItem, time);
                if (!grf.isnull())
                    return false;

                i = i + 2;
            }
            while (i < 32);
            return true;
        }


    }
}
