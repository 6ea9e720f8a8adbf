/*
 * Reads, sets and corrects a CE308 clock over IEC text commands. GetDateTime_Group fetches TRSUM,
 * STAT_, DATE_ and TIME_ in one request, works out the DST mode and fills the local time buffer
 * field by field. SetDateTime writes TIME_ and then DATE_. TimeCorrection takes the time from
 * GetDateTime, shifts it by the correction seconds and writes it as CTIME.
 */
using System;
using ce308;

namespace v2
{
    // Часы CE308 МЭК: групповое чтение (запрос F), установка DATE_/TIME_ и коррекция CTIME(hh:mm:ss)
    // (счетчик подводит часы к этому времени, если разница в его пределе, иначе отвечает ERR)
    partial class TimeIecDlms
    {
        private unsafe void GetDateTime_Group(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
        {
            char[] chArray1 = new char[4] { ':', '-', '.', ',' };
            ce308.Prot.dll.OpenSesWhithIdentif(Session, true);
            ce308.Prot.dll.ReadFastWithERR(Session, "TRSUM()STAT_()DATE_()TIME_()");

            // A TRSUM of zero gives DST mode 0. Otherwise bit 0x20 of the first decimal STAT_
            // field selects 2 when set and 1 when clear; for example, STAT_ 36 (0x24) gives 2.
            if (int.Parse(Ce208IecTime.GetGroupValue("TRSUM")) != 0)
            {
                *((sbyte*) pDst) = (sbyte) (((int.Parse(Ce208IecTime.GetGroupValue("STAT_").Split(chArray1)[0]) & 0x20) > 0) ? 2 : 1);
            }
            else
            {
                *((sbyte*) pDst) = 0;
            }

            string[] date = Ce208IecTime.GetGroupValue("DATE_").Split(chArray1);
            string[] time = Ce208IecTime.GetGroupValue("TIME_").Split(chArray1);
            // DATE_ is read in the layout SetDateTime writes: weekday, day, month, two-digit year.
            // Fields 1..3 are therefore day, month and year, and 0x7d0 (2000) is added to the
            // year.
            DateTime time1 = new DateTime(int.Parse(date[3]) + 0x7d0, int.Parse(date[2]), int.Parse(date[1]),
                int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]));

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

        public virtual void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local)
        {
            DateTime time1 = TPO.Tools.ToDateTime(Local);

            ce308.Prot.dll.OpenSesWhithIdentif(Session, false);
            ce308.Prot.dll.Write(string.Format("TIME_({0:D2}:{1:D2}:{2:D2})", time1.Hour, time1.Minute, time1.Second));
            ce308.Prot.dll.Write(string.Format("DATE_({0}.{1:D2}.{2:D2}.{3:D2})", TPO.Tools.GetDayOfWeekWr(time1), time1.Day, time1.Month, time1.Year % 100));
            ce308.Prot.dll.CloseSes();
        }

        public virtual unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection)
        {
            ce308.Prot.dll.OpenSesWhithIdentif(Session, false);
            DateTime time1 = this.GetDateTime().AddSeconds(Сorrection->Seconds);
            ce308.Prot.dll.Write(string.Format("CTIME({0:D2}:{1:D2}:{2:D2})", time1.Hour, time1.Minute, time1.Second));
            ce308.Prot.dll.CloseSes();
        }
    }
}
