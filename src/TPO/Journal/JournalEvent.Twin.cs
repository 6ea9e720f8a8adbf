/*
 * Holds one journal record: a timestamp, a number, integer and floating-point value arrays and a
 * text. It can also test whether the timestamp lies inside a closed interval. The first two
 * constructors always create one-element arrays. The list form sizes the arrays to the lists, so
 * empty lists give zero-length arrays.
 */
using System;
using System.Collections.Generic;
using TPO.Data;

namespace TPO.Journal
{
    class JournalEvent
    {
        public DateTime DT;
        public int NumbVal;
        public Int64[] Values;
        public double[] FloatValues;
        public String TextValue;

        public JournalEvent(DateTime dt, int numbVal, String textValue)
        {
            this.DT = dt;
            this.NumbVal = numbVal;
            // The single zero entries keep Values[0] and FloatValues[0] readable for text-only
            // events, which readers of Values[0] rely on.
            Values = new Int64[1];
            Values[0] = 0;
            FloatValues = new double[1];
            FloatValues[0] = 0;
            this.TextValue = textValue;
        }

        public JournalEvent(DateTime dt, int numbVal, Int64 value, double floatValue, String textValue)
        {
            this.DT = dt;
            this.NumbVal = numbVal;
            Values = new Int64[1];
            Values[0] = value;
            FloatValues = new double[1];
            FloatValues[0] = floatValue;
            this.TextValue = textValue;
        }

        public JournalEvent(DateTime dt, int numbVal, List<Int64> valuesArray, List<double> floatValuesArray, String textValue)
        {
            this.DT = dt;
            this.NumbVal = numbVal;
            // The arrays are filled from copies made by ToArray, so later changes to the lists do
            // not reach this event.
            Values = new Int64[valuesArray.Count];
            Array.Copy(valuesArray.ToArray(), Values, (int)valuesArray.Count);
            FloatValues = new double[floatValuesArray.Count];
            Array.Copy(floatValuesArray.ToArray(), FloatValues, (int)floatValuesArray.Count);
            this.TextValue = textValue;
        }

        /// <summary>
        /// Both ends are inclusive, so an event stamped exactly at EndDT counts as inside. The U1
        /// marshalling returns the bool as one byte.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool InInterval(DateTime StartDT, DateTime EndDT)
        {
            return DT >= StartDT && DT <= EndDT;
        }
    }
}
