using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// When <see cref="DeliveryStep"/> is created this becomes the current state to monitor DAQ activity.
    /// </summary>
    public class DeliveryIdleState : DeliveryState
    {
        public DeliveryIdleState(DeliveryStep.DeliveryDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "Idle";
            m_data = dataSet;

            ConstructIdleState();
        }

        /// <summary>
        /// Start triggered by Run button.
        /// </summary> 
        public override DeliveryState StartSeq()
        {
            // Clears the error and resets the DAQ averages, then copies the freshly reset averages
            // into the results so the display starts from them.
            m_data.daq.SendTPlanSettings(m_data.ManDataSet);
            m_data.Error = BaseStep.ErrorType.NoError;
            m_data.daq.ResetDAQRollingAv();
            m_data.ResultData.MeasuredPressure.Value = m_data.daq.AvRailPressure;
            m_data.ResultData.MeasuredResponseTime.Value = m_data.daq.AvResponse;
            m_data.ResultData.MeasuredDelivery.Value = m_data.daq.AvQuantity;
            m_data.ResultData.MeasuredBackleakFlow.Value = m_data.daq.AvBkLeakFlow;
            // The VCV current is assigned as a whole object, not through Value like the other
            // results.
            m_data.ResultData.MeasuredVCVCurrent = m_data.daq.VCVCurrent;
            return new DeliverySetupStepState(m_data);
        }

        /// <summary>
        /// Stop triggered by Stop button.
        /// </summary>
        public override DeliveryState StopSeq()
        {
            return new DeliveryStepEndState(m_data);
        }

        /// <summary>
        /// Idle ignores all readings, so results change only once the run starts.
        /// </summary>
        public override DeliveryState NewDAQData()
        {
            return this;
        }

        public override DeliveryState NewDeliveryData()
        {
            return this;
        }

        public override DeliveryState NewBKLeakData()
        {
            return this;
        }

        public override DeliveryState TimeStep()
        {
            return this; // no timed data read
        }
        public override DeliveryState SystemError()
        {
            return this; // not possible since not yet started
        }
        /// <summary>
        /// Set up ParameterAim for current state.
        /// </summary>
        private void ConstructIdleState()
        {
            // Rearms both countdowns on every entry to idle, including the return from the end
            // state.
            m_data.DelayTimeRemaining = m_data.DelayTime;

            m_data.SampleCountRemaining = m_data.SampleCount;

        }
    }
}
