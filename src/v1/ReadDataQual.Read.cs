/*
 * Reads instantaneous network and quality parameters. Each public method passes a pair of parallel
 * tables: names[mc] is the parameter to request for channel mc, and indexes[mc] is the position of
 * the value in its answer. GetQual gathers the distinct parameters needed by the empty records and
 * tries one group read. Any parameter missing from the group result is requested on its own, and
 * each empty record then takes its value. The 40 variants wrap their records as CData, run
 * GetQual, then stamp every record with the meter's current time.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    // Параметры качества: канал (MC) - значение с номером index ответа параметра name:
    // PWRP_() / PWRQ_() / PWRS_() -> мощность P / Q / S (фаза A)(B)(C)(сумма) (ЦЭ208: (фаза)(нейтраль)),
    // VOLTG() -> напряжения фаз, CURRT() -> токи фаз (ЦЭ208: (фаза)(нейтраль)), COSFI() -> cos f (A)(B)(C)(общий),
    // ANGLE() -> углы между током и напряжением фаз, ANGUU() -> углы между напряжениями фаз AB, BC, CA,
    // FRQNC() -> частота, VOLTL() -> линейные напряжения AB, BC, CA, ASYMU() -> коэффициенты несимметрии
    // (пять значений), QUAUF() -> показатели качества напряжения и частоты (три значения).
    partial class ReadDataQual
    {
        /// <summary>
        /// Channels 0..11 are P, Q and S, each as phases A, B, C and sum (indexes 0..3). Channels
        /// 12..24 are voltages, currents, cos f and angles. Channel 25 is frequency, and channels
        /// 26..28 are the ANGUU values.
        /// </summary>
        static readonly string[] qualNames = new string[29] {
            "PWRP_", "PWRP_", "PWRP_", "PWRP_", "PWRQ_", "PWRQ_", "PWRQ_", "PWRQ_", "PWRS_", "PWRS_", "PWRS_", "PWRS_",
            "VOLTG", "VOLTG", "VOLTG", "CURRT", "CURRT", "CURRT", "COSFI", "COSFI", "COSFI", "COSFI",
            "ANGLE", "ANGLE", "ANGLE", "FRQNC", "ANGUU", "ANGUU", "ANGUU" };
        static readonly int[] qualIndexes = new int[29] {
            0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3,
            0, 1, 2, 0, 1, 2, 0, 1, 2, 3,
            0, 1, 2, 0, 0, 1, 2 };

        static readonly string[] qual208Names = new string[15] {
            "PWRP_", "PWRP_", "PWRQ_", "PWRQ_", "PWRS_", "PWRS_", "VOLTG", "VOLTG", "CURRT", "CURRT",
            "COSFI", "COSFI", "ANGLE", "ANGLE", "FRQNC" };
        /// <summary>
        /// On the ЦЭ208 each quantity has two values, index 0 for the phase and 1 for the neutral.
        /// Channel 14 is frequency.
        /// </summary>
        static readonly int[] qual208Indexes = new int[15] { 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0 };

        static readonly string[] asymNames = new string[8] { "VOLTL", "VOLTL", "VOLTL", "ASYMU", "ASYMU", "ASYMU", "ASYMU", "ASYMU" };
        /// <summary>
        /// Channels 0..2 take the three VOLTL values. Channels 3..7 take the ASYMU values in the
        /// order 2, 1, 0, 4, 3, so channel 3 gets the third ASYMU value.
        /// </summary>
        static readonly int[] asymIndexes = new int[8] { 0, 1, 2, 2, 1, 0, 4, 3 };

        static readonly string[] qualUFNames = new string[3] { "QUAUF", "QUAUF", "QUAUF" };
        /// <summary>
        /// Channels 0..2 map straight onto the three QUAUF values.
        /// </summary>
        static readonly int[] qualUFIndexes = new int[3] { 0, 1, 2 };

        public unsafe void GetQualData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetQual(Session, datas, IsOpenSes, qualNames, qualIndexes);
        }

        public unsafe void GetQualData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetQual40(Session, datas, IsOpenSes, qualNames, qualIndexes);
        }

        public unsafe void GetQualData_208(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetQual(Session, datas, IsOpenSes, qual208Names, qual208Indexes);
        }

        public unsafe void GetQualData40_208(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetQual40(Session, datas, IsOpenSes, qual208Names, qual208Indexes);
        }

        public unsafe void GetQualDataAsymmetry(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetQual(Session, datas, IsOpenSes, asymNames, asymIndexes);
        }

        public unsafe void GetQualData40Asymmetry(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetQual40(Session, datas, IsOpenSes, asymNames, asymIndexes);
        }

        public unsafe void GetQualDataQualUF(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetQual(Session, datas, IsOpenSes, qualUFNames, qualUFIndexes);
        }

        private unsafe void GetQual40(SESSION Session, List<CData40> datas, bool* IsOpenSes, string[] names, int[] indexes)
        {
            // Each record's data pointer is wrapped as a CData so that GetQual can fill it.
            List<CData> list = new List<CData>();
            for (int i = 0; i < datas.Count; i++)
                list.Add(new CData((DATA*)datas[i].pdata));
            GetQual(Session, list, IsOpenSes, names, indexes);
            // The meter's time is read after the values and given to every record, including
            // records that were already filled or got no answer.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
                datas[i].DT = DT;
        }

        // параметры каналов с пустыми записями - групповым запросом (DoReadData), чего в нём нет - по одному
        private unsafe void GetQual(SESSION Session, List<CData> datas, bool* IsOpenSes, string[] names, int[] indexes)
        {
            List<CData> empty = datas.FindAll(ReadDataTools.IsEmpty);
            // With no empty record, no session is opened and no request is sent.
            if (empty.Count == 0)
                return;
            ReadDataTools.OpenSes(Session, IsOpenSes);

            // readParams is rebuilt on each call, holding each distinct name once with "()". For
            // example, empty records on channels 0, 1 and 4 give just PWRP_() and PWRQ_().
            readParams.Clear();
            for (int i = 0; i < empty.Count; i++)
            {
                int mc = empty[i].MCID;
                // A channel outside the table is skipped here and again in the final loop.
                if (mc >= 0 && mc < names.Length && readParams.IndexOf(names[mc] + "()") < 0)
                    readParams.Add(names[mc] + "()");
            }

            Dictionary<string, List<string>> values = new Dictionary<string, List<string>>();
            if (DoReadData(Session))
            {
                // For each key, values are kept only up to the first one starting with "ERR". The
                // answer "1.0", "ERR..", "3" keeps just "1.0".
                foreach (KeyValuePair<string, string[]> kvp in dll.groupValues)
                {
                    List<string> list = new List<string>();
                    for (int j = 0; j < kvp.Value.Length && !kvp.Value[j].StartsWith("ERR"); j++)
                        list.Add(kvp.Value[j]);
                    values[kvp.Key] = list;
                }
            }
            for (int i = 0; i < readParams.Count; i++)
            {
                // Removing the trailing "()" makes the key match the group result, so "VOLTG()"
                // becomes "VOLTG". Only parameters missing there are read singly.
                string name = readParams[i].Substring(0, readParams[i].Length - 2);
                if (!values.ContainsKey(name))
                    values[name] = ReadDataTools.ReadValues(readParams[i]);
            }

            for (int i = 0; i < empty.Count; i++)
            {
                int mc = empty[i].MCID;
                if (mc < 0 || mc >= names.Length)
                    continue;
                List<string> list = values[names[mc]];
                // If the index is beyond the values received, the record stays empty.
                if (indexes[mc] < list.Count)
                    ReadDataTools.SetValue(empty[i], list[indexes[mc]]);
            }
        }
    }
}
