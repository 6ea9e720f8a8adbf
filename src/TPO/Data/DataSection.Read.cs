using System;
using System.Collections.Generic;

namespace TPO.Data
{
  public partial class DataSection
  {
    /// <summary>
    /// Hides the base lookup with a cast, so every item stored in this section must be a DataItem
    /// or the cast throws.
    /// </summary>
    public new DataItem GetItem(int DataID)
    {
      return (DataItem)base.GetItem(DataID);
    }

    /// <summary>
    /// Returns 0 when the item has no OnGetDataLastIndex handler.
    /// </summary>
    public uint GetDataLastIndex(int DataID)
    {
      return this.GetItem(DataID).GetDataLastIndex();
    }

    /// <summary>
    /// Чтение данных: записи хоста (DATA, шаг 40 байт) группируются по DataID (подряд идущие), каждая группа
    /// передаётся своему элементу списком CData; сессию, открытую обработчиками, секция закрывает в конце: сессию
    /// DLMS (читатели DLMS ставят Module1.DlmsSessionOpen) - dlms_CloseSession, иначе сессию IEC (IsOpenSes) - CloseSes.
    /// </summary>
    public unsafe void GetData(SESSION Session, DATA* pData, uint Count, void* pProcessCallBack)
    {
      ce308.Protocol.CloseByError = true;
      // Cleared first so CloseSession only reacts to a DLMS session opened by this call's
      // handlers.
      Module1.DlmsSessionOpen = false;
      bool isOpenSes = false;
      List<CData> datas = new List<CData>();
      // -1 makes the first record start a group whenever its DataID differs from -1.
      int s = -1;

      if (0u < Count)
      {
        DATA* Temp = pData;
        uint i = Count;
        do
        {
          // Groups only adjacent records, so a DataID that comes back later gets a second,
          // separate call.
          if (Temp->DataID != s)
          {
            // Groups whose DataID has no item are dropped without a call.
            if (datas.Count > 0 && this.IsItem(s))
              this.GetItem(s).GetData(Session, datas, pProcessCallBack, &isOpenSes);
            datas = new List<CData>();
            s = Temp->DataID;
          }
          datas.Add(new CData(Temp));
          Temp = (DATA*)((byte*)Temp + sizeof(DATA));
          i -= 1U;
        } while (i > 0U);
      }

      // The loop flushes only on an ID change, so the last group is handed over here.
      if (datas.Count > 0 && this.IsItem(s))
        this.GetItem(s).GetData(Session, datas, pProcessCallBack, &isOpenSes);

      // Runs once after all groups, so every handler shares one session and it is closed a single
      // time.
      CloseSession(Session, isOpenSes);
    }

    /// <summary>Закрывает сессию, открытую обработчиками: DLMS (Module1.DlmsSessionOpen) или IEC (isOpenSes)</summary>
    internal static void CloseSession(SESSION Session, bool isOpenSes)
    {
      if (Module1.DlmsSessionOpen)
        dlms_vers.Prot.dll.dlms_CloseSession(Session);
      else if (isOpenSes)
        ce308.Prot.dll.CloseSes();
    }

    /// <summary>Чтение данных с индексами записей (DATA40, шаг 48 байт), как GetData.</summary>
    public unsafe void GetData40(SESSION Session, DATA40* pData, uint Count, void* pProcessCallBack)
    {
      ce308.Protocol.CloseByError = true;
      Module1.DlmsSessionOpen = false;
      bool isOpenSes = false;
      List<CData40> datas = new List<CData40>();
      int s = -1;

      if (0u < Count)
      {
        DATA40* Temp = pData;
        uint i = Count;
        do
        {
          if (Temp->DataID != s)
          {
            if (datas.Count > 0 && this.IsItem(s))
              this.GetItem(s).GetData40(Session, datas, pProcessCallBack, &isOpenSes);
            datas = new List<CData40>();
            s = Temp->DataID;
          }
          datas.Add(new CData40(Temp));
          // Same stepping as GetData, by sizeof(DATA40).
          Temp = (DATA40*)((byte*)Temp + sizeof(DATA40));
          i -= 1U;
        } while (i > 0U);
      }

      if (datas.Count > 0 && this.IsItem(s))
        this.GetItem(s).GetData40(Session, datas, pProcessCallBack, &isOpenSes);

      CloseSession(Session, isOpenSes);
    }
  }
}
