/*
 * Fans descriptor and info requests from native callers out to the DataItem objects held in
 * itemsList and itemsDict. Descriptor calls go to the single item for a DataID. GetDataInfo and
 * GetMCInfo walk every item, and each item picks its own entries out of a shared native array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace TPO.Data
{
  public partial class DataSection : SectionDict
  {
    /// <summary>
    /// Static, so shared by all sections; GetDataDesc and GetDataInfo reset it to false.
    /// </summary>
    public static bool readMC;

    public unsafe void GetDataDesc(int DataID, DATA_DESC* pDesc)
    {
      DataSection.readMC = false;
      this.GetItem(DataID).GetDataDesc(pDesc);
    }

    public unsafe void GetMCDesc(int DataID, int Index, MC_DESC* pDesc)
    {
      this.GetItem(DataID).GetMCDesc(Index, pDesc);
    }

    public unsafe void GetTariffDesc(int DataID, int Index, TARIFF_DESC* pDesc)
    {
      this.GetItem(DataID).GetTariffDesc(Index, pDesc);
    }

    public unsafe void GetDataInfo(SESSION Session, DATA_INFO* pDataInfo, uint Count, bool* isOpenses)
    {
      DataSection.readMC = false;
      int index1 = 0;
      if (0 >= this.itemsList.Count)
        return;
      do
      {
        ((DataItem) this.itemsList[index1]).GetDataInfo(Session, pDataInfo, Count, isOpenses);
        ++index1;
      }
      while (index1 < this.itemsList.Count);
    }

    /// <summary>
    /// Groups MC_INFO entries by item: an entry belongs to the item whose id equals the int at its
    /// offset 0, and entries are 20 bytes apart. With Count 3 and ids 5, 7, 5, item 5 receives
    /// pointers to entries 0 and 2 and item 7 receives entry 1. Items with no entries, including
    /// every item when Count is 0, are not called.
    /// </summary>
    public unsafe void GetMCInfo(SESSION Session, MC_INFO* pMCInfo, uint Count, void* pProcessCallBack, bool* isOpenses)
    {
      int index = 0;

      if (0 < itemsList.Count)
      {
        do
        {
          int itemID = itemsList[index].ItemID;
          List<IntPtr> list = new List<IntPtr>();

          if (0U < Count)
          {
            MC_INFO* mc_infoPtr = pMCInfo;
            uint num = Count;
            do
            {
              if (*(int*)mc_infoPtr == itemID)
              {
                IntPtr mc_info = new IntPtr((void*)mc_infoPtr);
                list.Add(mc_info);
              }
              mc_infoPtr = (MC_INFO*)((byte*)mc_infoPtr + 20);
              --num;
            }
            while (num > 0U);
          }
          if (list.Count > 0)
            ((DataItem)itemsList[index]).GetMCInfo(Session, list, pProcessCallBack, isOpenses);
          list.Clear();
          ++index;
        }
        while (index < itemsList.Count);
      }
      
    }

    /// <summary>
    /// MarshalAs U1 returns the bool to native callers as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsItem(int DataID) => this.itemsDict.ContainsKey(DataID);
  }
}
