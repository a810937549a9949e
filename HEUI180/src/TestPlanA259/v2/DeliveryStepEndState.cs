using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="DeliveryState"/> base class to handle <see cref="DeliveryStep"/> conclusion.
    /// </summary>
    public class DeliveryStepEndState : DeliveryState
    {
        /// <summary>
        /// Idle state built in the constructor and returned on the next event.
        /// </summary>
        private DeliveryState myExit;

        /// <summary>
        /// <see cref="DeliveryStepEndState"/> Constructor.
        /// </summary>
        public DeliveryStepEndState(DeliveryStep.DeliveryDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "End";
            m_data = dataSet;
            
            // The DAQ is returned to defaults before IsFinished is set, so the step is marked
            // finished only after the outputs have been reset.
            ConstructConclusionState();

            m_data.IsFinished = true;
            // Building the idle state here reloads both countdowns immediately.
            myExit = new DeliveryIdleState(m_data);
        }

        /// <summary>
        /// Triggered by <see cref="BaseStep.StartStep()"/>. TestState reported to GUI.
        /// </summary>
        public override DeliveryState StartSeq()
        {
            return this;
        }

        /// <summary>
        /// Triggered by <see cref="BaseStep.StopStep()"/> or key F3 pressed.
        /// </summary>
        public override DeliveryState StopSeq()
        {
            // Start and stop are ignored here. Only readings, the timer or an error move on to
            // idle.
            return this;
        }

        public override DeliveryState NewDAQData()
        {
            // ReportInfo is optional. The first reading, timer or error event calls it and then
            // hands over to idle.
            if (m_data.ReportInfo != null) { m_data.ReportInfo(); }
            return myExit;
        }

        public override DeliveryState NewDeliveryData()
        {
            if (m_data.ReportInfo != null) { m_data.ReportInfo(); }
            return myExit;
        }

        public override DeliveryState NewBKLeakData()
        {
            if (m_data.ReportInfo != null) { m_data.ReportInfo(); }
            return myExit;
        }


        public override DeliveryState TimeStep()
        {
            if (m_data.ReportInfo != null) { m_data.ReportInfo(); }
            return myExit; //advance to end - this will exit the loop
        }

        public override DeliveryState SystemError()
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
