using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="CoilState"/> base class to handle <see cref="CoilStep"/> conclusion.
    /// </summary>
    public class CoilStepEndState : CoilState
    {
        /// <summary>
        /// Idle state built in the constructor and returned on the next event.
        /// </summary>
        private CoilState myExit;

        /// <summary>
        /// <see cref="CoilStepEndState"/> Constructor.
        /// </summary>
        public CoilStepEndState(CoilStep.CoilDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "End";
            m_data = dataSet;

            // The DAQ is returned to defaults before IsFinished is set, so the step is marked
            // finished only after the outputs have been reset.
            ConstructConclusionState();

            m_data.IsFinished = true;
            // Building the idle state here reloads both countdowns immediately, not when this
            // state is left.
            myExit = new CoilIdleState(m_data);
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
            // Start and stop are ignored here. Only a DAQ, timer or error event moves on to idle.
            return this;
        }

        public override CoilState NewDAQData()
        {
            // ReportInfo is optional. The first DAQ, timer or error event calls it and then hands
            // over to idle.
            if (m_data.ReportInfo != null) { m_data.ReportInfo(); }
            return myExit;
        }

        public override CoilState TimeStep()
        {
            if (m_data.ReportInfo != null) { m_data.ReportInfo(); }
            return myExit; //advance to end - this will exit the loop
        }

        public override CoilState SystemError()
        {
            if (m_data.ReportInfo != null) { m_data.ReportInfo(); }
            return myExit; //advance to end - this will exit the loop
        }

        /// <summary>
        /// Initialize all members at beginning of end state.
        /// </summary>
        private void ConstructConclusionState()
        {
            m_data.daq.SetToDefault();
        }
    }
}
