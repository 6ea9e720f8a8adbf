/*
 * Creates three data items, each with tariff 1200 plus tariffs 701..705 and its own measurement
 * channels. Each item is wired to a reader, a last-index callback that returns 1, and a
 * timestamped variant. The three ...40 methods adapt the timestamped interface. They wrap each
 * entry's raw data in a CData, call the matching plain reader on that list, then read the device
 * time once and stamp it on every entry.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using TPO.Config;

namespace v2
{
    partial class ReadDataCe208IecCurrent
    {
        public unsafe DataItem CreateItem(int id, int captID)
        {
            // Between the three items, only the numbers passed to InitDataItem, the channels and
            // the handlers differ; the tariff list is the same.
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false,
                4,
                6,
                1);
            // Adds the six tariffs and the three channels 9370, 9371 and 9372 used by this item.
            AddArhiveChanelAndValue(item);
            item.OnGetData += new GetDataItemEventHandler(ReadDataCurrent);
            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            item.OnGetData40 += new GetDataItem40EventHandler(GetCurrent40);

            return item;
        }

        public unsafe DataItem CreateItemCurrentMonth(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);

            item.InitDataItem(true, false,
                7,
                4,
                1);
            item.AddTarif(1200);
            for (int i = 1; i < 6; i++)
            {
                item.AddTarif(700 + i);
            }

            // The month item has one channel, 9381; the day item uses 9380 in the same way.
            item.AddMC(new DataMC(9381,
                            (byte)UNITS.LONG,
                            1,
                            10,
                            false));

            item.OnGetData += new GetDataItemEventHandler(ReadDataCurrentMonth);
            // GetDataLastIndexOne is shared by all three items.
            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            item.OnGetData40 += new GetDataItem40EventHandler(GetCurrentMonth40);

            return item;
        }
        public unsafe DataItem CreateItemCurrentDay(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);

            item.InitDataItem(true, false,
                7,
                3,
                1);
            item.AddTarif(1200);
            for (int i = 1; i < 6; i++)
            {
                item.AddTarif(700 + i);
            }


            item.AddMC(new DataMC(9380,
                            (byte)UNITS.LONG,
                            1,
                            10,
                            false));

            item.OnGetData += new GetDataItemEventHandler(ReadDataCurrentDay);
            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            item.OnGetData40 += new GetDataItem40EventHandler(GetCurrentDay40);
            return item;
        }


        unsafe void GetCurrent40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> listCoef = new List<CData>();
            for (int i = 0; i < datas.Count; i++)
            {
                // listCoef[i] is built from datas[i].pdata, in the same order as datas.
                listCoef.Add(new CData((DATA*)datas[i].pdata));
            }
           ReadDataCurrent(Session, listCoef, pProcessCallBack, IsOpenSes);
           // Time is read once after the data, so every entry gets the same timestamp; with an
           // empty list, the reader and the time read still run.
           DateTime dt = v1.ReadDataTools.GetDateTimeAs303(Session);
           for (int i = 0; i < datas.Count; i++)
           {
                datas[i].DT = dt;
           }
        }
        private uint GetDataLastIndexOne()
        {
            // Always 1, so each item reports a single index.
            return (uint)1;
        }
        private void AddArhiveChanelAndValue(DataItem item)
        {
            item.AddTarif(1200);
            // i = 1..5 adds 701..705, giving six tariffs together with 1200.
            for (int i = 1; i < 6; i++)
            {
                item.AddTarif(700 + i);
            }
            // The three channels differ in caption and in the third argument (1, 3, 4).
            item.AddMC(new DataMC(9370,
                                    (byte)UNITS.LONG,
                                    1,
                                    10,
                                    false));

            item.AddMC(new DataMC(9371,
                                (byte)UNITS.LONG,
                                3,
                                10,
                                false));
            item.AddMC(new DataMC(9372,
                                (byte)UNITS.LONG,
                                4,
                                10,
                                false));
        }

        unsafe void GetCurrentMonth40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> listCoef = new List<CData>();
            for (int i = 0; i < datas.Count; i++)
            {
                listCoef.Add(new CData((DATA*)datas[i].pdata));
            }
            // Follows the same steps as GetCurrent40, using the month reader.
            ReadDataCurrentMonth(Session, listCoef, pProcessCallBack, IsOpenSes);
            DateTime dt = v1.ReadDataTools.GetDateTimeAs303(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = dt;
            }
        }
        unsafe void GetCurrentDay40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> listCoef = new List<CData>();
            for (int i = 0; i < datas.Count; i++)
            {
                listCoef.Add(new CData((DATA*)datas[i].pdata));
            }
            // Follows the same steps as GetCurrent40, using the day reader.
            ReadDataCurrentDay(Session, listCoef, pProcessCallBack, IsOpenSes);
            DateTime dt = v1.ReadDataTools.GetDateTimeAs303(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = dt;
            }
        }
        
    }
}
