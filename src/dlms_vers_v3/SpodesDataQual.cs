/*
 * Describes two layouts of data items and fills them from the meter. CreateItem208 builds an
 * eight-channel item and CreateItem a 26-channel item. Each factory wires three handlers: a plain
 * read, a 40 variant that also stamps every entry with the meter's current time, and a last-index
 * callback. Each read handler requests one OBIS object per channel and passes the channel's
 * position in AddMC order. A channel added to a factory therefore needs a matching call at the
 * same position in both of its read handlers.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using TPO;

namespace dlms_vers_v3
{
	// параметры качества электроэнергии
	partial class SpodesDataQual
	{
		public SpodesDataQual() { }

		/// <summary>
		/// Eight channels. Their fourth DataMC argument is 10 for the first three and 0 for the
		/// rest, the same split as the 3 and 0 that GetQualData_208 and GetQualData40_208 pass for
		/// positions 0-2 and 3-7.
		/// </summary>
		public unsafe DataItem CreateItem208(int id)
		{
			DataItem item;
			item = new DataItem(id, 8708, true);
			item.InitDataItem(true, false, 0, 6, 1);
			item.AddTarif(6002);
			item.AddMC(new DataMC(2412, 3, 6, 10, false));
			item.AddMC(new DataMC(2404, 3, 10, 10, false));
			item.AddMC(new DataMC(2408, 3, 14, 10, false));
			item.AddMC(new DataMC(2431, 3, 33, 0, false));
			item.AddMC(new DataMC(2432, 3, 477, 0, false));
			item.AddMC(new DataMC(2470, 3, 26, 0, false));
			item.AddMC(new DataMC(2471, 3, 22, 0, false));
			item.AddMC(new DataMC(2440, 3, 40, 0, false));
			item.OnGetData += new GetDataItemEventHandler(GetQualData_208);
			item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40_208);
			item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);
			return item;
		}

		/// <summary>
		/// Twenty-six channels, in the order GetQualData and GetQualData40 request them. Positions
		/// 0-11 carry 10 as the fourth DataMC argument and are read with 3; positions 12-25 carry 0
		/// and are read with 0.
		/// </summary>
		public unsafe DataItem CreateItem(int id)
		{
			DataItem item;
			item = new DataItem(id, 1400, true);
			item.InitDataItem(true, false, 0, 6, 1);
			item.AddTarif(6002);
			item.AddMC(new DataMC(2404, 3, 10, 10, false));
			item.AddMC(new DataMC(2401, 3, 11, 10, false));
			item.AddMC(new DataMC(2402, 3, 12, 10, false));
			item.AddMC(new DataMC(2403, 3, 13, 10, false));
			item.AddMC(new DataMC(2408, 3, 14, 10, false));
			item.AddMC(new DataMC(2405, 3, 15, 10, false));
			item.AddMC(new DataMC(2406, 3, 16, 10, false));
			item.AddMC(new DataMC(2407, 3, 17, 10, false));

			// Position 8. Caption 2412 pairs with 1.0.9.7.0.255 here and at position 0 of the 208
			// layout, just as 2404 and 2408 pair with 1.0.1.7.0.255 and 1.0.3.7.0.255 in both
			// layouts.
			item.AddMC(new DataMC(2412, 3, 6, 10, false));
			item.AddMC(new DataMC(2409, 3, 7, 10, false));
			item.AddMC(new DataMC(2410, 3, 8, 10, false));
			item.AddMC(new DataMC(2411, 3, 9, 10, false));

			// Positions 12 to 14. The blocks below follow as positions 15-17, 18-20, then 21 and
			// 22, and finally 23-25.
			item.AddMC(new DataMC(2420, 3, 34, 0, false));
			item.AddMC(new DataMC(2421, 3, 35, 0, false));
			item.AddMC(new DataMC(2422, 3, 36, 0, false));

			item.AddMC(new DataMC(2417, 3, 27, 0, false));
			item.AddMC(new DataMC(2418, 3, 28, 0, false));
			item.AddMC(new DataMC(2419, 3, 29, 0, false));

			item.AddMC(new DataMC(2423, 3, 23, 0, false));
			item.AddMC(new DataMC(2424, 3, 24, 0, false));
			item.AddMC(new DataMC(2425, 3, 25, 0, false));


			item.AddMC(new DataMC(2426, 3, 22, 0, false));
			// Caption 2440 sits at position 22 here and at position 7 of the 208 layout, and both
			// read 1.0.14.7.0.255.
			item.AddMC(new DataMC(2440, 3, 40, 0, false));

			item.AddMC(new DataMC(2442, 3, 238, 0, false));
			item.AddMC(new DataMC(2443, 3, 239, 0, false));
			item.AddMC(new DataMC(2444, 3, 240, 0, false));

			item.OnGetData += new GetDataItemEventHandler(GetQualData);
			item.OnGetData40 += new GetDataItem40EventHandler(GetQualData40);
			item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndex);
			return item;
		}

		// показания последних значений
		public UInt32 GetDataLastIndex()
		{
			// A constant 1, returned for items from both factories regardless of session.
			return 1;
		}

		/// <summary>
		/// This variant sets no timestamps itself; only GetQualData40_208 stamps its entries.
		/// </summary>
		public unsafe void GetQualData_208(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			// Example: position 0 reads 1.0.9.7.0.255 into the first channel, caption 2412.
			GetDLMSDatasByGroupMCID("1.0.9.7.0.255", 3, 0, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.1.7.0.255", 3, 1, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.3.7.0.255", 3, 2, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.11.7.0.255", 0, 3, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.91.7.0.255", 0, 4, Session, datas, pProcessCallBack, IsOpenSes);
			// кол. пропадания напряжения
			GetDLMSDatasByGroupMCID("1.0.12.7.0.255", 0, 5, Session, datas, pProcessCallBack, IsOpenSes);
			// з- превышения напряжения
			GetDLMSDatasByGroupMCID("1.0.13.7.0.255", 0, 6, Session, datas, pProcessCallBack, IsOpenSes);
			// з- провалов напряжения
			GetDLMSDatasByGroupMCID("1.0.14.7.0.255", 0, 7, Session, datas, pProcessCallBack, IsOpenSes);
		}

		public unsafe void GetQualData40_208(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int i;

			GetDLMSDatas40ByGroupMCID("1.0.9.7.0.255", 3, 0, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.1.7.0.255", 3, 1, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.3.7.0.255", 3, 2, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.11.7.0.255", 0, 3, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.91.7.0.255", 0, 4, Session, datas, pProcessCallBack, IsOpenSes);
			// кол. пропадания напряжения
			GetDLMSDatas40ByGroupMCID("1.0.12.7.0.255", 0, 5, Session, datas, pProcessCallBack, IsOpenSes);
			// з. превышения напряжения
			GetDLMSDatas40ByGroupMCID("1.0.13.7.0.255", 0, 6, Session, datas, pProcessCallBack, IsOpenSes);
			// з. провалов напряжения
			GetDLMSDatas40ByGroupMCID("1.0.14.7.0.255", 0, 7, Session, datas, pProcessCallBack, IsOpenSes);

			// The meter's current time is read once, after all eight reads, and written into every
			// entry of datas, including entries that were there before this call.
			DateTime d = dlms_vers_v1.ReadDataTools.GetCurrentDTTime(Session);
			for (i = 0; i < datas.Count; i++ )
				datas[i].DT = d;
		}

		/// <summary>
		/// Reads positions 0..25 in CreateItem's AddMC order.
		/// </summary>
		public unsafe void GetQualData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool *IsOpenSes)
		{
			// Position 0 reads 1.0.1.7.0.255 for caption 2404. Positions 0-3, 4-7 and 8-11 repeat
			// one pattern, with the third OBIS field running 1, 21, 41, 61, then 3, 23, 43, 63,
			// then 9, 29, 49, 69.
			GetDLMSDatasByGroupMCID("1.0.1.7.0.255", 3, 0, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.21.7.0.255", 3, 1, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.41.7.0.255", 3, 2, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.61.7.0.255", 3, 3, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.3.7.0.255", 3, 4, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.23.7.0.255", 3, 5, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.43.7.0.255", 3, 6, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.63.7.0.255", 3, 7, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.9.7.0.255", 3, 8, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.29.7.0.255", 3, 9, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.49.7.0.255", 3, 10, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.69.7.0.255", 3, 11, Session, datas, pProcessCallBack, IsOpenSes);
			// Example: position 13 reads 1.0.51.7.0.255 into caption 2421, the fourteenth AddMC in
			// CreateItem.
			GetDLMSDatasByGroupMCID("1.0.31.7.0.255", 0, 12, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.51.7.0.255", 0, 13, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.71.7.0.255", 0, 14, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.32.7.0.255", 0, 15, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.52.7.0.255", 0, 16, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.72.7.0.255", 0, 17, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.33.7.0.255", 0, 18, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.53.7.0.255", 0, 19, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.73.7.0.255", 0, 20, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.13.7.0.255", 0, 21, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.14.7.0.255", 0, 22, Session, datas, pProcessCallBack, IsOpenSes);
			// Positions 23 to 25 differ only in the fifth OBIS field (1, 2 and 3) and fill
			// captions 2442, 2443 and 2444.
			GetDLMSDatasByGroupMCID("1.0.12.7.1.255", 0, 23, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.12.7.2.255", 0, 24, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatasByGroupMCID("1.0.12.7.3.255", 0, 25, Session, datas, pProcessCallBack, IsOpenSes);
		}

		/// <summary>
		/// Performs the same 26 reads as GetQualData, but into CData40 entries.
		/// </summary>
		public unsafe void GetQualData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			int i;

			GetDLMSDatas40ByGroupMCID("1.0.1.7.0.255", 3, 0, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.21.7.0.255", 3, 1, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.41.7.0.255", 3, 2, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.61.7.0.255", 3, 3, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.3.7.0.255", 3, 4, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.23.7.0.255", 3, 5, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.43.7.0.255", 3, 6, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.63.7.0.255", 3, 7, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.9.7.0.255", 3, 8, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.29.7.0.255", 3, 9, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.49.7.0.255", 3, 10, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.69.7.0.255", 3, 11, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.31.7.0.255", 0, 12, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.51.7.0.255", 0, 13, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.71.7.0.255", 0, 14, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.32.7.0.255", 0, 15, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.52.7.0.255", 0, 16, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.72.7.0.255", 0, 17, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.33.7.0.255", 0, 18, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.53.7.0.255", 0, 19, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.73.7.0.255", 0, 20, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.13.7.0.255", 0, 21, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.14.7.0.255", 0, 22, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.12.7.1.255", 0, 23, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.12.7.2.255", 0, 24, Session, datas, pProcessCallBack, IsOpenSes);
			GetDLMSDatas40ByGroupMCID("1.0.12.7.3.255", 0, 25, Session, datas, pProcessCallBack, IsOpenSes);

			// As in GetQualData40_208, one meter time read after all reads is copied into every
			// entry, so all values share that timestamp even when the reads took a while.
			DateTime d = dlms_vers_v1.ReadDataTools.GetCurrentDTTime(Session);
			for (i = 0; i < datas.Count; i++ )
				datas[i].DT = d;
		}

	}
}
