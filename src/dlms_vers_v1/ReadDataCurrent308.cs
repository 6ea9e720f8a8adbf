/*
 * Builds the data item for current readings, with 14 tariff channels and 4 MC channels. It
 * attaches a single-record last-index handler and two data handlers. The mask-based handler wraps
 * each CData40 buffer in a CData and reuses GetCurrFixDLMS, then stamps every entry with one time
 * taken from the meter.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Data;

namespace dlms_vers_v1
{
    partial class ReadDataCurrent308
    {

        public ReadDataCurrent308()
        {
           
        }

        unsafe public DataItem CreateItem(int id,int captID)
        {

            DataItem Item = new DataItem(id, captID, true);

           
            Item.InitDataItem(true, false, 4, 6, 1);
            AddArhiveChanelAndValue(Item);

            Item.OnGetData += new GetDataItemEventHandler(GetCurrFixDLMS);

            Item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);

            Item.OnGetData40 += new GetDataItem40EventHandler(GetCurrFixByMask40);
            return Item;
        }

        public static void AddArhiveChanelAndValue(DataItem item)
        {
            // Together with the three calls below, this registers contiguous tariff IDs
            // 1200..1213.
            for (int i = 0; i < 11; i++)
                item.AddTarif(1200 + i);

            item.AddTarif(1211);
            item.AddTarif(1212);
            item.AddTarif(1213);


            item.AddMC(new DataMC(1100, 3, 1, 10,false));
            item.AddMC(new DataMC(1101, 3, 2, 10,false));
            item.AddMC(new DataMC(1102, 3, 3, 10,false));
            item.AddMC(new DataMC(1103, 3, 4, 10,false));
        }

        /// <summary>
        /// Reports 1 as the last index, so consumers see exactly one current record.
        /// </summary>
        uint GetDataLastIndexOne()
        {
            return 1;
        }
        unsafe private void GetCurrFixByMask40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> list = new List<CData>();

            // The CData wrappers point at the same DATA buffers, so values read into them land in
            // the caller's CData40 entries.
            for (int index = 0; index < datas.Count; index++)
            {
                list.Add(new CData((DATA*)datas[index].pdata));
            }

            GetCurrFixDLMS(Session, list, pProcessCallBack, IsOpenSes);

            // The time is read once, after the data read, and every entry gets this same DT.
            DateTime dt = ReadDataTools.GetCurrentDTTime(Session);
            for (int index = 0; index < datas.Count; index++)
            {
                datas[index].DT = dt;
            }
        }
    }
}
