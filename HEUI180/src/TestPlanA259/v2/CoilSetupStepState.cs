using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="CoilState"/> base class to handle test 
    /// measurements for a <see cref="CoilStep"/>.
    /// </summary>
    public class CoilSetupStepState : CoilState
    {
        /// <summary>
        /// Set once the step settings have been sent, so this state sends them at most once even if
        /// both DAQ and timer events arrive.
        /// </summary>
        private bool m_ProcessInOperation;
        /// <summary>
        /// Timer ticks to wait for the supply voltage. The test uses the value before the
        /// decrement, so with 20 the fallback fires on the 21st tick.
        /// </summary>
        private int m_TimeOutCount = 20;

        /// <summary>
        /// <see cref="CoilSetupStepState"/> Constructor.
        /// </summary>      
        public CoilSetupStepState(CoilStep.CoilDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "SetupCoilStep";
            m_data = dataSet;

            ConstructSetPressureState();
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

        public override CoilState NewDAQData()
        {
            if (!m_ProcessInOperation)
            {
                m_data.ResultData[0].MeasuredResistance.Value = m_data.daq.InjResistance(0);
                m_data.ResultData[1].MeasuredResistance.Value = m_data.daq.InjResistance(1);
                // Resistance is sampled only until the supply reaches the manufacturer's supply
                // voltage. The step settings then go out and the 1 mA VCV current is set before
                // stabilisation.
                if (m_data.daq.PowerSupplyATCorrectVoltage(m_data.ManDataSet.SupplyVoltage))
                {
                    m_ProcessInOperation = true;
                    m_data.daq.SendTStepSettings(m_data.NumOfShotst, m_data.SpeedDemand, m_data.PressureDemand, m_data.PulseWidthDemand);
                    m_data.daq.SetVCVCurrent(new Current(1.0, Current.Units.milliAmps));

                    return new CoilStabilisationState(m_data);
                }
                else
                {
                    // Do nothing - wait for timeout and change state for message...
                }
            }
            else
            {
                // Do nothing - already processing correction current.
            }
            return this;
        }

        public override CoilState TimeStep()
        {
            if (!m_ProcessInOperation)
            {
                // The delay counts down one second per tick, and only while it is positive.
                if (m_data.DelayTimeRemaining > new Time(0d, Time.Units.Seconds))
                {
                    m_data.DelayTimeRemaining = m_data.DelayTimeRemaining - new Time(1d, Time.Units.Seconds);
                }
                // Moves on without the voltage check after the timeout, or once less than 5 s of
                // delay remains. For example, with an 8 s delay the fourth tick leaves 4 s and
                // moves on. The shortened delay carries into stabilisation.
                if (m_TimeOutCount-- <= 0 ||
                    m_data.DelayTimeRemaining < new Time(5d, Time.Units.Seconds))
                {
                    m_ProcessInOperation = true;
                    m_data.daq.SendTStepSettings(m_data.NumOfShotst, m_data.SpeedDemand, m_data.PressureDemand, m_data.PulseWidthDemand);
                    m_data.daq.SetVCVCurrent(new Current(1.0, Current.Units.milliAmps));

                    return new CoilStabilisationState(m_data);
                }
            }
            return this;
        }

        public override CoilState SystemError()
        {
            // An interlock ends the step at once and records the cause in Error.
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new CoilStepEndState(m_data);
        }

        /// <summary>
        /// Init the state members for Setting up for the test.
        /// </summary>
        private void ConstructSetPressureState()
        {
        }
    }
}
