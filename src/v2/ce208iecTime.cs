/*
 * Reads the device clock for the time interface. The public GetDateTime either delegates to the
 * group-read path or opens an identified session. In that session it reads the daylight-saving
 * mode and the date and time, fills the local time structure field by field, and then closes the
 * session.
 */
using System;
using ce308.AlgProt;
using static ce308.Prot;
using TPO;

namespace v2
{
    partial class Ce208IecTime : ITPO_Time
    {
        private DateTime GetDateTime()
        {
            char[] delimetr = new char[] { ':', '-', '.', ',' };
            DateTime now = new DateTime();
            dll.Read("DATE_()");
            // Date fields 1..3 are day, month and year, split on ':', '-', '.' or ','; for
            // example, "x.15.06.24" gives 15 June 2024, with 2000 added to the year.
            string[] values = dll.valuesArr[0].Split(delimetr);
            int day = int.Parse(values[1]);
            int month = int.Parse(values[2]);
            int year = int.Parse(values[3]);

            dll.Read("TIME_()");
            values = dll.valuesArr[0].Split(delimetr);
            int hour = int.Parse(values[0]);
            int minut = int.Parse(values[1]);
            int second = int.Parse(values[2]);
            DateTime now2 = new DateTime((int)(year + 0x7d0L), month, day, hour, minut, second);
            now = now2;
            return now;
        }

        private unsafe DateTime GetDateTime(SESSION Session, byte* pDst)
        {
            int val;
            var time = default(DateTime);
            dll.OpenSesWhithIdentif(Session, true);
            char[] delimetr = new char[] { ':', '-', '.', ',' };
            dll.Read("TRANS()");
            // A TRANS() value of 0 disables daylight saving; otherwise bit 0x4000 of the hex
            // STAT_() word selects mode 2, and mode 1 is used when that bit is clear.
            if (int.Parse(dll.valuesArr[0]) == 0)
            {
                *((sbyte*)pDst) = (sbyte)DST_MODE.dstmDISABLED;
            }
            else
            {
                dll.Read("STAT_()");
                if ((int.Parse(dll.valuesArr[0], System.Globalization.NumberStyles.HexNumber) & 0x4000) > 0)
                {
                    val = 2;
                }
                else
                {
                    val = 1;
                }
                *((sbyte*)pDst) = (sbyte)val;
            }
            // The session opened above stays open for these reads, and the caller closes it.
            time = GetDateTime();
            return time;
        }

        public virtual unsafe void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
        {
            if (dll.IsGroupRead)
            {
                GetDateTime_Group(Session, pGMT, pLocal, pZone, pDst);
            }
            else
            {
                // The fields are 16-bit: year, month, day, hour, minute, second, a zero, then the
                // day of the week.
                DateTime now = GetDateTime(Session, pDst);
                *((ushort*)(((IntPtr)pLocal) + 6)) = (ushort)now.Hour;
                ((short*)pLocal)[4] = (short)now.Minute;
                ((short*)pLocal)[5] = (short)now.Second;
                *((ushort*)(((IntPtr)pLocal) + 12)) = (ushort)0;
                ((short*)pLocal)[2] = (short)now.Day;
                ((short*)pLocal)[1] = (short)now.Month;
                ((short*)pLocal)[0] = (short)now.Year;
                ((short*)pLocal)[7] = (short)Tools.GetDayOfWeek_toTPO(now);
                *((sbyte*)pZone) = 0;
                dll.CloseSes();
            }
        }
    }
}
