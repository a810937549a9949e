using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="DeliveryState"/> base class to handle test 
    /// measurements for a <see cref="DeliveryStep"/>.
    /// </summary>
    public class DeliverySetupStepState : DeliveryState
    {
        private bool m_ProcessInOperation;
        private int m_TimeOutCount = 20;

        /// <summary>
        /// <see cref="DeliverySetupStepState"/> Constructor.
        /// </summary>      
        public DeliverySetupStepState(DeliveryStep.DeliveryDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "SetupDeliveryStep";
            m_data = dataSet;

            ConstructSetPressureState();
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
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new DeliveryStepEndState(m_data);
        }

        public override DeliveryState NewDAQData()
        {
            // Step settings are sent only when the supply voltage and the VCV current are both in
            // range. Unlike coil setup, no VCV current is set and no resistance is read here.
            if (!m_ProcessInOperation && m_data.daq.PowerSupplyATCorrectVoltage(m_data.ManDataSet.SupplyVoltage) && m_data.daq.VCVCurrentInRange())
            {
                m_ProcessInOperation = true;
                m_data.daq.SendTStepSettings(m_data.NumOfShotst, m_data.SpeedDemand, m_data.PressureDemand, m_data.PulseWidthDemand);

                return new DeliveryStabilisationState(m_data);
            }

            return this;
        }

        public override DeliveryState NewDeliveryData()
        {
            return this; // No action possible on delivery data.
        }

        public override DeliveryState NewBKLeakData()
        {
            return this;
        }

        public override DeliveryState TimeStep()
        {
            if (!m_ProcessInOperation)
            {
                // Fallback on the 21st tick regardless of voltage or VCV current. The delay
                // countdown is not touched here, so the full DelayTime remains for stabilisation.
                if (m_TimeOutCount-- <= 0)
                {
                    m_ProcessInOperation = true;
                    m_data.daq.SendTStepSettings(m_data.NumOfShotst, m_data.SpeedDemand, m_data.PressureDemand, m_data.PulseWidthDemand);

                    return new DeliveryStabilisationState(m_data);
                }
            }
            return this;
        }

        public override DeliveryState SystemError()
        {
            // An interlock ends the step at once and records the cause in Error.
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new DeliveryStepEndState(m_data);
        }
        /// <summary>
        /// Init the state members for Setting up for the test.
        /// </summary>
        private void ConstructSetPressureState()
        {
        }

    }
}
