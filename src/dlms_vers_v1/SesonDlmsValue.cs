/*
 * Holds one season: a start day and month, a week name and WeekIndex, which is resolved later
 * against the week list. The DLMS constructor resets all fields and then fills them from the
 * active or passive object.
 */
using System.Runtime.InteropServices;
using dlms_vers_v0;
namespace dlms_vers_v1
{
    partial class SesonDlmsValue
    {
        public WeekLabel WeekName;
        public int Month;
        public int Day;
        public bool IsNull;
        public int WeekIndex;
        unsafe public SesonDlmsValue(DLMSClasses* dlms_un, int index, [MarshalAs(UnmanagedType.U1)]bool isPassive)
        {
            // Init runs first so that IsNull is true and WeekIndex is -1 before SetActive or
            // SetPassive fills the fields.
            Init();

            if (isPassive)
            {
                SetPassive(dlms_un, index);
            }
            else
            {
                SetActive(dlms_un, index);
            }
        }
        public SesonDlmsValue()
        {
            Init();
        }


        /// <summary>
        /// Unlike Init, this sets day and month to 1, not 0, and leaves WeekName and WeekIndex as
        /// they are.
        /// </summary>
        public void ApplyNull()
        {
            Day = 1;
            Month = 1;
            IsNull = true;
        }
        public void Init()
        {
            IsNull = true;
            WeekIndex = -1;
            Month = 0;
            Day = 0;
            WeekName = new WeekLabel();
        }


        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEqualDate(SesonDlmsValue val)
        {
            // A null value on either side makes the dates unequal, even when both seasons are
            // null.
            if (IsNull)
                return false;
            if (val.IsNull)
                return false;
            if (Day == val.Day && Month == val.Month)
                return true;
            return false;
        }

    }
}
