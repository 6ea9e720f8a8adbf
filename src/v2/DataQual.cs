/*
 * Creates the quality-journal data item and reads it from the meter. CreateItem registers one
 * tariff, 32 measurement channels and three handlers. GetData handles plain reads, GetData40
 * handles reads that carry a timestamp, and GetDataLastIndexOne gives the record count. GetData40
 * wraps its entries and reuses GetData. GetData picks group or per-item reading by
 * dll.IsGroupRead.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Data;
using TPO.Config;
using static ce308.Prot;

namespace v2
{
    unsafe partial class DataQual
    {

        /// <summary>
        /// Создание элементов журнала качества
        /// </summary>
        public DataQual()
        { }

        public DataItem CreateItem(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(false, false, 0, 6, 1);
            item.AddTarif(6002);
            // The first ten channels are created with 10 as their fourth argument. All channels
            // after them use 0.
            item.AddMC(new DataMC(2448, 3, 57, 10, false));
            item.AddMC(new DataMC(2449, 3, 61, 10, false));
            item.AddMC(new DataMC(2445, 3, 58, 10, false));
            item.AddMC(new DataMC(2446, 3, 59, 10, false));
            item.AddMC(new DataMC(2447, 3, 60, 10, false));

            item.AddMC(new DataMC(2453, 3, 65, 10, false));
            item.AddMC(new DataMC(2454, 3, 69, 10, false));
            item.AddMC(new DataMC(2450, 3, 66, 10, false));
            item.AddMC(new DataMC(2451, 3, 67, 10, false));
            item.AddMC(new DataMC(2452, 3, 68, 10, false));
            
            
            item.AddMC(new DataMC(2417, 3, 27, 0, false));
            item.AddMC(new DataMC(2418, 3, 28, 0, false));
            item.AddMC(new DataMC(2419, 3, 29, 0, false));
            item.AddMC(new DataMC(2420, 3, 34, 0, false));
            item.AddMC(new DataMC(2421, 3, 35, 0, false));
            item.AddMC(new DataMC(2422, 3, 36, 0, false));

            item.AddMC(new DataMC(2440, 3, 40, 0, false));
            item.AddMC(new DataMC(8650, 3, 30, 0, false));
            item.AddMC(new DataMC(8651, 3, 31, 0, false));
            item.AddMC(new DataMC(8652, 3, 32, 0, false));

            item.AddMC(new DataMC(2434, 3, 37, 0, false));
            item.AddMC(new DataMC(2435, 3, 38, 0, false));
            item.AddMC(new DataMC(2438, 3, 39, 0, false));
            item.AddMC(new DataMC(2426, 3, 22, 0, false));
            item.AddMC(new DataMC(2423, 3, 23, 0, false));
            item.AddMC(new DataMC(2424, 3, 24, 0, false));
            item.AddMC(new DataMC(2425, 3, 25, 0, false));

            item.AddMC(new DataMC(8730, 3, 250, 0, false));
            item.AddMC(new DataMC(8731, 3, 251, 0, false));
            item.AddMC(new DataMC(8732, 3, 252, 0, false));
            item.AddMC(new DataMC(8733, 3, 253, 0, false));
            item.AddMC(new DataMC(8734, 3, 365, 0, false));
            item.OnGetData += GetData;
            item.OnGetDataLastIndex += GetDataLastIndexOne;
            item.OnGetData40 += GetData40;
            return item;
        }

        //Кол-во записей для чтения предыдуще записи
        private uint GetDataLastIndexOne()
        {
            // Always one record, regardless of session or item.
            return 1;
        }

        /// <summary>
        /// Метод чтения журнала качества
        /// </summary>
        private unsafe void GetData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Each entry's pdata pointer is wrapped in a CData so the shared GetData path can work
            // on it.
            List<CData> _datas = new List<CData>();
            for (int i = 0; i < datas.Count; i += 1)
            {
                _datas.Add(new CData((DATA*)datas[i].pdata));
            }
            GetData(Session, _datas, pProcessCallBack, IsOpenSes);
            // The meter time is read after the data, and that single value is stamped on every
            // entry's DT.
            DateTime dt = v1.ReadDataTools.GetDateTimeAs303(Session);
            for (int i = 0; i < datas.Count; i += 1)
            {
                datas[i].DT = dt;
            }
        }

        //Read
        /// <summary>
        /// Метод чтения журнала качества
        /// </summary>
        private unsafe void GetData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // The flag is checked on each call, so changing it affects the next request.
            if (dll.IsGroupRead)
                GetDataGroup(Session, datas, pProcessCallBack, IsOpenSes);
            else
                GetDataNormal(Session, datas, pProcessCallBack, IsOpenSes);
        }
        
    }
}
