/*
 * Packs parameter reads into as few GROUP commands as the device allows. Entries go in through
 * AddToList, and CreateCommandList joins their texts into strings bounded by 56 characters and by
 * a caller-given total reply length. ReadGroup wraps one string in GROUP(...) and appends the
 * replies to GroupValuesIECOld, which ClearList empties together with the entries. The static
 * helpers collect the tariffs and MCID values used by CData entries and split them into bit masks
 * sized from the device buffer length.
 */
using static ce308.Prot;
using System;
using System.Collections.Generic;
using TPO;
using TPO.Data;
using TPO.State;

namespace GroupIecOld
{
    class OldGroupReading
    {
        private GroupValues groupValuesIECOld;
        private List<GroupReadParam> _readList;

        /// <summary>
        /// Character limit for one combined command text.
        /// </summary>
        private int GROUP_OUTPUT_LENGTN = 56;

        public  OldGroupReading()
        {
            this._readList = new List<GroupReadParam>();
            this.groupValuesIECOld = new GroupValues();
        }

        public void ClearList()
        {
            this._readList.Clear();
            this.groupValuesIECOld.Clear();
        }

        public void AddToList(string readParametr, int maxlength)
        {
            _readList.Add(new GroupReadParam(readParametr, maxlength));
        }

        /// <summary>
        /// The same buffer length sizes the batches of the grouping helpers below.
        /// </summary>
        public static int GetMaxLength(SESSION session)
        {
            int maxStringLengthValue = dll.GetGoupOldBufferLength(session);
            return maxStringLengthValue;
        }

        public List<String> CreateCommandList(int maxLength)
        {
            List<String> stringList = new List<String>();
            String sendString = "";
            int tmpMaxLength = 0;
            for (int i = 0; i != _readList.Count; i++)
            {
                // A string is closed before this entry when its length is negative, when its text
                // would pass 56 characters, or when the summed lengths would reach maxLength.
                // Example with maxLength 100 and entries of 20 characters and length 40: the first
                // two join (40 characters, total 80), and the third would make 60 characters, so
                // it starts a second string.
                if (_readList[i].Maxlength < 0 || _readList[i].ReadParametr.Length + sendString.Length > GROUP_OUTPUT_LENGTN || (_readList[i].Maxlength + tmpMaxLength) >= maxLength)
                {
                    stringList.Add(sendString);
                    sendString = "";
                    tmpMaxLength = 0;
                }
                sendString += _readList[i].ReadParametr;
                tmpMaxLength += _readList[i].Maxlength;
            }
            if (sendString.Length != 0)
                stringList.Add(sendString);
            return stringList;
        }

        public static unsafe List<GroupTarifsChanels> GrouppingByTarifsAndChanels(SESSION session, List<CData> datas)
        {
            byte[] mcIndex = new byte[4] { 0, 0, 0, 0 };
            byte[] tarifIndex = new byte[6] { 0, 0, 0, 0, 0, 0 };
            // Batch size from the buffer length: a length of 104 gives (104 - 4) / 25 = 4.
            int cnt = (dll.GetGoupOldBufferLength(session) - 4) / 25;
            foreach (CData data in datas)
            {
                // Only entries with NetAddres equal to int.MinValue count. MCID must lie in 0..3
                // and TariffID in 0..5 to index these arrays.
                if (data.NetAddres == int.MinValue)
                {
                    mcIndex[(int)data.MCID] = 1;
                    tarifIndex[(int)data.TariffID] = 1;
                }
            }
            int countMC = Tools.GetSetBitsCount(mcIndex);
            int countTarife = Tools.GetSetBitsCount(tarifIndex);
            int cntop = Math.Min(cnt, countTarife);
            // Channels per mask, so that channels times tariffs fit in a batch: cnt 4 and 2
            // tariffs give 2, while more tariffs than cnt give 0, which is raised to 1.
            int mc = cnt / countTarife;
            if ( mc == 0 )
                mc = 1;
            List<GroupTarifsChanels> val = new List<GroupTarifsChanels>();


            List<byte> tarifsMasks = new List<byte>();
            int mask = 0; int k = 0;
            // Closes a mask after every cntop used tariffs: tariffs 0, 1, 2 and 4 with cntop 3
            // give 0x07, then 0x10 from the leftover check.
            for (int l = 0; l < tarifIndex.Length; l++)
            {
                if (tarifIndex[l] == 1)
                {
                    k++;
                    mask = mask + (1 << l);
                    if (k == cntop)
                    {
                        tarifsMasks.Add((byte)mask);
                        k = 0;
                        mask = 0;
                    }
                }
            }
            if (k > 0)
                tarifsMasks.Add((byte)mask);


            // Same chunking over MCID values, with mc values per mask.
            List<byte> mcMasks = new List<byte>();
            int mask2 = 0; int i = 0;
            for (int l = 0; l < mcIndex.Length; l++)
            {
                if (mcIndex[l] == 1)
                {
                    i++;
                    mask2 = mask2 + (1 << l);
                    if (i == mc)
                    {
                        mcMasks.Add((byte)mask2);
                        i = 0;
                        mask2 = 0;
                    }
                }
            }
            if (i > 0)
                mcMasks.Add((byte)mask2);



            // Every channel mask pairs with every tariff mask, channel-major, so 2 channel masks
            // and 2 tariff masks give 4 entries.
            for (int m = 0; m < mcMasks.Count; m++)
            {
                for (int z = 0; z < tarifsMasks.Count; z++)
                {
                    val.Add(new GroupTarifsChanels(tarifsMasks[z], mcMasks[m]));
                }
            }

            return val;
        }

        public static unsafe List<GroupTarifsChanels> GrouppingByTarifs(SESSION session, List<CData> datas)
        {
            byte[] tarifIndex = new byte[6] { 0, 0, 0, 0, 0, 0 };
            int cnt = (dll.GetGoupOldBufferLength(session) - 4) / 25;
            foreach (CData data in datas)
            {
                if (data.NetAddres == int.MinValue)
                {
                    tarifIndex[data.TariffID] = 1;
                }
            }
            int countTarife = Tools.GetSetBitsCount(tarifIndex);
            int maxcount = Math.Min(cnt, countTarife);
            List<GroupTarifsChanels> val = new List<GroupTarifsChanels>();

            List<byte> tarifsMasks = new List<byte>();
            int mask = 0; 
            int counter = 0;
            for (int l = 0; l < tarifIndex.Length; l++)
            {
                if (tarifIndex[l] == 1)
                {
                    counter++;
                    mask = mask + (1 << l);
                    if (counter == maxcount)
                    {
                        tarifsMasks.Add((byte)mask);
                        counter = 0;
                        mask = 0;
                    }
                }
            }
            if (counter > 0)
                tarifsMasks.Add((byte)mask);

            for (int z = 0; z < tarifsMasks.Count; z++)
            {
                // Tariff-only grouping puts 1 in the channel value of each pair.
                val.Add(new GroupTarifsChanels(tarifsMasks[z], 1));
            }


            return val;
        }


        public GroupValues GroupValuesIECOld
        {
            get { return this.groupValuesIECOld; }
            set { this.groupValuesIECOld = value; }
        }

        private void ReadGroup(SESSION session, string sendString)
        {
            // The replies are taken from dll.GroupValuesIECOld after this call, so the two steps
            // must keep this order.
            dll.GroupReadIecOld(session, String.Format("GROUP({0})", sendString));
            groupValuesIECOld.AddRange(dll.GroupValuesIECOld);
        }
    }
}
