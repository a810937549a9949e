/*
 * Keeps a moving average of the last Points values of T, using the Add and AverageFor helpers of
 * BaseAvg<T> so that SI quantities as well as plain numbers can be averaged.
 */
using Torvomex.SIDataTypes;

namespace Torvomex.Library
{
    /// <summary>Rolling average calculation on SI types.</summary>
    public class RollingAvg<T> : BaseAvg<T>
    {
        public RollingAvg(int Points) : base(Points)
        {
        }

        public override void Insert(T value)
        {
            if (m_MultiSample)
            {
                // Each Insert rebuilds the sum from m_Zero over the filled slots, so there is no
                // running total to correct when the oldest sample is overwritten.
                T sum = m_Zero;

                m_DataSet[m_Idx++] = value;
                m_Idx %= m_DataSet.Length;

                if (m_Nval < m_DataSet.Length)
                    ++m_Nval;

                for (int i = 0; i < m_Nval; i++)
                    sum = Add(m_DataSet[i], sum);

                m_Result = AverageFor(sum, m_Nval);
            }
            else
                m_Result = value;
        }
    }
}
