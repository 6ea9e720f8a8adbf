/*
 * Builds the quality data item in two variants, each reading on request. CreateItem208 registers
 * 15 channels and CreateItem registers 26. Both use the same init values and tariff 6002, and both
 * report a last index of 1. They hook different reading handlers. The 15-channel reader opens the
 * DLMS session if needed, reads the word at 0.0.96.1.3.255, and passes the work to one of two
 * readers depending on bit 15 of that word.
 */
using System.Collections.Generic;
using TPO.Data;

namespace dlms_vers_v1
{
    unsafe partial class ReadDataQual
    {
        List<string> readParams;

        public ReadDataQual()
        {
            readParams = new List<string>();
        }

        public DataItem CreateItem208(int id)
        {
            DataItem item = new DataItem(id, 8708, true);
            item.InitDataItem(true, false, 0, 6, 1);
            item.AddTarif(6002);
            // Fifteen channels. The last one, 2440 with 40, also ends the 26-channel list.
            // Captions 2413 to 2416, 2427 to 2433 and 2437 to 2439 appear only here.
            item.AddMC(new DataMC(2413, 0x3, 11, 10, false));
            item.AddMC(new DataMC(2414, 0x3, 12, 10, false));
            item.AddMC(new DataMC(2415, 0x3, 15, 10, false));
            item.AddMC(new DataMC(2416, 0x3, 16, 10, false));
            item.AddMC(new DataMC(2427, 0x3, 7, 10, false));
            item.AddMC(new DataMC(2428, 0x3, 8, 10, false));
            item.AddMC(new DataMC(2429, 0x3, 27, 0, false));
            item.AddMC(new DataMC(2430, 0x3, 28, 0, false));
            item.AddMC(new DataMC(2431, 0x3, 34, 0, false));
            item.AddMC(new DataMC(2432, 0x3, 35, 0, false));
            item.AddMC(new DataMC(2433, 0x3, 23, 0, false));
            item.AddMC(new DataMC(2437, 0x3, 24, 0, false));
            item.AddMC(new DataMC(2438, 0x3, 37, 0, false));
            item.AddMC(new DataMC(2439, 0x3, 38, 0, false));
            item.AddMC(new DataMC(2440, 0x3, 40, 0, false));
            item.OnGetData += new GetDataItemEventHandler(GetQualData_208);
            item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40_208);
            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);
            return item;
        }

        public DataItem CreateItem(int id)
        {
            DataItem item = new DataItem(id, 1400, true);
            item.InitDataItem(true, false, 0, 6, 1);
            item.AddTarif(6002);
            // Twenty-six channels, with captions 2401 to 2412, 2417 to 2426, 2434 to 2436 and
            // 2440.
            item.AddMC(new DataMC(2401, 0x3, 11, 10, false));
            item.AddMC(new DataMC(2402, 0x3, 12, 10, false));
            item.AddMC(new DataMC(2403, 0x3, 13, 10, false));
            item.AddMC(new DataMC(2404, 0x3, 10, 10, false));
            item.AddMC(new DataMC(2405, 0x3, 15, 10, false));
            item.AddMC(new DataMC(2406, 0x3, 16, 10, false));
            item.AddMC(new DataMC(2407, 0x3, 17, 10, false));
            item.AddMC(new DataMC(2408, 0x3, 14, 10, false));
            item.AddMC(new DataMC(2409, 0x3, 7, 10, false));
            item.AddMC(new DataMC(2410, 0x3, 8, 10, false));
            item.AddMC(new DataMC(2411, 0x3, 9, 10, false));
            item.AddMC(new DataMC(2412, 0x3, 6, 10, false));
            item.AddMC(new DataMC(2417, 0x3, 27, 0, false));
            item.AddMC(new DataMC(2418, 0x3, 28, 0, false));
            item.AddMC(new DataMC(2419, 0x3, 29, 0, false));
            item.AddMC(new DataMC(2420, 0x3, 34, 0, false));
            item.AddMC(new DataMC(2421, 0x3, 35, 0, false));
            item.AddMC(new DataMC(2422, 0x3, 36, 0, false));
            item.AddMC(new DataMC(2423, 0x3, 23, 0, false));
            item.AddMC(new DataMC(2424, 0x3, 24, 0, false));
            item.AddMC(new DataMC(2425, 0x3, 25, 0, false));
            item.AddMC(new DataMC(2426, 0x3, 22, 0, false));
            item.AddMC(new DataMC(2434, 0x3, 37, 0, false));
            item.AddMC(new DataMC(2435, 0x3, 38, 0, false));
            item.AddMC(new DataMC(2436, 0x3, 39, 0, false));
            item.AddMC(new DataMC(2440, 0x3, 40, 0, false));
            item.OnGetData += new GetDataItemEventHandler(GetQualData);
            item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40);
            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);
            return item;
        }


        /// <summary>
        /// Returns 1 for both variants, whatever the session.
        /// </summary>
        public uint GetDataLastIndex()
        {
            return 1;
        }

        public unsafe void GetQualData_208(SESSION Session,
                               List<CData> datas,
                               void* pProcessCallBack,
                               bool* IsOpenSes)
        {
            // The session is opened only when the flag says it is closed. The flag is shared
            // through the pointer, so the caller and the branch readers below get the updated
            // value.
            if (*IsOpenSes == false)
            {
                dlms_vers.Prot.dll.dlms_OpenSession(Session);
                *IsOpenSes = true;
            }

            // The reply is parsed as a decimal integer, and bit 15 picks the reader: "32770"
            // (0x8002) goes to the 2Sence reader and "2" goes to the 1Sence reader. Non-numeric
            // text throws FormatException.
            string res = dlms_vers.Prot.dll.dlms_ReaIC1_Str(Session, "0.0.96.1.3.255");
            if ((int.Parse(res) & 0x8000) != 0)
                GetQualData_208_2Sence(Session, datas, pProcessCallBack, IsOpenSes);
            else
                GetQualData_208_1Sence(Session, datas, pProcessCallBack, IsOpenSes);
        }

    }
}
