using System;
using Torvomex.Library;

namespace HEUI180
{
	/// <summary>
	/// Population standard deviation over the last Points values, measured against a rolling mean
	/// of the same window size.
	/// </summary>
	public class StdDevAvg : BaseAvg
	{
		private RollingAvg m_RollAvg;
		
		public StdDevAvg(int Points) : base(Points)
		{
			m_RollAvg = new RollingAvg(Points);
		}
		
		public override void Insert(double  value)
		{
			//Where a signle value has been stored just store it
			//Otherwise it need the mean value with the sampled data
			
			m_RollAvg.Insert(value);
			
			double Mean = m_RollAvg.Value;	
		
			// Single-sample mode always reports zero.
			if( m_MultiSample )
			{
				double sum = 0;
		
				//increment until the array is full then start at the beginning overwiting
				m_DataSet[m_Idx++] = value;      
				m_Idx %= m_DataSet.Length;
				
				if( m_Nval < m_DataSet.Length)
					m_Nval++;
				
				// get the sum of the (value - mean) squared
				for (int ct = 0; ct < m_Nval; ct++)
				{
				    sum += Math.Pow(m_DataSet[ct] - Mean, 2);
				}									
				// divide by the number of values in the dataset
				sum /= m_Nval;
				
				// the standard deviation is the square root
			    m_Result = Math.Sqrt(sum);
			}
			else
			{
				m_Result = 0;
			}
		}
		
		public double RollingAvgValue {get{return m_RollAvg.Value;}}
		
		public void Reset()
		{
			//reset the value for tests to me made
			Clear();
			m_RollAvg.Clear();
		}
	}
}
