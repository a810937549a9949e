/*
 * Averages every value inserted since construction or Clear, keeping all of them in a growable
 * list instead of the ring buffer. Each Insert sums the whole list again with Add and divides with
 * AverageFor, so the cost of an insert grows with the count.
 */
using Torvomex.SIDataTypes;
using System.Collections.Generic;

namespace Torvomex.Library
{
    public class BulkAvg<T> : BaseAvg<T>
    {
        private List<T>             m_mainSet;              // can accept infinite number of samples

        public BulkAvg() : base(0)
        {
            m_mainSet = new List<T>();
        }

        public override void Insert(T value)
        {
            m_mainSet.Add(value);
            m_Nval = m_mainSet.Count;

            // A single value is its own average, so the first insert skips the summing.
            if (m_mainSet.Count > 1)
            {
                T   sum = m_Zero;

                for (int i = 0; i < m_Nval; i++)
                    sum = Add(m_mainSet[i], sum);

                m_Result = AverageFor(sum, m_Nval);
            }
            else
                m_Result = value;
        }

        public override void Clear()
        {
            // The base Clear resets the count and result; the list has to be emptied as well, or
            // the next Insert would sum the old values again.
            base.Clear();
            m_mainSet.Clear();
        }
    }
}
