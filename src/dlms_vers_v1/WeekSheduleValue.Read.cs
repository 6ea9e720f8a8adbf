using dlms_vers;

namespace dlms_vers_v1
{
    unsafe partial class WeekSheduleValue
    {
        // Week index of the week table just read (activity calendar attribute 4 = active, 8 = passive; the record of
        // dlms_GetData): {name, day_id Monday .. day_id Sunday}; no week at index: stays null (no name).
        void SetActive(DLMSClasses* dlms_un, int index)
        {
            Set(new VARVALUE_CS(dlms_un->Variable), index);
        }

        void SetPassive(DLMSClasses* dlms_un, int index)
        {
            Set(new VARVALUE_CS(dlms_un->Variable), index);
        }

        void Set(VARVALUE_CS table, int index)
        {
            // Needs the name plus seven day IDs. Otherwise nothing changes, and the earlier name
            // and day values stay.
            if (index >= table.Items.Count || table.Items[index].Items.Count < 8)
                return;
            VARVALUE_CS week = table.Items[index];
            byte[] name = week.Items[0].Bytes ?? new byte[0];
            fixed (byte* p = name)
            {
                WeekName.SetWeekLabel(p, name.Length);
            }
            // DailyShedules[0] is Monday and [6] is Sunday, taken from fields 1..7.
            for (int i = 0; i < 7; i++)
                DailyShedules[i] = (int)week.Items[i + 1].IntValue;
        }
    }
}
