using System;
using System.Linq;
using Torvomex.Library;
using Torvomex.Library.TestControl;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// BaseStep - hierarchically it is the root of the class tree for the 180 step 
    /// classes. It provides the framework 
    /// It inherets IResults but this interface is redundant as it is incomplete.
    /// It also provides the framwork for the output of data to the SINT file and data logging.
    /// </summary>
    public class BaseStep : ITestStep, IDataBlock, IResults
    {
        #region Nested Classes

        /// <summary>
        /// simply classifies the possible newuse errors..
        /// </summary>
        public enum ErrorType
        {
            /// <summary>
            /// Members keep their default numbering from 0. The coil step saves this number as
            /// ErrorCode and the member name after "@" as ErrorTxt. Reordering or inserting members
            /// therefore changes what result files record. NoError must stay first so that 0, the
            /// code Execute clears to, means no error.
            /// </summary>
            NoError,
            UserStop,
            Interlock,
            PressureTol,
            DelVariance,
            MinTestPoints,
            MinPulseWidthDmnd,
            MinPressureDmnd
        }

        #endregion

        #region Static - Data Block Index Labels

        public string BlockID
        {
            // Every step returns the same block label. Subclasses are told apart by StepTypeID,
            // which they override.
            get { return BlockName.TestStep; }            
        }

        public virtual string StepTypeID
        {
            get { return "BaseStep"; }
        }

        #endregion

        #region Static on machine data Handle - not for data file

        /// <summary>
        /// Locations of input data on test step screen. not to be used in the data file.
        /// </summary>
        public string DataPane { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// running cound for this step instance
        /// </summary>
        protected string m_DelayTimeCount ;

        /// <summary>
        /// last error classification reported by the step
        /// </summary>
        protected ErrorType m_ErrorType;


        private DAQ m_DAQ = DAQ.Instance() ;


        /// <summary>
        /// number of injector set to have been measured so far
        /// </summary>
        protected Natural m_CurrentDaqCount = new Natural(0.0, Natural.Units.count);


        /// <summary>
        /// approximation of the test duration time remaining
        /// </summary>
        protected Time m_SampleTimeRemaining = new Time(0.0, Time.Units.Milliseconds);


        /// <summary>
        /// does the ui allow editing of the particular demand - e.g the coil test should
        /// not allow pressure setting even if the step demands one. This could have 
        /// been set as 0 as a minimum in the step construction, but the this is intended to allow 
        /// for future where a step could allow a valve test at pressure.
        /// </summary>
        public bool m_PressureDmndAllowEdit = true;


        /// <summary>
        /// does the ui allow editing of the particular demand - e.g the coil test should
        /// not allow pressure setting even if the step demands one. This could have 
        /// been set as 0 as a minimum in the step construction, but the this is intended to allow 
        /// for future where a step could allow a valve test at pressure.
        /// </summary>
        public bool m_PulseWidthDmndAllowEdit = true;


        /// <summary>
        /// does the ui allow editing of the particular demand - e.g the coil test should
        /// not allow pressure setting even if the step demands one. This could have 
        /// been set as 0 as a minimum in the step construction, but the the this is intended to allow 
        /// for future where a step could allow a valve test at pressure.
        /// </summary>
        public bool m_SpeedDmndAllowEdit = true;


        /// <summary>
        /// does the ui allow editing of the particular demand - e.g the coil test should
        /// not allow pressure setting even if the step demands one. This could have 
        /// been set as 0 as a minimum in the step construction, but the this is intended to allow 
        /// for future where a step could allow a valve test at pressure.
        /// </summary>
        public bool m_DelayDmndAllowEdit = true;


        /// <summary>
        /// does the ui allow editing of the particular demand - e.g the coil test should
        /// not allow pressure setting even if the step demands one. This could have 
        /// been set as 0 as a minimum in the step construction, but the this is intended to allow 
        /// for future where a step could allow a valve test at pressure.
        /// </summary>
        public bool m_DAQDmndAllowEdit = true;



        #endregion // Fields

        #region Fields and items in data file
        //***fields and items in the data file

        private StatusItem m_stepStatus = new StatusItem("StepStatus");	// test executed and result true
        /// <summary>
        /// Error text and code are stored with the results, through LoadResults and StoreResults,
        /// not with the plan demands.
        /// </summary>
        protected SingleItem<string> m_ErrorTxt = new SingleItem<string>("ErrorTxt");
        protected SingleItem<uint> m_ErrorCode = new SingleItem<uint>("ErrorCode");


        // Step Data


        private StepDemand<EventRate> m_speedDemand = new StepDemand<EventRate>("Speed");
        private StepDemand<Time> m_pulsewidthDemand = new StepDemand<Time>("PulseWidth");
        private StepDemand<Pressure> m_pressureDemand = new StepDemand<Pressure>("Pressure");
        private StepDemand<Time> m_durationDemand = new StepDemand<Time>("Duration");

        // Manufacture stuff

        private StepDemand<Natural> m_DAQCount = new StepDemand<Natural>("DAQCount");


        /// <summary>
        /// This flag is stored before the manufacturer block. On load it decides whether that block
        /// is read at all.
        /// </summary>
        private SingleItem<bool> m_manDataPresent = new SingleItem<bool>("ManDataPresent");
        private SingleItem<int> m_StepID = new SingleItem<int>("StepID");

        private SingleItem<string> m_StepName = new SingleItem<string>("StepName");

        private ManufacturerData m_manData = new ManufacturerData();

        #endregion // Fields & data file items

        #region ITestStep Properties

        // The test step name.

        public string StepName
        {
            get
            {
                return m_StepName.Value;
            }
            set
            {
                m_StepName.Value = value;
            }
        }


        /// <summary>
        /// access to control of the control to start, stop and fetch time and run cound in real time.
        /// Inherets from a machine test general interface. Should not be made use of in the data file.
        /// </summary>
        public ISessionInfo session { get; set; } // assigned in the execute        

        /// <summary>
        /// is this step being exported@#$
        /// </summary>
        public bool IsPermitted { get; set; }

        /// <summary>
        /// is this step enabled. not used as yet. intended to enable disable a testplan step
        /// to enable it to perform functions such as calibration using set tests which cannot be changed by the user
        /// </summary>
        public bool IsEnabled { get; set;  }

        #endregion

        #region BaseStep Properties

        /// <summary>
        /// Subclasses reach the acquisition object through this property, for example to attach and
        /// detach event handlers.
        /// </summary>
        protected DAQ daq
        {
            get { return m_Daq; }
        }



        /// <summary>
        /// this step instance's count of the number of injector sets already measured.
        /// </summary>
        public virtual string CurrentDAQCount
        {
            get { return this.m_CurrentDaqCount.ToString(); }
        }

        /// <summary>
        /// test duration remaining (so running down from the commanded duration) .
        /// overriden in coil step
        /// </summary>
        public virtual string DelayRemaining
        {
            get { return this.m_DelayTimeCount; }
        }
        
        /// <summary>
        /// (ITEST::Time)
        /// return the delay time remaining.
        /// </summary>
        public virtual Time SampleTimeRemaining
        {
            get { return m_SampleTimeRemaining; }
        }

        /// <summary>
        /// Allows the screen to optionally disable entry of pressure demand. see comments
        /// at the member declaration for why this is not simply 0
        /// </summary>
        public bool PressureDmndAllowEdit
        {
            get { return m_PressureDmndAllowEdit; }
        }

        /// <summary>
        /// Allows the screen to optionally disable entry of pressure demand, see comments
        /// at the member declaration for why this is not simply 0
        /// </summary>
        public bool PulseWidthDmndAllowEdit
        {
            get { return m_PulseWidthDmndAllowEdit; }
        }

        /// <summary>
        /// Allows the screen to optionally disable entry of pressure demand, see comments
        /// at the member declaration for why this is not simply 0
        /// </summary>
        public bool SpeedDmndAllowEdit
        {
            get { return m_SpeedDmndAllowEdit; }
        }

        /// <summary>
        /// Allows the screen to optionally disable entry of pressure demand, see comments
        /// at the member declaration for why this is not simply 0
        /// </summary>
        public bool DelayDmndAllowEdit
        {
            get { return m_DelayDmndAllowEdit; }
        }


        /// <summary>
        /// Allows the screen to optionally disable entry of pressure demand, see comments
        /// at the member declaration for why this is not simply 0
        /// </summary>
        public bool DAQDmndAllowEdit
        {
            get { return m_DAQDmndAllowEdit; }
        }


        #endregion

        #region BaseStep Properties - data file

        /// <summary>
        /// This parameter is set when a step finishes if a fail is detected. it references a string which should be
        /// written with the fail description. Typically an injector did not complete a nq shot or no needle 
        /// valve motion had occurred. this is fatal so may not allow completion/measurement of the 
        /// subsequent set(s).
        /// </summary>
        public TestResultState StepStatus // (itest::bool)
        {
            get { return m_stepStatus.Value; }
            set { m_stepStatus.Value = value; }
        }

        /// <summary>
        /// new alternate error record using an unsigned word and text messages 
        /// (each string is derived at build time from a code in the list stored in the baseclass onwards).
        /// </summary>
        public string ErrorTxt     // (itest::string)
        {
            get { return m_ErrorTxt.Value; }
            set { m_ErrorTxt.Value = value; }
        }

        /// <summary>
        /// his forms a code assigned to the appropriate message. See as example codes "@163" in W2404 code.
        /// </summary>
        public uint ErrorCode      // (itest::uint)
        {
            get { return m_ErrorCode.Value; }
            set { m_ErrorCode.Value = value; }
        }



        /// <summary>
        /// this parameter could be more completely be defined by throwing exceptions but here wquick to implement as enum 
        /// with no parameter capability.
        /// </summary>
        public ErrorType Error
        {
            // Read-only here. Subclasses set m_ErrorType when a run reports its outcome.
            get { return m_ErrorType; }
        }
        //************************ data tags

        /// <summary>
        /// (ITEST::EventRate())
        /// This item is executed by each step which could possibly want it, even if only in the
        /// context Engine On when idling to the DAQ. If not from config then fail and exit 
        /// gracefulley but on Electrical Injector this defaults to the cummon rail demands...
        /// This must be processed by the respective controller code unit. 
        /// </summary>
        public EventRate SpeedDemand
        {
            get { return m_speedDemand.Value; }
            set { m_speedDemand.Value = value; }
        }

        /// <summary>
        /// (ITEST::Time) 
        /// pulsewidth that should be demanded for servo driven steps - but could read back a configured value
        /// if constant or from the manufacture data set if the TOQ is in use.
        /// </summary>
        public virtual Time PulseWidthDemand
        {
            get { return m_pulsewidthDemand.Value; }
            set { m_pulsewidthDemand.Value = value; }
        }

        /// <summary>
        /// (ITEST::Presssure)
        /// Commanded Pressure read only so some steps dont allow for editting. This pressure must be 
        /// the value commanded to the pump or surrogate steps such as force balance which does not act on the rail.
        /// </summary>
        public virtual Pressure PressureDemand
        {
            get { return m_pressureDemand.Value; }
            set { m_pressureDemand.Value = value; }
        }

        /// <summary>
        /// (ITEST::Time)
        /// Duration rundown required. This item is executed by each step which could possibly want
        /// it, even if only in the context Engine On when idling to the DAQ. if 0 step must use configured value
        /// or otherwise prompt user (so step can have its own limits on test duration).
        /// Gets overwritten with the programmed (demanded) test duration remaining
        /// </summary>
        public Time DurationDemand
        {
            get { return m_durationDemand.Value; }
            set { m_durationDemand.Value = value; }
        }

        /// <summary>
        /// (ITEST::Natural) Number of injector sets = shots to be executed (or times to execute eg 
        /// relay switching) - live parameter assumes becomes counts remaining.
        /// May become count of injector sets measured ore may instead be counts remaining, either way its not
        /// strictly the number of true DAQ's (or DAQ's remaining).
        /// </summary>
        public Natural DAQCount
        {
            get { return m_DAQCount.Value; }
            set { m_DAQCount.Value = value; }
        }

        /// <summary>
        /// a comes line, data held in a step instance only needed until the step is finished 
        /// with. Defined in this i/f to avoid having to have an intermediat class to hold the manufacturing 
        /// data by exposing it here.
        /// </summary>
        public bool ManDataPresent
        {
            // Changes only through the ManDataSet setter or Load, so it cannot disagree with the
            // attached data by direct assignment.
            get { return m_manDataPresent.Value; }
        }

        /// <summary>
        /// (ITEST::Natural) internal tag to enable lookup in data file blocks. 
        /// </summary>
        public int StepID         // not in the current ITest..
        {
            get { return m_StepID.Value; }
            set { m_StepID.Value = value; }
        }

        /// <summary>
        /// (Class ManufacturData set in its own header)
        /// this most be fetched to make use of nonstd above options instead of just using global settings
        /// HEUI175 had an embedded process to rebuild the SINT filw correctly after accessing driver info
        /// and some other items from hardware. if further edits are needed in the run time version a new
        /// cAdjust object should be created(?) to avoid overwriting the original settings profile.
        /// </summary>
        public ManufacturerData ManDataSet
        {
            get { return m_manData; }
            set 
            {
                m_manData = value;
                // Keeps the presence flag in step with the data. Assigning null makes Store skip
                // the manufacturer block, and the next Load then uses the plan default.
                m_manDataPresent.Value = m_manData != null;
            }
        }
        //************************************* data file setup
        #endregion

        #region BaseStep Methods in runtime modeused ITest Currently

        /// <summary>
        /// New load
        /// </summary>
        public virtual bool Load(XmlDatFile xfile, string segAddr)
        {

            // Load the step information.

            bool Result = m_manDataPresent.Load(xfile, segAddr);
            // The presence flag has to be loaded first, because it decides below whether a
            // manufacturer block exists. Each later item loads only while every earlier one
            // succeeded. After the first failure the remaining items keep their current values and
            // false is returned.
            Result = Result && m_StepID.Load(xfile, segAddr);
            Result = Result && m_StepName.Load(xfile, segAddr);

            // Load the Manufacturing data or Use Default Settings, load as overriding settings.

            if (m_manDataPresent.Value)
            {
                // Read only when the flag says a block was stored. Store writes the block under
                // the same condition.
                Result = Result && m_manData.Load(xfile, segAddr);
            }
            else
            {
                // Without a stored block, the step takes the test plan's default manufacturer
                // data.
                m_manData = AppDat.TestPlan.ManDataDefault;
            }

            Result = Result && m_speedDemand.Load(xfile, segAddr);
            Result = Result && m_pulsewidthDemand.Load(xfile, segAddr);
            Result = Result && m_pressureDemand.Load(xfile, segAddr);
            Result = Result && m_durationDemand.Load(xfile, segAddr);
            Result = Result && m_DAQCount.Load(xfile, segAddr);
            
            // Pressure read from the file is capped at the machine's upper demand limit, so a
            // stored value above it loads as the limit itself. Only the upper bound is checked;
            // lower values pass unchanged.
            if (m_pressureDemand.Value > MachineLimits.PressureDmndLimits.Upper)
            {
                m_pressureDemand.Value = MachineLimits.PressureDmndLimits.Upper;
            }

            return Result;
        }



        /// <summary>
        /// New store
        /// </summary>
        public virtual bool Store(XmlDatFile xfile, string segAddr)
        {
            // Load the step information.

            bool Result = m_manDataPresent.Store(xfile, segAddr);
            // Same order and short-circuit rule as Load: after the first failed write the
            // remaining items are not written and false is returned.
            Result = Result && m_StepID.Store(xfile, segAddr);
            Result = Result && m_StepName.Store(xfile, segAddr);

            // Load the Manufacturing data or UseDefault settings, load as overriding settings.

            if (m_manDataPresent.Value)
            {
                // Written only while manufacturer data is attached. A step whose ManDataSet was
                // set to null stores no block and later reloads with the plan default.
                Result = Result && m_manData.Store(xfile, segAddr);
            }

            Result = Result && m_speedDemand.Store(xfile, segAddr);
            Result = Result && m_pulsewidthDemand.Store(xfile, segAddr);
            Result = Result && m_pressureDemand.Store(xfile, segAddr);
            Result = Result && m_durationDemand.Store(xfile, segAddr);
            Result = Result && m_DAQCount.Store(xfile, segAddr);

            return Result;
        }





        /// <summary>
        /// write new data base step section with tag="StepResult"> 
        /// </summary>
        /// <param name="xfile">file to read</param>
        /// <param name="segAddr">segment address reference</param>
        /// <returns>true if no error</returns>
        public virtual bool LoadResults(XmlDatFile xfile, string segAddr)
        {
            // Read in the same order StoreResults writes them. A failed item stops the rest from
            // loading.
            bool Result = m_ErrorTxt.Load(xfile, segAddr); // (itest::string)
            Result = Result && m_ErrorCode.Load(xfile, segAddr); // (itest::uint)
            Result = Result && m_stepStatus.Load(xfile, segAddr); // (itest::bool)
            return Result;
        }



        /// <summary>
        /// write new data base step section 
        /// </summary>
        /// <param name="xfile">file to read</param>
        /// <param name="segAddr">segment address reference</param>
        /// <returns>true if no error</returns>
        public virtual bool StoreResults(XmlDatFile xfile, string segAddr)
        {

            bool Result = m_ErrorTxt.Store(xfile, segAddr);
            Result = Result && m_ErrorCode.Store(xfile, segAddr);
            Result = Result && m_stepStatus.Store(xfile, segAddr);
            
            return Result;
        }


        /// <summary>
        /// Marks a result passed or failed against its limit. A failed result fails the step.
        /// </summary>
        protected void Judge<T>(StepResult<T> result, StepLimit<T> limit)
        {
            result.Status = limit.InRange(result.Value) ? TestResultState.Passed : TestResultState.Failed;
            if (result.Status == TestResultState.Failed) StepStatus = TestResultState.Failed;
        }

        /// <summary>
        /// Common instance variables - most run time instance variables should be read in each 
        /// concrete instance's own load below, but those common to all are read here.
        /// should really ought to be a copy constructor of the below base items used all over the geenral
        /// </summary>
        /// <param name="stepobj">
        /// source version of all of the properties we wish to copy
        /// </param>
        /// <returns>
        /// nominally true for error trap compatibility
        /// </returns>
        public virtual bool Import(ITestStep stepobj)
        {
            // stepobj must be a v1.BaseStep, because its members are read directly below.
            v1.BaseStep aStep = stepobj as v1.BaseStep;

            // source is v1.basestep!

            // early data - outdated 

            this.StepStatus = aStep.StepStatus;
            this.SpeedDemand = aStep.SpeedDemand;
            this.PulseWidthDemand = aStep.PulseWidthDemand;
            this.PressureDemand = aStep.PressureDemand;            

            //**** hand constructed below here - follows TEst Plan A259 wher these are first coined

            this.DurationDemand = aStep.DurationDemand;
            // This goes through the setter, so ManDataPresent also becomes false and Store will
            // omit the manufacturer block.
            this.ManDataSet = null;
            this.StepID = 0;
            // A fixed count of one injector set and a step ID of 0 replace whatever this instance
            // held.
            this.DAQCount = new Natural(1.0, Natural.Units.count) ;
            this.m_StepName.Value = aStep.StepName ;

            return true;
        }

        /// <summary>
        /// start a test - called from prepare. not to be used in servo steps which can teardown and resetup test
        /// </summary>
        public virtual bool Execute(aTestSession tsn)
        {
            // Stop uses the session stored here, so Execute must have run before Stop is called.
            this.session = tsn ; 

            //***ugly populating running results variables - these data file items do not need resetting in 
            // each case
            m_CurrentDaqCount = m_DAQCount.Value ;
            // The running count starts from the demanded DAQ count. Error fields are cleared so a
            // rerun does not show the previous run's outcome. Code 0 corresponds to
            // ErrorType.NoError.
            ErrorCode = 0;
            ErrorTxt = String.Empty;


            return true ;
        }

        /// <summary>
        /// is triggered as its own callback function by the AppControl when the test step ends. Stuff in here is to only be executed once per run
        /// and can do such things as commsnd a window closed  at end of step.
        /// </summary>
        protected virtual void StepComplete()
        {
        }

        /// <summary>
        /// hit stop button
        /// invokes default test halt as defined on the winform opject. To be overriden
        /// </summary>
        public virtual bool Stop()
        {
            // The default halts the whole test through the session. CoilStep overrides this to end
            // the run through its state machine instead.
            session.onTestHalt() ;
            return true;
        }

        #endregion // BaseStep Methods (ITestStep)

        #region BaseStep Class Methods NonTest specific

        /// <summary>
        /// Not method overriden for servo.
        /// </summary>
        public virtual void DAQ_OnUpDateDAQData()
        {

        }

        #endregion // WQStep Methods


        #region member access

        private DAQ m_Daq = DAQ.Instance();


        #endregion // member access


    }
}
