/*
 * Holds the state shared by the double-valued averaging filters: a fixed-length sample buffer, the
 * next write index, the count of filled samples and the last result. Subclasses override Insert to
 * fill the buffer and set m_Result, while the base Insert does nothing.
 */
using System;

namespace Torvomex.Library
{
    /// <summary>Base class for rolling averages.</summary>
    public class BaseAvg
    {
        protected double[]  m_DataSet;
        protected double    m_Result;
        protected int       m_Idx;

        protected int       m_Nval;
        protected bool      m_MultiSample;
        
        public BaseAvg(int Samples)
        {
            // A request below one becomes one slot, which keeps the modulo on the buffer length
            // valid.
            Samples = Math.Max(1, Samples);
            m_MultiSample = Samples > 1;
            m_DataSet = new double[Samples];
            m_Result = 0.0;
            m_Idx = 0;
            m_Nval = 0;
        }

        public double   Value => m_Result;
        public int      Count => m_Nval;
     


        public virtual void Insert(double value)
        {
        }

      

        /// <summary>
        /// Zeroes the buffer in place instead of reallocating it; the method is not virtual, so
        /// StdDevAvg adds StdClear to reset its inner average as well.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_DataSet.Length; i++)
                m_DataSet[i] = 0.0;

            m_Idx = 0;
            m_Nval = 0;
            m_Result = 0.0;
        }
    }
}
