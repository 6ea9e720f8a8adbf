/*
 * Builds a data item with ten tariffs (1200..1208 plus 1220) and four channels, and registers
 * GetCurrSummChanel as its OnGetData handler.
 */
using TPO.Data;
using TPO;

namespace dlms_vers_v3
{
	partial class ReadDataCurrent
	{
		public ReadDataCurrent() { }

		public unsafe DataItem CreateItem(int id, int captID)
		{
			DataItem item;
			item = new DataItem(id, captID, true);
			item.InitDataItem(true, false, 4, 6, 1);
			for (int i=0; i<9; i++)
				item.AddTarif(1200+i);

			item.AddTarif(1220);
			item.AddMC(new DataMC(1100, 3, 1, 10, false));
			item.AddMC(new DataMC(1101, 3, 2, 10, false));
			item.AddMC(new DataMC(1102, 3, 3, 10, false));
			item.AddMC(new DataMC(1103, 3, 4, 10, false));
			
			
			item.OnGetData += new GetDataItemEventHandler(GetCurrSummChanel);
			return item;
		}
	}


}
