/*
 * Fills empty quality-parameter entries of a CE208 IEC meter, one parameter name per channel index
 * 0..6. GetDataNormal sends a separate request for each name that still has empty entries and
 * writes the first returned value into them. GetDataGroup first packs all names into GROUP(...)
 * commands sized by the meter's maximum packet length. It copies error-free answers into the empty
 * entries, then calls GetDataNormal to read whatever the group answer left empty.
 */
using System;
using System.Collections.Generic;
using GroupIecOld;
using TPO.Data;
using v1;
using static ce308.Prot;

namespace v2 {
    // Параметры качества ЦЭ208 IEC, канал - первое значение параметра: VOLTG() напряжение, CURRT() ток,
    // PWRP_() активная мощность, COSFI() cos f, FRQNC() частота, PWRQ_() реактивная, PWRS_() полная мощность.
    internal partial class ReadData208IecQual {
        /// <summary>
        /// The array index is the channel number. GetDataGroup drops the trailing "()" to get the
        /// group-answer key, so "VOLTG()" becomes "VOLTG".
        /// </summary>
        static readonly string[] names = new string[7] { "VOLTG()", "CURRT()", "PWRP_()", "COSFI()", "FRQNC()", "PWRQ_()", "PWRS_()" };

        private unsafe void GetDataNormal(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            for (int mc = 0; mc < names.Length; mc++)
            {
                List<CData> list = ReadDataTools.GetDatasByMCCD(datas, mc).FindAll(ReadDataTools.IsEmpty);
                if (list.Count == 0)
                    continue;
                ReadDataTools.OpenSes(Session, IsOpenSes);
                List<string> values = ReadDataTools.ReadValues(names[mc]);
                // The values.Count > 0 check covers an empty answer. Every empty entry of the
                // channel receives values[0].
                for (int i = 0; i < list.Count && values.Count > 0; i++)
                    ReadDataTools.SetValue(list[i], values[0]);
            }
        }

        // старым групповым запросом GROUP(...) параметры каналов с пустыми записями, чего нет - обычным чтением
        private unsafe void GetDataGroup(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataTools.OpenSes(Session, IsOpenSes);
            int lpack = OldGroupReading.GetMaxLength(Session);
            OldGroupReading read = new OldGroupReading();
            List<CData> empty = datas.FindAll(ReadDataTools.IsEmpty);
            for (int mc = 0; mc < names.Length; mc++)
                AddGroupParam(names[mc], mc, 10, lpack, ref read, empty);
            List<string> commands = read.CreateCommandList(lpack);
            for (int i = 0; i < commands.Count; i++)
            {
                dll.GroupReadIecOld(Session, string.Format("GROUP({0})", commands[i]));
                read.GroupValuesIECOld.AddRange(dll.GroupValuesIECOld);
            }
            for (int i = 0; i < empty.Count; i++)
            {
                int mc = empty[i].MCID;
                // An entry whose MCID has no name in the array has no group key and is skipped
                // here.
                if (mc < 0 || mc >= names.Length)
                    continue;
                string name = names[mc].Substring(0, names[mc].Length - 2);
                if (!read.GroupValuesIECOld.IsErrorInValue(name, 0))
                    ReadDataTools.SetValue(empty[i], read.GroupValuesIECOld.GetValues(name, 0));
            }
            // Entries filled above are no longer empty, so this pass reads only parameters still
            // missing after the group answer.
            GetDataNormal(Session, datas, pProcessCallBack, IsOpenSes);
        }
    }
}
