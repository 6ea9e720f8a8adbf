/*
 * Builds the current-values item and holds the tariff and channel set that archive items also use.
 * The 40-format handler runs the ordinary reader on CData wrappers of its records and then stamps
 * every record with one meter time read afterwards.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    partial class ReadDataCurrent
    {


        public ReadDataCurrent()
        {
        }

        //Текущие значения
        public unsafe DataItem CreateItem(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 4, 6, 1);

            AddArhiveChanelAndValue(item);

            item.OnGetData += new GetDataItemEventHandler(GetCurrFixByMask);
            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            item.OnGetData40 += new GetDataItem40EventHandler(GetCurrFixByMask40);

            return item;
        }


        /// <summary>
        /// Adds 13 tariffs: the do-while runs for i from 0 to 10, giving 1200 to 1210, and then
        /// 1215 and 1216 follow. It then adds four channels, 1100 to 1103, with parameter numbers 1
        /// to 4 and length 10.
        /// </summary>
        public static void AddArhiveChanelAndValue(DataItem item)
        {
            //Текущие тарифы
            int i = 0;
            do
            {
                item.AddTarif(1200 + i);
                i++;
            } while (i < 11);
            item.AddTarif(1215);
            item.AddTarif(1216);
            item.AddMC(new DataMC(1100, 3, 1, 10, false));
            item.AddMC(new DataMC(1101, 3, 2, 10, false));
            item.AddMC(new DataMC(1102, 3, 3, 10, false));
            item.AddMC(new DataMC(1103, 3, 4, 10, false));
        }

        /// <summary>
        /// Current values have a single record.
        /// </summary>
        private uint GetDataLastIndexOne()
        {
            return 1;
        }

        private unsafe void GetCurrFixByMask40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> list = new List<CData>();

            for (int i = 0; i < datas.Count; i++)
            {
                // Each wrapper is built from the record's pdata pointer cast to DATA*.
                list.Add(new CData((DATA*)datas[i].pdata));
            }

            GetCurrFixByMask(Session, list, pProcessCallBack, IsOpenSes);
            // The time is read after the data, and that single value is assigned to all records.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);

            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = DT;
            }
        }

    }
}
