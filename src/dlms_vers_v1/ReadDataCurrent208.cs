/*
 * Creates the current-values data item and reads it, including a CData40 path that reuses the
 * CData reader. AddArhiveChanelAndValue is public and static and also fills the archive items in
 * ReadDataArhiv, so a change there affects both kinds of item.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
namespace dlms_vers_v1
{
    partial class ReadDataCurrent208
    {
        public ReadDataCurrent208()
        {

        }

        public DataItem CreateItem(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 6, 1);
                AddArhiveChanelAndValue(item);
                item.OnGetData += new GetDataItemEventHandler(GetCurrFixDLMS);
                item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
                item.OnGetData40 += new GetDataItem40EventHandler(GetCurrFixByMask40);
                return item;
            }
        }

        /// <summary>
        /// Adds eleven tariffs, 1200 through 1210, as j runs from 0 to 10, then four channels 1100
        /// to 1103 whose third constructor argument runs from 1 to 4.
        /// </summary>
        unsafe public static void AddArhiveChanelAndValue(DataItem item)
        {
            int j = 0;
            do
            {
                item.AddTarif(j + 1200);
                j = j + 1;
            } while (j < 11);
            item.AddMC(new DataMC(1100, 3, 1, 10, false));
            item.AddMC(new DataMC(1101, 3, 2, 10, false));
            item.AddMC(new DataMC(1102, 3, 3, 10, false));
            item.AddMC(new DataMC(1103, 3, 4, 10, false));
        }

        private uint GetDataLastIndexOne()
        {
            return 1;
        }

        /// <summary>
        /// Wraps each entry's pdata pointer in a new CData and reads them all in one GetCurrFixDLMS
        /// call. It then gives every entry the same timestamp from ReadDataTools.GetCurrentDTTime,
        /// taken after the read. An empty list still triggers both calls.
        /// </summary>
        private unsafe void GetCurrFixByMask40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> datastemp = new List<CData>();
            for (int i = 0; i < datas.Count; i++)
            {
                datastemp.Add(new CData((DATA*)datas[i].pdata));
            }
            GetCurrFixDLMS(Session, datastemp, pProcessCallBack, IsOpenSes);
            DateTime DTcurr = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = DTcurr;
            }
        
        }
    }
}
