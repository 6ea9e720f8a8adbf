using System.Collections.Generic;
using TPO.Data;

namespace dlms_vers_v1
{
    // Текущие показания ЦЭ308 DLMS v1: канал MC k - регистр показаний k+1 (A+, A-, R+, R-), тариф 0 - сумма,
    // 1..10 - T1..T10, 11..13 - показания фаз A, B, C (ReadDataDLMS.EnergyObis), кВт*ч.
    partial class ReadDataCurrent308
    {
        /// <summary>
        /// Register numbers for channels 0..3: each is MC + 1, as in ЦЭ208.
        /// </summary>
        private static readonly int[] chanels = { 1, 2, 3, 4 };

        unsafe private void GetCurrFixDLMS(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataDLMS.SetEnergyValues(Session, IsOpenSes, datas, chanels);
        }
    }
}
