using System;
using System.Windows.Forms;
using Torvomex.Library;

namespace HEUI180
{
    /// <summary>
    /// Runs one back-leak flow calibration through the state objects below. Each public trigger
    /// passes the event to the current state and stores the state it returns. DAQ updates, the
    /// one-second tick and system errors reach it only between StartSeq and the end of the run.
    /// </summary>
    public class BKLeakCalSequence
    { 
        #region Declare delegates and events

        public delegate void StateReportFn();
        public delegate void VCVCompleteEventHandler();

        public event VCVCompleteEventHandler BKLeakCalComplete;

        #endregion

        #region ERROR code enumeration, Property get() and working data structure
        public enum ErrorCode
        {
            NoError = 0,  // Error state must be initialised to no error.
            TargetPressure,
            UserStop,
            Interlock,
            FailedToCalibrate,
            LowFlow
        }

        /// <summary>
        /// One instance is shared by reference by the sequence and every state object. The states
        /// pass results to each other only by writing into it.
        /// </summary>
        public class BKLeakCalDataSet
        {
            public StateReportFn ReportInfo;

            public bool IsFinished;
            public DAQ daq;
            public Time DelayTime;
            public Time DelayTimeRemaining;

            public Flow SpillFlow;
            public Flow BackLeakFlow;

            public Natural SampleCount;
            public Natural SamplesRequired;

            public Flow MinimumFlow;

            public ErrorCode Error;
            public string Message;

        }
        public Flow BKLeakFlow
        {
            get { return _workingDataSet.BackLeakFlow; }
        }
        public Flow SpillFlow
        {
            get { return _workingDataSet.SpillFlow; }
        }
        public Time DelayRemaining
        {
            get { return _workingDataSet.DelayTimeRemaining; }
        }
        /// <summary>
        /// Counts down during AnalyseValues. After a run ends it reads SamplesRequired again,
        /// because the Idle state built on completion reloads the countdowns.
        /// </summary>
        public Natural SampleCount
        {
            get { return _workingDataSet.SampleCount; }
        }
        public ErrorCode Error
        {
            get { return _workingDataSet.Error; }
        }

        /// <summary>
        /// Error messages stay as untranslated "@" keys, while the completion message is
        /// translated.
        /// </summary>
        public string Message
        {
            get { return m_Message; }
        }

        public int ErrorNumber { get; set; }

        #endregion

        #region Member Variables

        private string m_Message;
        private Boolean m_IsActive;

        private BKLeakCalDataSet _workingDataSet;
        private BKLeakCalState _BKLeakCalState;
        private DAQ m_DAQ;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Contructor. Initialises all working values and sets _BKLeakCalState to Idle.
        /// </summary>
        public BKLeakCalSequence()
        {
            m_DAQ = DAQ.Instance();
            Construct_BKLeakCalSequnce();
        }


        #endregion
        #region Public functions
        /// <summary>
        /// Is the Cal in progress
        /// </summary>
        public Boolean IsActive 
        {
            get { return m_IsActive; }
        }

        /// <summary>
        /// Returns the name of the current Cal state.
        /// </summary>
        public string StateName 
        {
            get { return _BKLeakCalState.Name; }
        }

        /// <summary>
        /// Returns TRUE if the Cal was completed, or FALSE if it is still in progress.
        /// </summary>
        public bool Completed 
        {
            get { return _workingDataSet.IsFinished; }
        }

        /// <summary>
        /// Each call subscribes the DAQ and one-second handlers again, and they are removed only
        /// when the run finishes. Idle.StartSeq runs twice here: once inside Prepare_BKLeakCal, and
        /// again on the same Idle object. The second call resets its delay to 5 and reports once
        /// more.
        /// </summary>
        public void StartSeq()
        {
            Prepare_BKLeakCal();
            m_IsActive = true;
            _BKLeakCalState = _BKLeakCalState.StartSeq();
        }

        /// <summary>
        /// External call to stop the Cal.
        /// </summary>
        public void StopSeq()
        {
            _BKLeakCalState = _BKLeakCalState.StopSeq();
        }

