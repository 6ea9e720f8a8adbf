using System.Collections.Generic;
using TPO.Data;
using dlms_vers_v1;

namespace dlms_vers_v2
{
    // Текущие показания счётчиков SMP (ReadDataDLMS.EnergyObis, кВт*ч): итого по каналам - суммы показаний
    // (ЦЭ208: MC 0..2 - A+, R+, R-; ЦЭ308: MC 0..3 - A+, A-, R+, R-), A+ - показания A+ по тарифам (0 - сумма, 1..4 - T1..T4).
    partial class ReadDataSMPCurrent
    {
        /// <summary>
        /// These are OBIS channel numbers, in MC order. ЦЭ208 has no 2 (A-), so its three MCs map
        /// to 1, 3, 4. Keep these arrays in step with the AddMC order in ReadDataSMPCurrent.cs.
        /// </summary>
        private static readonly int[] chanels208 = { 1, 3, 4 };
        private static readonly int[] chanels308 = { 1, 2, 3, 4 };
        /// <summary>
        /// A+ items have a single channel; tariffs are told apart by TariffID.
        /// </summary>
        private static readonly int[] chanelAPlus = { 1 };

        unsafe private void GetCurrSummChanel(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataDLMS.SetEnergyValues(Session, IsOpenSes, datas, chanels208);
        }

        unsafe private void GetCurrSummChanel308smp(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataDLMS.SetEnergyValues(Session, IsOpenSes, datas, chanels308);
        }

        unsafe private void GetCurrAPlus(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataDLMS.SetEnergyValues(Session, IsOpenSes, datas, chanelAPlus);
        }

        /// <summary>
        /// Handler of CreateItemAplusSmp; it reads exactly as GetCurrAPlus does.
        /// </summary>
        unsafe private void GetCurrAPlus308(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataDLMS.SetEnergyValues(Session, IsOpenSes, datas, chanelAPlus);
        }
    }
}
