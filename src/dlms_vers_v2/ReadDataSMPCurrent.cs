/*
 * Builds DataItem descriptors for current readings. Each factory creates an item for the given id
 * and captID and initialises it with the same InitDataItem arguments. It then registers tariff
 * codes and DataMC entries and subscribes one handler to OnGetData to fill the item's data. The
 * items differ only in those tariffs, entries and handler.
 */
using TPO.Data;

using dlms_vers_v1;

namespace dlms_vers_v2
{
    partial class ReadDataSMPCurrent
    {
        public ReadDataSMPCurrent()
        {
        }

        /// <summary>
        /// Registers five tariff codes, 1200 to 1204 (i = 0 gives 1200, i = 4 gives 1204), and a
        /// single DataMC entry. It is identical to CreateItemAplusSmp except for the handler
        /// attached to OnGetData.
        /// </summary>
        unsafe public DataItem CreateItemAplus(int id, int captID)
        {
            DataItem Item = new DataItem(id, captID, true);

            Item.InitDataItem(true, false, 4, 6, 1);

            Item.AddMC(new DataMC(0x2207, 3, 1, 10));

            for (int i = 0; i < 5; i++)
            {
                Item.AddTarif(1200 + i);
            }

            Item.OnGetData += new GetDataItemEventHandler(GetCurrAPlus);
            return(Item);
        }

        unsafe public DataItem CreateItemSummChanel(int id, int captID)
        {
            DataItem Item = new DataItem(id, captID, true);
            
            Item.InitDataItem(true, false, 4, 6, 1);
            Item.AddTarif(1200);
            
            Item.AddMC(new DataMC(0x44c, 3, 1, 10));
            Item.AddMC(new DataMC(0x44e, 3, 3, 10));
            Item.AddMC(new DataMC(0x44f, 3, 4, 10));
            
            Item.OnGetData += new GetDataItemEventHandler(GetCurrSummChanel);
            
            return(Item);
            
        }

        /// <summary>
        /// Same as CreateItemSummChanel with one more DataMC entry, 0x44d, whose third argument 2
        /// fills the gap between 1 and 3, and with a separate handler.
        /// </summary>
        unsafe public DataItem CreateItemSummChanel308Smp(int id, int captID)
        {
            DataItem Item = new DataItem(id, captID, true);
            
            Item.InitDataItem(true, false, 4, 6, 1);
            Item.AddTarif(1200);
            
            Item.AddMC(new DataMC(0x44c, 3, 1, 10));
            Item.AddMC(new DataMC(0x44d, 3, 2, 10));
            Item.AddMC(new DataMC(0x44e, 3, 3, 10));
            Item.AddMC(new DataMC(0x44f, 3, 4, 10));
            
            Item.OnGetData += new GetDataItemEventHandler(GetCurrSummChanel308smp);
            
            return(Item);
            
        }

        unsafe public DataItem CreateItemAplusSmp(int id, int captID)
        {
            DataItem Item = new DataItem(id, captID, true);

            Item.InitDataItem(true, false, 4, 6, 1);

            Item.AddMC(new DataMC(0x2207, 3, 1, 10));

            for (int i = 0; i < 5; i++)
            {
                Item.AddTarif(1200 + i);
            }
            
            Item.OnGetData += new GetDataItemEventHandler(GetCurrAPlus308);
            return(Item);
        }
    }
}
