using System.Collections.Generic;
using TPO.Data;
using dlms_vers_v1;

namespace dlms_vers_v2
{
    // Регистры IC3 obis[i] (значение, scaler - атрибут 3) в пустые записи каналов from + i (до to); divExp - делитель
    // 10^divExp (3: мощность в кВт).
    partial class ReadDataSMPQual
    {
        /// <summary>
        /// Reads obis[i] into channel from + i, stopping at the end of obis or once past to. For
        /// example, three codes with from 5 and to 6 fill channels 5 and 6 only.
        /// </summary>
        private static unsafe void GetDLMSDatasByGroupMCID(string[] obis, int divExp, int from, int to, SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            for (int i = 0; i < obis.Length && from + i <= to; i++)
                ReadDataDLMS.SetRegisterValues(Session, IsOpenSes, obis[i], divExp, datas, from + i);
        }

        private static unsafe void GetDLMSDatasByGroupMCID40(string[] obis, int divExp, int from, int to, SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSDatasByGroupMCID(obis, divExp, from, to, Session, ReadDataDLMS.ToCData(datas), pProcessCallBack, IsOpenSes);
        }
    }
}