        /// <summary>
        /// Event handler. Called when a new DAQ dataset arrives.
        /// </summary>
        public void NewDAQData()
        {
            _BKLeakCalState = _BKLeakCalState.NewDAQData();
        }

        /// <summary>
        /// Event handler. Called once a second.
        /// </summary>
        public void TimeStep()
        {
            _BKLeakCalState = _BKLeakCalState.TimeStep();
        }

        /// <summary>
        /// Event handler - called when a new error condition in SystemModData
        /// Should result in BKLeakCalErrorCondition state.
        /// </summary>
        public void SystemError()
        {
            _BKLeakCalState = _BKLeakCalState.SystemError();
        }

        #endregion

        #region Private member functions

        /// <summary>
        /// Creates a new instance of the State structure - internal use only.
        /// </summary>
        private void Construct_BKLeakCalSequnce()
        {

            // The first Idle state is built with zero delay and zero samples. StartSeq always
            // replaces it through Prepare_BKLeakCal.
            _workingDataSet = new BKLeakCalDataSet();

            _workingDataSet.ReportInfo = new StateReportFn(ReportProgress);
            _workingDataSet.daq = DAQ.Instance();
            _workingDataSet.SpillFlow = new Flow(0, 0, Flow.Units.mLperMin);
            _workingDataSet.BackLeakFlow = new Flow(0, 0, Flow.Units.mLperMin);
            _workingDataSet.DelayTime = new Time(0, Time.Units.Seconds);
            _workingDataSet.DelayTimeRemaining = new Time(0, Time.Units.Seconds);
            _workingDataSet.SampleCount = new Natural(0, Natural.Units.count);
            _workingDataSet.SamplesRequired = new Natural(0, Natural.Units.count);
            _workingDataSet.MinimumFlow = new Flow(0, 0, Flow.Units.mm3perS);
            _BKLeakCalState = new BKLeakCalIdleState(_workingDataSet);

        }

        /// <summary>
        /// Reset the state structure ready to take a new Cal.
        /// Loads the calibration settings and sets the state structure to initial values.
        /// </summary>
        private void Prepare_BKLeakCal()
        {
            _workingDataSet.IsFinished = false;
            _workingDataSet.Message = string.Empty;
            _workingDataSet.SpillFlow = new Flow(0, 0, Flow.Units.mLperMin);
            _workingDataSet.BackLeakFlow = new Flow(0, 0, Flow.Units.mLperMin);
            _workingDataSet.SampleCount = new Natural(0, Natural.Units.count);
            _workingDataSet.DelayTimeRemaining = new Time(0, Time.Units.Seconds);

            // These settings must be copied before the Idle state is built below, because its
            // constructor loads DelayTimeRemaining and SampleCount from them.
            _workingDataSet.DelayTime = BKLeakCalibration.StabilisationTime;
            _workingDataSet.SamplesRequired = BKLeakCalibration.AverageSamples;
            _workingDataSet.MinimumFlow = BKLeakCalibration.MinimumFlowLimit;
            {
                AppControl.AtOneSecond(new AppControl.OnOneSecond(TimeStep));
            }
            m_DAQ.OnDAQUpDated += new DAQ.DAQDataEventHandler(NewDAQData);
            m_DAQ.OnSystemBLCalError += new DAQ.SystemErrorBLCalEventHandler(SystemError);
            _BKLeakCalState = new BKLeakCalIdleState(_workingDataSet);
            _BKLeakCalState = _BKLeakCalState.StartSeq();
        }

        /// <summary>
        /// Tear down anything that was set up in Prepare_BKLeakCal.
        /// </summary>
        /// <remarks>Remove event handlers</remarks>
        private void Teardown_BKLeakCal()
        {
            // A new delegate for the same target and method is equal to the one added, so -=
            // removes that subscription.
            m_DAQ.OnDAQUpDated -= new DAQ.DAQDataEventHandler(NewDAQData);
            {
                AppControl.NotOneSecond(new AppControl.OnOneSecond(TimeStep));
            }
            m_DAQ.OnSystemBLCalError -= new DAQ.SystemErrorBLCalEventHandler(SystemError);
        }

