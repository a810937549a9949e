using System;
using System.Linq;
using System.Windows.Forms;
using Torvomex.Library;
using Torvomex.Library.TestControl;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Non servo pulsed coil test - Tests real function of circuit drivers and solenoids.
    /// </summary>
    public class CoilStep : BaseStep
    {

        #region State machine CoilData Set - Current only for this step

        /// <summary>
        /// The report state depending on progress in the finite state machine.
        /// </summary>
        public delegate void StateReportFn();

        /// <summary>
        /// This class may need to be made into partial classes with attribute wrappers to avoid some of the 
        /// items here being serialized in the testsession logs.
        /// </summary>
        public class CoilDataSet
        {
            /// <summary>
            /// Shared between the step and its states. The states write results, IsFinished and
            /// Error, and call ReportInfo. The step reads the outcome back in ReportProgress.
            /// </summary>
            public StateReportFn ReportInfo;
            public bool IsFinished;
            public TestResultState OverallResult;
            public DAQ daq;

            public Time DelayTime;
            public Time DelayTimeRemaining;
            public Natural NumOfShotst;
            public EventRate SpeedDemand;
            public Time PulseWidthDemand;
            public Pressure PressureDemand;
            public Natural SampleCount;
            public Natural SampleCountRemaining;
            public ManufacturerData ManDataSet = new ManufacturerData();
            /// <summary>
            /// Replaced in Construct_CoilTest by the step's own array, so the states write straight
            /// into the step's results.
            /// </summary>
            public Results[] ResultData = new Results[MaxNumOfCoils];

            public BaseStep.ErrorType Error ; 
        }


        #endregion

        #region Coil Step - constants, member variables and accessors

        // -- Strings used as data file labels for each nonstd sub step....
        private const string N_Resistance   = "Resistance" ;
        private const string N_Inductance   = "Inductance" ;



        private const string N_Coil = "Coil";
        /// <summary>
        /// Sets the size of the limit and result arrays. Load, Store and the results methods loop
        /// to AppDat.NumOfCoils over these arrays, so that count must not exceed this value.
        /// </summary>
        private const int MaxNumOfCoils = 2;
        private StepLimit<Resistance>[] m_ResistanceLimit;
        private StepLimit<Inductance>[] m_InductanceLimit;


        public override string StepTypeID
        {
            get { return N_Coil; }
        }

        #region member access

        public StepLimit<Resistance> ResistanceLimit(int Chan)
        {
            // Chan is zero-based, from 0 to MaxNumOfCoils - 1.
            return m_ResistanceLimit[Chan];
        }

        public void ResistanceLimit(int Chan, SIBounds<Resistance> Value)
        {
            m_ResistanceLimit[Chan].Limits = Value;
        }

        public void ResistanceLimit(int Chan, Fraction Value)
        {
            m_ResistanceLimit[Chan].Tolerance = Value;
        }


        public StepLimit<Inductance> InductanceLimit(int Chan)
        {
            return m_InductanceLimit[Chan];
        }

        public void InductanceLimit(int Chan, SIBounds<Inductance> Value)
        {
            m_InductanceLimit[Chan].Limits = Value;
        }

        public void InductanceLimit(int Chan, Fraction Value)
        {
            m_InductanceLimit[Chan].Tolerance = Value;
        }



        /// <summary>
        /// The number of shots is fixed at 10. It is neither loaded nor stored.
        /// </summary>
        Natural m_NumOfShotst = new Natural(10, Natural.Units.count);

        public Results[] ResultSet
        {
            get
            {
                return m_ResultSet;
            }
        }
        Results[] m_ResultSet = new Results[MaxNumOfCoils];

        #region Results Accessor

        /// <summary>
        /// Initialiser for all results of all subordinate steps is done in Construct_CoilTest
        /// as re accessing the data file will overwrite this value with the actual result.
        /// </summary>

        public Resistance MeasuredResistance(int index)
        {
            return m_ResultSet[index].MeasuredResistance.Value;
        }

        public void MeasuredResistance(int index, Resistance Value)
        {
            m_ResultSet[index].MeasuredResistance.Value = Value;
        }

        public TestResultState MeasuredResistanceStatus(int index)
        {
            return m_ResultSet[index].MeasuredResistance.Status;
        }

        public void MeasuredResistanceStatus(int index, TestResultState Status)
        {
            m_ResultSet[index].MeasuredResistance.Status = Status;
        }

        public Inductance MeasuredInductance(int index)
        {
            return m_ResultSet[index].MeasuredInductance.Value;
        }

        public void MeasuredInductance(int index, Inductance Value)
        {
            m_ResultSet[index].MeasuredInductance.Value = Value;
        }

        public TestResultState MeasuredInductanceStatus(int index)
        {
            return m_ResultSet[index].MeasuredInductance.Status;
        }

        public void MeasuredInductanceStatus(int index, TestResultState Status)
        {
            m_ResultSet[index].MeasuredInductance.Status = Status;
        }

        #endregion Results Accessors

        #endregion // member access

        #endregion

        #region Load / Store Methods

        /// <summary>
        /// New coil Dataset load
        /// </summary>
        public override bool Load(XmlDatFile xfile, string segAddr)
        {
            bool Result = base.Load(xfile, segAddr);

            string workingSegAddr;
            for (int i = 0; i < AppDat.NumOfCoils; i++)
            {
                // Coil blocks are numbered from 1, so array slot 0 is stored under index 1 and
                // slot 1 under index 2.
                workingSegAddr = BlockAddr.Indexed(segAddr, N_Coil, i + 1);
                Result = Result && m_ResistanceLimit[i].Load(xfile, workingSegAddr);
                Result = Result && m_InductanceLimit[i].Load(xfile, workingSegAddr);
            }

            // no pressure etc but inherit sort of standard settings for now
            PulseWidthDemand = new Time(3000, Time.Units.Milliseconds);
            // These demands are forced after base.Load, so whatever the file held is replaced,
            // including the already capped pressure. The forced values are 3000 ms pulse width, 0
            // bar and 2000 per second.
            PressureDemand = new Pressure(0, Pressure.Units.bar);
            // Duration is raised to at least the machine's electrical duration. A longer stored
            // duration is kept.
            if (DurationDemand < Machineinfo.ElectricalDuration)
            {
                DurationDemand = Machineinfo.ElectricalDuration;
            }
            SpeedDemand = new EventRate(2000, EventRate.Units.ips);

            // ui settings
            m_DAQDmndAllowEdit = false;
            // Together with the line above, this locks every demand on screen, since Load
            // overwrites them on every read anyway.
            m_DelayDmndAllowEdit = false;
            m_PressureDmndAllowEdit = false;
            m_PulseWidthDmndAllowEdit = false;
            m_SpeedDmndAllowEdit = false;

            return Result;
        }

        /// <summary>
        /// New coil Dataset store.
        /// </summary>
        public override bool Store(XmlDatFile xfile, string segAddr)
        {
            // Base demands are written first. They are the forced values set by Load, not what the
            // file originally held.
            bool Result = base.Store(xfile, segAddr);
            string saveSegAddr; // generic block to be edited with index

            for (int i = 0; i < AppDat.NumOfCoils; i++)
            {
                saveSegAddr = BlockAddr.Indexed(segAddr, N_Coil, i + 1);
                Result = Result && m_ResistanceLimit[i].Store(xfile, saveSegAddr);
                Result = Result && m_InductanceLimit[i].Store(xfile, saveSegAddr);
            }


            return Result;

        }
        #endregion


        /// <summary>
        /// Load(from a group) the test measeurement - how does this compare with the load base step. This is really loading
        /// the sub ste results and stepstatus is allpresent and not for the whole step
        /// </summary>
        public override bool LoadResults(XmlDatFile xfile, string segAddr)
        {
            // Here load a complex nested set of results.

            bool Result = base.LoadResults(xfile, segAddr);

            string saveSegAddr; // generic bloc, needs fixing

            for (int i = 0; i < AppDat.NumOfCoils; i++)
            {
                saveSegAddr = BlockAddr.Indexed(segAddr, N_Coil, i + 1);
                // Results use the same 1-based coil blocks as the limits.
                Result = Result && m_ResultSet[i].MeasuredResistance.Load(xfile, saveSegAddr);
                Result = Result && m_ResultSet[i].MeasuredInductance.Load(xfile, saveSegAddr);
            }
            return Result;
        }

        /// <summary>
        /// Load the test measeurement - how does this compare with the load base step
        /// </summary>
        public override bool StoreResults(XmlDatFile xfile, string segAddr)
        {
            // Here load a complex nested set of results.

            bool Result = base.StoreResults(xfile, segAddr);
            string saveSegAddr;

            for (int i = 0; i < AppDat.NumOfCoils; i++)
            {
                saveSegAddr = BlockAddr.Indexed(segAddr, N_Coil, i + 1);
                Result = Result && m_ResultSet[i].MeasuredResistance.Store(xfile, saveSegAddr);
                Result = Result && m_ResultSet[i].MeasuredInductance.Store(xfile, saveSegAddr);
            }
            return Result;
        }

        /// <summary>
        /// copy important members from a completed instance back into this instance before
        /// it goes out of scope and is destructed.
        /// </summary>
        /// <param name="stepobj"></param>
        /// <returns></returns>
        public override bool Import(ITestStep stepobj)
        {
            // Lots of typing (and awful but might not be used) but if v2 item definedbut never set in v1 
            // it can lead to inchaorent data on store
            v1.BaseStep aStep = stepobj as HEUI180.TestPlanA259.v1.BaseStep;

            // Runs over all MaxNumOfCoils slots, not AppDat.NumOfCoils, so every slot gets limits
            // and cleared results.
            for (int i = 0; i < MaxNumOfCoils; i++)
            {
                m_ResistanceLimit[i] = aStep.ResistanceLimit(i);
                m_InductanceLimit[i] = aStep.InductanceLimit(i);

                MeasuredResistance(i, new Resistance(0, (Resistance.Units)(m_ResistanceLimit[i].Limits.Lower.Unit))); // its nominal - limits could be negative
                MeasuredInductance(i,new Inductance(0, (Inductance.Units)(m_InductanceLimit[i].Limits.Lower.Unit)));
                // Status none marks a coil as not yet measured.
                MeasuredResistanceStatus(i, TestResultState.none);
                MeasuredInductanceStatus(i, TestResultState.none);
            }
            // Runs last. It sets the common demands and detaches the manufacturer data.
            return base.Import(stepobj);
        }

        /// <summary>
        /// initial constructor for base step, does not preserve last config. unclear why this was coded this way on 
        /// cond sig step
        /// </summary>
        public CoilStep()
        {
            // The arrays must exist before Load, Import or any accessor indexes them.
            Construct_CoilTest();
        }

        #region Structures

        /// <summary>
        /// pack Coil test measure results.
        /// Defined in the CondSig test class as may not be the same format on all steps that measure signals
        /// This value is not currently written to heui175 sint files, and still defines limits in the structure.
        /// </summary>
        public struct Results
        {
            public StepResult<Resistance> MeasuredResistance;
            public StepResult<Inductance> MeasuredInductance;
        }



        #endregion // Structures

        private bool m_IsActive = false;

        public bool IsActive
        {
            get
            {
                return m_IsActive;
            }
        }

        #region Tests Methods

        /// <summary>
        /// Called by schedule state machine to construct this test step
        /// </summary>
        /// <param name="tsn"></param>
        /// <returns></returns>
        public override bool Execute(aTestSession tsn)
        {
            // base.Execute clears the error fields and seeds the count before Prepare_Coil starts
            // the state machine.
            session = tsn;
            base.Execute(tsn);
            Prepare_Coil();
            m_IsActive = true;
            return true;
        }


        /// <summary>
        /// delay times remaining running down.
        /// </summary>
        public override string DelayRemaining
        {
            // Read from the data set the states maintain, not from the base field.
            get { return _workingDataSet.DelayTimeRemaining.ToString(); }
        }

        /// <summary>
        /// remaining counts.
        /// </summary>
        public override string CurrentDAQCount
        {
            get { return _workingDataSet.SampleCountRemaining.ToString(); }
        }




        #endregion // Methods

        #region Overriden Class Methods

        /// <summary>
        /// hit stop button
        /// HOW DOES THIS FIT IN WITH TEARDOWN - DOES THIS OVERRIDE THE OTHER CALLBACKS ????!
        /// </summary>
        public override bool Stop()
        {
            // Passed to the current state rather than halting the session directly, so the state
            // decides how the run ends.
            StopSeq();
            return true;
        }

        /// <summary>
        /// last thing to do when all steps complete. stuff which must be done once at the end of step - eg session shutdownetc
        /// </summary>
        protected override void StepComplete()
        {
            base.StepComplete();                      

        }

        #endregion // Overriden Class Methods

        #region Code Specific

        // moved between jet is acceptable/jet is not acceptable screens in 180 testapp.

        #endregion // Code Specific

        #region Class WQStep4 Methods

        #region CoilStep Methods - state machine driven internals




        public string StateName
        {
            get
            {
                return _CoilState.Name;
            }
        }

        public bool Completed
        {
            get
            {
                return _workingDataSet.IsFinished;
            }
        }

        #region FSM methods

        /* Methods of runtime: Start, Stop, NewDAQData, TimeStep ---------------- */
        public void StartSeq()
        {
            // Each event returns the next state, which replaces the current one. The same applies
            // to the methods below.
            _CoilState = _CoilState.StartSeq();
        }

        public void StopSeq()
        {
            _CoilState = _CoilState.StopSeq();
        }

        public void NewDAQData()
        {
            _CoilState = _CoilState.NewDAQData();
        }

        public void TimeStep()
        {
            _CoilState = _CoilState.TimeStep();
        }

        public void SystemError()
        {
            _CoilState = _CoilState.SystemError();
        }


        #endregion // FSM methods

        #endregion // Methods used by the Coil states

        #region Construct-Teardown State Machines

        /// <summary>
        /// Setup Components, called by constructor in step.
        /// </summary>
        private void Construct_CoilTest()
        {
            m_ResultSet = new Results[MaxNumOfCoils];
            m_ResistanceLimit = new StepLimit<Resistance>[MaxNumOfCoils];
            m_InductanceLimit = new StepLimit<Inductance>[MaxNumOfCoils];

            for (int k = 0; k < MaxNumOfCoils; k++)
            {
                // Assigning through the array element updates the stored struct in place. A local
                // copy of Results would leave the array unchanged.
                m_ResultSet[k].MeasuredResistance = new StepResult<Resistance>(N_Resistance);
                m_ResultSet[k].MeasuredInductance = new StepResult<Inductance>(N_Inductance);
                m_ResistanceLimit[k] = new StepLimit<Resistance>(N_Resistance);
                m_InductanceLimit[k] = new StepLimit<Inductance>(N_Inductance);
            }

            // inject this to.
            _workingDataSet = new CoilDataSet();

            _workingDataSet.ReportInfo = new StateReportFn(ReportProgress);
            _workingDataSet.daq = DAQ.Instance();
            // The data set shares this array, so results written by the states appear in
            // ResultSet. m_ResultSet must not be replaced after this point.
            _workingDataSet.ResultData = m_ResultSet;
            _CoilState = new CoilIdleState(_workingDataSet);
        }


        private void Prepare_Coil()
        {
            // Demands are copied into the data set on every run, after base.Execute. Assigning a
            // new demand to the step after the start does not reach the running states.
            _workingDataSet.ManDataSet = ManDataSet;
            _workingDataSet.IsFinished = false;
            _workingDataSet.SampleCount = DAQCount;
            _workingDataSet.DelayTime = DurationDemand;
            _workingDataSet.NumOfShotst = m_NumOfShotst;
            _workingDataSet.SpeedDemand = SpeedDemand;
            _workingDataSet.PulseWidthDemand = PulseWidthDemand;
            _workingDataSet.PressureDemand = PressureDemand;

            // wire daqdata and systemerror.
            AppControl.AtOneSecond(new AppControl.OnOneSecond(TimeStep));
            // Handlers are added on every run. Teardown_Coil removes them when the run finishes;
            // otherwise a second run would receive each event twice.
            daq.OnDAQUpDated += new DAQ.DAQDataEventHandler(NewDAQData);
            daq.OnSystemError += new DAQ.SystemErroreEventHandler(SystemError);


            // Reset to idle before starting, so a rerun begins from the same point whatever state
            // the previous run ended in.
            _CoilState = new CoilIdleState(_workingDataSet);
            _CoilState = _CoilState.StartSeq();
        }


        private void Teardown_Coil()
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // handler added in Prepare_Coil.
            daq.OnDAQUpDated -= new DAQ.DAQDataEventHandler(NewDAQData);
            AppControl.NotOneSecond(new AppControl.OnOneSecond(TimeStep));
            daq.OnSystemError -= new DAQ.SystemErroreEventHandler(SystemError);
        }

        /// <summary>
        /// Called by state change call back run.
        /// </summary>
        private void ReportProgress()
        {
            // Invoked by the states through ReportInfo.
            m_ErrorType = _workingDataSet.Error;
            // The code is the enum's number and the text is its name after "@". For example,
            // PressureTol gives 3 and "@PressureTol", and NoError gives 0 and "@NoError". Both are
            // updated on every report, finished or not, before the session is told of an error.
            m_ErrorCode.Value = (uint)Convert.ToUInt16(_workingDataSet.Error);
            m_ErrorTxt.Value = "@" + Enum.GetName(typeof(ErrorType), Convert.ToInt16(_workingDataSet.Error));
            if (_workingDataSet.IsFinished)
            {
                // Detached first, so no further tick, data or error event drives a finished
                // machine.
                Teardown_Coil();
                m_IsActive = false;
                // A step that ends in error fails; otherwise its results are judged against their limits.
                StepStatus = (_workingDataSet.Error == ErrorType.NoError) ? TestResultState.Passed : TestResultState.Failed;
                for (int i = 0; i < AppDat.NumOfCoils; i++)
                {
                    Judge(m_ResultSet[i].MeasuredResistance, m_ResistanceLimit[i]);
                    Judge(m_ResultSet[i].MeasuredInductance, m_InductanceLimit[i]);
                }

                if (_workingDataSet.Error != ErrorType.NoError)
                {
                    bool fail = false;
                    // An interlock halts the whole test. Any other error is reported and the step
                    // completes, so the test carries on with the next step.
                    if (_workingDataSet.Error == ErrorType.Interlock)
                    {
                        session.onStepError(ref fail, ErrorTxt);
                        session.onTestHalt(); // stops from the UI must stop
                    }
                    else
                    {
                        session.onStepError(ref fail, ErrorTxt);
                        session.onStepComplete();// but not stops from internal faults
                    }
                }
                else
                {
                    session.onStepComplete();
                }
            }
            else
            {
                // here nothing
                float percent = 100.0F;
                // While unfinished, progress is always reported as 100 percent, with the text
                // "100".
                session.onReportProgress(percent, percent.ToString());               

            }
        }


        #endregion // CoilStep Methods - state machine driven internals

        #region Member Variables


        private CoilDataSet _workingDataSet;
        private CoilState _CoilState;

        #endregion // Member Variables

        #endregion // Methodss
    }
}
