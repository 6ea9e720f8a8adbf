/*
 * Holds one week schedule: a name and seven daily schedule numbers, filled from the active or
 * passive DLMS object.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using dlms_vers_v0;
namespace dlms_vers_v1
{
    unsafe partial class WeekSheduleValue
    {
        public WeekLabel WeekName;
        public List<int> DailyShedules;

        public WeekSheduleValue(DLMSClasses* dlms_un, int index, [MarshalAs(UnmanagedType.U1)]bool isPassive)
        {
            // InitArrays runs first so that WeekName exists and DailyShedules holds seven zeros
            // before SetActive or SetPassive fills them.
            InitArrays();
            if (isPassive)
            {
                SetPassive(dlms_un, index);
            }
            else
            {
                SetActive(dlms_un, index);
            }
        }
        public WeekSheduleValue()
        {
            InitArrays();

        }

        public void InitArrays()
        {
            WeekName = new WeekLabel();
            DailyShedules = new List<int>();
            for (int i = 0; i < 7; i++)
            {
                DailyShedules.Add(0);
            }
        }
        /// <summary>
        /// Nullness depends only on an empty name, not on the daily numbers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsNull()
        {
            return WeekName.Label.Count == 0;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsNotSetGrf()
        {
            // Returns true when any of the seven days has schedule 0, even if the name is set.
            for (int i = 0; i < 7; i++)
            {
                if (DailyShedules[i] == 0)
                    return true;
            }
            return false;
        }

    }
}
