/*
 * Keeps journal records in memory and the lists that collect them while a journal is read.
 * JournalEventDifU holds a start and end time and up to ten doubles. JournalEventYearBreak holds
 * one date with two counters and a period string. Each record tests whether it falls in a time
 * window by its single date. JournalEventList wraps JournalEvent objects built by many AddEvent
 * overloads: plain overloads append, while the window-checked ones insert at the front.
 * JournalEventYearBreakList and JournalEventDiffList always insert at the front, Revers flips the
 * stored order, and JournalEventDiffList.Sort puts the newest start time first.
 */
using System;
using System.Collections.Generic;
using ce308;
using TPO.Journal;
using TPO.Data;

namespace TPO.Journal
{
    class JournalEventDifU
    {
        public int NumberItem = 0;
        public int Index = 0;
        public int Marker = 0;

        public DateTime StartDT;
        public DateTime EndDT;
        public double[] Values;

        public JournalEventDifU(int numberItem, DateTime startDT, DateTime endDT, double[] values)
        {
            NumberItem = numberItem;

            StartDT = startDT;
            EndDT = endDT;

            // Values is always ten long: a longer input array throws IndexOutOfRangeException in
            // the loop, and a shorter one leaves the trailing slots at 0.
            Values = new double[10];
            for (int i = 0; i < values.Length; i++)
                Values[i] = values[i];
        }

        /// <summary>
        /// EndDT stays default(DateTime) here; InInterval only reads StartDT, so this constructor
        /// still works with the window checks.
        /// </summary>
        public JournalEventDifU(int numberItem, DateTime startDT, int index, int marker, double[] values)
        {
            NumberItem = numberItem;
            Index = index;

            StartDT = startDT;
            Marker = marker;

            Values = new double[10];
            for (int i = 0; i < values.Length; i++)
                Values[i] = values[i];
        }

        /// <summary>
        /// Values is allocated but all zero, and NumberItem, Index and Marker stay 0.
        /// </summary>
        public JournalEventDifU(DateTime startDT, DateTime endDT)
        {
            StartDT = startDT;
            EndDT = endDT;
            Values = new double[10];
        }

        /// <summary>
        /// Values stays null here, so a reader must not index Values on a record built this way
        /// before assigning it.
        /// </summary>
        public JournalEventDifU()
        {
            
        }

        /// <summary>
        /// The parameters shadow the fields, hence this.StartDT. Both bounds are inclusive and the
        /// EndDT field is ignored: with a window of 01.01 00:00 to 01.01 23:59, a record starting
        /// exactly at 23:59 is inside.
        /// </summary>
        public bool InInterval(DateTime StartDT, DateTime EndDT)
        {
            if ((this.StartDT >= StartDT) && (this.StartDT <= EndDT))
                return true;

            return false;
        }
    }

    class JournalEventYearBreak
    {
        public long BreakTime = 0;//время отключения
        public long BreakCount = 0;
        public string Period;
        public DateTime Dt;
        public int NumberItem = 0;

        public JournalEventYearBreak(int number, DateTime date, long breakTime, long breakCount, string period)
        {
            NumberItem = number;
            BreakTime = breakTime;//время отключения
            BreakCount = breakCount;
            Dt = date;
            Period = period;
        }

        public JournalEventYearBreak()
        {
            
        }

        /// <summary>
        /// Same inclusive test as JournalEventDifU.InInterval, applied to Dt.
        /// </summary>
        public bool InInterval(DateTime StartDT, DateTime EndDT)
        {
            if ((this.Dt >= StartDT) && (this.Dt <= EndDT))
                return true;

            return false;
        }
    }

    class JournalEventList
    {
        private List<JournalEvent> eventsList;

        public JournalEventList()
        {
            eventsList = new List<JournalEvent>();
        }

        public void AddEvent(uint numbInCash, int journalNumber, DateTime dt, int numbVal, int hex8, string hex32)
        {
            eventsList.Add(new JournalEvent(numbInCash, journalNumber, dt, numbVal, hex8, hex32));
        }

        public bool AddEvent(DateTime dt, int numbVal, int[] readValues)
        {
            eventsList.Add(new JournalEvent(dt, numbVal, readValues));
            return true;
        }

        public bool AddEvent(DateTime dt, int numbVal, int hex8, string hex32)
        {
            eventsList.Add(new JournalEvent(dt, numbVal, hex8, hex32));
            return true;
        }

