/*
 * Runs a single delivery measurement step of a test plan. Limits and results are loaded and stored
 * as XML, Execute wires timer and DAQ events to a chain of delivery state objects, and
 * ReportProgress closes the run. The step and its state objects share one DeliveryDataSet, which
 * carries demands, counters, the error code and the results. Each event handler forwards to the
 * current state and keeps whatever state that returns. Construct_DeliveryTest must run before any
 * results are read or written, and Teardown_Delivery undoes what Prepare_Delivery set up once the
 * data set reports finished.
 */
#define TRACE
using System;

using Torvomex.Library;
using Torvomex.Library.TestControl;
using Torvomex.Library.TestControl.Configuration;
using System.Linq;

using HEUI180.TestPlatformA259v1;
using HEUI180.TestPlanA259.v1;


namespace HEUI180.TestPlanA259.v2
{
    //------------------------------------------------------------------------
    /// <summary>
    /// This test step and results
    /// </summary>
    public class DeliveryStep : BaseStep
    {
        //Results Saving.
        private const string N_Pressure = "Pressure";
        /// <summary>
        /// These constants are the XML element names of the limits and results; the response-time
        /// limit is named with N_ResponseTime while its result is named with N_Response.
        /// </summary>
        private const string N_ResponseTime = "ResponseTime";
        private const string N_Response = "Response";
        private const string N_BackLeakFlow = "BackLeakFlow";
        private const string N_Quantity = "Quantity";
        private const string N_MeteringTemperature = "MeteringTemperature";
        private const string N_BKLeakTemperature = "BKLeakTemperature";

        /// <summary>
        /// Recreated by every Construct_DeliveryTest call, which runs from the constructor and from
        /// each Load, so a reload discards earlier results.
        /// </summary>
        private Results m_ResultSet;

        public override string StepTypeID { get { return "Delivery"; } }

        // Test step machine current state

        private bool m_IsActive = false;    // Started and yet not stopped

        // Test limit properties
        StepLimit<Pressure> m_pressureLimit = new StepLimit<Pressure>(N_Pressure);
        /// <summary>
        /// Like the pressure limit above, each limit takes its element name from a constant; Load,
        /// Store and Import fill or replace these, and ReportProgress judges results against them.
        /// </summary>
        StepLimit<Time> m_responseTimeLimit = new StepLimit<Time>(N_ResponseTime);
        StepLimit<Flow> m_backleakFlowLimit = new StepLimit<Flow>(N_BackLeakFlow);
        StepLimit<Delivery> m_quantityLimit = new StepLimit<Delivery>(N_Quantity);

        /// <summary>
        /// The limit setters replace the whole limit object; Import uses them to take over the
        /// limits of a v1 step.
        /// </summary>
        public StepLimit<Pressure> PressureLimit
        {
            get
            {
                return m_pressureLimit;
            }
            set
            {
                m_pressureLimit = value;
            }
        }
        public StepLimit<Time> ResponseTimeLimit
        {
            get
            {
                return m_responseTimeLimit;
            }
            set
            {
                m_responseTimeLimit = value;
            }
        }
        public StepLimit<Flow> BackleakFlowLimit
        {
            get
            {
                return m_backleakFlowLimit;
            }
            set
            {
                m_backleakFlowLimit = value;
            }
        }
        public StepLimit<Delivery> QuantityLimit
        {
            get
            {
                return m_quantityLimit;
            }
            set
            {
                m_quantityLimit = value;
            }
        }
        /// <summary>
        /// Results is a struct, so this getter hands back a copy of the result set, not the field
        /// itself.
        /// </summary>
        public Results ResultSet {
            get   {
                return m_ResultSet;
            }
        }

