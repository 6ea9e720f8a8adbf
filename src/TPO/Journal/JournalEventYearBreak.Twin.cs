/*
 * Holds a break count and break time for one date, with an inclusive interval test on that date.
 */
using System;
using TPO.Data;

namespace TPO.Journal
{
    class JournalEventYearBreak
    {
        public Int64 BreakTime;
        public Int64 BreakCount;
        public DateTime Dt;

        public JournalEventYearBreak(DateTime date, Int64 breakTime, Int64 breakCount)
        {
            this.BreakTime = breakTime;
            this.BreakCount = breakCount;
            Dt = date;
        }

        /// <summary>
        /// Leaves Dt at DateTime.MinValue and both numbers at zero.
        /// </summary>
        public JournalEventYearBreak() { }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool InInterval(DateTime StartDT, DateTime EndDT)
        {
            return Dt >= StartDT && Dt <= EndDT;
        }
    }
}
