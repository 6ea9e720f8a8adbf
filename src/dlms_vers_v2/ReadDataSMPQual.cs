/*
 * Describes and reads a block of instantaneous meter values over DLMS in three layouts. CreateItem
 * returns the 208 layout, CreateItem308smp builds the 308smp layout and CreateItem308 builds the
 * 308 layout. Each builder makes a DataItem with tariff 6002 and a fixed list of DataMC entries,
 * then subscribes three handlers: one filling a List<CData>, one filling a List<CData40>, and
 * GetDataLastIndex. Each fill handler asks GetDLMSDatasByGroupMCID, or its 40 counterpart, for one
 * OBIS logical name at a time in a fixed order, then stamps the list with one time read from the
 * session. Within a layout, the CData and CData40 handlers request the same codes with the same
 * arguments.
 */
using System;
using System.Collections.Generic;

using TPO.Data;

using dlms_vers_v1;

namespace dlms_vers_v2
{
    partial class ReadDataSMPQual
    {
        public ReadDataSMPQual()
        {
        }

        /// <summary>
        /// Public entry point for the default layout. It delegates straight to CreateItem208, so
        /// the returned item has the eight DataMC entries that GetQualData and GetQualData40 read.
        /// </summary>
        public DataItem CreateItem(int id)
        {
            return CreateItem208(id);
        }


        /// <summary>
        /// Builds the 308smp layout: the 308 entries plus 0x991 and 0x996, 21 DataMC entries in
        /// all. It is paired with GetQualData308smp, which issues 21 reads with indices 0 to 20.
        /// The two counts currently agree, so keep both lists in view when adding to either.
        /// </summary>
        public unsafe DataItem CreateItem308smp(int id)
        {
            DataItem Item = new DataItem(id, 0x2204, true);

            // The fourth InitDataItem argument is 0 here, while the current-reading items pass 4;
            // the other arguments match.
            Item.InitDataItem(true, false, 0, 6, 1);
            // A single tariff code, 6002, is registered, and all three layouts in this class use
            // the same value.
            Item.AddTarif(6002);

            // The second argument is 3 in every entry. In all three layouts the fourth argument is
            // 10 for the first group of entries and 0 for the rest.
            Item.AddMC(new DataMC(0x9A4, 3, 10, 10));
            Item.AddMC(new DataMC(0x98D, 3, 11, 10));
            Item.AddMC(new DataMC(0x98E, 3, 12, 10));
            Item.AddMC(new DataMC(0x98f, 3, 13, 10));
            // 0x991, with third argument 61, is one of the two entries absent from CreateItem308;
            // the other is 0x996 with 69.
            Item.AddMC(new DataMC(0x991, 3, 61, 10));
            Item.AddMC(new DataMC(0x9A5, 3, 14, 10));

            Item.AddMC(new DataMC(0x992, 3, 15, 10));
            Item.AddMC(new DataMC(0x993, 3, 16, 10));
            Item.AddMC(new DataMC(0x994, 3, 17, 10));
            Item.AddMC(new DataMC(0x996, 3, 69, 10));

            // Third arguments in the zero-fourth-argument block run in small groups (34-36, 27-29,
            // 22-25, then 40) and are not sorted by DataMC code; 0x97A gets 22 while 0x977 gets
            // 23.
            Item.AddMC(new DataMC(0x974, 3, 34, 0));
            Item.AddMC(new DataMC(0x975, 3, 35, 0));
            Item.AddMC(new DataMC(0x976, 3, 36, 0));

            Item.AddMC(new DataMC(0x971, 3, 27, 0));
            Item.AddMC(new DataMC(0x972, 3, 28, 0));
            Item.AddMC(new DataMC(0x973, 3, 29, 0));

            Item.AddMC(new DataMC(0x97A, 3, 22, 0));
            Item.AddMC(new DataMC(0x977, 3, 23, 0));
            Item.AddMC(new DataMC(0x978, 3, 24, 0));
            Item.AddMC(new DataMC(0x979, 3, 25, 0));

            // An entry with third argument 40 closes the list in every layout: 0x988 here, 0x1FDD
            // in the 208 layout.
            Item.AddMC(new DataMC(0x988, 3, 40, 0));

            // Each of the three events gets one handler here, and the CData and CData40 handlers
            // read the same 21 codes in the same order.
            Item.OnGetData += new GetDataItemEventHandler(GetQualData308smp);
            Item.OnGetData40 += new GetDataItem40EventHandler(GetQualData308smp_40);
            Item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);

            return(Item);
        }


