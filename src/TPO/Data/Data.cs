/*
 * Wraps native DATA and DATA40 records in managed objects and connects meter objects to handlers
 * that fill lists of them. CData40 and CData keep a pointer to the record. State, Value,
 * OldDataFl, Index and NetAddres read and write through that pointer. MCID and TariffID are copied
 * once, and the record time is converted once and cached with its day start and month start.
 * DataMC either answers meter info from its constructor values or hands the request to OnGetMCInfo
 * subscribers. It passes data lists to OnGetData and OnGetData40 subscribers. With no subscriber,
 * these calls do nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace TPO.Data
{
    public class CData40
    {
        /// <summary>
        /// The record must stay valid for as long as this object is used, because the
        /// pointer-backed properties dereference it on every access. MCID and TariffID are copied
        /// here, so later changes to the record do not show up in these fields.
        /// </summary>
        public unsafe CData40(DATA40* pData)
        {
            pdata = pData;
            MCID = pData->MCID;
            TariffID = pData->TariffID;

            dt__ = Tools.ToDateTime(pData->Time);

            // Truncates the cached time to midnight of the same day, then to midnight of the first
            // of that month. For example, 14:35 on the 17th gives 00:00 on the 17th and 00:00 on
            // the 1st.
            DateTime eDate = new DateTime(dt__.Year, dt__.Month, dt__.Day, 0, 0, 0);
            DateTime eMonth = new DateTime(eDate.Year, eDate.Month, 1, 0, 0, 0);

            // These two values are computed only here. Setting DT later does not recompute them.
            dtByEndDay = eDate;
            dtByEndMonth = eMonth;
        }

        public unsafe int State
        {
            get
            {
                return pdata->State;
            }
            set
            {
                pdata->State = value;
            }
        }

        public unsafe double Value
        {
            get
            {
                return pdata->Value;
            }
            set
            {
                pdata->Value = value;
            }
        }

        public DateTime DTbyEndDate
        {
            get
            {
                return dtByEndDay;
            }
            set
            {
                dtByEndDay = value;
            }
        }

        public DateTime DTbyEndMonth
        {
            get
            {
                return dtByEndMonth;
            }
            set
            {
                dtByEndMonth = value;
            }
        }

        public unsafe DateTime DT
        {
            get
            {
                return dt__;
            }
            set
            {
                // Updates the cached value and the native record together, so DT and the record
                // time stay in step. DTbyEndDate and DTbyEndMonth keep their old values.
                dt__ = value;
                Tools.SetDateToBuffer(&pdata->Time, value);
            }
        }

        public unsafe bool OldDataFl
        {
            get
            {
                return pdata->OldDataFl;
            }
            set
            {
                pdata->OldDataFl = value;
            }
        }

        public unsafe uint Index
        {
            get
            {
                return pdata->Index;
            }
            set
            {
                pdata->Index = value;
            }
        }

        /// <summary>
        /// Public, and not owned by this object: nothing here allocates or frees the record.
        /// </summary>
        public unsafe DATA40* pdata;
        public int MCID;
        public int TariffID;
        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public int Tag;
        private DateTime dt__;
        private DateTime dtByEndMonth;
        private DateTime dtByEndDay;
    }

    /// <summary>
    /// Same layout and behaviour as CData40, but over DATA records. It also adds the flag helpers
    /// that pass this wrapper to Module1.
    /// </summary>
    public class CData
    {
        public unsafe CData(DATA* pData)
        {
            pdata = pData;
            MCID = pData->MCID;
            TariffID = pData->TariffID;

            dt__ = Tools.ToDateTime(pData->Time);

            DateTime eDate = new DateTime(dt__.Year, dt__.Month, dt__.Day, 0, 0, 0);
            DateTime eMonth = new DateTime(eDate.Year, eDate.Month, 1, 0, 0, 0);

            dtByEndDay = eDate;
            dtByEndMonth = eMonth;
        }

        public unsafe int State
        {
            get
            {
                return pdata->State;
            }
            set
            {
                pdata->State = value;
            }
        }

        public unsafe double Value
        {
            get
            {
                return pdata->Value;
            }
            set
            {
                pdata->Value = value;
            }
        }

        public DateTime DTbyEndDate
        {
            get
            {
                return dtByEndDay;
            }
            set
            {
                dtByEndDay = value;
            }
        }

        public DateTime DTbyEndMonth
        {
            get
            {
                return dtByEndMonth;
            }
            set
            {
                dtByEndMonth = value;
            }
        }

        public unsafe DateTime DT
        {
            get
            {
                return dt__;
            }
            set
            {
                dt__ = value;
                Tools.SetDateToBuffer(&pdata->Time, value);
            }
        }

        /// <summary>Состояние значения (DATA.State): int.MinValue - значение не прочитано</summary>
        public unsafe int NetAddres
        {
            get
            {
                // Uses the same State field as the State property, so a write through either
                // property is seen by the other.
                return pdata->State;
            }
            set
            {
                pdata->State = value;
            }
        }

        /// <summary>Запись без событий (дверь не открывалась, коррекций не было): значение достоверно</summary>
        public void Doors()
        {
            Module1.SetDataFlagsValid(this);
        }

        /// <summary>В интервале были события (вскрытие, магнит, ручная коррекция): значение недостоверно</summary>
        public void DoorsCloseOpen()
        {
            Module1.SetDataFlagsInvalid(this);
        }

        /// <summary>В интервале была автоматическая коррекция времени</summary>
        public void AutoCorr()
        {
            Module1.SetDataFlagsReset(this);
        }

        public unsafe DATA* pdata;
        public int MCID;
        public int TariffID;
        public int Tag;
        private DateTime dt__;
        private DateTime dtByEndMonth;
        private DateTime dtByEndDay;
    }

    /// <summary>
    /// Represents one meter kind. It holds fixed descriptor values and handler lists that supply
    /// meter info and readings on demand.
    /// </summary>
    public class DataMC
    {
        /// <summary>
        /// The add and remove accessors lock on this instance while combining delegates, so a
        /// concurrent subscribe and unsubscribe cannot lose a handler.
        /// </summary>
        public event GetMCInfoEventHandler OnGetMCInfo
        {
            add
            {
                lock (this)
                {
                    onGetMCInfo = (GetMCInfoEventHandler)Delegate.Combine(onGetMCInfo, value);
                }
            }
            remove
            {
                lock (this)
                {
                    onGetMCInfo = (GetMCInfoEventHandler)Delegate.Remove(onGetMCInfo, value);
                }
            }
        }

        protected unsafe void raise_OnGetMCInfo(object value0, SESSION value1, bool* value2, MC_INFO* value3)
        {
            // Copying the field into a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            GetMCInfoEventHandler handler = onGetMCInfo;
            if (handler != null)
            {
                handler.Invoke(value0, value1, value2, value3);
            }
        }

        public event GetDataByMCEventHandler OnGetData
        {
            add
            {
                lock (this)
                {
                    onGetData = (GetDataByMCEventHandler)Delegate.Combine(onGetData, value);
                }
            }
            remove
            {
                lock (this)
                {
                    onGetData = (GetDataByMCEventHandler)Delegate.Remove(onGetData, value);
                }
            }
        }

        protected unsafe void raise_OnGetData(SESSION value0, List<CData> value1, void* value2, bool* value3)
        {
            GetDataByMCEventHandler handler = onGetData;
            if (handler != null)
            {
                handler.Invoke(value0, value1, value2, value3);
            }
        }

        public event GetData40ByMCEventHandler OnGetData40
        {
            add
            {
                lock (this)
                {
                    onGetData40 = (GetData40ByMCEventHandler)Delegate.Combine(onGetData40, value);
                }
            }
            remove
            {
                lock (this)
                {
                    onGetData40 = (GetData40ByMCEventHandler)Delegate.Remove(onGetData40, value);
                }
            }
        }

        protected unsafe void raise_OnGetData40(SESSION value0, List<CData40> value1, void* value2, bool* value3)
        {
            GetData40ByMCEventHandler handler = onGetData40;
            if (handler != null)
            {
                handler.Invoke(value0, value1, value2, value3);
            }
        }

        /// <summary>
        /// With neenReadMCInfo left false, GetMCInfo answers from PQGroup, PQType and PQMSU alone
        /// and never raises OnGetMCInfo. PQMSU defaults to 0.
        /// </summary>
        public DataMC(int CaptionID, int PQGroup, int PQType, int PQMSU = 0, bool neenReadMCInfo = false)
        {
            this.CaptionID = CaptionID;
            this.PQType = PQType;
            this.PQGroup = PQGroup;
            this.PQMSU = PQMSU;
            this.neenReadMCInfo = neenReadMCInfo;
        }

        /// <summary>
        /// When neenReadMCInfo is false, only the three PQ fields of pDesc are written; its other
        /// fields and IsOpenSes keep whatever the caller put there. When it is true, pDesc is
        /// filled only by subscribers, so with none it is left untouched.
        /// </summary>
        public unsafe void GetMCInfo(SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            if (!neenReadMCInfo)
            {
                pDesc->PQGroup = PQGroup;
                pDesc->PQType = PQType;
                pDesc->PQMSU = PQMSU;
            }
            else
            {
                GetMCInfoEventHandler handler = onGetMCInfo;
                if (handler != null)
                {
                    handler.Invoke(this, Session, IsOpenSes, pDesc);
                }
            }
        }

        /// <summary>
        /// Every subscriber is invoked in order with the same list, so each one can append to or
        /// edit what earlier ones produced. With no subscriber, datas comes back unchanged.
        /// </summary>
        public unsafe void GetData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDataByMCEventHandler handler = onGetData;
            if (handler != null)
            {
                handler.Invoke(Session, datas, pProcessCallBack, IsOpenSes);
            }
        }

        /// <summary>
        /// Same dispatch as GetData, for DATA40 wrappers and the OnGetData40 handlers.
        /// </summary>
        public unsafe void GetData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetData40ByMCEventHandler handler = onGetData40;
            if (handler != null)
            {
                handler.Invoke(Session, datas, pProcessCallBack, IsOpenSes);
            }
        }

        public int GetCaptionID()
        {
            return CaptionID;
        }

        private GetMCInfoEventHandler onGetMCInfo;
        private GetDataByMCEventHandler onGetData;
        private GetData40ByMCEventHandler onGetData40;
        /// <summary>
        /// Public and not set by the constructor, so it stays 0 until a caller assigns it.
        /// </summary>
        public int MCID;
        int CaptionID;
        bool neenReadMCInfo;
        int PQGroup;
        int PQType;
        int PQMSU;

        int tarifCnt;
    }
}
