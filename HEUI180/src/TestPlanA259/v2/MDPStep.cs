/*
 * Runs one MDP test step: its settings and pass limits are read from and written to an XmlDatFile,
 * and its measured points are saved as indexed DataPoint result nodes. Execute copies the demands
 * and settings into a MDPDataSet shared with a state object. It then subscribes to DAQ updates,
 * delivery updates, system errors and a one-second tick, and starts the sequence. Every event is
 * passed to the current state, whose handler returns the state that replaces it. ReportProgress is
 * handed to the state objects as the data set's ReportInfo callback. Once the data set is marked
 * finished, ReportProgress unsubscribes, closes the log, takes the measured values from the
 * collected points, judges them against the limits and tells the session.
 */
using System;
using System.Collections.Generic;
using Torvomex.Library.TestControl;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    using TestControl = Torvomex.Library.TestControl;
    public class MDPStep : BaseStep
    {
        private const string N_PulseWidth = "PulseWidth";
        private const string N_Quantity = "Quantity";
        private const string N_DataPoint = "DataPoint";
        private const string N_StepError = "StepError";

        private const string N_Settings = "Settings";
        private const string N_MaxDecrement = "MaxDecrement";
        private const string N_MinDecrement = "MinDecrement";
        private const string N_MinPulseWidthDmnd = "MinPulseWidthDmnd";
        private const string N_PressureTol = "PressureTol";
        private const string N_MinTestPoints = "MinTestPoints";
        private const string N_DelVariance = "DelVariance";
        private const string N_DelIntervalTarget = "DelIntervalTarget";

        /// <summary>
        /// One measured point. This class only reads and writes PulseWidthdmnd and Quantity;
        /// MaxQuantity and MinQuantity keep their zero defaults here.
        /// </summary>
        public class ResultPoint
        {
            public Time PulseWidthdmnd = new Time(0.0, Time.Units.MicroSeconds);
            public Delivery Quantity = new Delivery(0.0, 0.0, Delivery.Units.mm3perst);
            public Delivery MaxQuantity = new Delivery(0.0, 0.0, Delivery.Units.mm3perst);
            public Delivery MinQuantity = new Delivery(0.0, 0.0, Delivery.Units.mm3perst);
        }

        /// <summary>
        /// The same list object is handed to the working data set as its ResultSet, so points added
        /// through either reference are seen by both; Prepare_MDP and LoadResults clear it in place
        /// rather than replacing it, which keeps that link.
        /// </summary>
        List<ResultPoint> m_ResultSet;

        public override string StepTypeID { get { return "MDP"; } }

        public uint NumOfPointsMeasured { get { return _workingDataSet.NumOfPointsMeasured; } }

        public List<ResultPoint> ResultSet { get { return m_ResultSet; } }

        /// <summary>
        /// The getter reads the data set, but the setter writes both the base demand and the data
        /// set so the two agree; Construct_MDPTest and Teardown_MDP copy the base value back into
        /// the data set.
        /// </summary>
        public override Time PulseWidthDemand
        {
            get
            {
                return _workingDataSet.PulseWidthDmnd;
            }
            set
            {
                base.PulseWidthDemand = value;
                _workingDataSet.PulseWidthDmnd = value;
            }
        }

        #region ==== Measured Values ====
        public TestControl.StepLimit<Time> MDPPulseWidthLimit
        {
            get { return m_MDPPulseWidthLimit; }
            set { m_MDPPulseWidthLimit = value; }
        }
        TestControl.StepLimit<Time> m_MDPPulseWidthLimit = new TestControl.StepLimit<Time>("PulseWidth");

        public TestControl.StepLimit<Delivery> MDPQuantityLimit
        {
            get { return m_MDPQuantityLimit; }
            set { m_MDPQuantityLimit = value; }
        }
        TestControl.StepLimit<Delivery> m_MDPQuantityLimit = new TestControl.StepLimit<Delivery>("Quantity");

        /// <summary>
        /// The measured results are given values only in ReportProgress and LoadResults, and
        /// StoreResults rounds them in place before writing.
        /// </summary>
        TestControl.StepResult<Time> m_MDPPulseWidthMeasured = new TestControl.StepResult<Time>("PulseWidth");
        public Time MDPPulseWidthMeasured { get { return m_MDPPulseWidthMeasured.Value; } }
        public TestResultState MDPPulseWidthMeasuredStatus
        {
            get { return m_MDPPulseWidthMeasured.Status; }
            set { m_MDPPulseWidthMeasured.Status = value; }
        }

        TestControl.StepResult<Delivery> m_MDPQuantityMeasured = new TestControl.StepResult<Delivery>("Quantity");
        public Delivery MDPQuantityMeasured { get { return m_MDPQuantityMeasured.Value; } }
        public TestResultState MDPQuantityMeasuredStatus
        {
            get { return m_MDPQuantityMeasured.Status; }
            set { m_MDPQuantityMeasured.Status = value; }
        }

        public override bool Load(XmlDatFile xfile, string segAddr)
        {
            bool retVal = base.Load(xfile, segAddr);

            // Each setting is read from the Settings block under segAddr by its name appended to
            // that address; the value type read must match what Store writes under the same name.
            string setAddr = BlockAddr.Combine(segAddr, N_Settings);
            m_MaxDecrement = xfile.GetValue<Time>(setAddr + N_MaxDecrement);
            m_MinDecrement = xfile.GetValue<Time>(setAddr + N_MinDecrement);
            m_MinPulseWidthDmnd = xfile.GetValue<Time>(setAddr + N_MinPulseWidthDmnd);
            m_PressureTol = xfile.GetValue<Pressure>(setAddr + N_PressureTol);
            m_MinPoints = xfile.GetValue<Natural>(setAddr + N_MinTestPoints);
            m_DelVariance = xfile.GetValue<Delivery>(setAddr + N_DelVariance);
            m_DelIntervalTarget = xfile.GetValue<Fraction>(setAddr + N_DelIntervalTarget);

            // The && short-circuits: once base.Load or the first limit load reports false, the
            // remaining limit load is skipped.
            retVal = retVal && m_MDPPulseWidthLimit.Load(xfile, segAddr);
            retVal = retVal && m_MDPQuantityLimit.Load(xfile, segAddr);
            // Rebuilding after the settings are read drops the previous data set, result list and
            // log reference, and puts the state back to idle with the base pulse width demand.
            Construct_MDPTest();
            return true;
        }

        public override bool Store(XmlDatFile xfile, string segAddr)
        {
            bool retVal = base.Store(xfile, segAddr);

            string setAddr = BlockAddr.Combine(segAddr, N_Settings);
            xfile.SetValue(setAddr + N_MaxDecrement, m_MaxDecrement.ToStringTagId(0));
            xfile.SetValue(setAddr + N_MinDecrement, m_MinDecrement.ToStringTagId(0));
            xfile.SetValue(setAddr + N_MinPulseWidthDmnd, m_MinPulseWidthDmnd.ToStringTagId(0));
            xfile.SetValue(setAddr + N_PressureTol, m_PressureTol.ToStringTagId(0));
            xfile.SetValue(setAddr + N_MinTestPoints, m_MinPoints.ToStringTagId(0));
            xfile.SetValue(setAddr + N_DelVariance, m_DelVariance.ToStringTagId(2));
            xfile.SetValue(setAddr + N_DelIntervalTarget, m_DelIntervalTarget.ToStringTagId(0));

            retVal = retVal && m_MDPPulseWidthLimit.Store(xfile, segAddr);                        
            retVal = retVal && m_MDPQuantityLimit.Store(xfile, segAddr);            
            return true;
        }

        public override bool LoadResults(XmlDatFile xfile, string segAddr)
        {
            String addr;

            bool retVal = base.LoadResults(xfile, segAddr);

            String resAddr = BlockAddr.Combine(segAddr, "Results");
            // The points in the file replace those held.
            m_ResultSet.Clear();
            // Points are counted by node path and addressed from index 1, so with three DataPoint
            // nodes the loop reads indices 1, 2 and 3 in that order.
            int points = xfile.NumberOfNodesByPath(resAddr + N_DataPoint);
            for (int i = 0; i < points; i++)
            {
                addr = BlockAddr.Indexed(resAddr, N_DataPoint, i + 1);
                ResultPoint res = new ResultPoint();
                res.PulseWidthdmnd = new Time(0.0, Time.Units.MicroSeconds);
                res.Quantity = new Delivery(0.0, 0.0, Delivery.Units.mm3perst);
                res.PulseWidthdmnd = xfile.GetValue<Time>(addr + N_PulseWidth);
                res.Quantity = xfile.GetValue<Delivery>(addr + N_Quantity);
                m_ResultSet.Add(res);
            }
            retVal = retVal && m_MDPPulseWidthMeasured.Load(xfile, segAddr);
            retVal = retVal && m_MDPQuantityMeasured.Load(xfile, segAddr);

            return true;
        }

        public override bool StoreResults(XmlDatFile xfile, string segAddr)
        {
            bool retVal = base.StoreResults(xfile, segAddr);

            string resAddr = BlockAddr.Combine(segAddr, "Results");
            // Indices start at 1, the same layout LoadResults reads back.
            for (int i = 0; i < m_ResultSet.Count; i++)
            {
                string addr = BlockAddr.Indexed(resAddr, N_DataPoint, i + 1);
                // The pulse width is rebuilt from its uSec value, so it is always stored in uSec
                // whatever unit it held. The quantity is stored in mm3perst rounded with 2,
                // with a zero second value.
                xfile.SetValue(addr + N_PulseWidth, SIGeneric.ToStringTagId(new Time(m_ResultSet[i].PulseWidthdmnd.GetValueAs(Time.Units.MicroSeconds), Time.Units.MicroSeconds)));
                xfile.SetValue(addr + N_Quantity, SIGeneric.ToStringTagId(new Delivery(m_ResultSet[i].Quantity.GetValueAs(Delivery.Units.mm3perst, 2), 0.0, Delivery.Units.mm3perst)));
            }
            // The measured pulse width is rebuilt in uSec and written back into the result before
            // storing, so storing changes the held value, as it does for the quantity rounded
            // below.
            Time roundedTime = new Time(m_MDPPulseWidthMeasured.Value.GetValueAs(Time.Units.MicroSeconds), Time.Units.MicroSeconds);
            m_MDPPulseWidthMeasured.Value = roundedTime;
            retVal = retVal && m_MDPPulseWidthMeasured.Store(xfile, segAddr);
            m_MDPQuantityMeasured.Value = m_MDPQuantityMeasured.Value.RoundedTo(2);
            retVal = retVal && m_MDPQuantityMeasured.Store(xfile, segAddr);
            return true;
        }


        #endregion

        #region datasets etc
        /// <summary>
        /// Defaults used until Load replaces them. m_NumOfShotst is neither loaded nor stored and
        /// reaches the data set only in Construct_MDPTest.
        /// </summary>
        Time m_MaxDecrement = new Time(200, Time.Units.MicroSeconds);
        Time m_MinDecrement = new Time(50, Time.Units.MicroSeconds);
        Time m_MinPulseWidthDmnd = new Time(100, Time.Units.MicroSeconds);
        Pressure m_PressureTol = new Pressure(5.0, Pressure.Units.bar);
        Natural m_MinPoints = new Natural(5);
        Delivery m_DelVariance = new Delivery(0.5, 0.0, Delivery.Units.mm3perst);
        Fraction m_DelIntervalTarget = new Fraction(50.0, Fraction.Units.percentage);
        Natural m_NumOfShotst = new Natural(50.0);

        public delegate void StateReportFn();

        /// <summary>
        /// State shared between the step and the state objects: Prepare_MDP fills it before each
        /// run, and ReportProgress reads IsFinished, Error and ResultSet back from it.
        /// </summary>
        public class MDPDataSet
        {
            // result data
            public StateReportFn ReportInfo;
            public bool IsFinished;
            public TestResultState OverallResult;
            public DAQ daq;
            public List<ResultPoint> ResultSet;
            public ManufacturerData ManDataSet;
            // working data, sometimes inherited at start from parent
            public Pressure PressureDmnd;  
            public Time MaxDecrement;  
            public Time MinDecrement;    
            public Time MinPulseWidthDmnd;   
            public Natural NumOfShotst;
            public EventRate SpeedDmnd;
            public Time PulseWidthDmnd;
            public Time DelayTime;    // load as demand, (not seen in UI) used as start value for RemainingDelayTime 
            public Time DelayTimeRemaining;    // ongoing variable count-down to zero
            public Natural MinNumberOfPoints; 
            public Delivery QuantityVariance;  
            public Pressure PressureTolerance;   
            public uint NumOfPointsMeasured;  
            public Fraction DelTargetAdjustment;  
            public Natural SampleCount; // load as demand (not seen in UI), use immutable as start value of SampleCountRemaining
            public Natural SampleCountRemaining;    // ongoing variable count down to zero
            
            public TimeStampLog LogStepData;  // stream to out-file
            public ErrorType Error;
        }
        #endregion

        bool m_IsActive = false;
        MDPDataSet _workingDataSet;
        MDPstate _MDPState;

        /// <summary>
        /// Building the working set here lets the properties that read _workingDataSet and
        /// _MDPState work before any Load or Execute.
        /// </summary>
        public MDPStep()  // Constructor
        {
            Construct_MDPTest();
        }

        public bool IsActive 
        { 
            get
            {
                return m_IsActive;
            }
        }


        #region  ==== *** Execute the MDP test, by invoking the run state-machine *** ===============================
        /// <summary>
        /// The session stored here is what ReportProgress later reports to. Prepare_MDP resets the
        /// data set and starts the sequence. m_IsActive is set true here and cleared only in
        /// ReportProgress when the run finishes.
        /// </summary>
        public override bool Execute(TestControl.aTestSession tsn)
        {
            this.session = tsn;
            base.Execute(tsn);
            Prepare_MDP();
            _MDPState = _MDPState.StartSeq();
            m_IsActive = true;
            return true;
        }

        /// <summary>
        /// Stop only forwards StopSeq to the current state; unsubscribing and closing the log
        /// happen in ReportProgress once the data set is marked finished.
        /// </summary>
        public override bool Stop()
        {
            _MDPState = _MDPState.StopSeq();
            return true;
        }

        public override string DelayRemaining
        {
            get
            {
                return _workingDataSet.DelayTimeRemaining.ToString();
            }
        }

        public override string CurrentDAQCount
        {
            get
            {
                return _workingDataSet.SampleCountRemaining.ToString();
            }
        }

        public string StateName
        {
            get
            {
                return _MDPState.Name;
            }
        }

        // Accesors to test completion
        public bool Completed { get { return _workingDataSet.IsFinished; } }

        // Generalise for display as countdown
        public Time MDPDelayRemaining { get { return _workingDataSet.DelayTimeRemaining; } }
        public Natural MDPSampleCountRemaining { get { return _workingDataSet.SampleCountRemaining; } }
        #endregion

        #region ===== TIE UP WITH EVENTS =========================
        /// <summary>
        /// Each handler passes its event to the current state and keeps the state it returns, so
        /// the state object alone decides the transition; Prepare_MDP subscribes these methods to
        /// the tick and DAQ events.
        /// </summary>
        public void StartSeq()
        {
            _MDPState = _MDPState.StartSeq();
        }

        public void StopSeq()
        {
            _MDPState = _MDPState.StopSeq();
        }

        public void NewDAQData()
        {
            _MDPState = _MDPState.NewDAQData();
        }

        public void NewDeliveryData()
        {
            _MDPState = _MDPState.NewDeliveryData();
        }

        public void TimeStep()
        {
            _MDPState = _MDPState.TimeStep();
        }

        public void SystemError()
        {
            _MDPState = _MDPState.SystemError();
        }
        #endregion


        #region ==== Initialisation for which DATA picked up from Base class and wrapped in _DataSet===============================
        private void Construct_MDPTest()
        {
            // A fresh data set and result list are made on every call and the state is reset to
            // idle. Of the edit flags, only the pulse width demand is left editable.
            _workingDataSet = new MDPDataSet();
            m_ResultSet = new List<ResultPoint>();
            _workingDataSet.ResultSet = m_ResultSet;

            _workingDataSet.ReportInfo = ReportProgress;
            _workingDataSet.PulseWidthDmnd = base.PulseWidthDemand;
            _workingDataSet.NumOfShotst = m_NumOfShotst;
            
            _workingDataSet.daq = DAQ.Instance();
           
            _MDPState = new MDPidleState(_workingDataSet);

            m_DAQDmndAllowEdit = false;
            m_DelayDmndAllowEdit = false;
            m_PressureDmndAllowEdit = false;
            m_PulseWidthDmndAllowEdit = true;
            m_SpeedDmndAllowEdit = false;
        }

        void Prepare_MDP()
        {
            // The results and both measured statuses are reset before a run, so values from an
            // earlier run are not shown as judged.
            m_ResultSet.Clear();
            MDPQuantityMeasuredStatus = TestResultState.NotYetEvaluated;
            MDPPulseWidthMeasuredStatus = TestResultState.NotYetEvaluated;
            // A log is opened only when none is held; Teardown_MDP closes it and sets it to null,
            // so the next run opens it again.
            if (_workingDataSet.LogStepData == null)
            {
                _workingDataSet.LogStepData = new TimeStampLog(System.IO.Path.Combine(ProgEnviron.LogFilesPath, "MDP.log"));
            }
            _workingDataSet.ManDataSet = ManDataSet;
            _workingDataSet.ResultSet = m_ResultSet;
            _workingDataSet.IsFinished = false;
            _workingDataSet.SpeedDmnd = SpeedDemand;
            _workingDataSet.PulseWidthDmnd = base.PulseWidthDemand;
            _workingDataSet.PressureDmnd = PressureDemand;
            // SampleCount and DelayTime take the base DAQ count and duration demand; their
            // Remaining counterparts are not set here.
            _workingDataSet.SampleCount = DAQCount;
            _workingDataSet.DelayTime = DurationDemand;     // base class

            _workingDataSet.MaxDecrement = m_MaxDecrement;
            _workingDataSet.MinDecrement = m_MinDecrement;
            _workingDataSet.MinPulseWidthDmnd = m_MinPulseWidthDmnd;
            _workingDataSet.QuantityVariance = m_DelVariance;
            _workingDataSet.PressureTolerance = m_PressureTol;
            _workingDataSet.MinNumberOfPoints = m_MinPoints;
            _workingDataSet.DelTargetAdjustment = m_DelIntervalTarget;
            // The point count and the error are cleared so each run starts at zero points with no
            // error.
            _workingDataSet.NumOfPointsMeasured = 0;
            _workingDataSet.Error = BaseStep.ErrorType.NoError;

            //  Initiate the timing tick event
            AppControl.AtOneSecond(this.TimeStep);
            //   Initiate the transient data reception
            daq.OnDAQUpDated += this.NewDAQData;
            // Each handler added with += here is removed in Teardown_MDP; calling Prepare_MDP
            // twice without a teardown in between adds each handler twice, and each event then
            // reaches the state machine twice.
            daq.OnQuantityUpDated += this.NewDeliveryData;
            // Initiate Error broadcast
            daq.OnSystemError += this.SystemError;

            // The state is rebuilt as idle on the current data set before the sequence is started.
            _MDPState = new MDPidleState(_workingDataSet);
            _MDPState = _MDPState.StartSeq();   //################ KICK START #######
        }

        void Teardown_MDP()
        {
            // Close the step log
            _workingDataSet.LogStepData.Close();
            // Clearing the reference makes Prepare_MDP open a new log on the next run.
            _workingDataSet.LogStepData = null;

            _workingDataSet.PulseWidthDmnd = base.PulseWidthDemand;

            // Shut down data reception and timing tick
            daq.OnQuantityUpDated -= this.NewDeliveryData;
            daq.OnDAQUpDated -= this.NewDAQData;
            AppControl.NotOneSecond(this.TimeStep);
            daq.OnSystemError -= this.SystemError;
        }
        #endregion

        #region ==== Control and mange IO between How to MDP STate Machine and MDP State Machine ==================================================   
        // Callback from the state machine
        void ReportProgress()
        {
            // These error fields are updated on every callback, finished or not, before the
            // session is told of an error. The text is the enum member name prefixed with "@",
            // for example "@Interlock".
            m_ErrorType = _workingDataSet.Error;
            // Convert.ToUInt16 throws OverflowException if the error value is negative or above
            // 65535.
            m_ErrorCode.Value = (uint)Convert.ToUInt16((_workingDataSet.Error));
            m_ErrorTxt.Value = "@" + System.Enum.GetName(typeof(ErrorType), (Convert.ToInt16(_workingDataSet.Error)));
            if (_workingDataSet.IsFinished)
            {
                // Teardown runs before StepStatus is set and before the session is told, so the
                // handlers are already removed when the session hears the step has ended.
                Teardown_MDP();
                m_IsActive = false;
                // A step that ends in error fails; otherwise its results are judged against their limits.
                StepStatus = (_workingDataSet.Error == ErrorType.NoError) ? TestResultState.Passed : TestResultState.Failed;
                if (_workingDataSet.Error != ErrorType.NoError)
                {
                    // The value onStepError leaves in retVal is not read afterwards.
                    bool retVal = false;
                    // Both branches report the error text; an interlock then halts the whole test,
                    // while any other error ends only this step.
                    if (_workingDataSet.Error == BaseStep.ErrorType.Interlock)
                    {
                        session.onStepError(ref retVal, ErrorTxt);
                        session.onTestHalt();//stop the test
                    }
                    else
                    {
                        session.onStepError(ref retVal, ErrorTxt);
                        session.onStepComplete();
                    }
                }
                else
                {
                    // The measured values come from the second-last point, so with five points
                    // index 3 is used. With fewer than two points nothing is set or judged, yet
                    // StepStatus keeps the Passed set above and the step still completes.
                    if (ResultSet.Count >= 2)
                    {
                        m_MDPQuantityMeasured.Value = _workingDataSet.ResultSet[ResultSet.Count - 2].Quantity;
                        m_MDPPulseWidthMeasured.Value = _workingDataSet.ResultSet[ResultSet.Count - 2].PulseWidthdmnd;
                        Judge(m_MDPPulseWidthMeasured, m_MDPPulseWidthLimit);
                        Judge(m_MDPQuantityMeasured, m_MDPQuantityLimit);
                    }
                    session.onStepComplete();
                }
            }
            else
            {
                // Progress is always reported as 100 percent, with its string form as the message.
                float percentComplete = (float)100.00;
                session.onReportProgress(percentComplete, percentComplete.ToString());
            }
        }
        #endregion        
    }
}
