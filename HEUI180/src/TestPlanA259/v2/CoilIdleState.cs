using Torvomex.Library;
using HEUI180.Diagnostics;
using HTDRWlib;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// When <see cref="CoilStep"/> is created this becomes the current state to monitor DAQ activity.
    /// </summary>
    public class CoilIdleState : CoilState
    {
        public CoilIdleState(CoilStep.CoilDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "Idle";
            m_data = dataSet;

            // Reloads both countdowns from DelayTime and SampleCount, so every return to idle
            // rearms the next run.
            ConstructIdleState();
        }

        /// <summary>
        /// Start triggered by Run button.
        /// </summary> 
        public override CoilState StartSeq()
        {
            // Sends the plan settings and resets the DAQ averages before setup, so readings from
            // before the run do not carry into it. Clearing Error stops a previous stop or
            // interlock from sticking.
            m_data.daq.SendTPlanSettings(m_data.ManDataSet);
            m_data.daq.ResetDAQRollingAv();
            m_data.Error = BaseStep.ErrorType.NoError;
            return new CoilSetupStepState(m_data);
        }

        /// <summary>
        /// Stop triggered by Stop button.
        /// </summary>
        public override CoilState StopSeq()
        {
            // A stop from idle leaves Error unchanged. The end state resets the DAQ and marks the
            // step finished.
            return new CoilStepEndState(m_data);
        }

        public override CoilState NewDAQData()
        {
            // While idle, the resistance of injector channels 0 and 1 is shown live. ResultData
            // needs at least two entries.
            m_data.ResultData[0].MeasuredResistance.Value = m_data.daq.InjResistance(0);
            m_data.ResultData[1].MeasuredResistance.Value = m_data.daq.InjResistance(1);
            
            return this;
        }

        public override CoilState TimeStep()
        {
            return this; // no timed data read
        }

        public override CoilState SystemError()
        {
            return this; // not possible since not yet started
        }

        /// <summary>
        /// Set up ParameterAim for current state.
        /// </summary>
        private void ConstructIdleState()
        {
            m_data.DelayTimeRemaining = m_data.DelayTime;

            m_data.SampleCountRemaining = m_data.SampleCount;

        }
    }
}
