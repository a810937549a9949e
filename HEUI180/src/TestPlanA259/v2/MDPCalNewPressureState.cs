using System;
using HEUI180.TestPlanA259;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Defines the behaviour associated with the MeasurePressure State of a Multiple Delivery PT
    /// </summary>
    public class MDPCalNewPressureState : MDPstate
    {
        private MDPStep.ResultPoint m_ResultPoint;   
	    /// <summary>
	    /// The next state is decided once in the constructor; the next DAQ, delivery or time event
	    /// returns it.
	    /// </summary>
	    private MDPstate            myExit;
		/// <summary>
		/// Constructor of the StateMeasurePressure object
		/// </summary>
		/// <param name="dataSet">All data must be encapsulated within a DataSet Object to enable passing between states</param>
		public MDPCalNewPressureState(MDPStep.MDPDataSet dataSet) : base(dataSet)
		{
		    m_StateName = "AnalyseValues";
		    m_data      = dataSet;
		    ConstructAnalyseValuesState();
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
			return (myExit);
		}

		/// <summary>
		/// Processes all incoming Delivery data
		/// </summary>
		public override MDPstate NewDeliveryData()
		{
			return (myExit);
		}
		
		/// <summary>
		/// Implements the base time functionality defining the behavior of the state
		/// </summary> 
		/// <returns>The correct state of the state machine</returns>
		public override MDPstate TimeStep()
		{
			return (myExit);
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
        private void ConstructAnalyseValuesState()
		{
            m_ResultPoint = m_data.ResultSet[m_data.ResultSet.Count - 1];
            m_data.NumOfPointsMeasured++;
            // With only one point there is no earlier one for a gradient, so the demand drops by
            // MaxDecrement.
            if (m_data.ResultSet.Count == 1)
            {
                m_data.PulseWidthDmnd = m_data.PulseWidthDmnd - m_data.MaxDecrement;
			    myExit = new MDPSetPressureState (m_data);
                return;
                      
            }
            // Delivery at or below 0.2 ends the test; the count includes the point just measured.
            // Enough points ends without an error being set here, otherwise MinTestPoints is set.
            if (m_ResultPoint.Quantity <= new Delivery(0.2))
            {
                //Check min points are met
                if (m_data.ResultSet.Count >= m_data.MinNumberOfPoints.GetValueAs(Natural.Units.count))
                {
                    myExit = new MDPStepEndState (m_data);
                    return;
                }
                else
                {
			        m_data.Error = BaseStep.ErrorType.MinTestPoints;
			        myExit = new MDPStepEndState (m_data);
                    return;
                }
            }
            m_data.PulseWidthDmnd = CalNewPulseWidthDmnd();
            // A demand equal to the minimum is still run.
            if (m_data.PulseWidthDmnd < m_data.MinPulseWidthDmnd)
            {
                m_data.Error = BaseStep.ErrorType.MinPulseWidthDmnd;
			    myExit = new MDPStepEndState (m_data);
                return;
            }
			myExit = new MDPSetPressureState (m_data);
    }

        private Time CalNewPulseWidthDmnd()
        {
            // If delivery did not fall against the previous point, step down by MinDecrement only.
            if (m_data.ResultSet[m_data.ResultSet.Count-1].Quantity >= m_data.ResultSet[m_data.ResultSet.Count-2].Quantity)
            {
                 return (m_data.PulseWidthDmnd - m_data.MinDecrement);
            }
            // The gradient compares the last point with the first point, ResultSet[0], not with
            // the previous one.
            double DeltaPW      = m_data.ResultSet[m_data.ResultSet.Count-1].PulseWidthdmnd.GetValueAs(Time.Units.Milliseconds);
            double PrevDeltaPW  = m_data.ResultSet[0].PulseWidthdmnd.GetValueAs(Time.Units.Milliseconds);
            double DeltaDel     = m_data.ResultSet[m_data.ResultSet.Count-1].Quantity.GetValueAs(Delivery.Units.mm3perst);
            double PrevDeltaDel = m_data.ResultSet[0].Quantity.GetValueAs(Delivery.Units.mm3perst);
            //Calc gradient
            double grad         = (DeltaPW - PrevDeltaPW) / (DeltaDel - PrevDeltaDel);
            // Example: first point 2.0 ms at 50, last 1.5 ms at 30 gives grad 0.025 ms per unit;
            // with an adjustment of 0.5, DelTarget is 15 and the decrement 0.375 ms.
            double DelTarget    = DeltaDel - (DeltaDel * m_data.DelTargetAdjustment.GetValueAs(Fraction.Units.scalar));
            Time newDecrement   = new Time(DelTarget * grad, Time.Units.Milliseconds);
            m_data.LogStepData.Write(string.Format ("{0} {1} {2} {3} {4} {5} {6}", DeltaPW, PrevDeltaPW, DeltaDel, PrevDeltaDel, grad, DelTarget, newDecrement.ToString ()));
            // Clamped to MaxDecrement first and MinDecrement second, so MinDecrement wins if it is
            // the larger.
            if (newDecrement > m_data.MaxDecrement)
            {
                newDecrement = m_data.MaxDecrement;
            }

            if (newDecrement < m_data.MinDecrement)
            {
                newDecrement = m_data.MinDecrement;
            }
            m_data.LogStepData.Write(string.Format ("{0}", (m_data.PulseWidthDmnd - newDecrement).ToString ()));
            
            return m_data.PulseWidthDmnd - newDecrement;
        }

}
}