        /// <summary>
        /// Builds the 308 layout. It has the same tariff and the same entries as CreateItem308smp
        /// minus 0x991 and 0x996, 19 entries in all, matching the 19 reads (indices 0 to 18) in
        /// GetQualData308 and GetQualData308_40.
        /// </summary>
        unsafe private DataItem CreateItem308(int id)
        {
            DataItem Item = new DataItem(id, 0x2204, true);

            Item.InitDataItem(true, false, 0, 6, 1);
            Item.AddTarif(6002);

            Item.AddMC(new DataMC(0x9A4, 3, 10, 10));
            Item.AddMC(new DataMC(0x98D, 3, 11, 10));
            Item.AddMC(new DataMC(0x98E, 3, 12, 10));
            Item.AddMC(new DataMC(0x98f, 3, 13, 10));
            Item.AddMC(new DataMC(0x9A5, 3, 14, 10));

            Item.AddMC(new DataMC(0x992, 3, 15, 10));
            Item.AddMC(new DataMC(0x993, 3, 16, 10));
            Item.AddMC(new DataMC(0x994, 3, 17, 10));

            Item.AddMC(new DataMC(0x974, 3, 34, 0));
            Item.AddMC(new DataMC(0x975, 3, 35, 0));
            Item.AddMC(new DataMC(0x976, 3, 36, 0));

            Item.AddMC(new DataMC(0x971, 3, 27, 0));
            Item.AddMC(new DataMC(0x972, 3, 28, 0));
            Item.AddMC(new DataMC(0x973, 3, 29, 0));

            Item.AddMC(new DataMC(0x97A, 3, 22, 0));
            Item.AddMC(new DataMC(0x977, 3, 23, 0));
            Item.AddMC(new DataMC(0x978, 3, 24, 0));
            Item.AddMC(new DataMC(0x979, 3, 25, 0));

            Item.AddMC(new DataMC(0x988, 3, 40, 0));

            Item.OnGetData += new GetDataItemEventHandler(GetQualData308);
            Item.OnGetData40 += new GetDataItem40EventHandler(GetQualData308_40);
            Item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);

            return(Item);
        }

        /// <summary>
        /// Builds the 208 layout with eight DataMC entries in the 0x1FD6 to 0x1FDD range, matching
        /// the eight reads (indices 0 to 7) made by GetQualData and GetQualData40.
        /// </summary>
        unsafe private DataItem CreateItem208(int id)
        {
            DataItem Item = new DataItem(id, 0x2204, true);

            Item.InitDataItem(true, false, 0, 6, 1);
            Item.AddTarif(6002);

            // The entries with fourth argument 10 use third arguments 6, 10 and 14 here, where the
            // 308 layouts use 10 to 17.
            Item.AddMC(new DataMC(0x1FD6, 3, 6, 10));
            Item.AddMC(new DataMC(0x1FD7, 3, 10, 10));
            Item.AddMC(new DataMC(0x1FD8, 3, 14, 10));

            // 0x1FD9 (third argument 26) is added after 0x1FDA and 0x1FDB, so entry order does not
            // follow code order.
            Item.AddMC(new DataMC(0x1FDA, 3, 34, 0));
            Item.AddMC(new DataMC(0x1FDB, 3, 35, 0));

            Item.AddMC(new DataMC(0x1FD9, 3, 26, 0));

            Item.AddMC(new DataMC(0x1FDC, 3, 22, 0));

            Item.AddMC(new DataMC(0x1FDD, 3, 40, 0));

            Item.OnGetData += new GetDataItemEventHandler(GetQualData);
            Item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40);
            Item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);

            return(Item);
        }

