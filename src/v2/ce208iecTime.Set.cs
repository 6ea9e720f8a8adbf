/*
 * Handles the CE208 clock over IEC text commands. It also provides GetGroupValue, which the CE308
 * clock code uses to take values from the driver's group answer. GetDateTime_Group reads TRANS,
 * STAT_, DATE_ and TIME_ in one request, works out the DST mode and fills the local time.
 * SetDateTime writes TIME_ and then DATE_. TimeCorrection writes CTIME with the current time
 * shifted by the correction.
 */
using System;
using ce308.AlgProt;
using static ce308.Prot;
using TPO;

namespace v2
{
    // Часы CE208 МЭК: групповое чтение (запрос F), установка DATE_/TIME_ и коррекция CTIME(hh:mm:ss)
    // (счетчик подводит часы к этому времени, если разница в его пределе, иначе отвечает ERR)
    partial class Ce208IecTime
    {
        /// <summary>
        /// Значение параметра из ответа группового чтения; ответ ERRnn - отказ счетчика (ProtocolException)
        /// </summary>
        internal static string GetGroupValue(string param)
        {
            string[] values;
            // A missing key or an empty value array throws with code 1, so callers never receive
            // null.
            if (!dll.groupValues.TryGetValue(param, out values) || values.Length == 0)
                throw new ce308.ProtocolException(1, "no " + param + " in the group answer");
            if (values[0].StartsWith("ERR"))
            {
                int code;
                // The digits after ERR become the exception code, and a non-numeric or zero suffix
                // falls back to 1. For example, ERR22 gives 22 and ERR00 gives 1.
                throw new ce308.ProtocolException(int.TryParse(values[0].Substring(3), out code) && code != 0 ? code : 1,
                    "the meter answered " + param + "(" + values[0] + ")");
            }
            return values[0];
        }

        private unsafe void GetDateTime_Group(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
        {
            char[] delimetr = new char[] { ':', '-', '.', ',' };
            dll.OpenSesWhithIdentif(Session, true);
            dll.ReadFastWithERR(Session, "TRANS()STAT_()DATE_()TIME_()");

            // A TRANS of zero disables DST. Otherwise STAT_ is parsed as hexadecimal and bit
            // 0x4000 selects 2 or 1; for example, STAT_ 4001 gives 2.
            if (int.Parse(GetGroupValue("TRANS")) == 0)
            {
                *((sbyte*)pDst) = (sbyte)DST_MODE.dstmDISABLED;
            }
            else
            {
                *((sbyte*)pDst) = (sbyte)((int.Parse(GetGroupValue("STAT_"), System.Globalization.NumberStyles.HexNumber) & 0x4000) > 0 ? 2 : 1);
            }

            string[] date = GetGroupValue("DATE_").Split(delimetr);
            string[] time = GetGroupValue("TIME_").Split(delimetr);
            DateTime now = new DateTime(int.Parse(date[3]) + 2000, int.Parse(date[2]), int.Parse(date[1]),
                int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]));

            ((short*)pLocal)[3] = (short)now.Hour;
            ((short*)pLocal)[4] = (short)now.Minute;
            ((short*)pLocal)[5] = (short)now.Second;
            ((short*)pLocal)[6] = (short)0;
            ((short*)pLocal)[2] = (short)now.Day;
            ((short*)pLocal)[1] = (short)now.Month;
            ((short*)pLocal)[0] = (short)now.Year;
            ((short*)pLocal)[7] = (short)Tools.GetDayOfWeek_toTPO(now);
            *((sbyte*)pZone) = 0;
            dll.CloseSes();
        }

        public virtual void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local)
        {
            DateTime t = Tools.ToDateTime(Local);

            dll.OpenSesWhithIdentif(Session, false);
            dll.Write(string.Format("TIME_({0:D2}:{1:D2}:{2:D2})", t.Hour, t.Minute, t.Second));
            dll.Write(string.Format("DATE_({0}.{1:D2}.{2:D2}.{3:D2})", Tools.GetDayOfWeekWr(t), t.Day, t.Month, t.Year % 100));
            dll.CloseSes();
        }

        public virtual unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection)
        {
            dll.OpenSesWhithIdentif(Session, false);
            DateTime t = GetDateTime().AddSeconds(Сorrection->Seconds);
            dll.Write(string.Format("CTIME({0:D2}:{1:D2}:{2:D2})", t.Hour, t.Minute, t.Second));
            dll.CloseSes();
        }
    }
}