        /// <summary>
        /// Only events inside the window are kept, and each is inserted at index 0, so the list
        /// holds them in reverse order of arrival. False tells the caller the event lay outside and
        /// was dropped.
        /// </summary>
        public bool AddEvent(DateTime dt, int numbVal, int hex8, string hex32, DateTime StartDT, DateTime EndDT)
        {
            JournalEvent ev = new JournalEvent(dt, numbVal, hex8, hex32);
            if (ev.InInterval(StartDT, EndDT))
            {
                eventsList.Insert(0, ev);
                return true;
            }

            return false;
        }

        public void AddEvent(DateTime dt, int numbVal, String textValue)
        {
            eventsList.Add(new JournalEvent(dt, numbVal, textValue));
        }

        public void AddEvent(DateTime dt, int numbVal, Int32 value, double floatValue, String textValue)
        {
            eventsList.Add(new JournalEvent(dt, numbVal, value, floatValue, textValue));
        }

        public void AddEvent(DateTime dt, int numbVal, List<Int64> valuesArray, List<double> floatValuesArray, String textValue)
        {
            eventsList.Add(new JournalEvent(dt, numbVal, valuesArray, floatValuesArray, textValue));
        }

        /// <summary>
        /// Same rule as the overload above, for an event the caller has already built.
        /// </summary>
        public bool AddEvent(JournalEvent ev, DateTime StartDT, DateTime EndDT)
        {
            if (ev.InInterval(StartDT, EndDT))
            {
                eventsList.Insert(0, ev);
                return true;
            }

            return false;
        }
        
        public void ClearList()
        {
            eventsList.Clear();
        }

        public int GetCount()
        {
            return eventsList.Count;
        }
        
        /// <summary>
        /// An index at or past the end returns a placeholder dated 1999-01-01 with text "----"
        /// instead of throwing. A negative index still throws from the List indexer.
        /// </summary>
        public JournalEvent GetEvent(int indexEvent)
        {
            if (indexEvent >= eventsList.Count) 
            {
                DateTime dt = new DateTime(1999, 1, 1, 0, 0, 0);
                return new JournalEvent(dt, 0, 0, "----");
            }

            return eventsList[indexEvent];
        }
        
        public void Revers()
        {
            eventsList.Reverse();
        }

        /// <summary>
        /// FindByID has the Predicate shape for List searches and matches events whose GetEvNumb
        /// equals the static valID.
        /// </summary>
        static uint valID = uint.MaxValue;
        static bool FindByID(JournalEvent entity)
        {
            if (entity.GetEvNumb() == valID)
                return true;
            return false;
        }
    }

    class JournalEventYearBreakList
    {
        private List<JournalEventYearBreak> eventsList;

        public JournalEventYearBreakList()
        {
            eventsList = new List<JournalEventYearBreak>();
        }

        /// <summary>
        /// Front insertion means the last added record is at index 0 until Revers is called.
        /// </summary>
        public void AddEvent(JournalEventYearBreak ev)
        {
            eventsList.Insert(0, ev);
        }

        public void ClearList()
        {
            eventsList.Clear();
        }

        public int GetCount()
        {
            return eventsList.Count;
        }

        /// <summary>
        /// Unlike JournalEventList.GetEvent, an out-of-range index throws here.
        /// </summary>
        public JournalEventYearBreak GetEvent(int indexEvent)
        {
            return eventsList[indexEvent];
        }

        public void Revers()
        {
            eventsList.Reverse();
        }
    }

    class JournalEventDiffList
    {
        private List<JournalEventDifU> eventsList;

        public JournalEventDiffList()
        {
            eventsList = new List<JournalEventDifU>();
        }

        public void AddEvent(JournalEventDifU ev)
        {
            eventsList.Insert(0, ev);
        }

        public void ClearList()
        {
            eventsList.Clear();
        }

        public int GetCount()
        {
            return eventsList.Count;
        }

        public JournalEventDifU GetEvent(int indexEvent)
        {
            return eventsList[indexEvent];
        }

        public void Revers()
        {
            eventsList.Reverse();
        }

        public void Sort()
        {
            eventsList.Sort(CompareByDate);
        }

        /// <summary>
        /// Orders by StartDT descending, then by Index ascending. For example, x at 10:00 and y at
        /// 09:00 gives DateTime.Compare = 1, returned as -1, so x comes first. With equal times and
        /// indexes 2 and 5, x again comes first.
        /// </summary>
        static int CompareByDate(JournalEventDifU x, JournalEventDifU y)
        {
            int res = DateTime.Compare(x.StartDT, y.StartDT);
            if (res != 0)
                return -res;

            int ix = x.Index;
            int iy = y.Index;

            if (ix == iy)
                return 0;

            int r = 1;
            if (ix < iy)
                r = -r;

            return r;
        }
    }
}
