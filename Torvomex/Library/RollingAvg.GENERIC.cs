/*
 * Keeps a moving average of the last Points doubles: each Insert overwrites the oldest slot and
 * sums the filled slots again.
 */
namespace Torvomex.Library
{
    /// <summary>Rolling average calculation on double values.</summary>
    public class RollingAvg : BaseAvg
    {
        public RollingAvg(int Points) : base(Points)
        {
        }

        public override void Insert(double value)
        {
            if (m_MultiSample)
            {
                double sum = 0.0;

                m_DataSet[m_Idx++] = value;
                m_Idx %= m_DataSet.Length;

                if (m_Nval < m_DataSet.Length)
                    ++m_Nval;

                // Summing only the first m_Nval slots works because slots fill in index order
                // until the buffer is full, so inserting 4 and then 6 into a 5-point buffer gives
                // 5.
                for (int i = 0; i < m_Nval; i++)
                    sum += m_DataSet[i];

                m_Result = sum / m_Nval;
            }
            else
                m_Result = value;
        }
    }
}
