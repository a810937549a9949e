using System;
using HEUI180.TestPlanA259;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Defines the behaviour associated with the MeasurePressure State of a Multiple Delivery PT
    /// </summary>
    public class MDPCheckAtPressureState : MDPstate
    {
        private MDPStep.ResultPoint           m_ResultPoint    = new MDPStep.ResultPoint();
        /// <summary>
        /// Placeholder; replaced in ConstructState from the current demand.
        /// </summary>
        private SIBounds <Pressure>           m_PressureLimits = new SIBounds <Pressure>(new Pressure (0), new Pressure (0));

        private int m_TimeOutCount = 20;
		
		/// <summary>
		/// Constructor of the StateMeasurePressure object
		/// </summary>
		/// <param name="dataSet">All data must be encapsulated within a DataSet Object to enable passing between states</param>
		public MDPCheckAtPressureState(MDPStep.MDPDataSet dataSet) : base(dataSet)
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
            // Moves on as soon as one averaged reading is inside the bounds; stability is checked
            // later by MDPWaitStabState.
            if (m_PressureLimits.InRange(m_data.daq.AvRailPressure))
            {
                return (new MDPWaitStabState(m_data));
            }
            return (this);
		}

		/// <summary>
		/// Processes all incoming Delivery data
		/// </summary>
		public override MDPstate NewDeliveryData()
		{
			m_ResultPoint.Quantity = m_data.daq.Quantity;
            return (this);
		}
		
		/// <summary>
		/// Implements the base time functionality defining the behavior of the state
		/// </summary> 
		/// <returns>The correct state of the state machine</returns>
		public override MDPstate TimeStep()
		{
            // Unlike MDPSetPressureState, running out here ends the step with PressureTol; the
            // count of 20 again allows 21 TimeSteps.
            if (m_TimeOutCount-- <= 0)
            {
                m_data.Error = BaseStep.ErrorType.PressureTol;
                return (new MDPStepEndState (m_data));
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
            // Bounds are demand plus and minus tolerance, e.g. demand 100 with tolerance 5 gives
            // 95 to 105.
            m_PressureLimits = new SIBounds <Pressure> (m_data.PressureDmnd + m_data.PressureTolerance, m_data.PressureDmnd - m_data.PressureTolerance);
            // Sends the current point's settings, including the PulseWidthDmnd just set for this
            // point.
            m_data.daq.SendTStepSettings(m_data.NumOfShotst, m_data.SpeedDmnd, m_data.PressureDmnd, m_data.PulseWidthDmnd);

            // Reset here so MDPWaitStabState starts its delay from the full DelayTime.
            m_data.SampleCountRemaining = m_data.SampleCount;
            m_data.DelayTimeRemaining   = m_data.DelayTime;
			// This local point is never added to ResultSet; the recorded point is the one
			// MDPSetPressureState added.
			m_ResultPoint.Quantity             =  m_data.daq.Quantity;
            m_ResultPoint.PulseWidthdmnd       =  m_data.PulseWidthDmnd;
		}
}
}
