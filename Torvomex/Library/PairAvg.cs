namespace Torvomex.Library
{
    public class PairAvg : BaseAvg
    {
        /// <summary>Average of the last two values deposited</summary>
        public PairAvg() : base(2)
        {
        }

        public override void Insert(double value)
        {
            // Slot 1 holds the new value; slot 0 holds the previous raw input.
            m_DataSet[1] = value;

            if (m_Nval == 0)
            {
                ++m_Nval;
                // On the first insert the previous value is taken as zero and divided by one, so
                // the result equals the value.
                m_DataSet[0] = 0.0;
            }
            else
                m_Nval = 2;

            // Averages the new value with the previous one: inputs 2, 4, 8 give 2, 3, 6.
            m_Result = (m_DataSet[0] + m_DataSet[1]) / m_Nval;
            m_DataSet[0] = m_DataSet[1];
        }
    }
}
