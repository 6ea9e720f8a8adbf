/*
 * Builds the data items for current readings, per-interval averages and maxima, and the
 * configuration items for the interface access lists. Each CreateItem method initialises a
 * DataItem, adds its tariffs and measurement channels, and subscribes handlers that the data layer
 * calls later: OnGetData with a CData list, OnGetData40 with a CData40 list, OnGetDataLastIndex,
 * and OnGetDataInfo for the two average items. Each 40 handler wraps every entry's pdata as a
 * CData and delegates to the matching CData reader. Most of them then stamp every entry with one
 * device time, read after the values. CInterfaceListGenReadItem builds twelve LISTI parameters
 * whose read, write and pre-execute check go through CCondiParametr.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using v1;
using static ce308.Prot;
using TPO;
using TPO.Config;

	namespace v2 {
	
	internal partial class DataCurrent
	{
		public DataCurrent() { }

		/// <summary>
		/// Takes the shared archive tariff and channel set from AddArhiveChanelAndValue. Only the
		/// InitDataItem numbers and the readers differ from the ECM and ECD items.
		/// </summary>
		public unsafe TPO.Data.DataItem CreateItem(int id, int captID) {
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: true, isFact: false, 4, 6, 1);
            AddArhiveChanelAndValue(dataItem);
            dataItem.OnGetData    += new GetDataItemEventHandler(GetCurrent);
			dataItem.OnGetDataLastIndex   += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            dataItem.OnGetData40  += new GetDataItem40EventHandler(GetCurrent40);
			return dataItem;
		}

        /// <summary>
        /// Same channels and last-index handler as CreateItem. Its readers pass ECM to
        /// GetCurrentParam.
        /// </summary>
        public unsafe TPO.Data.DataItem CreateItemECM(int id, int captID) {
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: true, isFact: false, 7, 4, 1);
            AddArhiveChanelAndValue(dataItem);
			dataItem.OnGetData += new GetDataItemEventHandler(GetCurrentECM);
			dataItem.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            dataItem.OnGetData40 += new GetDataItem40EventHandler(GetCurrentECM40);
            return dataItem;
        }
		
		/// <summary>
		/// Same pattern as CreateItemECM, with ECD in both readers and a different third
		/// InitDataItem number.
		/// </summary>
		public unsafe TPO.Data.DataItem CreateItemECD(int id, int captID)
		{
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: true, isFact: false, 7, 3, 1);
            AddArhiveChanelAndValue(dataItem);
			dataItem.OnGetData += new GetDataItemEventHandler(GetCurrentECD);
			dataItem.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            dataItem.OnGetData40 += new GetDataItem40EventHandler(GetCurrentECD40);
            return dataItem;
		}
		
		/// <summary>
		/// Does not use AddArhiveChanelAndValue. It gets the single tariff 6002 and the
		/// 2448/2449/2453/2454 channel set, which the PAVE and maximum items also use.
		/// </summary>
		public unsafe TPO.Data.DataItem CreateItemAPC(int id, int captID)
		{
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: true, isFact: false, 7, 4, 1);
			dataItem.AddTarif(6002);
			dataItem.AddMC(new TPO.Data.DataMC(2448, 3, 57, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2449, 3, 61, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2453, 3, 65, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2454, 3, 69, 10));
			dataItem.OnGetData += new GetDataItemEventHandler(GetCurrentAPC);
			dataItem.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
			dataItem.OnGetData40 += new GetDataItem40EventHandler(GetCurrentAPC40);
			return dataItem;
		}
		
		/// <summary>
		/// Unlike the current items, isCurrent is false and GeTAVERDataInfo is attached, so the
		/// item's info is filled from the device's TAVER() reading. Its channels are 8221..8224, as
		/// in the archive set, but with tariff 6002 only.
		/// </summary>
		public unsafe TPO.Data.DataItem CreateItemEAVE(int id, int captID)
		{
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: false, isFact: false, 7, 1, 30);
			dataItem.AddTarif(6002);
			dataItem.AddMC(new TPO.Data.DataMC(8221, 3, 1, 10));
			dataItem.AddMC(new TPO.Data.DataMC(8222, 3, 2, 10));
			dataItem.AddMC(new TPO.Data.DataMC(8223, 3, 3, 10));
			dataItem.AddMC(new TPO.Data.DataMC(8224, 3, 4, 10));
			dataItem.OnGetDataInfo += new GetDataInfoEventHandler(GeTAVERDataInfo);
			dataItem.OnGetData += new GetDataItemEventHandler(GetCurrentEAVE);
			dataItem.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
			dataItem.OnGetData40 += new GetDataItem40EventHandler(GetCurrentEAVE40);
			return dataItem;
		}
		
		/// <summary>
		/// Same setup as the EAVE item, but with the 2448..2454 channel set and the PAVE readers.
		/// </summary>
		public unsafe TPO.Data.DataItem CreateItemPAVE(int id, int captID)
		{
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: false, isFact: false, 7, 1, 30);
			dataItem.AddTarif(6002);
			dataItem.AddMC(new TPO.Data.DataMC(2448, 3, 57, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2449, 3, 61, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2453, 3, 65, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2454, 3, 69, 10));
			dataItem.OnGetDataInfo += new GetDataInfoEventHandler(GeTAVERDataInfo);
			dataItem.OnGetData += new GetDataItemEventHandler(GetCurrentPAVE);
			dataItem.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
			dataItem.OnGetData40 += new GetDataItem40EventHandler(GetCurrentPAVE40);
			return dataItem;
		}
		
		public unsafe TPO.Data.DataItem CreateItemCMax(int id, int captID)
		{
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: true, isFact: false, 2, 6, 1);
			// The loop runs num from 0 to 4 and adds tariffs 701..705. Unlike
			// AddArhiveChanelAndValue, it does not add tariff 1200.
			int num = 0;
			do {
				dataItem.AddTarif(num + 701);
				num++;
			}while (num < 5);
			dataItem.AddMC(new TPO.Data.DataMC(2448, 3, 57, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2449, 3, 61, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2453, 3, 65, 10));
			dataItem.AddMC(new TPO.Data.DataMC(2454, 3, 69, 10));
			dataItem.OnGetData += new GetDataItemEventHandler(GetCurrentMaximum);
			dataItem.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            dataItem.OnGetData40 += new GetDataItem40EventHandler(GetCurrentMaximum40);
            return dataItem;
		}

		/// <summary>
		/// Used by CreateItem, CreateItemECM and CreateItemECD. It adds tariff 1200 first, then the
		/// loop with num 1..5 adds 701..705, then channels 8221..8224 in that order.
		/// </summary>
		public static void AddArhiveChanelAndValue(TPO.Data.DataItem item) {
			item.AddTarif(1200);
			int num = 1;
			do {
				item.AddTarif(num + 700);
				num++;
			}while (num<6);
			item.AddMC(new TPO.Data.DataMC(8221, 3, 1, 10));
			item.AddMC(new TPO.Data.DataMC(8222, 3, 2, 10));
			item.AddMC(new TPO.Data.DataMC(8223, 3, 3, 10));
			item.AddMC(new TPO.Data.DataMC(8224, 3, 4, 10));
		}

		/// <summary>
		/// Same tariff and channels as the EAVE item, but isCurrent is true and no info handler is
		/// attached.
		/// </summary>
		public unsafe TPO.Data.DataItem CreateItemEN3(int id, int captID) {
			TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
			dataItem.InitDataItem(isCurrent: true, isFact: false, 6, 6, 1);
			dataItem.AddTarif(6002);
			dataItem.AddMC(new TPO.Data.DataMC(8221, 3, 1, 10));
			dataItem.AddMC(new TPO.Data.DataMC(8222, 3, 2, 10));
			dataItem.AddMC(new TPO.Data.DataMC(8223, 3, 3, 10));
			dataItem.AddMC(new TPO.Data.DataMC(8224, 3, 4, 10));
			dataItem.OnGetData += new GetDataItemEventHandler(GetCurrentEN3);
			dataItem.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            dataItem.OnGetData40 += new GetDataItem40EventHandler(GetCurrentEN3_40);
            return dataItem;
		}

		private unsafe void GeTAVERDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
		{
			// Opens a session only if the caller has none open.
			if (!(*IsOpenSes)) {
				dll.OpenSesWhithIdentif(Session, true);
				*IsOpenSes = true;
			}
			dll.Read("TAVER()");
			// Only the first returned value is used. A reply that is not an integer makes
			// int.Parse throw before any field of pDataInfo is set.
			int num = int.Parse(dll.valuesArr[0]);
			// The flag is always true at this point, so the session is always closed and the flag
			// cleared, whoever opened it.
			if (*IsOpenSes) {
				dll.CloseSes();
				*IsOpenSes = false;
			}
			pDataInfo->zonnumused = 1;
			// The parsed value is narrowed to short. The method of the same name in
			// ReadDatace208IecArchiv writes intervalType 1 instead of 7.
			pDataInfo->taver = (short)num;
			pDataInfo->intervalType = 7;
		}

		/// <summary>
		/// Every item built in this class registers this handler, so each reports a last index of
		/// 1.
		/// </summary>
		private uint GetDataLastIndexOne()
		{
			return 1;
		}

		/// <summary>
		/// Turns the CData40 list into CData wrappers over each entry's pdata, in the same order,
		/// so the CData reader GetCurrent can be reused. Because the do-while is guarded by the
		/// Count check, an empty list gives an empty wrapper list.
		/// </summary>
		private unsafe void GetCurrent40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int num, num2;
			List<CData> datas2 = new List<CData>();
			num2 = 0;
			if (0 < datas.Count) {
				do {
					datas2.Add(new CData((DATA*)datas[num2].pdata));
                    num2++;
                } while (num2 < datas.Count);
			}

			GetCurrent(Session, datas2, pProcessCallBack, IsOpenSes);
			// The device time is read once, after all values have been fetched, and the same time
			// is written to every entry.
			DateTime dateTimeAs303 = ReadDataTools.GetDateTimeAs303(Session);
			num = 0;
			if (0 < datas.Count) {
				do {
					datas[num].DT = dateTimeAs303;
					num++;
				}while (num<datas.Count);
			}
		}
		private unsafe void GetCurrentECM(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentParam("ECM", Session, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// Same wrap, read and stamp sequence as GetCurrent40, reading through GetCurrentParam with
		/// ECM.
		/// </summary>
		private unsafe void GetCurrentECM40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int num, num2;
			List<CData> datas2 = new List<CData>();
            num2 = 0;
			if (0 < datas.Count) {
				do {
					datas2.Add(new CData((DATA*)datas[num2].pdata));
					num2++;
				}while(num2 < datas.Count);
			}
			GetCurrentParam("ECM", Session, datas2, pProcessCallBack, IsOpenSes);
			DateTime dateTimeAs303 = ReadDataTools.GetDateTimeAs303(Session);
			num = 0;
			if (0 < datas.Count) {
				do {
					datas[num].DT = dateTimeAs303;
					num++;
				}while(num<datas.Count);
			}
		}

		private unsafe void GetCurrentECD(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentParam("ECD", Session, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// Same sequence as GetCurrentECM40, with ECD.
		/// </summary>
		private unsafe void GetCurrentECD40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int num, num2;
			List<CData> datas2 = new List<CData>();
			num = 0;
			if (0 < datas.Count) {
				do {
					datas2.Add(new CData((DATA*)datas[num].pdata));
					num++;
				}while (num<datas.Count);
			}
			GetCurrentParam("ECD", Session, datas2, pProcessCallBack, IsOpenSes);
			DateTime dateTimeAs303 = ReadDataTools.GetDateTimeAs303(Session);
			num2 = 0;
			if (0 < datas.Count) {
				do {
					datas[num2].DT = dateTimeAs303;
					num2++;
				}while (num2<datas.Count);
			}
		}
		private unsafe void GetCurrentAPC(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentParam("APC", Session, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// Same sequence as GetCurrentECM40, with APC.
		/// </summary>
		private unsafe void GetCurrentAPC40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int num, num2;
			List<CData> datas2 = new List<CData>();
			num = 0;
			if (0 < datas.Count) {
				do {
					datas2.Add(new CData((DATA*)datas[num].pdata));
					num++;
				}while (num<datas.Count);
			}
			GetCurrentParam("APC", Session, datas2, pProcessCallBack, IsOpenSes);
			DateTime dateTimeAs303 = ReadDataTools.GetDateTimeAs303(Session);
			num2 = 0;
			if (0 < datas.Count) {
				do {
					datas[num2].DT = dateTimeAs303;
					num2++;
				}while (num2<datas.Count);
			}
		}
		private unsafe void GetCurrentEAVE(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentAVEParam("EAVE", Session, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// Same sequence, but it reads through GetCurrentAVEParam with EAVE.
		/// </summary>
		private unsafe void GetCurrentEAVE40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int num, num2;
            List<CData> datas2 = new List<CData>();
			num = 0;
			if (0 < datas.Count) {
				do {
					datas2.Add(new CData((DATA*)datas[num].pdata));
					num++;
				}while(num< datas.Count);
			}
			GetCurrentAVEParam("EAVE", Session, datas2, pProcessCallBack, IsOpenSes);
			DateTime dateTimeAs303 = ReadDataTools.GetDateTimeAs303(Session);
			num2 = 0;
			if (0 < datas.Count) {
				do {
					datas[num2].DT = dateTimeAs303;
					num2++;
				}while (num2< datas.Count);
			}
		}
		private unsafe void GetCurrentPAVE(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			GetCurrentAVEParam("PAVE", Session, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// Same sequence as GetCurrentEAVE40, with PAVE.
		/// </summary>
		private unsafe void GetCurrentPAVE40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int num, num2;
            List<CData> datas2 = new List<CData>();
			num = 0;
			if (0 < datas.Count) {
				do {
					datas2.Add(new CData((DATA*)datas[num].pdata));
					num++;
				}while(num<datas.Count);
			}
			GetCurrentAVEParam("PAVE", Session, datas2, pProcessCallBack, IsOpenSes);
			DateTime dateTimeAs303 = ReadDataTools.GetDateTimeAs303(Session);
			num2 = 0;
			if (0 < datas.Count) {
				do {
					datas[num2].DT = dateTimeAs303;
					num2++;
				}while(num2<datas.Count);
			}
		}

		/// <summary>
		/// Only converts and delegates. Unlike GetCurrent40 and the other stamping handlers, it
		/// reads no device time and leaves each entry's DT as it was.
		/// </summary>
		private unsafe void GetCurrentMaximum40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int num;
			List<CData> datas2 = new List<CData>();
			num = 0;
			if (0 < datas.Count) {
				do {
					datas2.Add(new CData((DATA*)datas[num].pdata));
					num++;
				}while (num < datas.Count);
			}
			GetCurrentMaximum(Session, datas2, pProcessCallBack, IsOpenSes);
		}

        /// <summary>
        /// As in GetCurrentMaximum40, no timestamp is written back to the CData40 entries.
        /// </summary>
        private unsafe void GetCurrentEN3_40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            int num;
            List<CData> datas2 = new List<CData>();
            num = 0;
            if (0 < datas.Count)
            {
                do
                {
                    datas2.Add(new CData((DATA*)datas[num].pdata));
                    num++;
                }
                while (num < datas.Count);
            }
            GetCurrentEN3(Session, datas2, pProcessCallBack, IsOpenSes);
        }
    }
	
    internal partial class CInterfaceItem : TPO.Config.ConfigItem
    {
        public CInterfaceItem(int ID)
        {
            // If Init or either group call throws, flag stays false. The finally block then
            // disposes the half-built item before the exception leaves the constructor. On success
            // nothing is disposed.
            bool flag = false;
            try
            {
                Init(ID, 3500, true);
                OldGroup = true;
                AddGeneralGroup();
                AddCondiGroup();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    Dispose(true);
                }
            }
        }
    }

    internal class CInterfaceListGenReadItem : TPO.Config.ConfigItem
    {
        public CInterfaceListGenReadItem(int ID)
        {
            // Same dispose-on-failure guard as CInterfaceItem.
            bool flag = false;
            try
            {
                Init(ID, 3503, true);
                OldGroup = true;
                AddAccessGeneralReadGroup();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    Dispose(true);
                }
            }
        }

        private unsafe void AddAccessGeneralReadGroup() {
        	TPO.Config.ConfigGroup configGroup = new TPO.Config.ConfigGroup(2672);
			AddGroup(configGroup);
            configGroup.AddValue(2688);
            // The three options carry values 0, 1 and 2, the same range that BeforeWriteList
            // accepts.
            TPO.Config.ListEditor optionStrings = new TPO.Config.ListEditor();
            optionStrings.AddItem(2741, 0L);
            optionStrings.AddItem(2740, 1L);
            optionStrings.AddItem(2742, 2L);
			// The editor is registered once, and its index is attached to all twelve parameters.
			int editor = AddEditor(optionStrings);
			int num = 0;
			do {
				// num 0..11 gives parameter IDs 2650..2661, all named LISTI, so ReadListRValue and
				// WriteListRValue build the LISTI() command for each of them.
				TPO.Config.ConfigParametr configParametr = new TPO.Config.ConfigParametr(num + 2650, (byte)2, 3, "LISTI");
				configParametr.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CCondiParametr.ReadListRValue);
				configParametr.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CCondiParametr.WriteListRValue);
				// BeforeWriteList runs as the pre-execute hook and flags any used value outside
				// 0..2.
				configParametr.OnBeforeExecute += new TPO.Config.ConfigParametr.ExecuteValueHandler(CCondiParametr.BeforeWriteList);
				configParametr.AddEditor(editor);
				configGroup.AddParametr(configParametr);
				num++;
			}while (num < 12);
		}
	}
}

namespace TPO.Config {
    /// <summary>
    /// Pairs a caption ID with a numeric value. Both fields are public and can be changed after
    /// construction.
    /// </summary>
    internal class CaptionValue {
        public int captionID;
        public long value;
        public CaptionValue(int captionID, long value) {
            this.captionID= captionID;
            this.value = value;
        }
    }
}
