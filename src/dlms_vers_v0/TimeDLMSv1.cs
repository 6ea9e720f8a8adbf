/*
 * Reads and sets the device clock through dlms_vers.Prot.dll calls and copies the value read into
 * the caller's DT structure. GetDateTime writes only pLocal, pZone and pDst, and it reports zone
 * and DST as zero.
 */
using System;
using TPO;


namespace dlms_vers_v0
{
    partial class TimeDLMSv1:ITPO_Time
    {
        /// <summary>
        /// Each field is narrowed to short, and the DateTime's milliseconds are dropped because
        /// MSeconds is set to 0.
        /// </summary>
        public virtual unsafe void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
        {
            DateTime date = GetDateTimeDLMS(Session);

            pLocal->Hour = (short)date.Hour;
            pLocal->Minute = (short)date.Minute;
            pLocal->Second = (short)date.Second;
            pLocal->MSeconds = 0;
            pLocal->Day = (short)date.Day;
            pLocal->Month = (short)date.Month;
            pLocal->Year = (short)date.Year;
            pLocal->DayOfWeek = Tools.GetDayOfWeek_toTPO(date);

            *pDst = 0;
            *pZone = 0;

        }

        public virtual void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local)
        {
            SetDateTimeDLMS(Session, GMT,Local);
        }
        
        public virtual unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection)
        {
            TimeCorrectionDLMS(Session, Сorrection);
        }

        /// <summary>
        /// Opens the session, reads the object at "0.0.1.0.0.255" with dlms_ReaIC8, closes the
        /// session, and returns the value read.
        /// </summary>
        private System.DateTime GetDateTimeDLMS(SESSION Session)
        {
            System.DateTime RetVal;
            RetVal = new DateTime();

            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            var dt = dlms_vers.Prot.dll.dlms_ReaIC8(Session,"0.0.1.0.0.255");
            RetVal = dt;

            dlms_vers.Prot.dll.dlms_CloseSession(Session);

            return dt;
        }
    }   
}
