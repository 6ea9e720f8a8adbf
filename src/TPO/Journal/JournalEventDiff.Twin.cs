/*
 * Holds an interval record with a fixed block of ten double values. The record is keyed either by
 * start and end time or by start time and an index.
 */
using System;
using TPO.Data;

namespace TPO.Journal
{
    class JournalEventDifU
    {
        public int Index;
        public DateTime StartDT;
        public DateTime EndDT;
        public double[] Values;

        public JournalEventDifU(DateTime startDT, DateTime endDT, double[] values)
        {
            StartDT = startDT;
            EndDT = endDT;
            // The array is always ten long. A values array longer than ten throws
            // IndexOutOfRangeException in the loop, and a shorter one leaves the remaining entries
            // zero.
            Values = new double[10];
            for (int i = 0; i < values.Length; i++)
                Values[i] = values[i];
        }

        public JournalEventDifU(DateTime startDT ,int index, double[] values)
        {
            Index = index;
            StartDT = startDT;
            Values = new double[10];
            for (int i = 0; i < values.Length; i++)
                Values[i] = values[i];
        }

        public JournalEventDifU(DateTime startDT, DateTime endDT)
        {
            StartDT = startDT;
            EndDT = endDT;
            Values = new double[10];
        }

        /// <summary>
        /// Leaves Values null, unlike the other constructors.
        /// </summary>
        public JournalEventDifU() { }

        /// <summary>
        /// Only this record's StartDT is tested, with both ends inclusive. Its EndDT plays no part.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool InInterval(DateTime StartDT, DateTime EndDT)
        {
            return (this.StartDT >= StartDT && this.StartDT <= EndDT);
        }


    }
}
