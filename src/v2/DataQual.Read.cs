using System;
using System.Collections.Generic;
using GroupIecOld;
using TPO;
using TPO.Data;
using v1;
using static ce308.Prot;

namespace v2
{
    // Параметры качества ЦЭ308 IEC. Каналы идут группами, группа - один параметр счётчика; порядок значений в
    // ответе - порядок битов маски каналов Module1.GetEmptyChannelMask: из трёх - фазы A, B, C; из четырёх -
    // (A)(B)(C)(общее), общее - первый канал группы; из пяти - (A)(B)(C)(сумма)(обратное направление), сумма и
    // обратное - первые два канала группы. Полный ответ NAME(), при групповом чтении - NAME(маска) (только
    // пустые каналы) старым групповым запросом GROUP(...) (Module1.AddGroupRequests).
    // PWRP_ - активная мощность (A)(B)(C)(прямое)(обратное), PWRQ_ - реактивная, VOLTG - напряжения фаз,
    // CURRT - токи, FRQNC - частота, VOLTL - линейные напряжения, ANGLE - углы между током и напряжением,
    // COSFI - cos f (A)(B)(C)(общий), DISTU - коэффициенты искажения напряжения (A)(B)(C)(общий), ASYMU -
    // коэффициент несимметрии напряжений.
    unsafe partial class DataQual
    {
        /// <summary>
        /// The three arrays are parallel. Index g gives the request name and the inclusive MCID
        /// range of group g. The ranges cover 0..31 contiguously, with sizes 5, 5, 3, 3, 1, 3, 3,
        /// 4, 4, 1, and each size selects the mapping used in OffsetToBit.
        /// </summary>
        static readonly string[] groupNames = new string[10] { "PWRP_", "PWRQ_", "VOLTG", "CURRT", "FRQNC", "VOLTL", "ANGLE", "COSFI", "DISTU", "ASYMU" };
        static readonly int[] groupMin = new int[10] { 0, 5, 10, 13, 16, 17, 20, 23, 27, 31 };
        static readonly int[] groupMax = new int[10] { 4, 9, 12, 15, 16, 19, 22, 26, 30, 31 };

        // номер значения в полном ответе для канала с номером offset в группе из count каналов (и обратно)
        internal static int OffsetToBit(int offset, int count)
        {
            // With count 4, offsets 0,1,2,3 map to 3,0,1,2. With count 5, offsets 0,1,2,3,4 map to
            // 3,4,0,1,2. Any other size maps unchanged.
            if (count == 4)
                return offset == 0 ? 3 : offset - 1;
            if (count == 5)
                return offset == 0 ? 3 : (offset == 1 ? 4 : offset - 2);
            return offset;
        }

        private void GetDataNormal(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            for (int g = 0; g < groupMin.Length; g++)
            {
                // minMC and maxMC are static and read by FindMCIDbyInterval, so they must be set
                // before the FindAll below.
                ReadDataTools.minMC = groupMin[g];
                ReadDataTools.maxMC = groupMax[g];
                List<CData> list = datas.FindAll(ReadDataTools.FindMCIDbyInterval).FindAll(ReadDataTools.IsEmpty);
                if (list.Count == 0)
                    continue;
                ReadDataTools.OpenSes(Session, IsOpenSes);
                // The whole group is requested even if only one channel is empty. A value missing
                // from a short answer leaves its record empty.
                List<string> values = ReadDataTools.ReadValues(groupNames[g] + "()");
                int count = groupMax[g] - groupMin[g] + 1;
                for (int i = 0; i < list.Count; i++)
                {
                    int bit = OffsetToBit(list[i].MCID - groupMin[g], count);
                    if (bit < values.Count)
                        ReadDataTools.SetValue(list[i], values[bit]);
                }
            }
        }

        private void GetDataGroup(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            ReadDataTools.OpenSes(Session, IsOpenSes);
            int lpack = OldGroupReading.GetMaxLength(Session);
            OldGroupReading read = new OldGroupReading();
            int[] masks = new int[groupMin.Length];
            for (int g = 0; g < groupMin.Length; g++)
            {
                masks[g] = Module1.GetEmptyChannelMask(groupMin[g], groupMax[g], datas);
                Module1.AddGroupRequests(groupNames[g], groupMin[g], groupMax[g], 10, lpack, ref read, datas);
            }
            List<string> commands = read.CreateCommandList(lpack);
            for (int i = 0; i < commands.Count; i++)
            {
                dll.GroupReadIecOld(Session, string.Format("GROUP({0})", commands[i]));
                read.GroupValuesIECOld.AddRange(dll.GroupValuesIECOld);
            }

            for (int g = 0; g < groupMin.Length; g++)
            {
                // A negative mask skips the group here. A zero mask means the full answer, indexed
                // directly by bit.
                if (masks[g] < 0)
                    continue;
                int count = groupMax[g] - groupMin[g] + 1;
                int k = 0;
                for (int offset = 0; offset < count; offset++)
                {
                    int bit = OffsetToBit(offset, count);
                    if (masks[g] != 0 && (masks[g] & (1 << bit)) == 0)
                        continue;
                    // значение k ответа - k-й бит маски по возрастанию
                    k = masks[g] == 0 ? bit : 0;
                    // For example, mask 0b1010 requests bits 1 and 3, so bit 3 is answer value k =
                    // 1.
                    for (int b = 0; b < bit; b++)
                    {
                        if ((masks[g] & (1 << b)) != 0)
                            k++;
                    }
                    // Error values are skipped and left to the fallback read below.
                    if (read.GroupValuesIECOld.IsErrorInValue(groupNames[g], k))
                        continue;
                    string value = read.GroupValuesIECOld.GetValues(groupNames[g], k);
                    // Every empty record with this MCID gets the value, duplicates included.
                    for (int i = 0; i < datas.Count; i++)
                    {
                        if (datas[i].MCID == groupMin[g] + offset && ReadDataTools.IsEmpty(datas[i]))
                            ReadDataTools.SetValue(datas[i], value);
                    }
                }
            }
            // Fallback: anything the group answers left empty is read here by full requests.
            // Groups with nothing empty send nothing.
            GetDataNormal(Session, datas, pProcessCallBack, IsOpenSes);
        }
    }
}
