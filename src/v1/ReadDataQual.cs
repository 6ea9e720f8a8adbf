/*
 * Builds power-quality items: a CE208 set, a general set, an asymmetry set and a Qual_UF set. Each
 * item gets tariff 6002 and a list of channels, each pairing a channel id with a protocol
 * parameter number and a length of 10 or 0. All but the Qual_UF item report one record through
 * GetDataLastIndex. DoReadData joins the strings in readParams into one group request, but only
 * when group reading is on.
 */
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    partial class ReadDataQual
    {
        /// <summary>
        /// Request fragments for DoReadData; the list starts empty and is concatenated in order.
        /// </summary>
        private List<string> readParams;

        public ReadDataQual()
        {
            readParams = new List<string>();
        }

        //Качество э.э. ЦЭ208
        public unsafe DataItem CreateItem208(int id)
        {
            // The CE208 set uses capture id 8708: six channels of length 10 followed by nine of
            // length 0.
            DataItem item = new DataItem(id, 8708, true);
            item.InitDataItem(true, false, 0, 6, 1);

            item.AddTarif(6002);
            item.AddMC(new DataMC(2413, 3, 11, 10, false));
            item.AddMC(new DataMC(2414, 3, 12, 10, false));
            item.AddMC(new DataMC(2415, 3, 15, 10, false));
            item.AddMC(new DataMC(2416, 3, 16, 10, false));
            item.AddMC(new DataMC(2427, 3, 7, 10, false));
            item.AddMC(new DataMC(2428, 3, 8, 10, false));
            item.AddMC(new DataMC(2429, 3, 27, 0, false));
            item.AddMC(new DataMC(2430, 3, 28, 0, false));
            item.AddMC(new DataMC(2431, 3, 34, 0, false));
            item.AddMC(new DataMC(2432, 3, 477, 0, false));
            item.AddMC(new DataMC(2433, 3, 23, 0, false));
            item.AddMC(new DataMC(2437, 3, 24, 0, false));
            item.AddMC(new DataMC(2438, 3, 37, 0, false));
            item.AddMC(new DataMC(2439, 3, 38, 0, false));
            item.AddMC(new DataMC(2440, 3, 40, 0, false));

            item.OnGetData += new GetDataItemEventHandler(GetQualData_208);
            item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40_208);

            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);

            return item;
        }


        public unsafe DataItem CreateItem(int id)
        {
            // The general set uses capture id 1400 and has 29 channels: the first 12 of length 10
            // and the rest of length 0. Channel 2440 with parameter 40 is also in the CE208 set.
            DataItem item = new DataItem(id, 1400, true);
            item.InitDataItem(true, false, 0, 6, 1);

            item.AddTarif(6002);
            item.AddMC(new DataMC(2401, 3, 11, 10, false));
            item.AddMC(new DataMC(2402, 3, 12, 10, false));
            item.AddMC(new DataMC(2403, 3, 13, 10, false));
            item.AddMC(new DataMC(2404, 3, 10, 10, false));
            item.AddMC(new DataMC(2405, 3, 15, 10, false));
            item.AddMC(new DataMC(2406, 3, 16, 10, false));
            item.AddMC(new DataMC(2407, 3, 17, 10, false));
            item.AddMC(new DataMC(2408, 3, 14, 10, false));
            item.AddMC(new DataMC(2409, 3, 7, 10, false));
            item.AddMC(new DataMC(2410, 3, 8, 10, false));
            item.AddMC(new DataMC(2411, 3, 9, 10, false));
            item.AddMC(new DataMC(2412, 3, 6, 10, false));

            item.AddMC(new DataMC(2417, 3, 27, 0, false));
            item.AddMC(new DataMC(2418, 3, 28, 0, false));
            item.AddMC(new DataMC(2419, 3, 29, 0, false));
            item.AddMC(new DataMC(2420, 3, 34, 0, false));
            item.AddMC(new DataMC(2421, 3, 35, 0, false));
            item.AddMC(new DataMC(2422, 3, 36, 0, false));
            item.AddMC(new DataMC(2423, 3, 23, 0, false));
            item.AddMC(new DataMC(2424, 3, 24, 0, false));
            item.AddMC(new DataMC(2425, 3, 25, 0, false));
            item.AddMC(new DataMC(2426, 3, 22, 0, false));

            item.AddMC(new DataMC(2434, 3, 37, 0, false));
            item.AddMC(new DataMC(2435, 3, 38, 0, false));
            item.AddMC(new DataMC(2436, 3, 39, 0, false));
            item.AddMC(new DataMC(2440, 3, 40, 0, false));
            item.AddMC(new DataMC(2442, 3, 238, 0, false));
            item.AddMC(new DataMC(2443, 3, 239, 0, false));
            item.AddMC(new DataMC(2444, 3, 240, 0, false));

            item.OnGetData += new GetDataItemEventHandler(GetQualData);
            item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40);

            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);

            return item;
        }

        /// <summary>
        /// Shared by three of the four items; each of their reads has one record.
        /// </summary>
        public uint GetDataLastIndex()
        {
            return 1;
        }

        //Качество э.э. асимметрия
        public unsafe DataItem CreateItemAsymmetryVola(int id)
        {
            // The asymmetry set uses capture id 8664 and has eight channels, all of length 0.
            DataItem item = new DataItem(id, 8664, true);
            item.InitDataItem(true, false, 0, 6, 1);

            item.AddTarif(6002);
            item.AddMC(new DataMC(8650, 3, 30, 0, false));
            item.AddMC(new DataMC(8651, 3, 31, 0, false));
            item.AddMC(new DataMC(8652, 3, 32, 0, false));
            item.AddMC(new DataMC(8653, 3, 243, 0, false));
            item.AddMC(new DataMC(8654, 3, 242, 0, false));
            item.AddMC(new DataMC(8655, 3, 241, 0, false));
            item.AddMC(new DataMC(8656, 3, 245, 0, false));
            item.AddMC(new DataMC(8657, 3, 244, 0, false));

            item.OnGetData += new GetDataItemEventHandler(GetQualDataAsymmetry);
            item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40Asymmetry);

            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);

            return item;
        }

        //Качество э.э. Qual_UF
        public unsafe DataItem CreateQualityItem(int id)
        {
            // The Qual_UF set uses capture id 10816 and has three channels with parameter number 0
            // and length 0. No 40-format or last-index handler is attached.
            DataItem item = new DataItem(id, 10816, true);
            item.InitDataItem(true, false, 0, 6, 1);

            item.AddTarif(6002);
            item.AddMC(new DataMC(10817, 3, 0, 0, false));
            item.AddMC(new DataMC(10840, 3, 0, 0, false));
            item.AddMC(new DataMC(10841, 3, 0, 0, false));

            item.OnGetData += new GetDataItemEventHandler(GetQualDataQualUF);

            return item;
        }

        private bool DoReadData(SESSION Session)
        {            
            // Returns false without contacting the meter when group reading is off or, further
            // down, when the joined request is empty.
            if (!ce308.Prot.dll.IsGroupRead)
            {
                return false;
            }

            string readStr = "";
            for (int i = 0; i < readParams.Count; i++)
            {
                // The length limit is checked before each append, so the request can go past 120
                // characters by one fragment, and the fragments after it are skipped. With
                // 50-character fragments, the string grows to 50, 100 and 150, then stops.
                if (readStr.Length < 120)
                {
                    readStr += readParams[i];
                }
            }

            if (readStr.Length == 0)
            {
                return false;
            }

            // True means a group request was sent.
            ce308.Prot.dll.ReadGroup(Session, readStr);
            return true;
        }

    }
}
