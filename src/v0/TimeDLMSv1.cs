/*
 * Reads the device clock and daylight-saving state over one session and writes them into the
 * host's local time structure. GetDateTimeIEC opens the session and parses the WATCH() reply.
 * GetDateTime then reads TSUWI() and possibly STAT_(), closes the session, and adds the time spent
 * since the start, so the returned clock matches the moment of return. Setting the time and
 * correcting it pass straight to SetDateTimeIEC and TimeCorrectionIEC.
 */
using System;
using TPO;
using static ce308.Prot;

namespace v0
{
    partial class TimeDLMSv1 : ITPO_Time 
	{
		public virtual unsafe void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
		{
            // Taken before the session opens, so delta covers the whole exchange.
            DateTime dtNow = DateTime.Now;
            
            // Opens the session used by the reads below; CloseSes must follow them.
            DateTime t = this.GetDateTimeIEC(Session);

            dll.Read("TSUWI()");
                   
            // When field 0 of the TSUWI() reply is 1, the STAT_() check runs; any other value
            // reports 0 through pDst.
            if (int.Parse(dll.valuesArr[0].Split(',')[0]) == 1)
            {
                dll.Read("STAT_()");
                   
                // STAT_() is parsed as hex; with bit 0x0200 clear pDst gets 1, and with it set
                // pDst gets 2, so 0x0201 gives 2 and 0x0001 gives 1.
                int dstOn = (((UInt16)uint.Parse(dll.valuesArr[0], System.Globalization.NumberStyles.HexNumber) & 0x0200) == 0) ? 0x1 : 0x2;
                
                *(sbyte*) pDst = (sbyte) dstOn;
            }
            else
            {
                *(sbyte*) pDst = 0;            
            }
                        
            dll.CloseSes();

            TimeSpan delta  = DateTime.Now - dtNow;

            // Each field of pLocal is a short: year at offset 0, then month, day, hour, minute and
            // second, then a zeroed field at 12 and the weekday at 14.
            t               = t + delta;
			*((short*)((byte*)pLocal + 6))      = (short)t.Hour;			   
			*((short*)((byte*)pLocal + 8))      = (short)t.Minute;
			*((short*)((byte*)pLocal + 10))     = (short)t.Second;
			*((short*)((byte*)pLocal + 12))     = (short)0;				
			*((short*)((byte*)pLocal + 4))      = (short)t.Day;
			*((short*)((byte*)pLocal + 2))      = (short)t.Month;
			*((short*)(byte*)pLocal)            = (short)t.Year;
			*((short*)((byte*)pLocal + 14))     = Tools.GetDayOfWeek_toTPO(t);
		    *(sbyte*) pZone                     = 0;
		}

		public virtual void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local)
		{
			this.SetDateTimeIEC(Session, GMT, Local);
		}

		public virtual unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection)
		{                
            this.TimeCorrectionIEC(Session, Сorrection);
		}		

        private DateTime GetDateTimeIEC(SESSION Session)
        {
            string[] values;
            dll.OpenSesWhithIdentif(Session, true);

            dll.Read("WATCH()");
            // Splitting on ':', '-', '.' and ',' gives hour, minute and second, a field 3 that is
            // skipped, then day, month and a two-digit year.
            values      = dll.valuesArr[0].Split(':', '-', '.', ',');
            int hour    = int.Parse(values[0]);
            int min     = int.Parse(values[1]);
            int sec     = int.Parse(values[2]);
            int day     = int.Parse(values[4]);
            int mon     = int.Parse(values[5]);
            int year    = int.Parse(values[6]);

            // The year field is an offset from 2000, so a field yy becomes 2000 + yy.
            DateTime time = new DateTime(year + 2000, mon, day, hour, min, sec);
            return time;
        }
	};
};
