/*
 * Tracks the population standard deviation of the last Points doubles. An inner RollingAvg of the
 * same length supplies the mean, and this class's own buffer holds the same samples so their
 * squared deviations from that mean can be summed. StdClear resets both.
 */
using System;

namespace Torvomex.Library
{
    public class StdDevAvg : BaseAvg
    {
        private RollingAvg m_RollAvg;

        public StdDevAvg(int Points) : base(Points)
        {
            m_RollAvg = new RollingAvg(Points);
        }

        ///<summary>Insert a value to be included in the rolling average.</summary>
        public override void Insert(double value)
        {
            // The inner average is updated first so that the mean already includes the current
            // value.
            m_RollAvg.Insert(value);
            double RollingAvg = m_RollAvg.Value;

            // With a single point there is no spread, so Value is 0.
            if (m_MultiSample)
            {
                double sum = 0.0;

                m_DataSet[m_Idx++] = value;
                m_Idx %= m_DataSet.Length;

                if (m_Nval < m_DataSet.Length)
                    ++m_Nval;

                for (int i = 0; i < m_Nval; i++)
                    sum += Math.Pow(m_DataSet[i] - RollingAvg, 2.0);

                // Dividing by n rather than n−1 gives the population deviation: for samples 2 and
                // 4 the mean is 3, the squared deviations are 1 and 1, and the result is 1.
                sum /= m_Nval;

                m_Result = Math.Sqrt(sum);
            }
            else
                m_Result = 0.0;
        }

        public double RollingAvgValue => m_RollAvg.Value;

        public void StdClear()
        {
            // Clear resets only this object's buffer, so the inner average is cleared separately.
            Clear();
            m_RollAvg.Clear();
        }
    }
}
