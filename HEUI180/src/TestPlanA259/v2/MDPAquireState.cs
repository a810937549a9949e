using System;
using HEUI180.TestPlanA259;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Defines the behaviour associated with the MeasurePressure State of a Multiple Delivery PT
    /// </summary>
    public class MDPAquireState : MDPstate
    {
        /// <summary>
        /// Refers to the last entry in ResultSet, so the min, max and quantity written here go into
        /// the recorded point.
        /// </summary>
        private MDPStep.ResultPoint m_ResultPoint;
        private bool            m_FirstDelValue    = true;

		/// <summary>
		/// Constructor of the StateMeasurePressure object
		/// </summary>
		/// <param name="dataSet">All data must be encapsulated within a DataSet Object to enable passing between states</param>
		public MDPAquireState(MDPStep.MDPDataSet dataSet) : base(dataSet)
		{
		    m_StateName = "MeasurePressure";
		    m_data      = dataSet;
		    ConstructMeasurePressureState();
		}
		
		/// <summary>
        /// Implements the Beginning of the test sequence
		/// </summary>
		public override MDPstate StartSeq()
		{
            return (this);
		}
		
		/// <summary>
		/// Implements the end of the test when a stop command has been issued
		/// </summary>
        public override MDPstate StopSeq()
		{
    		m_data.Error = BaseStep.ErrorType.UserStop;
            return (new MDPStepEndState (m_data));
		}
		
		/// <summary>
		/// Processes all incoming DAQ data
		/// </summary>
		public override MDPstate NewDAQData()
		{
			return (this);
		}

		/// <summary>
		/// Processes all incoming Delivery data
		/// </summary>
		public override MDPstate NewDeliveryData()
		{
		    // The first sample seeds max and min so values left from construction do not count as
		    // extremes.
		    if (m_FirstDelValue)
		    {
		        m_ResultPoint.MaxQuantity = m_data.daq.Quantity;
		        m_ResultPoint.MinQuantity = m_data.daq.Quantity;
            }
		    m_FirstDelValue = false;
		    
			if (m_ResultPoint.MaxQuantity < m_data.daq.Quantity)
			{
			    m_ResultPoint.MaxQuantity = m_data.daq.Quantity;
			}
			if (m_ResultPoint.MinQuantity > m_data.daq.Quantity)
			{
			    m_ResultPoint.MinQuantity = m_data.daq.Quantity;
			}
			// Quantity is the rolling average, while the spread check uses the raw samples.
			m_ResultPoint.Quantity = m_data.daq.AvQuantity;

            // The decision comes on the SampleCount-th delivery sample, e.g. SampleCount 10 gives
            // ten samples; a count of zero decides on the first.
            m_data.SampleCountRemaining -= new Natural(1, Natural.Units.count);
            if (m_data.SampleCountRemaining <= new Natural(0, Natural.Units.count))
            {
                // Spread above QuantityVariance fails, e.g. max 10.4 and min 10.0 give 0.4; a
                // spread equal to the limit passes.
                if ( (m_ResultPoint.MaxQuantity - m_ResultPoint.MinQuantity) > m_data.QuantityVariance)
                {
                    m_data.Error = BaseStep.ErrorType.DelVariance;
                    return (new MDPStepEndState (m_data));
                }
                else
                {
                    return (new MDPCalNewPressureState(m_data));
                }
            }
            return (this);
		}
		
		/// <summary>
		/// Implements the base time functionality defining the behavior of the state
		/// </summary> 
		/// <returns>The correct state of the state machine</returns>
		public override MDPstate TimeStep()
		{
			// No timeout here: the state leaves only on delivery samples, a stop or a system
			// error.
			return (this);
		}
		
		/// <summary>
		/// Processes all incoming System Errors and picks the correct error handling
		/// </summary>
        public override MDPstate SystemError()
		{
		    m_data.Error = BaseStep.ErrorType.Interlock;
		    return (new MDPStepEndState (m_data));
		}

		/// <summary>
		/// Function to construct the state if required
		/// </summary>
        private void ConstructMeasurePressureState()
		{
		    m_data.SampleCountRemaining = m_data.SampleCount;
			m_ResultPoint = m_data.ResultSet[m_data.ResultSet.Count - 1];
			// Reset so the average covers only this point's samples.
			m_data.daq.ResetDeliveryRollingAv();
		}
}
}
