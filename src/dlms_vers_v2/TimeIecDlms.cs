/*
 * Reads and sets the meter clock over DLMS for the time interface. GetDateTime fills only the
 * local time from a clock read, with milliseconds, zone and DST set to 0, and leaves pGMT
 * untouched. Setting the clock and correcting it are passed on to TimeDLMSv1.
 */
using System;

namespace dlms_vers_v2
{
    class TimeIecDlms : TPO.ITPO_Time
    {
        public virtual unsafe void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
        {
            DateTime dt = GetDateTimeDLMS(Session);

            pLocal->nHour = (short)dt.Hour;
            pLocal->nMinute = (short)dt.Minute;
            pLocal->nSecond = (short)dt.Second;
            pLocal->nMilliseconds = 0;
            pLocal->nDay = (short)dt.Day;
            pLocal->nMonth = (short)dt.Month;
            pLocal->nYear = (short)dt.Year;
            pLocal->nDayOfWeek = TPO.Tools.GetDayOfWeek_toTPO(dt);
            *pDst = 0;
            *pZone = 0;
        }

        private DateTime GetDateTimeDLMS(SESSION Session)
        {
            DateTime dt;
            DateTime start;

            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            dt = dlms_vers.Prot.dll.dlms_ReaIC8(Session, "0.0.1.0.0.255");
            start = DateTime.Now;
            dlms_vers.Prot.dll.dlms_CloseSession(Session);

            // start is taken after the read, so only the time spent closing the session is added
            // to the meter's value.
            return dt + (DateTime.Now - start);
        }

        public virtual void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local)
        {
            dlms_vers_v0.TimeDLMSv1.SetDateTimeDLMS(Session, GMT, Local);
        }

        public virtual unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection)
        {
            dlms_vers_v0.TimeDLMSv1.TimeCorrectionDLMS(Session, Сorrection);
        }
    }
}
