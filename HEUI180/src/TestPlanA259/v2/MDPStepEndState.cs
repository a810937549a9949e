using System;
using HEUI180.TestPlanA259;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Defines the behaviour associated with the Conclusion State of a Multiple Delivery PT
    /// </summary>
    public class MDPStepEndState : MDPstate
    {
	    private MDPstate myExit;
		/// <summary>
		/// Constructor of the StateConclusion object
		/// </summary>
		/// <param name="dataSet">All data must be encapsulated within a DataSet Object to enable passing between states</param>
		public MDPStepEndState(MDPStep.MDPDataSet dataSet) : base(dataSet)
		{
		    m_StateName = "Conclusion";
		    // The DAQ is set back to defaults as soon as any state decides to end, before any
		    // report.
		    ConstructConclusionState();
            // Set for every ending, with or without an error.
            m_data.IsFinished = true;
		    myExit      = new MDPidleState (m_data);  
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
            // A stop is ignored once the step is ending.
            return (this);
		}
		
		/// <summary>
		/// Processes all incoming DAQ data
		/// </summary>
		public override MDPstate NewDAQData()
		{
		    // ReportInfo runs once, on whichever event arrives first, and then the state moves to
		    // idle.
		    if (m_data.ReportInfo != null)
		    {
		        m_data.ReportInfo();
		    }
            return (myExit);
		}

		/// <summary>
		/// Processes all incoming Delivery data
		/// </summary>
		public override MDPstate NewDeliveryData()
		{
		    if (m_data.ReportInfo != null)
		    {
		        m_data.ReportInfo();
		    }
			return (myExit);
		}
		
		/// <summary>
		/// Implements the base time functionality defining the behavior of the state
		/// </summary> 
		/// <returns>The correct state of the state machine</returns>
		public override MDPstate TimeStep()
		{
		    if (m_data.ReportInfo != null)
		    {
		        m_data.ReportInfo();
		    }
			return (myExit);
		}
		
		/// <summary>
		/// Processes all incoming System Errors and picks the correct error handling
		/// </summary>
        public override MDPstate SystemError()
		{
		    if (m_data.ReportInfo != null)
		    {
		        m_data.ReportInfo();
		    }
			// No Interlock error is set here; the ending has already been decided.
			return (myExit);
		}

		/// <summary>
		/// Function to construct the state if required
		/// </summary>
        private void ConstructConclusionState()
		{
		    m_data.daq.SetToDefault();
		}
}
}
