/*
 * Factory methods that describe the archives read from the meter, each as a DataItem. Each sets
 * layout flags and sizes through InitDataItem, adds channels (DataMC) and tariff columns, and
 * subscribes the handlers that fill it. Profile and power items also subscribe per-channel info
 * handlers by position in MCList, so those loops must match the number of channels added just
 * before. The data and info handlers live in the other parts of this partial class.
 * GetProfLastData here reads the four profile values one OBIS code at a time.
 */
using System.Collections.Generic;
using TPO.Data;
using TPO.Config;
using static dlms_vers.Prot;
using dlms_vers;

namespace dlms_vers_v3
{
    unsafe partial class SpodesDataArchiv
    {
        /// <summary>
        /// Month archive: four channels 1100 to 1103 and tariff 6002. GetMonthData reads it through
        /// GetMonthDataAll_ with both flags false.
        /// </summary>
        public DataItem CreateItemMonth(int id, int captID)
        {
            int dataID = 1100;

            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 4, 4, 1);

            item.AddMC(new DataMC(dataID + 0, 3, 1, 10, false));
            item.AddMC(new DataMC(dataID + 1, 3, 2, 10, false));
            item.AddMC(new DataMC(dataID + 2, 3, 3, 10, false));
            item.AddMC(new DataMC(dataID + 3, 3, 4, 10, false));

            item.AddTarif(6002);
            item.OnGetData += GetMonthData;
            return item;
        }

        /// <summary>
        /// Same as the month archive except for the fourth InitDataItem argument (3 instead of 4)
        /// and the day handler.
        /// </summary>
        public DataItem CreateItemDay(int id, int captID)
        {
            int dataID = 1100;

            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 4, 3, 1);

            item.AddMC(new DataMC(dataID + 0, 3, 1, 10, false));
            item.AddMC(new DataMC(dataID + 1, 3, 2, 10, false));
            item.AddMC(new DataMC(dataID + 2, 3, 3, 10, false));
            item.AddMC(new DataMC(dataID + 3, 3, 4, 10, false));

            item.AddTarif(6002);

            item.OnGetData += GetDayData;
            return item;
        }

        /// <summary>
        /// Profile with InitDataItem arguments 5, 1, 60. Depth and period come at run time from
        /// GetProfDataInfo.
        /// </summary>
        public DataItem CreateItemPrf(int id, int captID)
        {
            int dataID = 1100;

            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(false, false, 5, 1, 60);

            item.AddMC(new DataMC(dataID + 0, 3, 1, 10, false));
            item.AddMC(new DataMC(dataID + 1, 3, 2, 10, false));
            item.AddMC(new DataMC(dataID + 2, 3, 3, 10, false));
            item.AddMC(new DataMC(dataID + 3, 3, 4, 10, false));

            item.AddTarif(6002);

            // MCList positions 0 to 3 are the four channels just added. Adding or removing a
            // channel needs this bound changed too.
            for (int i = 0; i < 4; i++)
            {
                item.MCList[i].OnGetMCInfo += GetProfMCInfo;
            }
            item.OnGetDataInfo += GetProfDataInfo;
            item.OnGetData += GetProfData;

            return item;
        }

        /// <summary>
        /// One channel 1100, with ten tariff columns: 1200 to 1208, then 1220.
        /// </summary>
        public DataItem CreateItemMonthByTarifs(int id, int captID)
        {
            int dataID = 1100;

            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 4, 4, 1);


            item.AddMC(new DataMC(dataID + 0, 3, 1, 10, false));

            for (int i = 0; i < 9; i++)
            {
                item.AddTarif(i + 1200);
            }
            item.AddTarif(1220);

            item.OnGetData += GetMonthByTarifsData;
            return item;
        }

        /// <summary>
        /// Same as the month-by-tariffs item except for the fourth InitDataItem argument (3) and
        /// the day handler.
        /// </summary>
        public DataItem CreateItemDayByTarifs(int id, int captID)
        {
            int dataID = 1100;

            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 4, 3, 1);


            item.AddMC(new DataMC(dataID + 0, 3, 1, 10, false));

            for (int i = 0; i < 9; i++)
            {
                item.AddTarif(i + 1200);
            }
            item.AddTarif(1220);

            item.OnGetData += GetDayByTarifsData;
            return item;
        }

        public DataItem CreateItemPrfLast(int id, int captID)
        {
            int dataID = 1100;

            DataItem item = new DataItem(id, captID, true);
            // Differs from CreateItemPrf in the third InitDataItem argument (7 instead of 5) and
            // in its handlers, which read the last profile values.
            item.InitDataItem(false, false, 7, 1, 60);

            item.AddMC(new DataMC(dataID + 0, 3, 1, 10, false));
            item.AddMC(new DataMC(dataID + 1, 3, 2, 10, false));
            item.AddMC(new DataMC(dataID + 2, 3, 3, 10, false));
            item.AddMC(new DataMC(dataID + 3, 3, 4, 10, false));

            item.AddTarif(6002);

            for (int i = 0; i < 4; i++)
            {
                item.MCList[i].OnGetMCInfo += GetProfMCInfo;
            }
            item.OnGetDataInfo += GetProfLastDataInfo;
            item.OnGetData += GetProfLastData;

            return item;
        }

        /// <summary>
        /// Two channels (10681, 10682) with period argument 30. The info loop below therefore runs
        /// twice.
        /// </summary>
        public DataItem CreateItemMidPowep(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(false, false, 7, 1, 30);

            item.AddMC(new DataMC(10681, 3, 57, 10, false));
            item.AddMC(new DataMC(10682, 3, 470, 10, false));

            item.AddTarif(6002);

            for (int i = 0; i < 2; i++)
            {
                item.MCList[i].OnGetMCInfo += GetPowepMCInfo;
            }

            item.OnGetDataInfo += GetMidInfo;
            item.OnGetData += GetMidPowepData;


            return item;
        }

        public DataItem CreateItemMaxPowep(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 2, 6, 1);

            item.AddMC(new DataMC(10687, 3, 57, 10, false));

            item.AddTarif(6002);

            item.OnGetData += GetMaxData;
            return item;
        }

        /// <summary>
        /// Tariff 1320 is added before the single channel 1104, unlike the other items. The data
        /// comes from GetMaxDataFromMonth.
        /// </summary>
        public DataItem CreateItemMax(int id, int captID)
        {
            DataItem item = new DataItem(id, captID, true);
            item.InitDataItem(true, false, 2, 4, 1);

            item.AddTarif(1320);

            item.AddMC(new DataMC(1104, 3, 10, 10, false));

            item.OnGetData += GetMaxDataFromMonth;
            return item;
        }

        /// <summary>
        /// Four separate reads, one per OBIS code 1.0.1 to 1.0.4.29.0.255. The index argument 0 to
        /// 3 follows the order of the four channels added in CreateItemPrfLast.
        /// </summary>
        unsafe void GetProfLastData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            SpodesDataQual.GetDLMSDatasByGroupMCID("1.0.1.29.0.255", 0, 0, Session, datas, pProcessCallBack, IsOpenSes);
            SpodesDataQual.GetDLMSDatasByGroupMCID("1.0.2.29.0.255", 0, 1, Session, datas, pProcessCallBack, IsOpenSes);
            SpodesDataQual.GetDLMSDatasByGroupMCID("1.0.3.29.0.255", 0, 2, Session, datas, pProcessCallBack, IsOpenSes);
            SpodesDataQual.GetDLMSDatasByGroupMCID("1.0.4.29.0.255", 0, 3, Session, datas, pProcessCallBack, IsOpenSes);
        }
    }
}
