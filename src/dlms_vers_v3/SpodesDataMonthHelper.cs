/*
 * Thin data handlers for the month and day archives. All four forward to GetMonthDataAll_ with the
 * session, result list, callback and session-open flag unchanged. The first flag is true for the
 * by-tariffs items and the second is true for the day items.
 */
using System.Collections.Generic;
using TPO.Data;
using static dlms_vers.Prot;
using dlms_vers;

namespace dlms_vers_v3
{
    partial class SpodesDataArchiv
    {
        unsafe void GetMonthData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetMonthDataAll_(false, false, Session, datas, pProcessCallBack, IsOpenSes);
        }

        unsafe void GetMonthByTarifsData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetMonthDataAll_(true, false, Session, datas, pProcessCallBack, IsOpenSes);
        }

        unsafe void GetDayData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetMonthDataAll_(false, true, Session, datas, pProcessCallBack, IsOpenSes);
        }

        unsafe void GetDayByTarifsData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            GetMonthDataAll_(true, true, Session, datas, pProcessCallBack, IsOpenSes);
        }
    }
}
