/*
 * Averages doubles in non-overlapping blocks, so Value changes only when the buffer has just
 * filled, that is when m_Idx wraps to zero, and stays constant between blocks.
 */
namespace Torvomex.Library
{
    public class BlockAvg : BaseAvg
    {
        public BlockAvg(int Points) : base(Points)
        {
        }

        public override void Insert(double value)
        {
            if (m_MultiSample)
            {
                double sum;

                m_DataSet[m_Idx++] = value;
                m_Idx %= m_DataSet.Length;

                if (m_Nval < m_DataSet.Length)
                    ++m_Nval;

                // With 3 points, inserting 1, 2 and 3 sets Value to 2 on the third call. The next
                // two inserts leave it at 2, and inserting 6 then completes the block 4, 5, 6 and
                // gives 5.
                if (m_Idx == 0)
                {
                    sum = 0.0;
                    for (int i = 0; i < m_Nval; i++)
                        sum += m_DataSet[i];

                    m_Result = sum / m_Nval;
                }
            }
            else
                m_Result = value;
        }
    }
}