/// <summary>
/// Fills datas for the 208 layout by issuing eight single-code reads. Session, pProcessCallBack and
/// IsOpenSes are passed unchanged to every call; this method neither reads nor writes the two
/// pointers itself.
/// </summary>
unsafe private void GetQualData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Each call passes a one-element array holding an OBIS logical name with value group D
            // equal to 7, a second argument of 3 or 0, and two equal indices that grow by one per
            // call.
            GetDLMSDatasByGroupMCID( new string[] { "1.0.9.7.0.255" }, 3, 0, 0, 
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.1.7.0.255" }, 3, 1, 1,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.3.7.0.255" }, 3, 2, 2,
                Session, datas, pProcessCallBack, IsOpenSes);
            // From here on the second argument drops from 3 to 0. Only the first three reads of
            // the 208 layout pass 3, and both 308 layouts pass 0 throughout.
            GetDLMSDatasByGroupMCID(new string[] { "1.0.11.7.0.255" }, 0, 3, 3,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.91.7.0.255" }, 0, 4, 4,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.12.7.0.255" }, 0, 5, 5,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.13.7.0.255" }, 0, 6, 6,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.14.7.0.255" }, 0, 7, 7,
                Session, datas, pProcessCallBack, IsOpenSes);
            
            // The time is read once, after all reads, and copied to every element of datas. Every
            // value in the list, including any entry present before this call, therefore carries
            // the same timestamp.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            // An empty list leaves nothing to stamp, but GetCurrentDTTime has still been called.
            for (int i = 0; i < datas.Count; i++)
			{
                datas[i].DT = DT;
			}
        }

        /// <summary>
        /// Reports a fixed last index of 1, independent of session or data. All three Create
        /// methods subscribe this same method.
        /// </summary>
        private uint GetDataLastIndex()
        {
            return(1);
        }

        /// <summary>
        /// Runs the same sequence as GetQualData, with the same codes, arguments and order, but
        /// against a CData40 list through GetDLMSDatasByGroupMCID40. The two lists match only while
        /// both sequences stay identical.
        /// </summary>
        unsafe private void GetQualData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // Index 0 passes second argument 3 here, exactly as in GetQualData.
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.9.7.0.255" }, 3, 0, 0,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.1.7.0.255" }, 3, 1, 1,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.3.7.0.255" }, 3, 2, 2,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.11.7.0.255" }, 0, 3, 3,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.91.7.0.255" }, 0, 4, 4,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.12.7.0.255" }, 0, 5, 5,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.13.7.0.255" }, 0, 6, 6,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.14.7.0.255" }, 0, 7, 7,
                Session, datas, pProcessCallBack, IsOpenSes);
            
            // Stamped the same way as GetQualData: one session time for every CData40 entry.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
			{
                datas[i].DT = DT;
			}
        }

        /// <summary>
        /// Reads the 19 codes of the 308 layout, indices 0 to 18, each with second argument 0. The
        /// fixed order interleaves value groups C: 1, 21, 41, 61, then 3, 23, 43, 63, then 31, 51,
        /// 71, 32, 52, 72, 13, 33, 53, 73 and finally 14.
        /// </summary>
        unsafe private void GetQualData308(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSDatasByGroupMCID(new string[] { "1.0.1.7.0.255" }, 0, 0, 0,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.21.7.0.255" }, 0, 1, 1,
                Session, datas, pProcessCallBack, IsOpenSes);

            GetDLMSDatasByGroupMCID(new string[] { "1.0.41.7.0.255" }, 0, 2, 2,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.61.7.0.255" }, 0, 3, 3,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.3.7.0.255" }, 0, 4, 4,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.23.7.0.255" }, 0, 5, 5,
                Session, datas, pProcessCallBack, IsOpenSes);
            
            GetDLMSDatasByGroupMCID(new string[] { "1.0.43.7.0.255" }, 0, 6, 6,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.63.7.0.255" }, 0, 7, 7,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.31.7.0.255" }, 0, 8, 8,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.51.7.0.255" }, 0, 9, 9,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.71.7.0.255" }, 0, 10, 10,
                Session, datas, pProcessCallBack, IsOpenSes);
            
            GetDLMSDatasByGroupMCID(new string[] { "1.0.32.7.0.255" }, 0, 11, 11,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.52.7.0.255" }, 0, 12, 12,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.72.7.0.255" }, 0, 13, 13,
                Session, datas, pProcessCallBack, IsOpenSes);
            // Index 14 is 1.0.13.7.0.255, which the 208 layout reads at index 6, so the same code
            // sits at different indices in different layouts.
            GetDLMSDatasByGroupMCID(new string[] { "1.0.13.7.0.255" }, 0, 14, 14,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.33.7.0.255" }, 0, 15, 15,
                Session, datas, pProcessCallBack, IsOpenSes);

            GetDLMSDatasByGroupMCID(new string[] { "1.0.53.7.0.255" }, 0, 16, 16,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.73.7.0.255" }, 0, 17, 17,
                Session, datas, pProcessCallBack, IsOpenSes);
            // 1.0.14.7.0.255 is the last read in all three layouts, at index 7, 18 or 20.
            GetDLMSDatasByGroupMCID(new string[] { "1.0.14.7.0.255" }, 0, 18, 18,
                Session, datas, pProcessCallBack, IsOpenSes);


            // After the nineteenth read the whole list receives one session time, as in
            // GetQualData.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = DT;
            }
        }

        /// <summary>
        /// CData40 twin of GetQualData308 with identical codes and indices; only the list type and
        /// the helper called differ.
        /// </summary>
        unsafe private void GetQualData308_40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.1.7.0.255" }, 0, 0, 0,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.21.7.0.255" }, 0, 1, 1,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.41.7.0.255" }, 0, 2, 2,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.61.7.0.255" }, 0, 3, 3,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.3.7.0.255" }, 0, 4, 4,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.23.7.0.255" }, 0, 5, 5,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.43.7.0.255" }, 0, 6, 6,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.63.7.0.255" }, 0, 7, 7,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.31.7.0.255" }, 0, 8, 8,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.51.7.0.255" }, 0, 9, 9,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.71.7.0.255" }, 0, 10, 10,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.32.7.0.255" }, 0, 11, 11,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.52.7.0.255" }, 0, 12, 12,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.72.7.0.255" }, 0, 13, 13,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.13.7.0.255" }, 0, 14, 14,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.33.7.0.255" }, 0, 15, 15,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.53.7.0.255" }, 0, 16, 16,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.73.7.0.255" }, 0, 17, 17,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.14.7.0.255" }, 0, 18, 18,
                Session, datas, pProcessCallBack, IsOpenSes);

            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = DT;
            }
        }

        /// <summary>
        /// Reads the 21 codes of the 308smp layout, indices 0 to 20. It is GetQualData308 with
        /// 1.0.2.7.0.255 inserted after 1.0.61.7.0.255 and 1.0.4.7.0.255 inserted after
        /// 1.0.63.7.0.255. This shifts every later index: 1.0.14.7.0.255 is index 18 in the 308
        /// layout and 20 here.
        /// </summary>
        unsafe private void GetQualData308smp(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSDatasByGroupMCID(new string[] { "1.0.1.7.0.255" }, 0, 0, 0,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.21.7.0.255" }, 0, 1, 1,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.41.7.0.255" }, 0, 2, 2,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.61.7.0.255" }, 0, 3, 3,
                Session, datas, pProcessCallBack, IsOpenSes);
            // First inserted code; every following read has an index one higher than in
            // GetQualData308, so 1.0.3.7.0.255 moves from 4 to 5.
            GetDLMSDatasByGroupMCID(new string[] { "1.0.2.7.0.255" }, 0, 4, 4,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.3.7.0.255" }, 0, 5, 5,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.23.7.0.255" }, 0, 6, 6,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.43.7.0.255" }, 0, 7, 7,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.63.7.0.255" }, 0, 8, 8,
                Session, datas, pProcessCallBack, IsOpenSes);
            // Second inserted code; from here on indices are two higher than in GetQualData308, so
            // 1.0.31.7.0.255 moves from 8 to 10.
            GetDLMSDatasByGroupMCID(new string[] { "1.0.4.7.0.255" }, 0, 9, 9,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.31.7.0.255" }, 0, 10, 10,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.51.7.0.255" }, 0, 11, 11,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.71.7.0.255" }, 0, 12, 12,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.32.7.0.255" }, 0, 13, 13,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.52.7.0.255" }, 0, 14, 14,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.72.7.0.255" }, 0, 15, 15,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.13.7.0.255" }, 0, 16, 16,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.33.7.0.255" }, 0, 17, 17,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.53.7.0.255" }, 0, 18, 18,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.73.7.0.255" }, 0, 19, 19,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID(new string[] { "1.0.14.7.0.255" }, 0, 20, 20,
                Session, datas, pProcessCallBack, IsOpenSes);

            // One session time stamps all 21 values and any earlier list entries alike.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = DT;
            }
        }

        /// <summary>
        /// CData40 twin of GetQualData308smp: the same 21 codes and indices, sent through
        /// GetDLMSDatasByGroupMCID40.
        /// </summary>
        unsafe private void GetQualData308smp_40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.1.7.0.255" }, 0, 0, 0,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.21.7.0.255" }, 0, 1, 1,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.41.7.0.255" }, 0, 2, 2,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.61.7.0.255" }, 0, 3, 3,
                Session, datas, pProcessCallBack, IsOpenSes);
            // Matches index 4 in GetQualData308smp; the two handlers agree code by code at every
            // index.
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.2.7.0.255" }, 0, 4, 4,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.3.7.0.255" }, 0, 5, 5,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.23.7.0.255" }, 0, 6, 6,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.43.7.0.255" }, 0, 7, 7,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.63.7.0.255" }, 0, 8, 8,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.4.7.0.255" }, 0, 9, 9,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.31.7.0.255" }, 0, 10, 10,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.51.7.0.255" }, 0, 11, 11,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.71.7.0.255" }, 0, 12, 12,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.32.7.0.255" }, 0, 13, 13,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.52.7.0.255" }, 0, 14, 14,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.72.7.0.255" }, 0, 15, 15,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.13.7.0.255" }, 0, 16, 16,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.33.7.0.255" }, 0, 17, 17,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.53.7.0.255" }, 0, 18, 18,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.73.7.0.255" }, 0, 19, 19,
                Session, datas, pProcessCallBack, IsOpenSes);
            GetDLMSDatasByGroupMCID40(new string[] { "1.0.14.7.0.255" }, 0, 20, 20,
                Session, datas, pProcessCallBack, IsOpenSes);

            // Stamping works as in every other read handler of this class: one time for all
            // entries.
            DateTime DT = ReadDataTools.GetCurrentDTTime(Session);
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].DT = DT;
            }
        }
    }
}
