/*
 * Reads average power over the averaging interval. GetPOVEPData sends one POVEP request per empty
 * record, keyed by the record's end time. GetPAVERData40 sends a single PAVER() request and stamps
 * every record with the meter's current time.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    // Средняя мощность на интервале усреднения TAVER: за интервал, кончающийся в DT, - POVEP(dd.mm.yy,hh:mm);
    // последнего законченного интервала - PAVER() (время записи - время счётчика).
    partial class ReadDataPaver
    {
        private unsafe void GetPOVEPData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> empty = datas.FindAll(ReadDataTools.IsEmpty);
            for (int i = 0; i < empty.Count; i++)
            {
                DateTime dt = empty[i].DT;
                ReadDataTools.OpenSes(Session, IsOpenSes);
                // A record with DT 05.03.2024 14:30 produces the request "POVEP(05.03.24,14:30)".
                // If the answer is empty, the record stays empty.
                List<string> values = ReadDataTools.ReadValues(string.Format("POVEP({0:D2}.{1:D2}.{2:D2},{3:D2}:{4:D2})", dt.Day, dt.Month, dt.Year - 2000, dt.Hour, dt.Minute));
                if (values.Count > 0)
                    ReadDataTools.SetValue(empty[i], values[0]);
            }
        }

        private unsafe void GetPAVERData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataTools.OpenSes(Session, IsOpenSes);
            List<string> values = ReadDataTools.ReadValues("PAVER()");
            // The meter's time is read once, after the PAVER() answer, and the same value goes to
            // every record.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                // Each record gets the same first answer value. The DT on the next line is set
                // even when there is no answer.
                if (values.Count > 0)
                    ReadDataTools.SetValue(new CData((DATA*)datas[i].pdata), values[0]);
                datas[i].DT = DT;
            }
        }
    }
}