        /// <summary>
        /// Internal use only, invoked by State delegate.
        /// If the Cal is finished then removes the event handlers, sets the result message,
        /// sets IsActive to false and raises the completion event.
        /// Otherwise copies the state structure Message.
        /// </summary>
        private void ReportProgress()
        {
            // Called from state constructors and handlers before the caller has stored the new
            // state. So during BKLeakCalComplete, StateName still gives the state that was current
            // when the run ended.
            if (_workingDataSet.IsFinished)
            {
                Teardown_BKLeakCal();
                if (_workingDataSet.Error != ErrorCode.NoError)
                {
                    ErrorNumber = Convert.ToUInt16(_workingDataSet.Error);
                    m_Message = "@" + Enum.GetName(typeof(ErrorCode),Convert.ToInt16(_workingDataSet.Error));
                }
                else
                {
                    ErrorNumber = 0;
                    m_Message = Localise.Translate("@CalComplete");
                }

                m_IsActive = false;

                if (BKLeakCalComplete != null)
                {
                    BKLeakCalComplete();
                }
            }
            else
            {
                m_Message = _workingDataSet.Message;
            }

            return;
        }
#endregion
    }

    #region State definitions
    
    #region State Base
    /// <summary>
    /// Base for all states. Each handler returns the state to become current. Constructors do the
    /// entry work (DAQ settings, reports), so building a state object is itself the transition.
    /// </summary>
    public abstract class BKLeakCalState
    {
        protected string m_StateName;
        protected BKLeakCalSequence.BKLeakCalDataSet m_data;

        public abstract BKLeakCalState StartSeq();
        public abstract BKLeakCalState StopSeq();
        public abstract BKLeakCalState NewDAQData();
        public abstract BKLeakCalState TimeStep();
        public abstract BKLeakCalState SystemError();

        /// <summary>
        /// Gets the (string) name of the current state
        /// </summary>
        public string Name { get { return m_StateName; } }

        public BKLeakCalState(BKLeakCalSequence.BKLeakCalDataSet dataSet)
        {
            // Placeholder until the derived constructor sets its own name.
            m_StateName = "Invalid";
            m_data = dataSet;
        }
    }
    #endregion

    #region Idle state

    public class BKLeakCalIdleState : BKLeakCalState
    {
        /// <summary>
        /// Set only by StartSeq, then counted down once per tick.
        /// </summary>
        private int Delaycount;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataSet">Working data structure.</param>
        public BKLeakCalIdleState(BKLeakCalSequence.BKLeakCalDataSet dataSet)
          : base(dataSet)
        {
            m_StateName = "Idle"; m_data = dataSet;

            ConstructIdleState();
        }

        /// <summary>
        /// Start the Cal sequence.
        /// </summary>
        /// <returns> The current state. </returns>
        public override BKLeakCalState StartSeq()
        {
            // Reset any applicationError
            m_data.Error = BKLeakCalSequence.ErrorCode.NoError;
            // The drive is disabled in Idle. The setup step then sets DriveUnderFirmwareControl.
            m_data.daq.DisableDrive = true;
            m_data.Message = Localise.Translate("@CheckPipingAndStartDrive");

            if (m_data.ReportInfo != null)
            {
                m_data.ReportInfo();
            }

            Delaycount = 5;

            return this;
        }

        public override BKLeakCalState StopSeq()
        {
            m_data.Error = BKLeakCalSequence.ErrorCode.UserStop;
            return new BKLeakCalErrorConditionState(m_data);
        }

        public override BKLeakCalState NewDAQData()
        {
            // Stay in this state
            return this;
        }

        public override BKLeakCalState TimeStep()
        {
            // Leaves at once if the system is not ready, so the setup step can wait for it.
            // Otherwise the post-decrement compares before subtracting: from 5 the checks see 5,
            // 4, 3, 2, 1, 0, -1, so the seventh tick leaves.
            if (!m_data.daq.SystemReady(false) || (Delaycount-- < 0))
            {
                return new BKLeakCalSetupStepState(m_data);
            }

            return this;
        }

        /// <summary>
        /// System errors are ignored before stabilisation starts.
        /// </summary>
        public override BKLeakCalState SystemError()
        {
            return this;
        }

