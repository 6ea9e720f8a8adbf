/*
 * Reads the meter clock for TPO.ITPO_Time. The public GetDateTime either hands off to
 * GetDateTime_Group or opens a session, derives a flag byte for pDst from TRSUM() and STAT_(),
 * reads DATE_() and TIME_() into a DateTime, fills the caller's DT buffer and closes the session.
 */
using System;
using ce308;

namespace v2
{
    partial class TimeIecDlms : TPO.ITPO_Time
    {
        private DateTime GetDateTime()
        {
            char[] chArray1;
            string[] textArray1;
            string[] textArray2;
            DateTime time1 = new DateTime();
            chArray1 = new char[4] { ':', '-', '.', ',' };
            ce308.Prot.dll.Read("DATE_()");
            // Replies are split on ':', '-', '.' and ','. Date field 0 is not used; fields 1..3
            // are day, month and a two-digit year with 2000 added, so "15","06","24" give 15 June
            // 2024. DateTime throws on an impossible date or time.
            textArray1 = ce308.Prot.dll.valuesArr[0].Split(chArray1);
            int num2 = int.Parse(textArray1[1]);
            int num3 = int.Parse(textArray1[2]);
            int num4 = int.Parse(textArray1[3]);
            ce308.Prot.dll.Read("TIME_()");
            textArray2 = ce308.Prot.dll.valuesArr[0].Split(chArray1);
            int num1 = int.Parse(textArray2[0]);
            int num5 = int.Parse(textArray2[1]);
            int num6 = int.Parse(textArray2[2]);
            DateTime time2 = new DateTime(num4 + 0x7d0, num3, num2, num1, num5, num6);
            time1 = time2;
            return time1;
        }

        private unsafe DateTime GetDateTime(SESSION Session, byte* pDst)
        {
            char[] chArray1;
            int num1;
            DateTime time1 = new DateTime();
            ce308.Prot.dll.OpenSesWhithIdentif(Session, true);
            chArray1 = new char[4] { ':', '-', '.', ',' };
            ce308.Prot.dll.Read("TRSUM()");
            // A TRSUM() reply of 0 gives pDst = 0; otherwise bit 0x20 of the first STAT_() field
            // gives 2 (e.g. 32) and its absence gives 1 (e.g. 31).
            if (int.Parse(ce308.Prot.dll.valuesArr[0]) != 0)
            {
                ce308.Prot.dll.Read("STAT_()");
                if ((int.Parse(ce308.Prot.dll.valuesArr[0].Split(chArray1)[0]) & 0x20) > 0)
                {
                    num1 = 2;
                }
                else
                {
                    num1 = 1;
                }
                *((sbyte*) pDst) = (sbyte) num1;
            }
            else
            {
                *((sbyte*) pDst) = 0;
            }
            // The session stays open here; the public overload closes it after filling the buffer.
            return this.GetDateTime();
        }

        public unsafe virtual void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
        {
            if (ce308.Prot.dll.IsGroupRead)
            {
                this.GetDateTime_Group(Session, pGMT, pLocal, pZone, pDst);
            }
            else
            {
                // pLocal is written as 16-bit fields: year at offset 0, month 2, day 4, hour 6,
                // minute 8, second 10, zero at 12, day of week at 14. This branch leaves pGMT
                // untouched and sets the zone byte to 0.
                DateTime time1 = this.GetDateTime(Session, pDst);
                *((short*) (((nint) pLocal) + 6)) = (short) time1.Hour;
                *((short*) (((nint) pLocal) + 8)) = (short) time1.Minute;
                *((short*) (((nint) pLocal) + 10)) = (short) time1.Second;
                *((short*) (((nint) pLocal) + 12)) = 0;
                *((short*) (((nint) pLocal) + 4)) = (short) time1.Day;
                *((short*) (((nint) pLocal) + 2)) = (short) time1.Month;
                *((short*) pLocal) = (short) time1.Year;
                *((short*) (((nint) pLocal) + 14)) = TPO.Tools.GetDayOfWeek_toTPO(time1);
                *((sbyte*) pZone) = 0;
                ce308.Prot.dll.CloseSes();
            }
        }
    }
}
