/*
 * Reads CE208 IEC current energy into empty data entries. ReadDataCurrent sends one ENT request
 * per channel (PE, QE, QI at indexes 0..2). The month and day readers each send a single request.
 * ReadByTariffs spreads the answer over the entries by tariff.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using v1;

namespace v2
{
    // ЦЭ208 IEC: текущие показания ENT{PE|QE|QI}() (каналы A+, R+, R-), энергия с начала месяца ECMPE() и
    // с начала суток ECDPE(); ответ - (сумма)(T1)...(T5).
    partial class ReadDataCe208IecCurrent
    {
        static readonly string[] chanels = new string[3] { "PE", "QE", "QI" };

        unsafe void ReadDataCurrent(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            for (int mc = 0; mc < chanels.Length; mc++)
                ReadByTariffs(Session, "ENT" + chanels[mc] + "()", ReadDataTools.GetDatasByMCCD(datas, mc), IsOpenSes);
        }

        unsafe void ReadDataCurrentMonth(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadByTariffs(Session, "ECMPE()", datas, IsOpenSes);
        }

        unsafe void ReadDataCurrentDay(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadByTariffs(Session, "ECDPE()", datas, IsOpenSes);
        }

        static unsafe void ReadByTariffs(SESSION Session, string param, List<CData> datas, bool* IsOpenSes)
        {
            List<CData> empty = datas.FindAll(ReadDataTools.IsEmpty);
            // When nothing is empty, the method returns before opening the session or sending a
            // request.
            if (empty.Count == 0)
                return;
            ReadDataTools.OpenSes(Session, IsOpenSes);
            ReadDataTools.SetValuesByTariff(empty, ReadDataTools.ReadValues(param));
        }
    }
}
