/*
 * Collects JournalEvent records for a journal read. The AddEvent forms that build an event append
 * it, while the form taking a ready event and an interval inserts it at the front only if it falls
 * inside. GetEvent reads by index and answers indexes past the end with a placeholder event
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using TPO.Data;

namespace TPO.Journal
{
    class JournalEventList
    {
        private static uint valID =0xffffffff;
        private List<JournalEvent> eventsList;

        public JournalEventList()
        {
            eventsList = new List<JournalEvent> ();
        }

        public void AddEvent(DateTime dt, int numbVal, String textValue)
        {
            JournalEvent ev = new JournalEvent(dt, numbVal, textValue);
            eventsList.Add(ev);
        }

        /// <summary>
        /// The Int32 value widens to Int64 when stored in the event.
        /// </summary>
        public void AddEvent(DateTime dt, int numbVal, Int32 value, double floatValue, String textValue)
        {
            JournalEvent ev = new JournalEvent(dt, numbVal, value, floatValue, textValue);
            eventsList.Add(ev);
        }

        public void AddEvent(DateTime dt, int numbVal, List<Int64> valuesArray, List<double> floatValuesArray, String textValue)
        {
            JournalEvent ev = new JournalEvent(dt, numbVal, valuesArray, floatValuesArray, textValue);
            eventsList.Add(ev);
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when the event lies outside the inclusive
        /// interval.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public Boolean AddEvent(JournalEvent ev, DateTime StartDT, DateTime EndDT)
        {
            if (ev.InInterval(StartDT, EndDT))
            {
                eventsList.Insert(0, ev);
                return true;
            }
            else
                return false;
        }

        public void ClearList()
        {
            eventsList.Clear();
        }

        public Int32 GetCount()
        {
            return eventsList.Count;
        }

        public JournalEvent GetEvent(Int32 indexEvent)
        {
            // Only indexes at or past Count get the placeholder; a negative index still throws
            // from the list indexer.
            if (indexEvent >= eventsList.Count)
            {
                DateTime dt = new DateTime (2014, 1, 12, 0, 0, 0);
                // The placeholder has NumbVal 0, zero values and the fixed text. Callers that
                // format it therefore still receive a complete record.
                JournalEvent res = new JournalEvent(dt, 0, 0, 0, "----");
                return res;
            }
            JournalEvent result = eventsList[indexEvent];
            return result;
        }

        public void Revers()
        {
            eventsList.Reverse();
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static bool FindByID(JournalEvent entity)
        {
            return (entity.NumbVal == (int)valID);
        }
    }
}
