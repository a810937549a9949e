using System;
using HEUI180.TestPlanA259;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Defines the behaviour associated with the MeasurePressure State of a Multiple Delivery PT
    /// </summary>
    public class MDPWaitStabState : MDPstate
    {
        private SIBounds <Pressure>           m_PressureLimits = new SIBounds <Pressure>(new Pressure (0), new Pressure (0));
        /// <summary>
        /// Local point, not in ResultSet, so the quantities written in NewDeliveryData are not
        /// recorded.
        /// </summary>
        private MDPStep.ResultPoint           m_ResultPoint    = new MDPStep.ResultPoint();

		/// <summary>
		/// Constructor of the StateMeasurePressure object
		/// </summary>
		/// <param name="dataSet">All data must be encapsulated within a DataSet Object to enable passing between states</param>
		public MDPWaitStabState(MDPStep.MDPDataSet dataSet) : base(dataSet)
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
            // DAQ data is not used while waiting; pressure is read only when the delay ends.
            return (this);
		}

		/// <summary>
		/// Processes all incoming Delivery data
		/// </summary>
		public override MDPstate NewDeliveryData()
		{
			m_ResultPoint.Quantity = m_data.daq.Quantity;
			m_ResultPoint.MaxQuantity = m_data.daq.Quantity;
			m_ResultPoint.MinQuantity = m_data.daq.Quantity;
            return (this);
		}
		
		/// <summary>
		/// Implements the base time functionality defining the behavior of the state
		/// </summary> 
		/// <returns>The correct state of the state machine</returns>
		public override MDPstate TimeStep()
		{
			// Each TimeStep, one a second, counts as 1 s, so a DelayTime of 5 s takes 5 TimeSteps;
			// a zero or negative DelayTime moves on at the first one.
			m_data.DelayTimeRemaining -= new Time(1, Time.Units.Seconds);
            if (m_data.DelayTimeRemaining <= new Time(0, Time.Units.Milliseconds))
            {
                // Pressure is checked only once, when the delay has run out; readings during the
                // wait do not end the step.
                if (!m_PressureLimits.InRange(m_data.daq.AvRailPressure))
                {
                    m_data.Error = BaseStep.ErrorType.PressureTol;
                    return (new MDPStepEndState (m_data));
                }
                else
                {
                    return (new MDPAquireState(m_data));
                }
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
			// Same demand plus and minus tolerance bounds as MDPCheckAtPressureState.
			m_PressureLimits = new SIBounds <Pressure> (m_data.PressureDmnd + m_data.PressureTolerance, m_data.PressureDmnd - m_data.PressureTolerance);
      }
}
}
