using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="CoilState"/> base class to handle test measurements for <see cref="CoilStep"/>.
    /// </summary>
    public class CoilAquireValuesState : CoilState
    {
        /// <summary>
        /// Stops inductance from being updated once the sample count has run out.
        /// </summary>
        private bool m_StateComplete;

        /// <summary>
        /// <see cref="CoilAquireValuesState"/> Constructor.
        /// </summary>
        public CoilAquireValuesState(CoilStep.CoilDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "AnalyseValues";
            m_data = dataSet;

            ConstructAnalyseValuesState();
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
            // A user stop records UserStop and keeps the latest inductance values.
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new CoilStepEndState(m_data);
        }

        public override CoilState NewDAQData()
        {
            if (!m_StateComplete)
            {
                m_data.ResultData[0].MeasuredInductance.Value = m_data.daq.InjInductance(0);
                m_data.ResultData[1].MeasuredInductance.Value = m_data.daq.InjInductance(1);
            }
            return this;
        }

        public override CoilState TimeStep()
        {
            // The count is in timer ticks, not readings. A count of N gives N ticks of readings
            // and ends on tick N+1. Each reading overwrites the previous one.
            if (m_data.SampleCountRemaining > new Natural(0d, Natural.Units.count))
            {
                m_data.SampleCountRemaining -= new Natural(1d, Natural.Units.count);
            }
            else
            {
                m_StateComplete = true;
                return new CoilStepEndState(m_data);
            }    
            return this;
        }

        public override CoilState SystemError()
        {
            m_data.Error = BaseStep.ErrorType.Interlock;
            // An interlock ends the step at once and records the cause in Error.
            return new CoilStepEndState(m_data);
        }
        /// <summary>
        /// Initialize all members at beginning of aquire values state.
        /// </summary>
        private void ConstructAnalyseValuesState()
        {

        }
    }
}
