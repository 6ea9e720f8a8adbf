/*
 * Fills empty power-maximum records for the meter's current billing month. ReadMax sends one
 * MAXPE() request and parses the first answer with its own date and the later answers relative to
 * it. It also stores that date's month and year in the static maxMonth and maxYear fields. SetMax
 * then writes a maximum only into a record that is still empty, has a non-null maximum and has a
 * DT in that month. The two entry points differ only in the record field that picks the answer
 * entry: TariffID or MCID.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    // Максимумы мощности текущего расчётного месяца: MAXPE() ->
    // (бд.мм.гг,дд,чч:мм,значение)(дд,чч:мм,значение)(дд,чч:мм,значение) (MaxValue.ParseFirst / Parse);
    // день 0 - максимума нет. Запись месяца бд.мм.гг получает значение, в DT - время максимума.
    internal partial class ReadDataMax
    {
        private unsafe void GetMaxData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<MaxValue> maxs = ReadMax(Session, IsOpenSes, datas);
            for (int i = 0; i < datas.Count; i++)
            {
                // TariffID is the position in the answer list, so a record with TariffID 3 gets no
                // value when only three maxima came back.
                if (datas[i].TariffID < maxs.Count)
                    SetMax(datas[i], maxs[datas[i].TariffID], maxs);
            }
        }

        private unsafe void GetMaxDataSPODES(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<MaxValue> maxs = ReadMax(Session, IsOpenSes, datas);
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].MCID < maxs.Count)
                    SetMax(datas[i], maxs[datas[i].MCID], maxs);
            }
        }

        /// <summary>
        /// These fields are static, so all instances share them. Only a ReadMax call that gets an
        /// answer updates them, and SetMax must run after that call.
        /// </summary>
        private static int maxMonth;
        private static int maxYear;

        private static unsafe List<MaxValue> ReadMax(SESSION Session, bool* IsOpenSes, List<CData> datas)
        {
            List<MaxValue> maxs = new List<MaxValue>();
            // If no record is empty, nothing is requested and the empty list makes both loops do
            // nothing.
            if (datas.FindAll(ReadDataTools.IsEmpty).Count == 0)
                return maxs;
            ReadDataTools.OpenSes(Session, IsOpenSes);
            List<string> values = ReadDataTools.ReadValues("MAXPE()");
            if (values.Count == 0)
                return maxs;
            // Splitting on '.', ',', ' ' and ':' puts the month and year of the leading date at
            // positions 1 and 2. For example, "01.03.24,..." gives month 3 and year 2024.
            string[] pars = values[0].Split(new char[] { '.', ',', ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
            maxMonth = Int32.Parse(pars[1]);
            maxYear = Int32.Parse(pars[2]) + 2000;
            maxs.Add(MaxValue.ParseFirst(values[0]));
            for (int i = 1; i < values.Count; i++)
                maxs.Add(MaxValue.Parse(values[i], maxs[0]));
            return maxs;
        }

        private static unsafe void SetMax(CData data, MaxValue max, List<MaxValue> maxs)
        {
            // A record is skipped if it already has a value, if its maximum is null, or if its DT
            // is outside the month and year from the answer.
            if (!ReadDataTools.IsEmpty(data) || max.IsNull || data.DT.Month != maxMonth || data.DT.Year != maxYear)
                return;
            *(double*)((byte*)data.pdata + 16) = max.Value;
            // The value is first stored at byte offset 16 of the record's data block. The record
            // is then marked valid, and its DT is replaced by the time of the maximum.
            Module1.SetDataFlagsValid(data);
            data.DT = max.Date;
        }
    }
}
