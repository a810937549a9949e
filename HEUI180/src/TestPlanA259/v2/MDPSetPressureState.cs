using System;
using HEUI180.TestPlanA259;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Defines the behaviour associated with the SetPressureState of a Multiple Delivery PT
    /// </summary>
    public class MDPSetPressureState : MDPstate
    {
        /// <summary>
        /// One instance is made per test point; its constructor appends this point to ResultSet,
        /// and later states read it back as the last entry.
        /// </summary>
        private MDPStep.ResultPoint m_ResultPoint = new MDPStep.ResultPoint();
        /// <summary>
        /// Set on the first transition so a later event on this instance cannot start a second
        /// MDPCheckAtPressureState.
        /// </summary>
        private bool m_StateComplete = false;

		/// <summary>
		/// The post-decrement check sees 20 down to 0, so the timeout fires on the 21st TimeStep.
		/// </summary>
		private int m_TimeOutCount = 20;
		
		/// <summary>
		/// Constructor of the StateSetPressure object
		/// </summary>
		/// <param name="dataSet">All data must be encapsulated within a DataSet Object to enable passing between states</param>
		public MDPSetPressureState(MDPStep.MDPDataSet dataSet) : base(dataSet)
		{
		    m_StateName = "SetPressure";
		    m_data      = dataSet;
		    ConstructState();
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
            // Have I asked for correct voltage
            if (m_data.daq.PowerSupplyATCorrectVoltage(m_data.ManDataSet.SupplyVoltage) && m_StateComplete == false)
            {
                m_StateComplete = true;
                return (new MDPCheckAtPressureState (m_data));
            }
            return (this);
		}

		/// <summary>
		/// Processes all incoming Delivery data
		/// </summary>
		public override MDPstate NewDeliveryData()
		{
		    // Update result set here....
			m_ResultPoint.Quantity         =  m_data.daq.Quantity;
            return (this);
		}
		
		/// <summary>
		/// Implements the base time functionality defining the behavior of the state
		/// </summary> 
		/// <returns>The correct state of the state machine</returns>
		public override MDPstate TimeStep()
		{
            // Reaching the timeout is not an error: the sequence moves on to the pressure check
            // even if the supply voltage was never reported correct.
            if ((m_TimeOutCount-- <= 0) &&  m_StateComplete == false)
            {
                m_StateComplete = true;
                return (new MDPCheckAtPressureState (m_data));
			}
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
        private void ConstructState()
		{
		    m_data.SampleCountRemaining = m_data.SampleCount;
		    m_data.DelayTimeRemaining   = m_data.DelayTime;

		    // Add a result point....
		    m_data.ResultSet.Add(m_ResultPoint);
    		// Update result set here....
			m_ResultPoint.Quantity             =  m_data.daq.Quantity;
            // Records the demand this point is run at; MDPCalNewPressureState reads it when
            // working out the gradient.
            m_ResultPoint.PulseWidthdmnd       =  m_data.PulseWidthDmnd;
      }
}
}
