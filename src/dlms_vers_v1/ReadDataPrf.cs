/*
 * Defines the load-profile data item: six channels and tariff 6002, each channel hooked to
 * GetProfMCInfo. Data is read by GetProfDataDLMS, and size information comes after ReadTaverDLMS.
 * The static fields are shared by every instance, so values stored in them are the same for all
 * items built here.
 */
using System.Collections.Generic;
using TPO.Data;
namespace dlms_vers_v1
{
    partial class ReadDataPrf
    {
        static private int taver = 0;
        static private byte[] profConfigfVal = { 0, 0, 0, 0, 0, 0, 0, 0 };

        static string[] profObis = { "", "", "", "", "", "", "", "" };

        public ReadDataPrf()
        {

        }

        public DataItem CreateItem(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(false, false, 1, 1, 30);
                item.AddTarif(6002);
                item.AddMC(new DataMC(7916, 3, 1, 10, false));
                item.AddMC(new DataMC(7911, 3, 1, 10, true));
                item.AddMC(new DataMC(7912, 3, 1, 10, true));
                item.AddMC(new DataMC(7913, 3, 1, 10, true));
                item.AddMC(new DataMC(7914, 3, 1, 10, true));
                item.AddMC(new DataMC(7915, 3, 1, 10, true));

                // The do-while hooks MCList indices 0 to 5, matching the six AddMC calls above; a
                // channel added without raising the bound gets no info handler.
                int j = 0;
                do
                {
                    item.MCList[j].OnGetMCInfo += new GetMCInfoEventHandler(GetProfMCInfo);
                    j = j + 1;
                } while (j < 6);
                item.OnGetData += new GetDataItemEventHandler(GetProfData);
                item.OnGetDataInfo += new GetDataInfoEventHandler(GetProfDataInfo);
                return item;
            }
        }

        private unsafe void GetProfData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetProfDataDLMS(Session, datas, pProcessCallBack, IsOpenSes);
        }

        /// <summary>
        /// areaFixLen takes the static taver as it stands after ReadTaverDLMS returns, narrowed to
        /// short; totalCountLen is set to 5.
        /// </summary>
        private unsafe void GetProfDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            ReadTaverDLMS(Session, IsOpenSes, true);
            pDataInfo[0].IsVirtualAreaFixInc = 1;
            pDataInfo[0].areaFixLen = (short)taver;
            pDataInfo[0].totalCountLen = 5;
        }

        /// <summary>
        /// Fills only the first element. numbval is truncated to ushort, so 70000 becomes 4464, and
        /// that same count goes to both n and numbData.
        /// </summary>
        private static unsafe void SetSelectParam(SelAccessParams* selParams_p, int fromEntry, int toEntry, int numbval)
        {
            selParams_p[0].time_from.i = fromEntry;
            selParams_p[0].time_to.i = toEntry;
            ushort select_data = (ushort)numbval;
            selParams_p[0].selected_values.n = select_data;
            selParams_p[0].selected_values.numbData = select_data;
            selParams_p[0].c = 2;
        }

        /// <summary>
        /// Shifts stat down by one before matching: 1 gives 0, 2 gives 16, 3 gives 8 and 4 gives 4.
        /// Any other value, including 0 or a negative, gives 1.
        /// </summary>
        static uint GetDLMSState(int stat)
        {
            switch (stat - 1)
            {
                case 0:
                    return 0;
                case 1:
                    return 16;
                case 2:
                    return 8;
                case 3:
                    return 4;
                default:
                    return 1;
            }
        }
    }
}
