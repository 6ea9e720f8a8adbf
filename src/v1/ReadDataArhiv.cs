/*
 * Builds archive data items for day, month and year values and routes their reads. CreateItem
 * gives each item the same tariff and channel set as current values and, by id, attaches handlers;
 * every read handler only fixes the list number, by-date flag, retro depth and value type before
 * calling GetDayDataXXMask, which picks one of four read paths. GetDTCurrAndParamName turns a
 * value type into a reference date and parameter name, reading the billing setting from the meter
 * for months and years. The spodes flag is instance state that CreateItem writes and those later
 * reads use.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    partial class ReadDataArhiv
    {
        /// <summary>
        /// Chooses the billing request form in GetDTCurrAndParamName: true sends BILNG() and false
        /// sends BILNG(1).
        /// </summary>
        private bool spodes;

        public ReadDataArhiv()
        {
            spodes = false;
        }

        //Архивы
        public unsafe DataItem CreateItem(int id, int captID, int valueType, int periodType, bool spodes)
        {
            // Overwritten on every call, so all items made by this instance read with the value
            // passed last, not the one given when each item was built.
            this.spodes = spodes;
            DataItem item = new DataItem(id, captID, true);
            // The casts to sbyte and byte mean that, in the default unchecked context, an
            // out-of-range valueType or periodType wraps instead of failing.
            item.InitDataItem(true, false, (sbyte)valueType, (byte)periodType, 1);

            ReadDataCurrent.AddArhiveChanelAndValue(item);

            // Ids 9 to 14 pick the fixed and by-date readers for days, months and years in that
            // order; only id 11 also gets a last-index and a 40-record handler, and any other id
            // gets no read handler.
            switch (id)
            {
                case 9:
                    item.OnGetData += new GetDataItemEventHandler(GetDayDateFix);
                    break;
                case 10:
                    item.OnGetData += new GetDataItemEventHandler(GetDayDateBy);
                    break;
                case 11:
                    item.OnGetData += new GetDataItemEventHandler(GetMonthDateFix);
                    item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexMonth);
                    item.OnGetData40 += new GetDataItem40EventHandler(GetMonthDateFix40);
                    break;
                case 12:
                    item.OnGetData += new GetDataItemEventHandler(GetMonthDateBy);
                    break;
                case 13:
                    item.OnGetData += new GetDataItemEventHandler(GetYearDateFix);
                    break;
                case 14:
                    item.OnGetData += new GetDataItemEventHandler(GetYearDateBy);
                    break;
            }

            return item;
        }

        /// <summary>
        /// Day readers use list 1, retro depth 128 and value type 0; the Fix and By variants differ
        /// only in the by-date flag.
        /// </summary>
        private unsafe void GetDayDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDayDataXXMask(Session, 1, false, 128, datas, pProcessCallBack, IsOpenSes, 0);
        }

        private unsafe void GetDayDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDayDataXXMask(Session, 1, true, 128, datas, pProcessCallBack, IsOpenSes, 0);
        }

        /// <summary>
        /// Month readers use list 2, depth 40 and value type 1.
        /// </summary>
        private unsafe void GetMonthDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDayDataXXMask(Session, 2, false, 40, datas, pProcessCallBack, IsOpenSes, 1);
        }

        private unsafe void GetMonthDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDayDataXXMask(Session, 2, true, 40, datas, pProcessCallBack, IsOpenSes, 1);
        }

        /// <summary>
        /// Year readers use list 3, depth 10 and value type 2.
        /// </summary>
        private unsafe void GetYearDateFix(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDayDataXXMask(Session, 3, false, 10, datas, pProcessCallBack, IsOpenSes, 2);
        }

        private unsafe void GetYearDateBy(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetDayDataXXMask(Session, 3, true, 10, datas, pProcessCallBack, IsOpenSes, 2);
        }

        /// <summary>
        /// The single-sensor phase path runs first, and if it returns true nothing else is read.
        /// Otherwise the PLC path is taken only when group reading is off, so a device that is both
        /// PLC and group-read goes through GetDayDataXXGroup.
        /// </summary>
        private unsafe void GetDayDataXXMask(SESSION Session, int listNumb, bool isByDate, int maxRetroLength, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes, int valueType)
        {
            if (!ReadDataCurrent.SetDataByPhaseToCe208OneSens(Session, datas, pProcessCallBack, IsOpenSes))
            {
                if (!ce308.Prot.dll.IsGroupRead && ce308.Prot.dll.IsPLC)
                {
                    GetDayDataXXGroupPLC(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType);
                }
                else
                    if (ce308.Prot.dll.IsGroupRead)
                    {
                        GetDayDataXXGroup(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType);
                    }
                    else
                    {
                        GetDayDataXXNormal(Session, listNumb, isByDate, maxRetroLength, datas, pProcessCallBack, IsOpenSes, valueType);
                    }
            }
        }

        /// <summary>
        /// Month archive depth comes from the shared Module1.MonthArchiveLastIndex.
        /// </summary>
        private uint GetDataLastIndexMonth()
        {
            return Module1.MonthArchiveLastIndex;
        }

        /// <summary>
        /// Value type 0 gives the current day with EMD, 1 the current billing month with EMM and 2
        /// the current billing year with EMY; any other value gives default DateTime (1 January of
        /// year 1) and an empty name.
        /// </summary>
        private void GetDTCurrAndParamName(SESSION Session, int valueType, out DateTime DTcurr, out string param)
        {
            if (valueType == 0)
            {
                //Даты суток
                DateTime DT = ReadDataTools.GetCurrentDate(ReadDataTools.GetCurrentDTTime(Session));
                DTcurr = DT;
                param = "EMD";
            }
            else if (valueType == 1)
            {
                param = "EMM";
                //Даты месяцев
                if (spodes)
                {
                    ce308.Prot.dll.Read("BILNG()");
                }
                else
                {
                    ce308.Prot.dll.Read("BILNG(1)");
                }
                // The first reply field is parsed as hex, so 0F gives 15; a non-hex reply throws
                // FormatException.
                int bilingDay = Int32.Parse(dll.valuesArr[0], System.Globalization.NumberStyles.HexNumber);

                DateTime DT = ReadDataTools.GetCurrentMonth(ReadDataTools.GetCurrentDTTime(Session), bilingDay);
                DTcurr = DT;
            }
            else if (valueType == 2)
            {
                param = "EMY";
                //Даты годов
                if (spodes)
                {
                    ce308.Prot.dll.Read("BILNG()");
                }
                else
                {
                    ce308.Prot.dll.Read("BILNG(1)");
                }
                // The same BILNG reply is used here as the billing month for the year calculation.
                int bilingMonth = Int32.Parse(dll.valuesArr[0], System.Globalization.NumberStyles.HexNumber);
                DateTime DT = ReadDataTools.GetCurrentYear(ReadDataTools.GetCurrentDTTime(Session), bilingMonth);
                DTcurr = DT;
            }
            else
            {
                DTcurr = new DateTime();
                param = "";
            }
        }

        private static unsafe void SetValueToDayData(string val, CData data, DateTime DTcurr, int cntInLST, bool isByDate, void* pProcessCallBack)
        {
            double dval = Tools.ToDouble(val);
            SetValueToDayData(dval, data, DTcurr, cntInLST, isByDate, pProcessCallBack);
        }

        /// <summary>
        /// Same conversion for 40-format records.
        /// </summary>
        private static unsafe void SetValueToDayData40(string val, CData40 data, DateTime DTcurr, int cntInLST, bool isByDate, void* pProcessCallBack)
        {
            double dval = Tools.ToDouble(val);
            SetValueToDayData40(dval, data, DTcurr, cntInLST, isByDate, pProcessCallBack);
        }
    }
}
