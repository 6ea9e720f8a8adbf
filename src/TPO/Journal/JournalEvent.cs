/*
 * Holds one journal record: a timestamp and an event number, plus a payload whose shape depends on
 * the constructor used. The payload is either DLMS value arrays with text, a cache index with
 * journal number and hex fields, or a three-int setpoint triple. Fields a constructor does not set
 * keep their defaults. For example, GetValues returns null for a record built from arrays, and
 * Values is null for one built from a setpoint triple. InInterval lets callers filter records by
 * time.
 */
using System;
using System.Collections.Generic;

namespace TPO.Journal
{
    class JournalEvent
    {
        private uint numbInCash; //-- номер записи в кэше
        private int journalNumber;

        private DateTime dt;
        private int numbVal;//v3 значение события
        private int hex8;
        private string hex32;

        private int[] values; //-- если журнал с уставками, первый индекс - значение, второй - старая уставка, третий - новая

        // значения записи журнала DLMS (буферы 0.0.99.98.N.255)
        public Int64[] Values;
        public double[] FloatValues;
        public String TextValue;

        public DateTime DT { get { return dt; } }
        public int NumbVal { get { return numbVal; } }

        /// <summary>
        /// Wraps the text in single-zero arrays, so Values and FloatValues are non-null for records
        /// built this way.
        /// </summary>
        public JournalEvent(DateTime dt, int numbVal, String textValue)
            : this(dt, numbVal, new List<Int64> { 0 }, new List<double> { 0 }, textValue)
        {
        }

        public JournalEvent(DateTime dt, int numbVal, Int64 value, double floatValue, String textValue)
            : this(dt, numbVal, new List<Int64> { value }, new List<double> { floatValue }, textValue)
        {
        }

        public JournalEvent(DateTime dt, int numbVal, List<Int64> valuesArray, List<double> floatValuesArray, String textValue)
        {
            this.dt = dt;
            this.numbVal = numbVal;
            // ToArray copies the caller's lists, so later changes to those lists don't reach the
            // record. A null list throws NullReferenceException here.
            this.Values = valuesArray.ToArray();
            this.FloatValues = floatValuesArray.ToArray();
            this.TextValue = textValue;
        }

        /// <summary>
        /// Only the constructor that records a cache position and journal number. The other
        /// constructors leave both fields at zero.
        /// </summary>
        public JournalEvent(uint numbInCash, int jrnNumber, DateTime dt, int numbVal, int hex8, string hex32)
        {
            this.numbInCash = numbInCash;
            this.journalNumber = jrnNumber;
            this.dt = dt;
            this.numbVal = numbVal;//v3 значение события
            this.hex8 = hex8;
            this.hex32 = hex32;
        }

        public JournalEvent(DateTime dt, int numbVal, int hex8, string hex32)
        {
            this.journalNumber = 0;
            this.numbInCash = 0;
            this.dt = dt;
            this.numbVal = numbVal;//v3 значение события
            this.hex8 = hex8;
            this.hex32 = hex32;
        }

        /// <summary>
        /// Keeps exactly the first three read values. Extra elements are ignored. A shorter array
        /// makes Array.Copy throw ArgumentException, and a null one throws ArgumentNullException.
        /// </summary>
        public JournalEvent(DateTime dt, int numbVal, int[] readValues)
        {
            this.numbInCash = 0;
            this.journalNumber = 0;
            this.dt = dt;
            this.numbVal = numbVal;//v3 значение события
            this.values = new int[3];
            Array.Copy(readValues, 0, this.values, 0, 3);
        }

        /// <summary>
        /// Проверяет, попадает ли событие в указанный интервал
        /// </summary>
        public bool InInterval(DateTime StartDT, DateTime EndDT)
        {
            // Both bounds are inclusive, so an event stamped exactly at StartDT or EndDT is in the
            // interval. If StartDT is after EndDT, no event matches.
            return ((dt >= StartDT) && (dt <= EndDT)) ? true : false;
        }

        public DateTime GetDT()
        {
            return dt;
        }

        public uint GetEvNumb()
        {
            // In an unchecked context a negative numbVal wraps around, for example -1 becomes
            // 4294967295.
            return (uint)numbVal;
        }

        public uint Gethex8()
        {
            return (uint)hex8;
        }

        public int GetJournalNumber()
        {
            return journalNumber;
        }

        public string Gethex32()
        {
            return hex32;
        }

        public int[] GetValues()
        {
            return values;
        }

        public uint GetNumbInCash()
        {
            return numbInCash;
        }

        public uint GetEventValue()
        {
            // Returns the same value as Gethex8, not NumbVal.
            return (uint)hex8;//v3 значение события
        }
    }
}
