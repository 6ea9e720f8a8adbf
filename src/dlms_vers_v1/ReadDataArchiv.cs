/*
 * Builds month archive data items and binds them to readers that fetch stored values over DLMS.
 * CreateItem sets up the item and adds the tariff and channel set shared with
 * ReadDataCurrent208.AddArhiveChanelAndValue. It then attaches handlers chosen by id. The handlers
 * forward fixed arguments to GetDayDataXXDLMS, and the SetValueToDayData overloads turn a text
 * reading into a number before passing it on.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using System.Runtime.InteropServices;
namespace dlms_vers_v1
{
    partial class ReadDataArhiv
    {
        public ReadDataArhiv()
        {

        }

        /// <summary>
        /// Only ids 12 and 13 get read handlers; any other id returns an item with tariffs and
        /// channels but no OnGetData. valueType and periodType are narrowed to sbyte and byte, so
        /// in the default unchecked context a valueType of 200 becomes -56.
        /// </summary>
        public DataItem CreateItem(int id, int captID, int valueType, int periodType)
        {
            unsafe
            {
                DataItem item = new DataItem(id, captID, true);
                item.InitDataItem(true, false, (sbyte)valueType, (byte)periodType, 1);
                ReadDataCurrent208.AddArhiveChanelAndValue(item);
                switch (id)
                {
                    // Id 12 is the only case that also wires OnGetDataLastIndex and OnGetData40;
                    // id 13 wires OnGetData alone.
                    case 12:
                        item.OnGetData += new GetDataItemEventHandler(GetMonthDateFix);
                        item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexMonth);
                        item.OnGetData40 += new GetDataItem40EventHandler(GetMonthDateFix40);
                        break;
                    case 13:
                        item.OnGetData += new GetDataItemEventHandler(GetMonthDateBy);
                        break;

                }
                return item;
            }
        }

        /// <summary>
        /// Reads list 2 with isByDate false, maxRetroLength 40 and value type 1; GetMonthDateBy
        /// differs only by passing isByDate true.
        /// </summary>
        private unsafe void  GetMonthDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            SESSION sessionTemp = Session;
            GetDayDataXXDLMS(sessionTemp, 2, false, 40, datas, pProcessCallBack, IsOpenSes, 1);
        }

        private unsafe void GetMonthDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            SESSION sessionTemp = Session;
            GetDayDataXXDLMS(sessionTemp, 2, true, 40, datas, pProcessCallBack, IsOpenSes,  1);       
        }

        private unsafe void GetDayDataXXMask(SESSION Session, int listNumb, [MarshalAs(UnmanagedType.U1)]bool isByDate, int maxRetroLength,  List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType)
        {
            GetDayDataXXDLMS(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType);
        }

        private unsafe void GetDayDataXX(SESSION Session, int listNumb, [MarshalAs(UnmanagedType.U1)]bool isByDate, int maxRetroLength, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType)
        {
            GetDayDataXXDLMS(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType);
        }

        /// <summary>
        /// Returns whatever Module1.DlmsMonthArchiveLastIndex holds at call time, cast to uint, so
        /// a negative value would wrap to a large index.
        /// </summary>
        private uint GetDataLastIndexMonth()
        {
            return (uint)Module1.DlmsMonthArchiveLastIndex;
        }


        private static unsafe void SetValueToDayData(string val, CData data, DateTime DTcurr, int cntInLST, [MarshalAs(UnmanagedType.U1)]bool isByDate, void* pProcessCallBack)
        {
            double value = TPO.Tools.ToDouble(val);
            SetValueToDayData(value, data, DTcurr, cntInLST, isByDate, pProcessCallBack);
        }
        private static unsafe void SetValueToDayData40(string val, CData40 data, DateTime DTcurr, int cntInLST, [MarshalAs(UnmanagedType.U1)]bool isByDate, void* pProcessCallBack)
        {
            double value = TPO.Tools.ToDouble(val);
            SetValueToDayData40(value, data, DTcurr, cntInLST, isByDate, pProcessCallBack);
        }
    }
}
