/*
 * Keeps JournalEventDifU records in a list that new records enter at the front. It offers index
 * access, reversal and a sort from newest to oldest start time.
 */
using System;
using System.Collections.Generic;
using TPO.Data;

namespace TPO.Journal
{
    class JournalEventDiffList
    {
        private List<JournalEventDifU> eventsList;

        public JournalEventDiffList()
        {
            eventsList = new List<JournalEventDifU>();
        }

        public void AddEvent(JournalEventDifU ev)
        {
            // Inserting at index 0 keeps the latest added record at index 0 until Revers or Sort
            // reorders the list.
            eventsList.Insert(0, ev);
        }

        public void ClearList()
        {
            eventsList.Clear();
        }

        public Int32 GetCount()
        {
            return eventsList.Count;
        }

        public JournalEventDifU GetEvent(Int32 indexEvent)
        {
            // Out-of-range indexes throw from the list indexer; there is no placeholder as in
            // JournalEventList.
            JournalEventDifU result = eventsList[indexEvent];
            return result;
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
        /// Orders by StartDT descending, then by Index ascending. For two records with the same
        /// StartDT and Index values 2 and 5, the result is -1, so Index 2 comes first.
        /// </summary>
        private static int CompareByDate(JournalEventDifU x, JournalEventDifU y)
        {

            int i = DateTime.Compare(x.StartDT, y.StartDT);
            if (i != 0)
                return -i;
            int i1, i2;
            i1 = x.Index;
            i2 = y.Index;
            if (i1 == i2)
                return 0;
            int res = (i1 > i2) ? 1 : -1;
            return res;
        }
 
    }
}