        //Results get set
        public Pressure MeasuredPressure
        {
            // The measured properties read and write through the StepResult entries of
            // m_ResultSet, each with a Value and a TestResultState Status.
            get { return m_ResultSet.MeasuredPressure.Value; }
            set { m_ResultSet.MeasuredPressure.Value = value; }
        }
        public TestResultState MeasuredPressureStatus
        {
            get { return m_ResultSet.MeasuredPressure.Status; }
            set { m_ResultSet.MeasuredPressure.Status = value; }
        }
        public Time MeasuredResponseTime
        {
            get { return m_ResultSet.MeasuredResponseTime.Value; }
            set { m_ResultSet.MeasuredResponseTime.Value = value; }
        }
        public TestResultState MeasuredResponseTimeStatus
        {
            get { return m_ResultSet.MeasuredResponseTime.Status; }
            set { m_ResultSet.MeasuredResponseTime.Status = value; }
        }
        public Flow MeasuredBackleakFlow
        {
            get { return m_ResultSet.MeasuredBackleakFlow.Value; }
            set { m_ResultSet.MeasuredBackleakFlow.Value = value; }
        }
        public TestResultState MeasuredBackleakFlowStatus
        {
            get { return m_ResultSet.MeasuredBackleakFlow.Status; }
            set { m_ResultSet.MeasuredBackleakFlow.Status = value; }
        }
        public Current MeasuredVCVCurrent
        {
            // Unlike the other results, the VCV current is read from _workingDataSet.ResultData
            // rather than m_ResultSet, so it shows whatever the data set holds.
            get { return _workingDataSet.ResultData.MeasuredVCVCurrent; }
        }
        public Delivery MeasuredDelivery
        {
            get { return m_ResultSet.MeasuredDelivery.Value; }
            set { m_ResultSet.MeasuredDelivery.Value = value; }
        }
        public TestResultState MeasuredDeliveryStatus
        {
            get { return m_ResultSet.MeasuredDelivery.Status; }
            set { m_ResultSet.MeasuredDelivery.Status = value; }
        }
        /// <summary>
        /// 'new' hides a base member of the same name, so code that reaches this step through a
        /// base-class reference gets the base version instead.
        /// </summary>
        public new Temperature MeasuredMeteringTemperature
        {
            get { return m_ResultSet.MeasuredMeteringTemperature.Value; }
            set { m_ResultSet.MeasuredMeteringTemperature.Value = value; }
        }
        public new TestResultState MeasuredMeteringTemperatureStatus
        {
            get { return m_ResultSet.MeasuredMeteringTemperature.Status; }
            set { m_ResultSet.MeasuredMeteringTemperature.Status = value; }
        }
        public Temperature MeasuredBKLeakTemperature
        {
            get { return m_ResultSet.MeasuredBKLeakTemperature.Value; }
            set { m_ResultSet.MeasuredBKLeakTemperature.Value = value; }
        }
        public TestResultState MeasuredBKLeakTemperatureStatus
        {
            get { return m_ResultSet.MeasuredBKLeakTemperature.Status; }
            set { m_ResultSet.MeasuredBKLeakTemperature.Status = value; }
        }
        public ErrorType Error
        {
            get
            {
                // The error is whatever the state objects last left in the shared data set.
                return _workingDataSet.Error;
            }
        }

        #region Implementations of ITestStep, IDataBlock....

