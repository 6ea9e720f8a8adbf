/*
 * Info handlers and list helpers for the profile and power archives. The info handlers open the
 * DLMS session only when *IsOpenSes says it is closed, then set the flag and
 * Module1.DlmsSessionOpen so later handlers in the same request reuse it. They read a period from
 * a raw DLMS_DATA block at a fixed byte offset and convert seconds to minutes. The list helpers
 * scan CData entries, reading a state word at byte 12 of each entry's pdata. They pick entries
 * whose state is int.MinValue, by date range within one day.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using TPO.Config;
using static dlms_vers.Prot;
using dlms_vers;

namespace dlms_vers_v3
{
    partial class SpodesDataArchiv
    {
        /// <summary>
        /// Depth 5 matches the value given in CreateItemPrf. Period is in minutes, from ReadTaver.
        /// </summary>
        unsafe void GetProfDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            int fullTime = this.ReadTaver(Session, IsOpenSes);

            pDataInfo->Depth = 5;
            pDataInfo->Period = (short)fullTime;
            pDataInfo->ChanelsCount = 1;
        }

        unsafe void GetMidInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            if (!*IsOpenSes)
            {
                dll.dlms_OpenSession(Session);
                *IsOpenSes = true;
                Module1.DlmsSessionOpen = true;
            }

            // Reads class 5 attribute 8 of 1.0.1.4.0.255. The value at byte offset 208 is taken as
            // unsigned and divided by 60. Example: 1800 gives Period 30.
            DLMS_DATA* pData = dll.dlms_GetData(Session, "1.0.1.4.0.255", 5, 8);

            int fullTime = (int)((uint)(*((int*)((byte*)pData + 208))) / 60);

            pDataInfo->Depth = 7;
            pDataInfo->Period = (short)fullTime;
            pDataInfo->ChanelsCount = 1;
        }

        unsafe void GetProfLastDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            int fullTime = this.ReadTaver(Session, IsOpenSes);

            pDataInfo->Depth = 7;
            pDataInfo->Period = (short)fullTime;
            pDataInfo->ChanelsCount = 1;
        }

        /// <summary>
        /// Reads class 7 attribute 4 of 1.0.99.1.0.255 and divides the int at byte offset 268 by 60
        /// as a signed value. Example: 3600 gives 60.
        /// </summary>
        private unsafe int ReadTaver(SESSION Session, bool* IsOpenSes)
        {
            if (!*IsOpenSes)
            {
                dll.dlms_OpenSession(Session);
                *IsOpenSes = true;
                Module1.DlmsSessionOpen = true;
            }

            DLMS_DATA* pData = dll.dlms_GetData(Session, "1.0.99.1.0.255", 7, 4);

            int fullTime = *((int*)((byte*)pData + 268)) / 60;

            return fullTime;
        }

        /// <summary>
        /// Returns the earliest DTbyEndDate in the list, or DateTime.MaxValue when the list is
        /// empty.
        /// </summary>
        unsafe DateTime FindMin(List<CData> datas)
        {
            DateTime dtMin = DateTime.MaxValue;

            for (int i = 0; i < datas.Count; i++)
            {
                DateTime curDT = datas[i].DTbyEndDate;

                if (dtMin > curDT)
                {
                    dtMin = datas[i].DTbyEndDate;
                }
            }

            return dtMin;
        }

        /// <summary>
        /// Changes the state of matching entries in place to 3 and returns how many were changed.
        /// An entry matches when its state is int.MinValue and its DT is not before DTcurr.
        /// </summary>
        unsafe int SetAllStateMaxCurrentDateTime(List<CData> datas, DateTime DTcurr)
        {
            int count = 0;

            for (int i = 0; i < datas.Count; i++)
            {
                int state = *((int*)((byte*)datas[i].pdata + 12));

                if ((state == int.MinValue) && datas[i].DT >= DTcurr)
                {
                    *((int*)((byte*)datas[i].pdata + 12)) = 3;
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns false as soon as an int.MinValue-state entry falls within dt's calendar day,
        /// counted from midnight up to but not including the next midnight. It returns true
        /// otherwise, including for an empty list.
        /// </summary>
        unsafe bool NeedLastDay(List<CData> datas, DateTime dt)
        {
            DateTime dtNext, dtStart;

            dtStart = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

            dtNext = dtStart.AddDays(1);

            for (int i = 0; i < datas.Count; i++)
            {
                int state = *((int*)((byte*)datas[i].pdata + 12));

                if ((state == int.MinValue) &&
                     (datas[i].DT >= dtStart) &&
                     (datas[i].DT < dtNext))
                {

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The window excludes midnight itself and runs 30 s past the next midnight. Example: dt 5
        /// Mar 14:20 searches after 5 Mar 00:00:00 up to and including 6 Mar 00:00:30.
        /// DateTime.MaxValue means no match.
        /// </summary>
        unsafe DateTime GetFirstIndexInDay(List<CData> datas, DateTime dt)
        {
            DateTime dtMin = DateTime.MaxValue;

            DateTime dtNext, dtStart, dtCurrPeriod;

            dtStart = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            dtNext = dtStart.AddDays(1);
            dtCurrPeriod = dtNext.AddSeconds(30);


            for (int i = 0; i < datas.Count; i++)
            {
                int state = *((int*)((byte*)datas[i].pdata + 12));

                if ((state == int.MinValue) &&
                     (datas[i].DT > dtStart) &&
                     (datas[i].DT <= dtCurrPeriod) &&
                     (datas[i].DT <= dtMin))
                {
                    dtMin = datas[i].DT;
                }
            }

            return dtMin;
        }


        /// <summary>
        /// The window excludes dt's midnight and includes the next one. DateTime.MinValue means no
        /// int.MinValue-state entry was found.
        /// </summary>
        unsafe DateTime GetLastIndexInDay(List<CData> datas, DateTime dt)
        {
            DateTime dtMax = DateTime.MinValue;

            DateTime dtNext, dtStart;

            dtStart = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
            dtNext = dtStart.AddDays(1);

            for (int i = 0; i < datas.Count; i++)
            {
                int state = *((int*)((byte*)datas[i].pdata + 12));

                if ((state == int.MinValue) &&
                     (datas[i].DT > dtStart) &&
                     (datas[i].DT <= dtNext) &&
                     (datas[i].DT >= dtMax))
                {
                    dtMax = datas[i].DT;
                }
            }

            return dtMax;
        }
    }
}
