/*
 * Builds the archive and load-profile data items for the SMP meter variants and routes their reads
 * into shared helpers. Each factory creates a DataItem, adds channels and tariffs, and attaches
 * one OnGetData handler. The handlers differ only in the arguments they pass to GetDLMSAPlus or
 * GetDLMSAPlus308. A+ items carry the single channel 8711 with tariffs 1200 to 1204, while the
 * others carry channels between 1100 and 1107 with tariff 1200 alone. Profile items also hook
 * GetProfMCInfo on each of their channels and take their size information from GetProfDataInfo.
 */
using System.Collections.Generic;
using TPO.Data;
using dlms_vers_v1;
namespace dlms_vers_v2
{
    partial class ReadDataSMPArchiv
    {
        public ReadDataSMPArchiv()
        {

        }


        /// <summary>
        /// The month factories pass 4 as the fourth InitDataItem argument, the day factories pass
        /// 3, and the profile factories pass 1 with 60 as the last argument. Keep these values
        /// consistent with the handler each factory attaches.
        /// </summary>
        public DataItem CreateItemAplusMonth208smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 4, 1);
                item.AddMC(new DataMC(8711, 3, 1, 10, false));
                item.AddTarif(1200);
                item.AddTarif(1201);
                item.AddTarif(1202);
                item.AddTarif(1203);
                item.AddTarif(1204);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSMonthAPlus);
                return item;
            }
        }
        /// <summary>
        /// Adds channels 1100, 1102 and 1103 only, leaving out the one whose third argument is 2;
        /// the 308 month and day factories add all four.
        /// </summary>
        public DataItem CreateItemMonth208smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 4, 1);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(1200);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSMonthData);
                return item;
            }
        }
        /// <summary>
        /// Same channel and five tariffs as the A+ month item, with 3 in place of 4 as the fourth
        /// InitDataItem argument and GetDLMSDayAPlus as the reader.
        /// </summary>
        public DataItem CreateItemAplusDay208smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 3, 1);
                item.AddMC(new DataMC(8711, 3, 1, 10, false));
                item.AddTarif(1200);
                item.AddTarif(1201);
                item.AddTarif(1202);
                item.AddTarif(1203);
                item.AddTarif(1204);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSDayAPlus);
                return item;
            }
        }
        /// <summary>
        /// Uses the same three channels as the 208 month item, without 1101, with day settings and
        /// the GetDLMSDayData reader.
        /// </summary>
        public DataItem CreateItemDay208smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 3, 1);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(1200);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSDayData);
                return item;
            }
        }

        /// <summary>
        /// Profile item over the four channels 1100 to 1103, read by GetProfDataDLMS208.
        /// </summary>
        public DataItem CreateItemPrf208smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(false, false, 5, 1, 60);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1101, 3, 2, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(6002);
                // The do-while runs at least once and expects MCList to hold four entries;
                // removing channels without lowering the bound would index past the list.
                int j = 0;
                do
                {
                    item.MCList[j].OnGetMCInfo += new GetMCInfoEventHandler(GetProfMCInfo);
                    j = j + 1;
                } while (j < 4);
                item.OnGetData += new GetDataItemEventHandler(GetProfDataDLMS208);
                item.OnGetDataInfo += new GetDataInfoEventHandler(GetProfDataInfo);

                return item;

            }
        }

        //  for 308

        public DataItem CreateItemAplusMonth308iec(int id, int captID)
        {
            // Unlike the 208smp and 308Smp A+ items, the 308iec factories read through
            // GetDLMSAPlus308, whose handlers pass no 40 or 120 value.
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 4, 1);
                item.AddMC(new DataMC(8711, 3, 1, 10, false));
                item.AddTarif(1200);
                item.AddTarif(1201);
                item.AddTarif(1202);
                item.AddTarif(1203);
                item.AddTarif(1204);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSMonthAPlus308);
                return item;
            }
        }
        /// <summary>
        /// Month item for 308iec with all four channels 1100 to 1103 and tariff 1200, read by
        /// GetDLMSMonthData308.
        /// </summary>
        public DataItem CreateItemMonth308iec(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 4, 1);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1101, 3, 2, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(1200);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSMonthData308);
                return item;
            }
        }
        public DataItem CreateItemAplusDay308iec(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 3, 1);
                item.AddMC(new DataMC(8711, 3, 1, 10, false));
                item.AddTarif(1200);
                item.AddTarif(1201);
                item.AddTarif(1202);
                item.AddTarif(1203);
                item.AddTarif(1204);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSDayAPlus308);
                return item;
            }
        }
        /// <summary>
        /// Day counterpart of the 308iec month item: same four channels and tariff, 3 as the fourth
        /// InitDataItem argument, read by GetDLMSDayData308.
        /// </summary>
        public DataItem CreateItemDay308iec(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 3, 1);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1101, 3, 2, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(1200);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSDayData308);
                return item;
            }
        }

        /// <summary>
        /// The 308iec profile uses channels 1104 to 1107, with third constructor arguments 57, 61,
        /// 65 and 69, and reads through GetProfDataDLMS rather than the 208 reader.
        /// </summary>
        public DataItem CreateItemPrf308iec(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(false, false, 5, 1, 60);
                item.AddMC(new DataMC(1104, 3, 57, 10, false));
                item.AddMC(new DataMC(1105, 3, 61, 10, false));
                item.AddMC(new DataMC(1106, 3, 65, 10, false));
                item.AddMC(new DataMC(1107, 3, 69, 10, false));
                item.AddTarif(6002);
                int j = 0;
                do
                {
                    item.MCList[j].OnGetMCInfo += new GetMCInfoEventHandler(GetProfMCInfo);
                    j = j + 1;
                } while (j < 4);
                item.OnGetData += new GetDataItemEventHandler(GetProfDataDLMS);
                item.OnGetDataInfo += new GetDataInfoEventHandler(GetProfDataInfo);

                return item;

            }
        }

        /// <summary>
        /// Set up exactly like CreateItemPrf208smp, so the 308Smp and 208smp profiles both read
        /// through GetProfDataDLMS208.
        /// </summary>
        public DataItem CreateItemPrfce308Smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(false, false, 5, 1, 60);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1101, 3, 2, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(6002);
                int j = 0;
                do
                {
                    item.MCList[j].OnGetMCInfo += new GetMCInfoEventHandler(GetProfMCInfo);
                    j = j + 1;
                } while (j < 4);
                item.OnGetData += new GetDataItemEventHandler(GetProfDataDLMS208);
                item.OnGetDataInfo += new GetDataInfoEventHandler(GetProfDataInfo);

                return item;

            }
        }


        /// <summary>
        /// The 308Smp day and month factories reuse the 208 handlers, so these items read through
        /// GetDLMSAPlus just as the 208smp ones do. Only the channel list of the non-A+ items
        /// differs.
        /// </summary>
        public DataItem CreateItemAplusDay308Smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 3, 1);
                item.AddMC(new DataMC(8711, 3, 1, 10, false));
                item.AddTarif(1200);
                item.AddTarif(1201);
                item.AddTarif(1202);
                item.AddTarif(1203);
                item.AddTarif(1204);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSDayAPlus);
                return item;
            }
        }
        public DataItem CreateItemDay308Smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 3, 1);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1101, 3, 2, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(1200);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSDayData);
                return item;
            }
        }
        public DataItem CreateItemMonth308Smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 4, 1);
                item.AddMC(new DataMC(1100, 3, 1, 10, false));
                item.AddMC(new DataMC(1101, 3, 2, 10, false));
                item.AddMC(new DataMC(1102, 3, 3, 10, false));
                item.AddMC(new DataMC(1103, 3, 4, 10, false));
                item.AddTarif(1200);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSMonthData);
                return item;
            }
        }
        public DataItem CreateItemAplusMonth308Smp(int id, int captID)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, 4, 4, 1);
                item.AddMC(new DataMC(8711, 3, 1, 10, false));
                item.AddTarif(1200);
                item.AddTarif(1201);
                item.AddTarif(1202);
                item.AddTarif(1203);
                item.AddTarif(1204);
                item.OnGetData += new GetDataItemEventHandler(GetDLMSMonthAPlus);
                return item;
            }
        }


        /// <summary>
        /// Each handler fixes three values for GetDLMSAPlus. Month handlers pass 40 and false, day
        /// handlers pass 120 and true, and the third flag is true only for the A+ readers; for
        /// example, GetDLMSDayAPlus passes 120, true, true.
        /// </summary>
        private unsafe void GetDLMSMonthData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus(40, false, false, Session, datas, pProcessCallBack, IsOpenSes);
        }
        private unsafe void GetDLMSMonthAPlus(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus(40, false, true, Session, datas, pProcessCallBack, IsOpenSes);
        }
        private unsafe void GetDLMSDayData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus(120, true, false, Session, datas, pProcessCallBack, IsOpenSes);
        }
        private unsafe void GetDLMSDayAPlus(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus(120, true, true, Session, datas, pProcessCallBack, IsOpenSes);
        }
        /// <summary>
        /// The 308 handlers pass two flags to GetDLMSAPlus308: the first is true for day and false
        /// for month, and the second is true only for A+.
        /// </summary>
        private unsafe void GetDLMSMonthData308(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus308(false, false, Session, datas, pProcessCallBack, IsOpenSes);
        }
        private unsafe void GetDLMSMonthAPlus308(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus308(false, true, Session, datas, pProcessCallBack, IsOpenSes);
        }
        private unsafe void GetDLMSDayData308(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus308(true, false, Session, datas, pProcessCallBack, IsOpenSes);
        }
        private unsafe void GetDLMSDayAPlus308(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSAPlus308(true, true, Session, datas, pProcessCallBack, IsOpenSes);
        }

        /// <summary>
        /// The fixed area length is the profile period returned by Module1.ReadProfilePeriod for
        /// this session, cast to short, so a value above 32767 wraps. totalCountLen is set to 5.
        /// </summary>
        private unsafe void GetProfDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            int iLength = Module1.ReadProfilePeriod(Session, IsOpenSes);
            pDataInfo[0].IsVirtualAreaFixInc = 1;
            pDataInfo[0].areaFixLen = (short)iLength;
            pDataInfo[0].totalCountLen = 5;
        }
    }
}
