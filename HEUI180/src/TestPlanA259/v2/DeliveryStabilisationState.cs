/*
 * Holds the delivery step while the rig settles, moving on to DeliveryAquireValuesState once
 * DelayTimeRemaining has been counted down one second per TimeStep. Meanwhile DAQ and delivery
 * events keep ResultData updated with averaged values and write "Stab" log lines. The state also
 * watches whether the averaged rail pressure has come within ten percent of the demand. Until it
 * has, back-leak events restart the DAQ back-leak average and report zero flow; after that they
 * report the averaged flow. A user stop or system error ends the step early with the matching
 * error code.
 */
using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Extends <see cref="DeliveryState"/> base class to handle test stabilisation
    /// before measurements for a <see cref="DeliveryStep"/>.
    /// </summary>
    public class DeliveryStabilisationState : DeliveryState
    {
        /// <summary>
        /// Latches true the first time pressure enters the window and is never cleared in this
        /// state, so a later drift outside the window does not bring back the zero back-leak
        /// reporting.
        /// </summary>
        private bool m_PressureOK;

        private BulkAvg<Pressure> m_RailPressureAvg = new BulkAvg<Pressure>();
        private BulkAvg<Pressure> m_SensorAvg = new BulkAvg<Pressure>();

        /// <summary>
        /// <see cref="DeliveryStabilisationState"/> Constructor.
        /// </summary>
        public DeliveryStabilisationState(DeliveryStep.DeliveryDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "Setup Delivery Step";
            m_data = dataSet;

            ConstructMeasurePressureState(); 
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

        /// <summary>
        /// Every DAQ event refreshes pressure, response and temperature results, whether or not the
        /// pressure window has been reached.
        /// </summary>
        public override DeliveryState NewDAQData()
        {
         
            m_data.ResultData.MeasuredPressure.Value = m_data.daq.AvRailPressure;
            // Both bounds are exclusive. With a demand of 100, readings from just above 90 to just
            // below 110 pass, while exactly 90 or 110 do not.
            if (m_data.daq.AvRailPressure > m_data.PressureDemand * 0.9 && m_data.daq.AvRailPressure < m_data.PressureDemand * 1.1)
            {
                m_PressureOK = true;
            }
            m_data.ResultData.MeasuredResponseTime.Value = m_data.daq.AvResponse;
            m_data.ResultData.MeasuredMeteringTemperature.Value = m_data.daq.MeterTemp;
            m_data.ResultData.MeasuredBKLeakTemperature.Value = m_data.daq.BkLeakTemp;
            m_data.LogStepData.Write("Stab Pressure " + m_data.daq.RailPressure.ToString() + "  " + m_data.daq.AvRailPressure.ToString());
            m_data.LogStepData.Write("Stab Response " + m_data.daq.Response.ToString() + "  " + m_data.daq.AvResponse.ToString());

            return this;
        }

        public override DeliveryState NewDeliveryData()
        {
            m_data.ResultData.MeasuredDelivery.Value = m_data.daq.AvQuantity;
            // VCV current is refreshed on both delivery and back-leak events, so either one keeps
            // it current.
            m_data.ResultData.MeasuredVCVCurrent = m_data.daq.VCVCurrent;
            m_data.LogStepData.Write("Stab Delivery " + m_data.daq.Quantity.ToString() + "  " + m_data.daq.AvQuantity.ToString());

            return this;
        }

        public override DeliveryState NewBKLeakData()
        {
            m_data.ResultData.MeasuredVCVCurrent = m_data.daq.VCVCurrent;
            // Until pressure is in range, each back-leak event restarts the DAQ back-leak average
            // and zero flow is reported, so the result does not show flow measured before the
            // pressure settled.
            if (!m_PressureOK)
            {
                m_data.daq.ResetBkLeakRollingAv();
                m_data.ResultData.MeasuredBackleakFlow.Value = new Flow(0.0, 0.0, Flow.Units.LperHr);
            }
            else
            {
                m_data.ResultData.MeasuredBackleakFlow.Value = m_data.daq.AvBkLeakFlow;
            }
            m_data.LogStepData.Write("Stab BackLeak " + m_data.daq.BkLeakFlow.ToString() + "  " + m_data.daq.AvBkLeakFlow.ToString(3));

            return this;
        }

        public override DeliveryState TimeStep()
        {
            // The decrement comes before the check: with 10 seconds remaining, the tenth TimeStep
            // brings it to 0 and hands over. A remaining time already at zero or below hands over
            // on the first call.
            m_data.DelayTimeRemaining = m_data.DelayTimeRemaining - new Time(1d, Time.Units.Seconds);
            if (m_data.DelayTimeRemaining <= new Time(0d, Time.Units.Seconds))
            {
                return new DeliveryAquireValuesState(m_data);
            }
            return this;
        }

        public override DeliveryState SystemError()
        {
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new DeliveryStepEndState(m_data);
        }

        /// <summary>
        /// int the state members for the measure pressures state.       
        /// </summary>
        private void ConstructMeasurePressureState()
        {
            m_SensorAvg.Clear();
            m_RailPressureAvg.Clear();
        }
    }
}
