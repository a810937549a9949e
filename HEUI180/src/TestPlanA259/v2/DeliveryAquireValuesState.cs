/*
 * Collects the final delivery readings once stabilisation is over. The constructor resets the DAQ
 * delivery rolling average before any event is handled. Each DAQ, delivery and back-leak event
 * then copies the DAQ's averaged values into ResultData and logs the raw and averaged figures side
 * by side. Only delivery events move the state on: each one counts down SampleCountRemaining, and
 * at zero the state hands over to DeliveryStepEndState. A user stop or system error ends the step
 * early with the matching error code.
 */
using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="DeliveryState"/> base class to handle test measurements for <see cref="DeliveryStep"/>.
    /// </summary>
    public class DeliveryAquireValuesState : DeliveryState
    {
        /// <summary>
        /// Set whenever this state hands over to the end state, so any event still delivered to
        /// this object afterwards leaves ResultData and the log untouched.
        /// </summary>
        private bool m_StateComplete;

        /// <summary>
        /// <see cref="DeliveryAquireValuesState"/> Constructor.
        /// </summary>
        public DeliveryAquireValuesState(DeliveryStep.DeliveryDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "AnalyseValues";
            m_data = dataSet;

            ConstructAnalyseValuesState();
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
            m_StateComplete = true;
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new DeliveryStepEndState(m_data);
        }

        /// <summary>
        /// Refreshes pressure, response and both temperatures on every DAQ event, so ResultData
        /// holds the last averaged values seen before the step ends.
        /// </summary>
        public override DeliveryState NewDAQData()
        {
            if (!m_StateComplete)
            {
                m_data.ResultData.MeasuredPressure.Value = m_data.daq.AvRailPressure;
                m_data.ResultData.MeasuredResponseTime.Value = m_data.daq.AvResponse;
                m_data.ResultData.MeasuredMeteringTemperature.Value = m_data.daq.MeterTemp;
                m_data.ResultData.MeasuredBKLeakTemperature.Value = m_data.daq.BkLeakTemp;
                m_data.LogStepData.Write("Pressure " + m_data.daq.RailPressure.ToString() + "  " + m_data.daq.AvRailPressure.ToString());
                m_data.LogStepData.Write("Response " + m_data.daq.Response.ToString() + "  " + m_data.daq.AvResponse.ToString());
            }
            return this;
        }

        /// <summary>
        /// The count is checked after the decrement. With SampleCountRemaining at 5 on entry,
        /// deliveries take it to 4, 3, 2, 1 and 0, and the fifth one returns the end state.
        /// </summary>
        public override DeliveryState NewDeliveryData()
        {
            if (!m_StateComplete)
            {
                m_data.ResultData.MeasuredDelivery.Value = m_data.daq.AvQuantity;
                m_data.LogStepData.Write("Delivery " + m_data.daq.Quantity.ToString() + "  " +
                                                  m_data.daq.AvQuantity.ToString());

                // count the number of deliveries to determine
                // we have the correct number of samples.
                m_data.SampleCountRemaining = m_data.SampleCountRemaining - new Natural(1d,Natural.Units.count);
                if (m_data.SampleCountRemaining <= new Natural(0d, Natural.Units.count))
                {
                    m_StateComplete = true;
                    return new DeliveryStepEndState(m_data);
                }

            }

            return this;
        }

        /// <summary>
        /// Back-leak events only record values here; unlike delivery events they never count
        /// towards ending the state.
        /// </summary>
        public override DeliveryState NewBKLeakData()
        {
            if (!m_StateComplete)
            {
                m_data.ResultData.MeasuredVCVCurrent = m_data.daq.VCVCurrent;

                m_data.ResultData.MeasuredBackleakFlow.Value = m_data.daq.AvBkLeakFlow;
                m_data.LogStepData.Write("BackLeak " + m_data.daq.BkLeakFlow.ToString() + "  " + m_data.daq.AvBkLeakFlow.ToString(3));
            }
            return this;
        }

        /// <summary>
        /// Time has no effect in this state, so the step ends only on its sample count, a stop or a
        /// system error.
        /// </summary>
        public override DeliveryState TimeStep()
        {
            return this;
        }

        public override DeliveryState SystemError()
        {
            m_StateComplete = true;
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new DeliveryStepEndState(m_data);
        }
        /// <summary>
        /// Initialize all members at beginning of aquire values state.
        /// </summary>
        private void ConstructAnalyseValuesState()
        {
            // Runs once on entry, before the first delivery in this state is counted.
            m_data.daq.ResetDeliveryRollingAv();
        }
    }
}
