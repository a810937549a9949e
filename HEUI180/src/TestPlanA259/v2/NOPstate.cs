/*
 * Runs the NOP test as a chain of state objects: each event method does its work on the shared
 * NOPDataSet and returns the state to use next, which may be itself. Idle sends plan settings and
 * starts the sequence. SetPressure waits for the supply voltage or a timeout. CheckAtPressure
 * sends the step demands and waits for rail pressure within tolerance before stabilisation. A stop
 * ends in NOPEndState with UserStop, a system error with Interlock, and a pressure timeout with
 * PressureTol.
 */
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    // The state machine for NOP test, abstract base
    public abstract class NOPstate
    {
        public string Name
        {
            get { return m_StateName; }
        }
        /// <summary>
        /// The base sets the name to "Invalid"; each subclass overwrites it and m_data in its own
        /// constructor.
        /// </summary>
        public NOPstate(NOPStep.NOPDataSet dataSet)
        {
            m_StateName = "Invalid";
            m_data = dataSet;
        }
        /// <summary>
        /// The owner must replace its current state with the value each event returns.
        /// </summary>
        public abstract NOPstate StartSeq();
        public abstract NOPstate StopSeq();
        public abstract NOPstate NewDAQData();
        public abstract NOPstate NewDeliveryData();
        public abstract NOPstate TimeStep();
        public abstract NOPstate SystemError();

        protected string m_StateName;
        protected NOPStep.NOPDataSet m_data;

    }

    // Idle: waiting for start
    public class NOPidleState : NOPstate
    {
        public NOPidleState(NOPStep.NOPDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "Idle";
            m_data = dataSet;
            ConstructIdleState();
        }
        public override NOPstate StartSeq()
        {
            // Sends manufacturer data and shot count, resets the DAQ rolling average and clears
            // the error before the pressure stage, so a new run does not inherit an earlier error.
            m_data.daq.SendTPlanSettings(m_data.ManDataSet);
            m_data.daq.SetMUNumOfShotst(m_data.NumOfShotst);

            m_data.daq.ResetDAQRollingAv();
            m_data.Error = BaseStep.ErrorType.NoError;
            return new NOPSetPressureState(m_data);
        }
        public override NOPstate StopSeq()
        {
            // Idle ignores every event but StartSeq.
            return this;
        }
        public override NOPstate NewDAQData()
        {
            return this;
        }
        public override NOPstate NewDeliveryData()
        {
            return this;
        }
        public override NOPstate TimeStep()
        {
            return this;
        }
        public override NOPstate SystemError()
        {
            return this;
        }

        private void ConstructIdleState()
        {
            // Counters restart from their full values whenever an idle state is made.
            m_data.SampleCountRemaining = m_data.SampleCount;
            m_data.DelayTimeRemaining = m_data.DelayTime;
        }
    }


    // Executing NOP test, setting pressure
    public class NOPSetPressureState : NOPstate
    {
        public NOPSetPressureState(NOPStep.NOPDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "SetPressure";
            m_data = dataSet;
            ConstructState();
        }
        public override NOPstate StartSeq()
        {
            return this;
        }
        public override NOPstate StopSeq()
        {
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new NOPEndState(m_data);
        }

        public override NOPstate NewDAQData()
        {
            // Rail pressure is recorded as the DAQ average times the intensifier ratio, so 500
            // with a ratio of 2 gives 1000. The state moves on once the supply is at the
            // manufacturer voltage, and m_StateComplete stops this object from producing a second
            // next state.
            m_ResultPoint.RailPressure = m_data.daq.AvRailPressure * m_data.ManDataSet.IntensifierRatio.GetValueAs(Fraction.Units.scalar);

            if (m_data.daq.PowerSupplyATCorrectVoltage(m_data.ManDataSet.SupplyVoltage) && !m_StateComplete)
            {
                m_StateComplete = true;
                return new NOPCheckAtPressureState(m_data);
            }
            else
            {
                return this;
            }
        }

        public override NOPstate NewDeliveryData()
        {
            m_ResultPoint.Quantity = m_data.daq.Quantity;
            return this;
        }
        public override NOPstate TimeStep()
        {
            // The count is checked before it drops, so starting from 20 the 21st TimeStep moves
            // on; a timeout here goes to CheckAtPressure with no error set.
            if (m_TimeOutCount-- <= 0 && !m_StateComplete)
            {
                m_StateComplete = true;
                return new NOPCheckAtPressureState(m_data);
            }
            else
            {
                return this;
            }
        }
        public override NOPstate SystemError()
        {
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new NOPEndState(m_data);
        }

        private void ConstructState()
        {
            m_data.SampleCountRemaining = m_data.SampleCount;
            m_data.DelayTimeRemaining = m_data.DelayTime;
            // This state's result point is added to the data set's ResultSet as the state is
            // built; later events write into m_ResultPoint.
            m_data.ResultSet.Add(m_ResultPoint);
            m_TimeOutCount = 20;
        }

        private bool m_StateComplete;
        private NOPStep.ResultPoint m_ResultPoint = new NOPStep.ResultPoint();
        private int m_TimeOutCount = 20;


    }


    // Executing NOP, checking pressure at set point
    public class NOPCheckAtPressureState : NOPstate
    {
        public NOPCheckAtPressureState(NOPStep.NOPDataSet dataSet)
            : base(dataSet)
        {
            m_StateName = "WaitPressure";
            m_data = dataSet;
            ConstructState();
        }
        public override NOPstate StartSeq()
        {
            return this;
        }
        public override NOPstate StopSeq()
        {
            m_data.Error = BaseStep.ErrorType.UserStop;
            return new NOPEndState(m_data);
        }
        public override NOPstate NewDAQData()
        {
             // The recorded value is scaled by the ratio, but the range test uses the DAQ average
             // itself; a demand of zero or less skips the check and goes straight to
             // stabilisation.
             m_ResultPoint.RailPressure = m_data.daq.AvRailPressure*m_data.ManDataSet.IntensifierRatio.GetValueAs(Fraction.Units.scalar);

            if (m_PressureLimits.InRange(m_data.daq.AvRailPressure) || m_data.PressureDmnd <= new Pressure(0,Pressure.Units.mbar))
            {
                return new NOPWaitStabState(m_data);
            }
            else
            {
                return this;
            }
        }

        public override NOPstate NewDeliveryData()
        {
            m_ResultPoint.Quantity = m_data.daq.Quantity;
            return this;
        }
        public override NOPstate TimeStep()
        {
            // Counts down like SetPressure, but here running out ends the run with PressureTol.
            if (m_TimeOutCount-- <= 0)
            {
                m_data.Error = BaseStep.ErrorType.PressureTol;
                return new NOPEndState(m_data);
            }
            else
            {
                return this;
            }
        }
        public override NOPstate SystemError()
        {
            m_data.Error = BaseStep.ErrorType.Interlock;
            return new NOPEndState(m_data);
        }

        private void ConstructState()
        {
            // Bounds are demand plus and minus tolerance, so 1000 mbar with 50 mbar tolerance
            // gives 950 to 1050; the step demands go to the DAQ as this state begins.
            m_PressureLimits = new SIBounds<Pressure>(m_data.PressureDmnd + m_data.PressureTolerance, m_data.PressureDmnd - m_data.PressureTolerance);
            m_data.daq.SendTStepSettings(m_data.NumOfShotst, m_data.SpeedDmnd, m_data.PressureDmnd, m_data.PulseWidthDmnd);
            m_TimeOutCount = 20;

        }

        private NOPStep.ResultPoint m_ResultPoint = new NOPStep.ResultPoint();
        /// <summary>
        /// Zero bounds that ConstructState replaces before any event is handled.
        /// </summary>
        private SIBounds<Pressure> m_PressureLimits = new SIBounds<Pressure>(new Pressure(0, Pressure.Units.mbar), new Pressure(0, Pressure.Units.mbar));
        private int m_TimeOutCount = 20;
    }
}
