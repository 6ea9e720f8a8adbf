/*
 * Fills empty power-profile records day by day for each of six channels. GetProfDataByDays reads
 * TAVER first and stops if the interval is not positive. For each channel it collects the distinct
 * days of that channel's empty records, up to the meter's current time, and sends one request per
 * day. Each answer value is then placed by its interval index. GetProfMCInfo also calls ReadTaver,
 * then fills the channel description from profConfigfVal.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    // Профили мощности: 6 каналов, что пишет канал k - байт k+1 ответа PROFI (ReadTaver).
    // Профиль за сутки по каналу k (1..6): PRF1k(dd.mm.yy) (профиль 25: PRF2k(dd.mm.yy)) ->
    // по значению на интервал усреднения, от интервала, кончающегося в 00:TAVER, "значение,статус" (PrfValue).
    internal partial class ReadDataPrf
    {
        unsafe void GetProfMCInfo(object sender, SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            ReadTaver(Session, IsOpenSes, false, this.spodes);
            pDesc->PQGroup = 3;
            // PQType is looked up in profConfigfVal at the channel number, after ReadTaver has
            // run.
            pDesc->PQType = profConfigfVal[pDesc->MC];
            pDesc->PQMSU = 10;
        }

        unsafe void GetProfData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetProfDataByDays(Session, "PRF1", datas, pProcessCallBack, IsOpenSes);
        }

        unsafe void GetProf25Data(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetProfDataByDays(Session, "PRF2", datas, pProcessCallBack, IsOpenSes);
        }

        unsafe void GetProfDataByDays(SESSION Session, string param, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> empty = datas.FindAll(ReadDataTools.IsEmpty);
            if (empty.Count == 0)
                return;
            ReadTaver(Session, IsOpenSes, false, this.spodes);
            if (taver <= 0)
                return;
            ReadDataTools.OpenSes(Session, IsOpenSes);
            DateTime DTcurr = ReadDataTools.GetCurrentDTTime(Session);

            for (int mc = 0; mc < 6; mc++)
            {
                List<DateTime> days = new List<DateTime>();
                for (int i = 0; i < empty.Count; i++)
                {
                    // The day comes from DT minus one minute, so a record ending at 06.03 00:00
                    // falls into 05.03 as that day's last interval.
                    DateTime day = ReadDataTools.GetDay(empty[i].DT.AddMinutes(-1));
                    // Days after the meter's current time are not requested, and a repeated day is
                    // added only once, so each day is asked for once.
                    if (empty[i].MCID == mc && day <= DTcurr && days.IndexOf(day) < 0)
                        days.Add(day);
                }
                for (int d = 0; d < days.Count; d++)
                {
                    // For PRF1, channel index 1 and day 05.03.2024, the request is
                    // "PRF12(05.03.24)".
                    List<string> values = ReadDataTools.ReadValues(string.Format("{0}{1}({2:D2}.{3:D2}.{4:D2})", param, mc + 1, days[d].Day, days[d].Month, days[d].Year - 2000));
                    List<CData> list = ReadDataTools.GetAllByDtAndMCid(mc, days[d], empty);
                    for (int i = 0; i < list.Count; i++)
                    {
                        // With taver 30, a record ending at 01:00 gives 60/30-1 = 1, the second
                        // value. A record ending at the next midnight gives 1440/30-1 = 47.
                        int k = (int)((list[i].DT - days[d]).TotalMinutes / taver) - 1;
                        // An index outside the answer or a blank value leaves the record empty.
                        if (k < 0 || k >= values.Count || values[k].Trim().Length == 0)
                            continue;
                        *(double*)((byte*)list[i].pdata + 16) = 0;
                        // The value at offset 16 is zeroed first. SetValue then gets the value
                        // parsed by PrfValue, with the spodes flag and the meter's current time.
                        SetValue(list[i], new PrfValue(values[k], this.spodes), DTcurr, pProcessCallBack);
                    }
                }
            }
        }
    }
}
