/*
 * Keeps JournalEventYearBreak records, inserting each new one at the front. It offers count, index
 * access, clearing and reversal.
 */
using System;
using System.Collections.Generic;
using TPO.Data;

namespace TPO.Journal
{
    class JournalEventYearBreakList
    {
        private List<JournalEventYearBreak> eventsList;

        public JournalEventYearBreakList()
        {
            eventsList = new List<JournalEventYearBreak>();
        }

        public void AddEvent(JournalEventYearBreak ev)
        {
            // Because of front insertion, index 0 holds the latest added record. Call Revers to
            // get the records in the order they were added.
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

        public JournalEventYearBreak GetEvent(Int32 indexEvent)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
            JournalEventYearBreak result = eventsList[indexEvent];
            return result;
        }

        public void Revers()
        {
            eventsList.Reverse();
        }
    }
}
