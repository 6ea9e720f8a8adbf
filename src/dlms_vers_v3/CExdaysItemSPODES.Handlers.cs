/*
 * Maps the special days table to per-parameter values and back. The read and write handlers act
 * only on the first parameter of a request (IsFirstParam) and then serve every parameter of the
 * request inside one RunTable call, so the table crosses the link once. Reading fills the five
 * values of each parameter from the entry with index p + firstIndex. Writing reads the whole
 * array, replaces or drops the entries of the used parameters, sorts by index and sets the array
 * back, then flags each used parameter with the single result. GetExday builds the date that both
 * WriteValueSPODES and BeforeWrite check.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using dlms_vers;
using dlms_vers_v1;

namespace dlms_vers_v3
{
    // Special days of the SPODES meters: the special days table 0.0.11.0.0.255 (IC11), attribute 2 entries
    // {index long-unsigned, date octet-string(5) (year hi, year lo, month, day, day of week), day_id unsigned}.
    // Parameter p = entry index p + firstIndex; values: 0 in use, 1 day (1..31, 255 = every), 2 month (1..12,
    // 255 = every), 3 year (65535 = every), 4 day schedule (1..32). The table is read and written at once.
    partial class CExdayFixedParameter
    {
        const string Obis = "0.0.11.0.0.255";
        const int ClassId = 11;

        public static unsafe void ReadValueSPODES(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // Later parameters of the same request return here; the first call has already handled
            // them.
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            List<int> parameters = DlmsConfigTools.GetParams(request);
            DlmsConfigTools.RunTable(Session, request, parameters, () =>
            {
                VARVALUE_CS table = DlmsConfigTools.Get(Session, Obis, ClassId, 2);
                foreach (int p in parameters)
                {
                    ExDateFixed exday = new ExDateFixed();
                    exday.SetNull();
                    // The entry index is offset by firstIndex: parameter 2 looks up entry
                    // firstIndex + 2. A missing entry leaves exday null and reports not in use.
                    VARVALUE_CS entry = Find(table.Items, p + firstIndex);
                    byte[] date = entry == null ? null : entry.Items[1].Bytes;
                    // Bytes 0..3 are year hi, year lo, month, day: {0x07, 0xE8, 5, 9} gives year
                    // (7 << 8) | 232 = 2024, month 5, day 9.
                    if (date != null && date.Length >= 4)
                        exday = new ExDateFixed(0, date[3], date[2], (date[0] << 8) | date[1], (int)entry.Items[2].IntValue);
                    // An entry whose date is shorter than 4 bytes still reports in use (1), but
                    // with the null date values from SetNull.
                    long[] values = { entry == null ? 0 : 1, exday.dd, exday.mm, exday.yy, exday.gr };
                    for (int i = 0; i < values.Length; i++)
                    {
                        VALUE* v = request.GetValue(p, i);
                        if (!DlmsConfigTools.IsUsed(v))
                            continue;
                        // Only used values are written; each one also has its error flag cleared.
                        v->Value = values[i];
                        DlmsConfigTools.SetError(v, false);
                    }
                }
            });
        }

        public static unsafe void WriteValueSPODES(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (!DlmsConfigTools.IsFirstParam(request))
                return;
            // Only used parameters count, so entries of unused ones stay in the array untouched.
            List<int> used = DlmsConfigTools.GetParams(request).FindAll(p => DlmsConfigTools.IsParamUsed(request, p));
            if (used.Count == 0)
                return;
            DlmsConfigTools.RunTable(Session, request, used, () =>
            {
                List<VARVALUE_CS> entries = new List<VARVALUE_CS>(DlmsConfigTools.Get(Session, Obis, ClassId, 2).Items);
                foreach (int p in used)
                {
                    int index = p + firstIndex;
                    // The old entry of this index is removed first, so each index appears at most
                    // once after the add.
                    entries.RemoveAll(e => e.Items.Count >= 1 && e.Items[0].IntValue == index);
                    ExDateFixed exday = GetExday(request, p);
                    // A day set not in use, or with a null date, stays removed; this is how a
                    // special day is deleted.
                    if (request.GetValue(p, 0)->Value == 0 || exday.IsNull())
                        continue;
                    entries.Add(new VARVALUE_CS(DlmsType.Structure, new VARVALUE_CS(DlmsType.LongUnsigned, (long)index),
                        new VARVALUE_CS(DlmsType.OctetString, new byte[] { (byte)(exday.yy >> 8), (byte)exday.yy, (byte)exday.mm, (byte)exday.dd, DlmsConfigTools.NotSpecified }),
                        new VARVALUE_CS(DlmsType.Unsigned, (long)exday.gr)));
                }
                // Added entries are appended at the end, so the array is sorted again by index
                // before it is written.
                entries.Sort((a, b) => a.Items[0].IntValue.CompareTo(b.Items[0].IntValue));
                bool ok = DlmsConfigTools.Set(Session, Obis, ClassId, 2, new VARVALUE_CS(DlmsType.Array, entries.ToArray()));
                // One Set covers the whole table, so a failure flags every used parameter, changed
                // or not.
                foreach (int p in used)
                    DlmsConfigTools.SetParamError(request, p, !ok);
            });
        }

        // A special day in use is refused (its values flagged) without a day schedule or a full date.
        public static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // Only a used parameter marked in use is checked; the others keep whatever flag they
            // had.
            if (!DlmsConfigTools.IsParamUsed(request, ParameterID) || request.GetValue(ParameterID, 0)->Value == 0)
                return;
            ExDateFixed exday = GetExday(request, ParameterID);
            // A valid date clears the flag, because SetParamError is called with false.
            DlmsConfigTools.SetParamError(request, ParameterID, exday.isError() || exday.isDateError());
        }

        static unsafe ExDateFixed GetExday(ConfigRequest request, int parameterID)
        {
            long[] values = new long[5];
            // Value 0 (in use) is not read, and a missing value counts as 0.
            for (int i = 1; i < values.Length; i++)
            {
                VALUE* v = request.GetValue(parameterID, i);
                values[i] = v == null ? 0 : v->Value;
            }
            return new ExDateFixed(0, (int)values[1], (int)values[2], (int)values[3], (int)values[4]);
        }

        static VARVALUE_CS Find(List<VARVALUE_CS> entries, int index)
        {
            // Entries with fewer than three items are ignored, so the Items[1] and Items[2] reads
            // in ReadValueSPODES stay in range.
            return entries.Find(e => e.Items.Count >= 3 && e.Items[0].IntValue == index);
        }
    }
}
