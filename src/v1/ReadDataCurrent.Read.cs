using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    // Текущие показания: ENT{PE|PI|QE|QI}() -> (сумма)(T1)...(T10)(по фазе)(по нейтрали);
    // читаются только каналы, у которых есть пустые записи.
    partial class ReadDataCurrent
    {
        private unsafe void GetCurrFixByMask(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            if (SetDataByPhaseToCe208OneSens(Session, datas, pProcessCallBack, IsOpenSes))
                return;

            // mc 0 to 3 indexes ReadDataTools.Chanels. A channel with no empty records is skipped,
            // so the session is opened only when a read is really needed.
            for (int mc = 0; mc < 4; mc++)
            {
                List<CData> list = ReadDataTools.GetDatasByMCCD(datas, mc).FindAll(ReadDataTools.IsEmpty);
                if (list.Count == 0)
                    continue;
                ReadDataTools.OpenSes(Session, IsOpenSes);
                ReadDataTools.SetValuesByTariff(list, ReadDataTools.ReadValues(string.Format("ENT{0}()", ReadDataTools.Chanels[mc])));
            }
        }

        // ЦЭ208 с одним датчиком (MODEL(), бит 0x8000 сброшен) не ведёт энергию по фазе и по нейтрали (тарифы 11, 12):
        // такие записи остаются пустыми и больше не читаются; true - читать больше нечего.
        public static unsafe bool SetDataByPhaseToCe208OneSens(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // MODEL() is requested only when phase or neutral records are present.
            if (datas.FindIndex(delegate (CData data) { return data.TariffID >= 11; }) < 0)
                return false;

            ReadDataTools.OpenSes(Session, IsOpenSes);
            List<string> model = ReadDataTools.ReadValues("MODEL()");
            // An empty MODEL() reply is treated like a meter that has phase and neutral energy, so
            // the records are kept.
            if (model.Count == 0 || (Tools.HexUint32Parse(model[0]) & 0x8000) != 0)
                return false;

            // This changes the caller's list.
            datas.RemoveAll(delegate (CData data) { return data.TariffID >= 11; });
            return datas.Count == 0;
        }
    }
}