        //------------------------------------------------------------------------
        /// <summary>
        /// Read and write test specification data.
        /// </summary>
        public override bool Load(XmlDatFile xfile, string segAddr)
        {
            // The && chain stops at the first failing load, so later limits keep their old values;
            // Construct_DeliveryTest still runs either way, rebuilding results and state and
            // rereading DurationDemand and DAQCount after base.Load.
            bool ok = base.Load(xfile, segAddr)
                && m_pressureLimit.Load(xfile, segAddr)
                && m_responseTimeLimit.Load(xfile, segAddr)
                && m_backleakFlowLimit.Load(xfile, segAddr)
                && m_quantityLimit.Load(xfile, segAddr);
            Construct_DeliveryTest();
            return ok;
        }
        public override bool Store(XmlDatFile xfile, string segAddr)
        {
            // Short-circuits like Load: once one part fails, the rest are not written and false is
            // returned.
            return base.Store(xfile, segAddr)
                && m_pressureLimit.Store(xfile, segAddr)
                && m_responseTimeLimit.Store(xfile, segAddr)
                && m_backleakFlowLimit.Store(xfile, segAddr)
                && m_quantityLimit.Store(xfile, segAddr);
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Read and write test results data.
        /// </summary>
        public override bool LoadResults(XmlDatFile xfile, string segAddr)
        {
            // Needs m_ResultSet built, as the constructor and Load do; loading stops at the first
            // failure, and the VCV current is not loaded at all.
            return base.LoadResults(xfile, segAddr)
                && m_ResultSet.MeasuredPressure.Load(xfile, segAddr)
                && m_ResultSet.MeasuredResponseTime.Load(xfile, segAddr)
                && m_ResultSet.MeasuredBackleakFlow.Load(xfile, segAddr)
                && m_ResultSet.MeasuredDelivery.Load(xfile, segAddr)
                && m_ResultSet.MeasuredBKLeakTemperature.Load(xfile, segAddr)
                && m_ResultSet.MeasuredMeteringTemperature.Load(xfile, segAddr);
        }
        public override bool StoreResults(XmlDatFile xfile, string segAddr)
        {
            // Before storing, each result after the base is re-expressed in a fixed unit: pressure
            // in mbar, response time in microseconds, back-leak flow in mm3perS and delivery in
            // mm3perst. These conversions overwrite the live results, so later reads see these
            // units; temperatures are stored unchanged.
            bool ok = base.StoreResults(xfile, segAddr);

            m_ResultSet.MeasuredPressure.Value = new Pressure(m_ResultSet.MeasuredPressure.Value.GetValueAs(Pressure.Units.mbar, 0), Pressure.Units.mbar);

            ok = ok && m_ResultSet.MeasuredPressure.Store(xfile, segAddr);

            m_ResultSet.MeasuredResponseTime.Value = new Time(m_ResultSet.MeasuredResponseTime.Value.GetValueAs(Time.Units.MicroSeconds, 0), Time.Units.MicroSeconds);

            ok = ok && m_ResultSet.MeasuredResponseTime.Store(xfile, segAddr);

            // The back-leak flow is rewritten in mm3perS in place before it is stored.
            m_ResultSet.MeasuredBackleakFlow.Value = new Flow(m_ResultSet.MeasuredBackleakFlow.Value.GetValueAs( Flow.Units.mm3perS, 0, 1), 0, Flow.Units.mm3perS);

            ok = ok && m_ResultSet.MeasuredBackleakFlow.Store(xfile, segAddr);

            // Delivery is rebuilt in mm3perst the same way as the back-leak flow above.
            m_ResultSet.MeasuredDelivery.Value = new Delivery(m_ResultSet.MeasuredDelivery.Value.GetValueAs(Delivery.Units.mm3perst, 0,2), 0, Delivery.Units.mm3perst);

            ok = ok && m_ResultSet.MeasuredDelivery.Store(xfile, segAddr);

            ok = ok && m_ResultSet.MeasuredBKLeakTemperature.Store(xfile, segAddr);

            ok = ok && m_ResultSet.MeasuredMeteringTemperature.Store(xfile, segAddr);

            return ok;
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// Constructors of test start and details of single result
        /// </summary>
        public DeliveryStep()
        {
            // Builds results, data set and idle state at once, so the properties work before any
            // Load.
            Construct_DeliveryTest();
        }
        public override bool Import(ITestStep stepobj)
        {
            // Expects a v1 BaseStep. Its four limits are taken over by assignment, each result is
            // reset to zero in the unit of its limit's lower bound, with temperatures in degC,
            // every status becomes NotTested, and the base import runs last.
            HEUI180.TestPlanA259.v1.BaseStep baseStep = stepobj as HEUI180.TestPlanA259.v1.BaseStep;
            
            this.PressureLimit = baseStep.PressureLimit;
            this.ResponseTimeLimit = baseStep.ResponseTimeLimit;
            this.BackleakFlowLimit = baseStep.BackleakFlowLimit;
            this.QuantityLimit = baseStep.QuantityLimit;

            this.MeasuredPressure = new Pressure(0, this.PressureLimit.Limits.Lower.Unit);
            this.MeasuredResponseTime = new Time(0, this.ResponseTimeLimit.Limits.Lower.Unit);
            this.MeasuredBackleakFlow = new Flow(0, 0, this.BackleakFlowLimit.Limits.Lower.Unit);
            this.MeasuredDelivery = new Delivery(0, 0, this.QuantityLimit.Limits.Lower.Unit);
            this.MeasuredMeteringTemperature = new Temperature(0, Temperature.Units.degC);
            this.MeasuredBKLeakTemperature = new Temperature(0, Temperature.Units.degC);

            this.MeasuredPressureStatus = TestResultState.NotTested;
            this.MeasuredResponseTimeStatus = TestResultState.NotTested;
            this.MeasuredBackleakFlowStatus = TestResultState.NotTested;
            this.MeasuredDeliveryStatus = TestResultState.NotTested;
            this.MeasuredMeteringTemperatureStatus =TestResultState.NotTested;
            this.MeasuredBKLeakTemperatureStatus = TestResultState.NotTested;

            return base.Import(stepobj);
        }
        #endregion
        #region Action Sequneces
        /// <summary>
        /// True from Execute until ReportProgress finds the data set finished.
        /// </summary>
        public bool IsActive
        {
            get { return m_IsActive; }
        }
        // Start of the activity.
        public override bool Execute(aTestSession tsn)
        {
            // The session is kept first because ReportProgress calls back into it; Execute returns
            // true whatever base.Execute returns.
            session = tsn;
            base.Execute(tsn);
            Prepare_Delivery();
            m_IsActive = true;
            return true;
        }
        //Get the current values from the machine
        public override string DelayRemaining
        {
            get
            {
                // These show the counters the data set holds; Prepare_Delivery resets them to
                // DurationDemand and DAQCount at each start.
                return _workingDataSet.DelayTimeRemaining.ToStringRaw();
            }
        }
        public override string CurrentDAQCount
        {
            get
            {
                return _workingDataSet.SampleCountRemaining.ToStringRaw();
            }
        }
        public override bool Stop()
        {
            // Only forwards a stop to the current state; teardown is left to ReportProgress once
            // IsFinished is set.
            StopSeq();
            return true;
        }

        protected override void StepComplete()
        {
            base.StepComplete();
        }
        #endregion

        #region FMS Control

        /// <summary>
        /// Callback type the state objects call through ReportInfo to make the step report.
        /// </summary>
        public delegate void StateReportFn();

        /// <summary>
        /// A value type: assigning it, as Construct_DeliveryTest does into the data set, copies its
        /// fields.
        /// </summary>
        public struct Results
        {
            public StepResult<Pressure> MeasuredPressure;
            public StepResult<Time> MeasuredResponseTime;
            public StepResult<Flow> MeasuredBackleakFlow;
            public StepResult<Delivery> MeasuredDelivery;
            public StepResult<Temperature> MeasuredMeteringTemperature;
            public StepResult<Temperature> MeasuredBKLeakTemperature;
            public Current MeasuredVCVCurrent;
        }

        /// <summary>
        /// State objects receive this in their constructors; the step fills demands and counters,
        /// and ReportProgress reads IsFinished and Error from it.
        /// </summary>
        public class DeliveryDataSet
        {
            public StateReportFn ReportInfo;
            public bool IsFinished;
            public BaseStep.ErrorType Error;
            public TestResultState OverallResult;
            public DAQ daq;
            // Support
            public Time DelayTime;
            public Time DelayTimeRemaining;
            // Control Parameters
            public ManufacturerData ManDataSet;
            public Natural NumOfShotst;
            public EventRate SpeedDemand;
            public Time PulseWidthDemand;
            public Pressure PressureDemand;

            public Natural SampleCount;
            public Natural SampleCountRemaining;
            // DAQ and result
            public TimeStampLog LogStepData;
            public Results ResultData;
        }

        private DeliveryDataSet _workingDataSet;

        public string StateName { get { return _DeliveryState.Name; } }
        public bool Completed { get { return _workingDataSet.IsFinished; } }

        /// <summary>
        /// Current state of the sequence; every event method replaces it with the state its
        /// handling returns.
        /// </summary>
        private DeliveryState _DeliveryState;

        // Hardwired product data
        private Natural m_NumOfShotst = new Natural(10, Natural.Units.count);
        /// <summary>
        /// Each of these hands one event to the current state and keeps the returned state; they
        /// are driven by the one-second tick, the DAQ events and Stop.
        /// </summary>
        public void StartSeq()
        {
            _DeliveryState = _DeliveryState.StartSeq();
        }
        public void StopSeq()
        {
            _DeliveryState = _DeliveryState.StopSeq();
        }
        public void NewDAQData()
        {
            _DeliveryState = _DeliveryState.NewDAQData();
        }
        public void NewDeliveryData()
        {
            _DeliveryState = _DeliveryState.NewDeliveryData();
        }
        public void NewBKLeakData()
        {
            _DeliveryState = _DeliveryState.NewBKLeakData();
        }
        public void TimeStep()
        {
            _DeliveryState = _DeliveryState.TimeStep();
        }
        public void SystemError()
        {
            _DeliveryState = _DeliveryState.SystemError();
        }


        private void Construct_DeliveryTest()
        {
            // Rebuilds results, data set and state from scratch.
            m_ResultSet = new Results();

            //the m_StepResult constructors set the step name. 
            //These also internal to StepGeneral and used to generate the result element headings.
            //These names should not clash with any dll xml element namings.
            //Also not including units makes for portability when the class changes.
            m_ResultSet.MeasuredPressure = new StepResult<Pressure>(N_Pressure);
            m_ResultSet.MeasuredResponseTime = new StepResult<Time>(N_Response);
            m_ResultSet.MeasuredBackleakFlow = new StepResult<Flow>(N_BackLeakFlow);
            m_ResultSet.MeasuredDelivery = new StepResult<Delivery>(N_Quantity);
            m_ResultSet.MeasuredBKLeakTemperature = new StepResult<Temperature>(N_BKLeakTemperature);
            m_ResultSet.MeasuredMeteringTemperature = new StepResult<Temperature>(N_MeteringTemperature);

            // The results
            m_ResultSet.MeasuredVCVCurrent = new Current(0, Current.Units.milliAmps);

            // Init FMS control data
            _workingDataSet = new DeliveryDataSet();
            // ReportProgress is how the states hand control back to the step.
            _workingDataSet.ReportInfo = ReportProgress;

            _workingDataSet.daq = DAQ.Instance();
            // Results is a struct, so the data set gets its own copy of m_ResultSet here.
            _workingDataSet.ResultData = m_ResultSet;

            //Initial Delivery State
            _DeliveryState = new DeliveryIdleState(_workingDataSet);

            // Counters start from the base demands so DelayRemaining and CurrentDAQCount have
            // values before Execute.
            _workingDataSet.DelayTime = base.DurationDemand;
            _workingDataSet.DelayTimeRemaining = base.DurationDemand;

            _workingDataSet.SampleCountRemaining = base.DAQCount;
            _workingDataSet.SampleCount = base.DAQCount;
        }

        private void Prepare_Delivery()
        {
            // Copies the current demands into the data set at each start, so edits made after Load
            // are used for the run.
            _workingDataSet.ManDataSet = this.ManDataSet;
            _workingDataSet.IsFinished = false;

            _workingDataSet.SampleCount = this.DAQCount;
            _workingDataSet.DelayTime = this.DurationDemand;
            _workingDataSet.DelayTimeRemaining = this.DurationDemand;
            _workingDataSet.SampleCount = this.DAQCount;
            _workingDataSet.SampleCountRemaining = this.DAQCount;

            // The shot count is always the hardwired 10 counts, not a test plan value.
            _workingDataSet.NumOfShotst = m_NumOfShotst;
            _workingDataSet.SpeedDemand = this.SpeedDemand;
            _workingDataSet.PulseWidthDemand = this.PulseWidthDemand;
            _workingDataSet.PressureDemand = this.PressureDemand;
            _workingDataSet.ManDataSet = this.ManDataSet;

            // Each run opens a fresh Delivery.log under the log files path; Teardown_Delivery
            // closes it.
            _workingDataSet.LogStepData = new TimeStampLog(System.IO.Path.Combine(ProgEnviron.LogFilesPath, "Delivery.log"));

            // Teardown_Delivery removes exactly these five handlers, so the two lists must stay
            // matched, or a handler would fire after the step ends or be added twice on the next
            // run.
            AppControl.AtOneSecond(TimeStep);
            daq.OnDAQUpDated += NewDAQData;
            daq.OnQuantityUpDated += NewDeliveryData;
            daq.OnBkLeakUpDated += NewBKLeakData;
            daq.OnSystemError += SystemError;

            //Initial Delivery State
            _DeliveryState = new DeliveryIdleState(_workingDataSet);
            // A new idle state is started here, so each run begins from idle whatever state an
            // earlier run left.
            _DeliveryState = _DeliveryState.StartSeq();
        }

        private void Teardown_Delivery()
        {
            // Unhooks everything Prepare_Delivery hooked and closes the step log.
            daq.OnDAQUpDated -= NewDAQData;
            daq.OnQuantityUpDated -= NewDeliveryData;
            daq.OnBkLeakUpDated -= NewBKLeakData;
            AppControl.NotOneSecond(TimeStep);
            daq.OnSystemError -= SystemError;
            ((TxtFile)_workingDataSet.LogStepData).Close();
        }


        /// <summary>
        /// Called by the states through ReportInfo. When the data set is finished it tears down,
        /// sets StepStatus from the error, judges four results against their limits and tells the
        /// session; otherwise it only reports progress.
        /// </summary>
        private void ReportProgress()
        {
            // The error fields are refreshed on every report, before the session is told of an
            // error. ErrorTxt is "@" followed by the enum name, so Interlock gives "@Interlock".
            m_ErrorType = _workingDataSet.Error;
            m_ErrorCode.Value = Convert.ToUInt16(m_ErrorType);
            m_ErrorTxt.Value = "@" + Enum.GetName(typeof(ErrorType), Convert.ToInt16(m_ErrorType));
            if (_workingDataSet.IsFinished)
            {
                Teardown_Delivery();
                m_IsActive = false;
                // A step that ends in error fails; otherwise its results are judged against their limits.
                StepStatus = (_workingDataSet.Error == ErrorType.NoError) ? TestResultState.Passed : TestResultState.Failed;
                // Temperatures have no limits here and are not judged.
                Judge(m_ResultSet.MeasuredDelivery, m_quantityLimit);
                Judge(m_ResultSet.MeasuredBackleakFlow, m_backleakFlowLimit);
                Judge(m_ResultSet.MeasuredResponseTime, m_responseTimeLimit);
                Judge(m_ResultSet.MeasuredPressure, m_pressureLimit);

                // An Interlock error halts the whole test after the step error is reported; any
                // other error is reported and the session is told the step is complete.
                if (_workingDataSet.Error != BaseStep.ErrorType.NoError)
            {
                bool bDummy = false;
                if (_workingDataSet.Error == BaseStep.ErrorType.Interlock)
                {
                    base.session.onStepError(ref bDummy, this.ErrorTxt);
                    base.session.onTestHalt();
                }
                else
                {
                    base.session.onStepError(ref bDummy, this.ErrorTxt);
                    base.session.onStepComplete();
                }
                }
                else
                {
                    session.onStepComplete();
                }
            }
            else
            {
                // Progress is always given as 100 until the run finishes.
                float progress = 100;
                session.onReportProgress(progress, progress.ToString());
            }
        }
        #endregion
    }
}
