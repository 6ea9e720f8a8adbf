/*
 * Holds one data page: its tariffs, its measurement channels (DataMC) and the handlers that fetch
 * values for it. Native callers get descriptors through GetDataDesc, GetMCDesc and GetTariffDesc,
 * period info through GetDataInfo, and values through GetData or GetData40. When readByMC is set,
 * the request list is split by MCID and each part goes to the channel with that index; otherwise
 * the whole list goes to the subscribed handler. InitDataItem must run before any of this, because
 * the lists are created only there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TPO.Data
{
    public class DataItem : TreeItem
    {
        private GetDataItemEventHandler getDataHandler;
        private GetDataInfoEventHandler getDataInfoHandler;
        private GetDataItem40EventHandler getData40Handler;
        private GetDataLastIndexEventHandler getDataLastIndexHandler;
        /// <summary>
        /// The MCID of each entry equals its index in this list, because AddMC assigns it from the
        /// count before adding.
        /// </summary>
        public List<DataMC> MCList;
        private List<int> TarifsList;
        private byte EditType;
        private byte ValueType;
        private byte PeriodType;
        private ushort PeriodCount;
        /// <summary>
        /// Set from isCurrent; when true, GetDataInfo fills the period data from this item's own
        /// fields instead of calling the handler.
        /// </summary>
        private bool isFixedPeriod;
        private bool readByMC;
        /// <summary>
        /// Static, so one current channel index is shared by all DataItem instances; FindMCID and
        /// FindMCID40 compare against it.
        /// </summary>
        private static int mcIsCurr = 0;

        public DataItem(int id, int captionID, [MarshalAs(UnmanagedType.U1)] bool visible)
        {
            Init(id, captionID, visible, ItemType.PAGE, SectionType.DATA);
        }

        public DataItem()
        {
        }

        /// <summary>
        /// valueType is reinterpreted as a byte, so -1 is stored as 255. Both lists are replaced,
        /// dropping any tariffs or channels added before.
        /// </summary>
        public void InitDataItem([MarshalAs(UnmanagedType.U1)] bool isCurrent, [MarshalAs(UnmanagedType.U1)] bool isFact, sbyte valueType, byte periodType, ushort PeriodCount)
        {
            this.ValueType = (byte)valueType;
            this.PeriodType = periodType;
            this.PeriodCount = PeriodCount;
            this.isFixedPeriod = isCurrent;
            this.readByMC = isFact;
            this.TarifsList = new List<int>();
            this.MCList = new List<DataMC>();
        }

        /// <summary>
        /// Layout: offset 0 channel count, 4 tariff count, 8 is 1 when the period is not fixed and
        /// 0 when it is, 9 ValueType, 10 PeriodType, 12 PeriodCount as a ushort; offset 11 is not
        /// written.
        /// </summary>
        public unsafe void GetDataDesc(DATA_DESC* pDesc)
        {
            *((int*)pDesc) = this.MCList.Count;
            *(int*)((byte*)pDesc + 4) = this.TarifsList.Count;
            sbyte num = !this.isFixedPeriod ? (sbyte)1 : (sbyte)0;
            *(sbyte*)((byte*)pDesc + 8) = num;
            *(byte*)((byte*)pDesc + 9) = this.ValueType;
            *(byte*)((byte*)pDesc + 10) = this.PeriodType;
            *(ushort*)((byte*)pDesc + 12) = this.PeriodCount;
        }

        public unsafe void GetMCDesc(int Index, MC_DESC* pDesc)
        {
            *(int*)pDesc = this.MCList[Index].GetCaptionID();
            *(int*)((byte*)pDesc + 4) = this.MCList[Index].MCID;
        }

        /// <summary>
        /// Offset 0 gets the tariff's caption id and offset 4 its index; an index outside
        /// TarifsList throws ArgumentOutOfRangeException.
        /// </summary>
        public unsafe void GetTariffDesc(int Index, TARIFF_DESC* pDesc)
        {
            *(int*)((byte*)pDesc + 4) = Index;
            *(int*)pDesc = this.TarifsList[Index];
        }

        /// <summary>
        /// Searches the DATA_INFO array, whose entries are 8 bytes apart, for the first entry whose
        /// int at offset 0 is this item's id. For itemID 7 and entry ids 3, 7 the match is i 1, at
        /// byte 8. If nothing matches, nothing is written.
        /// </summary>
        public unsafe void GetDataInfo(SESSION Session, DATA_INFO* pDataInfo, uint Count, bool* IsOpenSes)
        {
            uint i = 0;
            int itemID = this.itemID;
            while (i < Count && *(int*)((byte*)pDataInfo + i * 8) != itemID)
                ++i;
            if (i < Count)
            {
                DATA_INFO* pDataInfoPtr = (DATA_INFO*)((byte*)pDataInfo + i * 8);
                // With a fixed period, value type, period type and count go to offsets 4, 5 and 6.
                // Otherwise the entry and the session flag are left to the OnGetDataInfo handler,
                // and without a handler the entry is untouched.
                if (this.isFixedPeriod)
                {
                    *(byte*)((byte*)pDataInfoPtr + 4) = this.ValueType;
                    *(byte*)((byte*)pDataInfoPtr + 5) = this.PeriodType;
                    *(ushort*)((byte*)pDataInfoPtr + 6) = this.PeriodCount;
                }
                else
                {
                    GetDataInfoEventHandler getDataInfoEventHandler = this.getDataInfoHandler;
                    if (getDataInfoEventHandler != null)
                        getDataInfoEventHandler(Session, pDataInfoPtr, IsOpenSes);
                }
            }
        }

        /// <summary>
        /// Each pointer's int at offset 4 selects the channel by its index in MCList, which matches
        /// MCID as set by AddMC; an out-of-range value throws. CloseByError is set before the loop,
        /// even for an empty list.
        /// </summary>
        public unsafe void GetMCInfo(SESSION Session, List<IntPtr> mcInfos, void* pProcessCallBack, bool* isOpenSes)
        {
            dlms_vers.Protocol.CloseByError = true;
            int index1 = 0;
            if (0 >= mcInfos.Count)
                return;
            do
            {
                IntPtr mcInfo = mcInfos[index1];
                MC_INFO* pointer = (MC_INFO*)mcInfo.ToPointer();
                this.MCList[*(int*)((byte*)pointer + 4)].GetMCInfo(Session, isOpenSes, pointer);
                ++index1;
            }
            while (index1 < mcInfos.Count);
        }

        /// <summary>
        /// The explicit accessors use MethodImplOptions.Synchronized and so lock on the instance;
        /// concurrent subscriptions cannot lose a handler while the delegates are combined.
        /// </summary>
        public event GetDataItemEventHandler OnGetData
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                getDataHandler = (GetDataItemEventHandler)Delegate.Combine(getDataHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                getDataHandler = (GetDataItemEventHandler)Delegate.Remove(getDataHandler, value);
            }
        }
        /// <summary>
        /// SpecialName marks this as the raise accessor of OnGetData; like the other raisers, it
        /// copies the delegate before the null check.
        /// </summary>
        [SpecialName]
        protected unsafe void raise_OnGetData(SESSION value0, List<CData> value1, void* value2, bool* value3)
        {
            GetDataItemEventHandler getDataItemEventHandler = getDataHandler;
            if (getDataItemEventHandler != null)
            {
                getDataItemEventHandler(value0, value1, value2, value3);
            }
        }
        public event GetDataInfoEventHandler OnGetDataInfo
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                getDataInfoHandler = (GetDataInfoEventHandler)Delegate.Combine(getDataInfoHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                getDataInfoHandler = (GetDataInfoEventHandler)Delegate.Remove(getDataInfoHandler, value);
            }
        }
        [SpecialName]
        protected unsafe void raise_OnGetDataInfo(SESSION value0, DATA_INFO* value1, bool* value2)
        {
            GetDataInfoEventHandler getDataInfoEventHandler = getDataInfoHandler;
            if (getDataInfoEventHandler != null)
            {
                getDataInfoEventHandler(value0, value1, value2);
            }
        }
        public event GetDataItem40EventHandler OnGetData40
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                getData40Handler = (GetDataItem40EventHandler)Delegate.Combine(getData40Handler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                getData40Handler = (GetDataItem40EventHandler)Delegate.Remove(getData40Handler, value);
            }
        }
        [SpecialName]
        protected unsafe void raise_OnGetData40(SESSION value0, List<CData40> value1, void* value2, bool* value3)
        {
            GetDataItem40EventHandler getDataItem40EventHandler = getData40Handler;
            if (getDataItem40EventHandler != null)
            {
                getDataItem40EventHandler(value0, value1, value2, value3);
            }
        }
        public event GetDataLastIndexEventHandler OnGetDataLastIndex
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                getDataLastIndexHandler = (GetDataLastIndexEventHandler)Delegate.Combine(getDataLastIndexHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                getDataLastIndexHandler = (GetDataLastIndexEventHandler)Delegate.Remove(getDataLastIndexHandler, value);
            }
        }
        /// <summary>
        /// Returns 0 when no handler is attached; with several handlers, the last one's result is
        /// returned.
        /// </summary>
        [SpecialName]
        protected uint raise_OnGetDataLastIndex()
        {
            GetDataLastIndexEventHandler getDataLastIndexEventHandler = getDataLastIndexHandler;
            if (getDataLastIndexEventHandler != null)
            {
                return getDataLastIndexEventHandler();
            }
            return 0u;
        }

        /// <summary>
        /// Public form of raise_OnGetDataLastIndex with the same result.
        /// </summary>
        public uint GetDataLastIndex()
        {
            GetDataLastIndexEventHandler getDataLastIndexEventHandler = this.getDataLastIndexHandler;
            if (getDataLastIndexEventHandler != null)
                return getDataLastIndexEventHandler();
            return 0;
        }

        /// <summary>
        /// In per-channel mode, each channel index is written to mcIsCurr before FindAll, because
        /// FindMCID reads it. Channels with no matching requests are skipped, and requests whose
        /// MCID matches no channel are never read. An empty MCList returns without calling the
        /// handler. In the other mode, the whole list goes to the OnGetData handler.
        /// </summary>
        public unsafe void GetData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            dlms_vers.Protocol.CloseByError = true;
            if (this.readByMC)
            {
                int index1 = 0;
                if (0 >= this.MCList.Count)
                    return;
                do
                {
                    mcIsCurr = index1;
                    List<CData> all = datas.FindAll(new Predicate<CData>(FindMCID));
                    if (all.Count > 0)
                        this.MCList[index1].GetData(Session, all, pProcessCallBack, IsOpenSes);
                    ++index1;
                }
                while (index1 < this.MCList.Count);
            }
            else
            {
                GetDataItemEventHandler getDataItemEventHandler = this.getDataHandler;
                if (getDataItemEventHandler == null)
                    return;
                getDataItemEventHandler(Session, datas, pProcessCallBack, IsOpenSes);
            }
        }

        /// <summary>
        /// Same as GetData for CData40 requests, routed to DataMC.GetData40 or to the OnGetData40
        /// handler.
        /// </summary>
        public unsafe void GetData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            dlms_vers.Protocol.CloseByError = true;
            if (this.readByMC)
            {
                int index1 = 0;
                if (0 >= this.MCList.Count)
                    return;
                do
                {
                    mcIsCurr = index1;
                    List<CData40> all = datas.FindAll(new Predicate<CData40>(FindMCID40));
                    if (all.Count > 0)
                        this.MCList[index1].GetData40(Session, all, pProcessCallBack, IsOpenSes);
                    ++index1;
                }
                while (index1 < this.MCList.Count);
            }
            else
            {
                GetDataItem40EventHandler getDataItem40EventHandler = this.getData40Handler;
                if (getDataItem40EventHandler == null)
                    return;
                getDataItem40EventHandler(Session, datas, pProcessCallBack, IsOpenSes);
            }
        }

        public void AddTarif(int TarifCaptionID)
        {
            this.TarifsList.Add(TarifCaptionID);
        }

        /// <summary>
        /// MCID is the channel's position, so the third channel added gets 2; GetMCInfo and
        /// FindMCID depend on this.
        /// </summary>
        public void AddMC(DataMC mc)
        {
            mc.MCID = this.MCList.Count;
            this.MCList.Add(mc);
        }

        /// <summary>
        /// Predicate for FindAll, valid only while mcIsCurr holds the index of the channel being
        /// collected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool FindMCID(CData entity) => entity.MCID == mcIsCurr;

        [return: MarshalAs(UnmanagedType.U1)]
        private static bool FindMCID40(CData40 entity) => entity.MCID == mcIsCurr;
    }
}
