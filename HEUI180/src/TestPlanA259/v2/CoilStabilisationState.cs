using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="CoilState"/> base class to handle test stabilisation
    /// before measurements for a <see cref="CoilStep"/>.
    /// </summary>
    public class CoilStabilisationState : CoilState
    {
        private BulkAvg<Pressure> m_RailPressureAvg = new BulkAvg<Pressure>();
        private BulkAvg<Pressure> m_SensorAvg = new BulkAvg<Pressure>();

        /// <summary>
        /// <see cref="CoilStabilisationState"/> Constructor.
        /// </summary>
        public CoilStabilisationState(CoilStep.CoilDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "Setup Coil Step";
            m_data = dataSet;

            ConstructMeasurePressureState();
        }

        /// <summary>
        /// Triggered by <see cref="BaseStep.StartStep()"/>. TestState reported to GUI.
        /// </summary>
        public override CoilState StartSeq()
        {
            return this;
        }

        /// <summary>
        /// Triggered by <see cref="BaseStep.StopStep()"/> or key F3 pressed.
        /// </summary>
        public override CoilState StopSeq()
        {
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new CoilStepEndState(m_data);
        }

        /// <summary>
        /// Inductance is overwritten on every reading while settling, so the values shown are not
        /// final until acquisition ends.
        /// </summary>
        public override CoilState NewDAQData()
        {

            m_data.ResultData[0].MeasuredInductance.Value = m_data.daq.InjInductance(0);
            m_data.ResultData[1].MeasuredInductance.Value = m_data.daq.InjInductance(1);
 
            return this;
        }

        public override CoilState TimeStep()
        {
            
            // Continues the countdown left by setup. For example, with 4 s left, four ticks count
            // down to zero and the fifth tick starts acquisition.
            if (m_data.DelayTimeRemaining > new Time(0d, Time.Units.Seconds))
            {
                m_data.DelayTimeRemaining -= new Time(1d, Time.Units.Seconds);
            }
            else
            {
                return new CoilAquireValuesState(m_data);
            }
            return this;
        }

        public override CoilState SystemError()
        {
            // An interlock ends the step at once and records the cause in Error.
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new CoilStepEndState(m_data);
        }

        
        private void ConstructMeasurePressureState()
        {
     }
    }
}