        /// <summary>
        /// Constructs the state structure, called from constructor.
        /// </summary>
        private void ConstructIdleState()
        {
            // Reloads both countdowns from the configured values. Prepare_BKLeakCal sets those
            // before building this state.
            m_data.DelayTimeRemaining = m_data.DelayTime;
            m_data.SampleCount = m_data.SamplesRequired;
        }

    }
    #endregion

    #region Setup Step
    public class BKLeakCalSetupStepState : BKLeakCalState
    {
        private BKLeakCalState myExit;

        /// <summary>
        /// Constructor - Calls the ConstructSetPressureState function which sets up the local state variables.
        /// </summary>
        /// <param name="dataSet">Reference to shared working data.</param>
        public BKLeakCalSetupStepState(BKLeakCalSequence.BKLeakCalDataSet dataSet)
          : base(dataSet)
        {
            m_StateName = "SetupBKLeakCalStep"; m_data = dataSet;
            myExit = this;
            ConstructSetPressureState();
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The current state.</returns>
        public override BKLeakCalState StartSeq()
        {
            return this;
        }

        /// <summary>
        /// External call to stop the V Cal.
        /// </summary>
        /// <returns>The V Cal Error Condition state.</returns>
        public override BKLeakCalState StopSeq()
        {
            m_data.Error = BKLeakCalSequence.ErrorCode.UserStop;
            return new BKLeakCalErrorConditionState(m_data);
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The current state.</returns>
        public override BKLeakCalState NewDAQData()
        {
            return this;
        }

        /// <summary>
        /// Time step function from base class, called once a second.
        /// </summary>
        /// <returns> Returns state Stabilisation once the system is ready.</returns>
        public override BKLeakCalState TimeStep()
        {
            // Waits here, reporting every tick, until SystemReady(false) is true. The message
            // changes only on the tick that moves on to stabilisation.
            if (m_data.daq.SystemReady(false))
            {
                m_data.Message = Localise.Translate("@CalibratingBKLeak");

                myExit = new BKLeakCalStabilisationState(m_data);
            }

            if (m_data.ReportInfo != null)
            {
                m_data.ReportInfo();
            }

            return myExit;
        }

        /// <summary>
        /// System errors are still ignored in this state.
        /// </summary>
        public override BKLeakCalState SystemError()
        {
            return this;
        }

        /// <summary>
        /// Construct the state function, called from the constructor.
        /// </summary>
        private void ConstructSetPressureState()
        {
            // Set on entry, before readiness is polled.
            m_data.daq.DriveUnderFirmwareControl = true;
        }
    }
    #endregion

    #region Drive Stabilisation

    public class BKLeakCalStabilisationState : BKLeakCalState
    {
        /// <summary>
        /// Constructor - Calls the ConstructMeasurePressureState function which sets up the local state variables.
        /// </summary>
        /// <param name="dataSet">Reference to shared working data.</param>
        public BKLeakCalStabilisationState(BKLeakCalSequence.BKLeakCalDataSet dataSet)
          : base(dataSet)
        {
            m_StateName = "Setup BKLeakCal Step"; m_data = dataSet;
            ConstructMeasurePressureState();
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The current state.</returns>
        public override BKLeakCalState StartSeq()
        {
            return this;
        }

        /// <summary>
        /// External call to stop the V Cal.
        /// </summary>
        /// <returns>The V Cal Error Condition state.</returns>
        public override BKLeakCalState StopSeq()
        {
            m_data.Error = BKLeakCalSequence.ErrorCode.UserStop;
            return new BKLeakCalErrorConditionState(m_data);
        }

        /// <summary>
        /// Records the averaged spill and back leak flows.
        /// </summary>
        /// <returns>The current state.</returns>
        public override BKLeakCalState NewDAQData()
        {
            // Flows are recorded for display only. Nothing is decided in this state, and
            // SampleCount is not touched.
            m_data.SpillFlow = m_data.daq.AvSpillFlow;
            m_data.BackLeakFlow = m_data.daq.AvBkLeakFlow;
            return this;
        }

        /// <summary>
        /// Time step function from base class, called once a second.
        /// </summary>
        /// <returns> Returns state Check Pressure once the delay has elapsed.</returns>
        public override BKLeakCalState TimeStep()
        {
            BKLeakCalState myExit = this;

            // Steps are whole seconds: a 10 s delay takes ten ticks to reach zero, and the
            // eleventh tick moves on.
            if (m_data.DelayTimeRemaining > new Time(0, Time.Units.Seconds))
            {
                m_data.DelayTimeRemaining -= new Time(1, Time.Units.Seconds);
            }
            else
            {
                myExit = new BKLeakCalCheckPressureState(m_data);
            }

            return myExit;
        }

        /// <summary>
        /// From this state on, a system error ends the run with Interlock.
        /// </summary>
        public override BKLeakCalState SystemError()
        {
            m_data.Error = BKLeakCalSequence.ErrorCode.Interlock;
            return new BKLeakCalErrorConditionState(m_data);
        }

        /// <summary>
        /// Construct the state function, called from the constructor.
        /// </summary>
        private void ConstructMeasurePressureState()
        {
            // Remove overrides
            m_data.daq.SetToDefault();
            //Reset DAQ Rolling average
            m_data.daq.ResetDAQRollingAv();
        }
    }
    #endregion

    #region AnalyseValues
    /// <summary>
    /// Averages the samples taken after the stabilisation delay, then decides pass or fail.
    /// </summary>
    public class BKLeakCalCheckPressureState : BKLeakCalState
    {
        /// <summary>
        /// Constructor - calls ConstructAnalyseValuesState to initialise local state structure.
        /// </summary>
        /// <param name="dataSet">Reference to shared working data.</param>
        public BKLeakCalCheckPressureState(BKLeakCalSequence.BKLeakCalDataSet dataSet)
          : base(dataSet)
        {
            m_StateName = "AnalyseValues"; m_data = dataSet;
            // Resetting on entry keeps readings from the stabilisation period out of the average
            // used for the decision.
            ConstructAnalyseValuesState();
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The current state.</returns>
        public override BKLeakCalState StartSeq()
        {
            return this;
        }

        /// <summary>
        /// External call to stop the V Cal.
        /// </summary>
        /// <returns>The V Cal Error Condition state.</returns>
        public override BKLeakCalState StopSeq()
        {
            m_data.Error = BKLeakCalSequence.ErrorCode.UserStop;
            return new BKLeakCalErrorConditionState(m_data);
        }

        /// <summary>
        /// New DAQ data function from base class.
        /// Records the averaged flows and calibrates once enough samples are taken.
        /// </summary>
        /// <returns>The next state after processing this function.</returns>
        public override BKLeakCalState NewDAQData()
        {
            m_data.SpillFlow = m_data.daq.AvSpillFlow;
            m_data.BackLeakFlow = m_data.daq.AvBkLeakFlow;

            // SampleCount was loaded with SamplesRequired when Idle was built. With 10 required,
            // samples 1 to 10 count it down to zero and the eleventh is judged.
            if (m_data.SampleCount > new Natural(0, Natural.Units.count))
            {
                m_data.SampleCount = m_data.SampleCount - new Natural(1, Natural.Units.count);
            }
            else
            {
                // The comparison is strictly greater, so a spill flow equal to MinimumFlow fails
                // with LowFlow.
                if (m_data.daq.AvSpillFlow > m_data.MinimumFlow)
                {
                    if (m_data.daq.CalibrateBkLeak(m_data.daq.AvSpillFlow) == true)
                    {
                        // Overrides are removed before concluding. The failure paths do the same
                        // in the error state's constructor.
                        m_data.daq.SetToDefault();
                        return new BKLeakCalConclusionState(m_data);

                    }
                    else
                    {
                        m_data.Error = BKLeakCalSequence.ErrorCode.FailedToCalibrate;
                    }
                }
                else
                {
                    m_data.Error = BKLeakCalSequence.ErrorCode.LowFlow;
                }
                return new BKLeakCalErrorConditionState(m_data);
            }

            return this;
        }

        /// <summary>
        /// Time step function from base class, called once a second.
        /// </summary>
        /// <returns>This function always returns the current state.</returns>
        public override BKLeakCalState TimeStep()
        {
            return this;
        }

        public override BKLeakCalState SystemError()
        {
            m_data.Error = BKLeakCalSequence.ErrorCode.Interlock;
            return new BKLeakCalErrorConditionState(m_data);
        }

        /// <summary>
        /// ConstructAnalyseValues - resets the DAQ rolling average.
        /// </summary>
        private void ConstructAnalyseValuesState()
        {
            // Clear the rolling average ready to take the next sample
            m_data.daq.ResetDAQRollingAv();
        }
    }
    #endregion

    #region Conclusion

    /// <summary>
    /// The constructor ends the run: it sets IsFinished and reports, which removes the handlers and
    /// raises BKLeakCalComplete. Every later call returns the Idle state built here.
    /// </summary>
    public class BKLeakCalConclusionState : BKLeakCalState
    {
        private BKLeakCalState myExit;

        /// <summary>
        /// Constructor - calls ConstructConclusionState to initialise the local state variables.
        /// </summary>
        /// <param name="dataSet">Reference to shared working data.</param>
        public BKLeakCalConclusionState(BKLeakCalSequence.BKLeakCalDataSet dataSet)
          : base(dataSet)
        {
            m_StateName = "Conclusion"; m_data = dataSet;
            ConstructConclusionState();
            m_data.IsFinished = true;
            if (m_data.ReportInfo != null)
            {
                m_data.ReportInfo();
            }

            // Building Idle reloads SampleCount and DelayTimeRemaining from the configured values.
            myExit = new BKLeakCalIdleState(m_data);
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The Idle state.</returns>
        public override BKLeakCalState StartSeq()
        {
            return myExit;
        }

        /// <summary>
        /// External call to stop the V Cal.
        /// </summary>
        /// <returns>The Idle state.</returns>
        public override BKLeakCalState StopSeq()
        {
            return myExit;
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The Idle state.</returns>
        public override BKLeakCalState NewDAQData()
        {
            return myExit;
        }

        /// <summary>
        /// Time step function from base class, called once a second.
        /// </summary>
        /// <returns>The Idle state.</returns>
        public override BKLeakCalState TimeStep()
        {
            return myExit;
        }

        public override BKLeakCalState SystemError()
        {
            return myExit;
        }

        /// <summary>
        /// Construct the Conclusion State, called by the constructor.
        /// </summary>
        private void ConstructConclusionState()
        {
        }
    }
    #endregion

    #region Error Condition

    /// <summary>
    /// Entry removes DAQ overrides and at once builds the Conclusion state. So the run completes
    /// and BKLeakCalComplete fires inside this constructor, with Error already set by the caller.
    /// </summary>
    public class BKLeakCalErrorConditionState : BKLeakCalState
    {
        private BKLeakCalState myExit;

        /// <summary>
        /// Constructor - calls the ConstructErrorConditionState function to initialise the local state variables.
        /// </summary>
        /// <param name="dataSet">Reference to shared working data.</param>
        public BKLeakCalErrorConditionState(BKLeakCalSequence.BKLeakCalDataSet dataSet)
          : base(dataSet)
        {
            m_StateName = "ErrorCondition"; m_data = dataSet;
            ConstructErrorConditionState();
            myExit = new BKLeakCalConclusionState(m_data);
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The Conclusion state.</returns>
        public override BKLeakCalState StartSeq()
        {
            return myExit;
        }

        /// <summary>
        /// External call to stop the V Cal.
        /// </summary>
        /// <returns>The Conclusion state.</returns>
        public override BKLeakCalState StopSeq()
        {
            return myExit;
        }

        /// <summary>
        /// Dummy function to maintain V CalError code.
        /// </summary>
        /// <returns>The Conclusion state.</returns>
        public override BKLeakCalState NewDAQData()
        {
            return myExit;
        }


        public override BKLeakCalState SystemError()
        {
            return myExit;
        }
        /// <summary>
        /// Time step function from base class, called once a second.
        /// </summary>
        /// <returns>The Conclusion state.</returns>
        public override BKLeakCalState TimeStep()
        {
            return myExit;
        }

        /// <summary>
        /// Construct the V Cal Error Condition state, called by the constructor.
        /// </summary>
        private void ConstructErrorConditionState()
        {
            // Remove overrides
            m_data.daq.SetToDefault();
        }
    }
    #endregion

    #endregion
}
