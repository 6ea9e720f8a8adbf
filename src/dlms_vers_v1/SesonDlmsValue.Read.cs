using dlms_vers;

namespace dlms_vers_v1
{
    partial class SesonDlmsValue
    {
        // Season index of the season table just read (activity calendar attribute 3 = active, 7 = passive; the record
        // of dlms_GetData): {name, start date-time, week name}; no season at index: ApplyNull.
        unsafe void SetActive(DLMSClasses* dlms_un, int index)
        {
            Set(new VARVALUE_CS(dlms_un->Variable), index);
        }

        unsafe void SetPassive(DLMSClasses* dlms_un, int index)
        {
            Set(new VARVALUE_CS(dlms_un->Variable), index);
        }

        unsafe void Set(VARVALUE_CS table, int index)
        {
            // A missing season, or one with fewer than the three fields name, start and week,
            // clears the value.
            if (index >= table.Items.Count || table.Items[index].Items.Count < 3)
            {
                ApplyNull();
                return;
            }
            VARVALUE_CS seson = table.Items[index];
            byte[] start = seson.Items[1].Bytes;
            // Start uses the DLMS date-time layout: bytes 0-1 year, byte 2 month, byte 3 day.
            // Fewer than 4 bytes clears the value.
            if (start == null || start.Length < 4)
            {
                ApplyNull();
                return;
            }
            Month = start[2];
            Day = start[3];
            byte[] name = seson.Items[2].Bytes ?? new byte[0];
            fixed (byte* p = name)
            {
                WeekName.SetWeekLabel(p, name.Length);
            }
            // Set only after month, day and week name are all in place.
            IsNull = false;
        }
    }
}
