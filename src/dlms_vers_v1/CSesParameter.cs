/*
 * Resolves each non-null season's week name to a position in the week-schedule list, storing it as
 * WeekIndex. A season whose WeekIndex is still negative after the search is marked null through
 * ApplyNull. The search stops at the first matching name. WeekLabel.Equals treats empty labels as
 * unequal, so a season with an empty week name never matches and is nulled if its index is
 * negative.
 */
using System.Collections.Generic;
using System;
using TPO;
using TPO.Config;

namespace dlms_vers_v1
{
    partial class CSesParameter
    {
        public static void ApplyWeekToSeson(List<SesonDlmsValue> sesonsList, List<WeekSheduleValue> weeksList)
        {
            for (int i = 0; i < sesonsList.Count; i++)
            {
                if (!sesonsList[i].IsNull)
                {
                    for (int j = 0; j < weeksList.Count; j++)
                    {
                        if (sesonsList[i].WeekName.Equals(weeksList[j].WeekName))
                        {
                            sesonsList[i].WeekIndex = j;
                            break;
                        }
                    }
                    if (sesonsList[i].WeekIndex < 0)
                    {
                        sesonsList[i].IsNull = true;
                        sesonsList[i].ApplyNull();
                    }

                }
            }
        }
       
        public static int firstIndex = 1;
        public static int count = 12;
    }
}
