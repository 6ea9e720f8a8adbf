using System;
using System.Collections.Generic;
using TPO.Data;
using dlms_vers_v1;

namespace dlms_vers_v2
{
    // Архивы и профиль счётчиков SMP (ReadDataDLMS): месячный 1.0.98.1.0.255 и суточный 1.0.98.2.0.255 архивы - срезы
    // показаний на начало периода; aplus - A+ по тарифу TariffID (1.0.1.8.t.255), иначе канал MC k - k-й столбец сумм
    // показаний (1.0.c.8.0.255) архива по порядку (ЦЭ208: A+, R+, R-; ЦЭ308: A+, A-, R+, R-).
    // GetDLMSAPlus читает записи по номерам (от самого раннего нужного периода, не глубже maxRetro, до последней),
    // GetDLMSAPlus308 (ЦЭ308 IEC-DLMS) - выборкой по времени. Профиль 1.0.99.1.0.255 - по суткам выборкой по времени,
    // канал MC k - k-й столбец значений; у ЦЭ308 IEC-DLMS каналы - средние мощности: энергия за интервал переводится в
    // мощность.
    partial class ReadDataSMPArchiv
    {
        /// <summary>
        /// One handler serves every profile MC; the MC is not told apart here.
        /// </summary>
        private unsafe void GetProfMCInfo(object sender, SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            ReadDataDLMS.SetProfileMCInfo(Session, IsOpenSes, pDesc);
        }

        /// <summary>
        /// Passes true. It is used only by CreateItemPrf308iec, the ЦЭ308 IEC-DLMS profile whose
        /// channels the header describes as average powers.
        /// </summary>
        private unsafe void GetProfDataDLMS(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataDLMS.SetProfileByDays(Session, IsOpenSes, datas, true);
        }

        /// <summary>
        /// Passes false. It is used by the ЦЭ208 profile and by CreateItemPrfce308Smp.
        /// </summary>
        private unsafe void GetProfDataDLMS208(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataDLMS.SetProfileByDays(Session, IsOpenSes, datas, false);
        }

        /// <summary>
        /// Returns the buffer column for a record, or -1. A+ items look up attribute 2 of the
        /// tariff's A+ OBIS, where TariffID 0 is the sum. Other items have a column only for
        /// TariffID 0, picked by MCID.
        /// </summary>
        private static int ColumnOf(ReadDataDLMS.Buffer buffer, bool aplus, CData data)
        {
            if (aplus)
                return ReadDataDLMS.FindColumn(buffer.Columns, ReadDataDLMS.EnergyObis(1, data.TariffID), 2);
            return data.TariffID == 0 ? ReadDataDLMS.TotalColumn(buffer.Columns, data.MCID) : -1;
        }

        private unsafe void GetDLMSAPlus(int maxRetro, bool day, bool aplus, SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Only records that are still empty are read. If there are none, the method returns
            // before the session is opened.
            List<CData> empty = datas.FindAll(ReadDataDLMS.IsEmpty);
            if (empty.Count == 0)
                return;
            string obis = day ? ReadDataDLMS.DayArchiv : ReadDataDLMS.MonthArchiv;
            ReadDataDLMS.OpenSes(Session, IsOpenSes);
            DateTime current = ReadDataDLMS.PeriodOf(ReadDataTools.GetCurrentDTTime(Session), day);
            // back is the number of periods from the oldest needed period to the current one,
            // capped at maxRetro - 1. For example, maxRetro 40 and a record 50 months old give
            // back 39.
            int back = ReadDataDLMS.PeriodsBetween(ReadDataDLMS.OldestPeriod(empty, current, day), current, day);
            if (back >= maxRetro)
                back = maxRetro - 1;
            int entries = ReadDataDLMS.EntriesInUse(Session, obis);
            // Reading starts back entries before the newest one: with 30 entries in use and back
            // 5, it starts at entry 25.
            ReadDataDLMS.Buffer buffer = ReadDataDLMS.ReadArchivByEntries(Session, obis, day, entries - back);
            ReadDataDLMS.SetArchivValues(Session, buffer, day, empty, current, delegate (CData data) { return ColumnOf(buffer, aplus, data); });
        }

        private unsafe void GetDLMSAPlus308(bool day, bool aplus, SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> empty = datas.FindAll(ReadDataDLMS.IsEmpty);
            if (empty.Count == 0)
                return;
            ReadDataDLMS.OpenSes(Session, IsOpenSes);
            DateTime current = ReadDataDLMS.PeriodOf(ReadDataTools.GetCurrentDTTime(Session), day);
            // Selects by time from the oldest needed period up to the current one, with no depth
            // cap.
            ReadDataDLMS.Buffer buffer = ReadDataDLMS.ReadArchivByTime(Session, day ? ReadDataDLMS.DayArchiv : ReadDataDLMS.MonthArchiv,
                day, ReadDataDLMS.OldestPeriod(empty, current, day), current);
            ReadDataDLMS.SetArchivValues(Session, buffer, day, empty, current, delegate (CData data) { return ColumnOf(buffer, aplus, data); });
        }
    }
}
