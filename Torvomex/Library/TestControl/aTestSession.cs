using System;
using System.ComponentModel;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// A Test Session class providing the front-end management of test plans.
    /// Typically referenced by UI components managing the interaction with the test operative.
    /// </summary>
    public abstract class aTestSession : ISessionInfo
    {
        // Class Typedefs
        // ===========================================================

        /// <summary>
        /// Advises the user interface that a new test step is selected. 
        /// </summary>
        /// <param name="sender">Originating issuer of event call.</param>
        /// <param name="stepNo">The number of the step selected.</param>
        public delegate void StepSelectedFn(object sender, int stepNo);

        /// <summary>
        /// Advises (automatic mode) the user interface of from a new test step started. 
        /// </summary>
        /// <param name="sender">Originating issuer of event call.</param>
        public delegate void StepStartedFn(object sender);

        /// <summary>
        /// Advises (automatic mode) the user interface that a new test step has completed. 
        /// </summary>
        /// <param name="sender">Originating issuer of event call.</param>
        /// <param name="stepNo">The number of the step completed.</param>
        public delegate void StepCompletedFn(object sender, int stepNo);

        /// <summary>
        /// Advises the user interface that the current test step has a fault. 
        /// </summary>
        /// <param name="sender">Originating issuer of event call.</param>
        /// <param name="errmsg">Description of the fault.</param>
        public delegate void StepFaultFn(object sender, string errmsg);

        /// <summary>
        /// Advises the user interface of current step progress.
        /// </summary>
        /// <param name="sender">Originating issuer of event call.</param>
        /// <param name="percent">A the current percent progress.</param>
        /// <param name="msg">Additional information on the current status.</param>
        public delegate void StepProgressFn(object sender, float percent, String msg);

        /// <summary>
        /// Advises the user interface that test plan is (auto) starting.
        /// </summary>
        /// <param name="sender">Originating issuer of event call.</param>
        public delegate void TestStartedFn(object sender);
        
        /// <summary>
        /// Advises the user interface that test plan is complete.
        /// </summary>
        /// <param name="sender">Originating issuer of event call.</param>
        public delegate void TestCompletedFn(object sender);
        
        /// <summary>
        /// Provides a list of the status codes returned from a test session.
        /// </summary>
        public enum SessionStatus
        {
            /// <summary>
            /// No session in progress. OK.
            /// </summary>
            Idle,

            /// <summary>
            /// Testplan not registered/available.
            /// </summary>
            NoTestplan,

            /// <summary>
            /// The registered testplan contains no steps (empty).
            /// </summary>
            NotLoaded,

            /// <summary>
            /// Request to select a step number out of the current testplan range.
            /// </summary>
            OutOfRange,

            /// <summary>
            /// The current step is already selected.
            /// </summary>
            AlreadySelected,

            /// <summary>
            /// The current step is currently active. The session is waiting for step to complete.
            /// </summary>
            StepActive,

            /// <summary>
            /// The manual or automatic execution of the current test plan has been halted by a fault.
            /// </summary>
            StepHalted,

            /// <summary>
            /// The automatic execution of the test plan was halted by a fault (fatal).
            /// </summary>
            TestHalted
        }
        // ===========================================================

        private ITestPlan       m_tstPlan;              // The active test plan
        /// <summary>
        /// Step numbers are 1-based. Zero means no step has been selected yet, and
        /// UpdatePlanProgress then leaves the step name text untouched.
        /// </summary>
        private int             m_stepNumber;           // The current step number
        private ITestStep       m_currentStep;          // The current step

        /// <summary>
        /// Set only by Run once its first step has started. Cleared by Stop, onTestHalt, or when an
        /// auto run finds no further step. GetNextStep advances only while this is true.
        /// </summary>
        private bool            m_testActive;           // Indicates that test plan is active
        /// <summary>
        /// While true, CanNavigate refuses every selection, so the current step cannot change under
        /// a running step.
        /// </summary>
        private bool            m_stepActive;           // Indicates that current test step is active

        /// <summary>
        /// Set by Run and cleared by Apply, onTestHalt and the end of an auto run. It decides
        /// whether a step completion chains into the next step.
        /// </summary>
        private bool            m_autoMode;             // Test plan proceeding in Automatic mode. Else Manual. 
        /// <summary>
        /// CanNavigate resets this at the start of every navigation call, so it describes only the
        /// latest action.
        /// </summary>
        private SessionStatus   m_lastStatus;           // Result of the most recent session action taken. 
        private String          m_reason;               // Records the reason for the most recent fault/
       
        private float           m_testProgress;         // Percentage progress of test plan
        private String          m_testProgressInfo;     // Current test reading
        private float           m_stepProgress;         // Percentage progress of current test step
        private String          m_stepProgressInfo;     // Current step text information

        /// <summary>
        /// Register a test plan with this session.
        /// This typically occurs immediately after the Test Header is read.
        /// </summary>
        /// <param name="testPlan"></param>
        public void Register(ITestPlan testPlan)
        {
            // Registering clears the step-active flag so the new plan can be navigated. The step
            // number and current step are cleared so no step of a previous plan remains selected.
            m_tstPlan = testPlan;
            m_stepActive = false;
            m_stepNumber = 0;
            m_currentStep = null;
        }

        /// <summary>
        /// Fires immediately after a new step is selected.
        /// </summary>
        public event StepSelectedFn onStepSelected;

        /// <summary>
        /// Fires immediately after a new step has started to be executed.
        /// </summary>
        public event StepStartedFn onStepStarted;

        /// <summary>
        /// Fires immediately after a step execution is complete.
        /// </summary>
        public event StepCompletedFn onStepCompleted;

        /// <summary>
        /// Fires immediately after a step has faulted.
        /// </summary>
        public event StepFaultFn onStepFault;

        /// <summary>
        /// Fires immediately a current step is reporting progress.
        /// </summary>
        public event StepProgressFn onStepProgress;

        /// <summary>
        /// Fires at the start of an automatic session.
        /// </summary>
        public event TestStartedFn onTestStarted;
        
        /// <summary>
        /// Fires after test progress has executed all steps of a plat (automatic session).
        /// </summary>
        public event TestCompletedFn onTestCompleted;
        
        // ===========================================================
        // Test session properties

        /// <summary>
        /// Gets a reference to the registered testplan being managed.
        /// </summary>
        [Description("Gets a reference to the registered testplan being managed.")]
        public ITestPlan Testplan
        {
            get { return m_tstPlan; }
        }

        /// <summary>
        /// Gets the current step number.
        /// </summary>
        [Description("Gets the current step number.")]
        public int StepNumber
        {
            get { return m_stepNumber; }
        }

        /// <summary>
        /// Gets indication that the test plan is actively running.
        /// </summary>
        [Description("Gets indication that the test plan is actively running.")]
        public bool TestActive
        {
            get { return m_testActive; }
        }

        /// <summary>
        /// Gets indication that the step is actively running.
        /// </summary>
        [Description("Gets indication that the step is actively running.")]
        public bool StepActive
        {
            get { return m_stepActive; }
        }
        
        /// <summary>
        /// Gets indication that test plan is being run in auto mode.
        /// </summary>
        [Description("Gets indication that test plan is being run in auto mode.")]
        public bool AutoMode
        {
            get { return m_autoMode; }
        }

        /// <summary>
        /// Gets the session status code for the most recent action.
        /// </summary>
        [Description("Gets the session status code for the most recent action.")]
        public SessionStatus LastStatus
        {
            get { return m_lastStatus; }
        }

        /// <summary>
        /// Gets the reason information for the last known step fault.
        /// </summary>
        [Description("Gets the reason information for the last known step fault.")]
        public string ReasonText
        {
            get { return m_reason; }
        }
        
        /// <summary>
        /// Gets the percentage progress through the test plan
        /// </summary>
        [Description("Gets the percentage progress through the test plan")]
        public float TestProgress
        {
            get { return m_testProgress; }
        }

        /// <summary>
        /// Gets description for where the test has reached (step name).
        /// </summary>
        [Description("Gets description for where the test has reached (step name).")]
        public string TestProgressInfo
        {
            get { return m_testProgressInfo; }
        }

        /// <summary>
        /// Gets the percentage progress through an individual step
        /// </summary>
        [Description("Gets the percentage progress through an individual step")]
        public float StepProgress
        {
            get { return m_stepProgress; }
        }

        /// <summary>
        /// Gets description from an individual step on where it has reached.
        /// </summary>
        [Description("Gets description from an individual step on where it has reached.")]
        public string StepProgressInfo
        {
            get { return m_stepProgressInfo; }
        }
        
        // =============================================================
        // Session Methods
        // 
        // ISessionInfo methods
        /// <summary>
        /// Selects the first test step.
        /// </summary>
        /// <returns>True when the step has changed.</returns>
        public virtual bool First()
        {
            bool retVal = false;

            // CanNavigate resets LastStatus to Idle and records why it refused, so the branches
            // below only add their own outcome.
            if (CanNavigate())
            {
                if (m_stepNumber != 1)
                {
                    m_stepNumber = 1;
                    m_currentStep = m_tstPlan.GetStepAt(m_stepNumber);

                    if (onStepSelected != null)
                        onStepSelected(this, m_stepNumber);

                    retVal = true;
                }
                else
                {
                    m_lastStatus = SessionStatus.AlreadySelected;
                }
            }

            // Progress is recomputed even when navigation was refused, so the displayed values
            // always follow the registered plan.
            UpdatePlanProgress();
            return retVal;
        }

        /// <summary>
        /// Selects the first enabled test step i.e first permitted and enabled.
        /// </summary>
        /// <returns>The step number selected, zero for not available.</returns>
        public virtual int FirstUsable()
        {
            int retVal = 0;
            ITestStep usableStep = null;

            if (CanNavigate())
            {
                // Steps are scanned from 1 upward, and the first step that is both enabled and
                // permitted wins.
                for (int n = 1; n <= m_tstPlan.Length; n++)
                {
                    usableStep = m_tstPlan.GetStepAt(n);

                    if (usableStep.IsEnabled && usableStep.IsPermitted)
                    {
                        retVal = n;
                        break;
                    }
                }

                // If no step is usable, or the first usable one is already current, nothing is
                // selected and no event fires. The status becomes OutOfRange, yet the found number
                // (or zero) is still returned.
                if (retVal != 0 && retVal != m_stepNumber)
                {
                    m_stepNumber = retVal;
                    m_currentStep = usableStep;

                    if (onStepSelected != null)
                        onStepSelected(this, m_stepNumber);
                }
                else
                {
                    m_lastStatus = SessionStatus.OutOfRange;
                }
            }

            UpdatePlanProgress();
            return retVal;
        }

        /// <summary>
        /// Selects the next test step (if available).
        /// </summary>
        /// <returns>True when the step has changed.</returns>
        public virtual bool Next()
        {
            bool retVal = false;

            if (CanNavigate())
            {
                // At the last step Next does not wrap; it reports AlreadySelected and returns
                // false.
                if (m_stepNumber < m_tstPlan.Length)
                {
                    ++m_stepNumber;
                    m_currentStep = m_tstPlan.GetStepAt(m_stepNumber);

                    if (onStepSelected != null)
                        onStepSelected(this, m_stepNumber);

                    retVal = true;
                }
                else
                {
                    m_lastStatus = SessionStatus.AlreadySelected;
                }
            }

            UpdatePlanProgress();
            return retVal;
        }    

        /// <summary>
        /// Selects the previous test step (if available).
        /// </summary>
        /// <returns>True when the step has changed.</returns>
        public virtual bool Previous()
        {
            bool retVal = false;

            if (CanNavigate())
            {
                // Step 1 is the lower limit; Previous does not wrap to the end.
                if (m_stepNumber > 1)
                {
                    --m_stepNumber;     
                    m_currentStep = m_tstPlan.GetStepAt(m_stepNumber);

                    if (onStepSelected != null)
                        onStepSelected(this, m_stepNumber);

                    retVal = true; 
                }
                else
                {
                    m_lastStatus = SessionStatus.AlreadySelected;
                }
            }

            UpdatePlanProgress();
            return retVal;
        }

        /// <summary>
        /// Selects the last test step.
        /// </summary>
        /// <returns>True when the step has changed.</returns>
        public virtual bool Last()
        {
            bool retVal = false;

            if (CanNavigate())
            {
                // Already on the last step is reported as AlreadySelected and returns false.
                if (m_stepNumber < m_tstPlan.Length)
                {
                    m_stepNumber = m_tstPlan.Length;
                    m_currentStep = m_tstPlan.GetStepAt(m_stepNumber);

                    if (onStepSelected != null)
                        onStepSelected(this, m_stepNumber);

                    retVal = true;
                }
                else
                {
                    m_lastStatus = SessionStatus.AlreadySelected;
                }
            }

            UpdatePlanProgress();
            return retVal;           
        }

        /// <summary>
        /// Selects any test step in the range 1 to n.
        /// </summary>
        /// <param name="stepNo">The step number to select.</param>
        /// <returns>True when successfull.</returns>
        public virtual bool Select(int stepNo)
        {
            bool retVal = false;

            if (CanNavigate())
            {
                // The valid range is 1 to Length inclusive; zero and negative numbers are
                // OutOfRange.
                if ((stepNo > 0) && (stepNo <= m_tstPlan.Length))
                {
                    if (stepNo != m_stepNumber)
                    {
                        m_stepNumber = stepNo;
                        m_currentStep = m_tstPlan.GetStepAt(m_stepNumber);

                        if (onStepSelected != null)
                            onStepSelected(this, m_stepNumber);

                        retVal = true;
                    }
                    else
                    {
                        // Selecting the current step counts as success but fires no event; only
                        // LastStatus tells it apart from a real change.
                        m_lastStatus = SessionStatus.AlreadySelected;
                        retVal = true;
                    }
                }
                else
                {
                    m_lastStatus = SessionStatus.OutOfRange;
                }
            }

            UpdatePlanProgress();
            return retVal;
        }

        /// <summary>
        /// Selects the current step again from the current testplan.
        /// This provides a 'select' event which will allow the UI to refresh with the current data
        /// without changing the position of the selection.
        /// </summary>
        /// <returns></returns>
        public virtual bool ReselectStep()
        {
            bool retVal = false;

            if (CanNavigate())
            {
                // A step number of zero (nothing selected yet) is OutOfRange here, so a step must
                // have been selected before reselecting.
                if ((m_stepNumber > 0) && (m_stepNumber <= m_tstPlan.Length))
                {
                    m_currentStep = m_tstPlan.GetStepAt(m_stepNumber);

                    if (onStepSelected != null)
                        onStepSelected(this, m_stepNumber);                        

                    retVal = true;
                }
                else
                {
                    m_lastStatus = SessionStatus.OutOfRange;
                }
            }

            UpdatePlanProgress();
            return retVal;
        }
        
        /// <summary>
        /// Executes the currently selected test step.
        /// </summary>
        /// <returns>True when started.</returns>
        public virtual bool Apply()
        {
            bool retVal = false;
            // Apply always leaves auto mode, so when this step completes onStepComplete does not
            // chain to the next step. A disabled or unpermitted step is never executed, because
            // Execute is evaluated last in the condition.
            m_autoMode = false;

            // execute the current step
            if (m_currentStep.IsEnabled && m_currentStep.IsPermitted && m_currentStep.Execute(this))
            {
                m_stepActive = true;

                if (onStepStarted != null)
                    onStepStarted(this);

                m_lastStatus = SessionStatus.StepActive;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Runs the current test plan from the current step.
        /// </summary>
        /// <returns></returns>
        public virtual bool Run()
        {
            bool retVal = false;
            // Auto mode is set even when the first step fails to start; in that case the session
            // is left in auto mode but not active.
            m_autoMode = true;

            // execute the current step
            if (m_currentStep.IsEnabled && m_currentStep.IsPermitted && m_currentStep.Execute(this))
            {
                // The test becomes active only after the first step has started. GetNextStep will
                // not advance until this is set.
                m_testActive = true;
                if (onTestStarted != null)
                    onTestStarted(this);

                m_stepActive = true;

                if (onStepStarted != null)
                    onStepStarted(this);

                m_lastStatus = SessionStatus.StepActive;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Halts an in-process test step.
        /// </summary>
        /// <returns>True when operation success.</returns>
        public virtual bool Stop()
        {
            // The test-active flag is cleared before the step is stopped, so a completion callback
            // raised by the stopped step finds no next step and ends the auto run.
            m_testActive = false; 
            return m_currentStep.Stop();
        }

        // ===========================================================
        // ISessionControl methods (used by test-step call-backs)

        /// <summary>
        /// Called by a step when it has completed normally.
        /// If this session is in Automatic mode, then the next test is executed
        /// otherwise the event onStepComplete advises the UI.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void onStepComplete()
        {
            // Step-active is cleared before the completion event fires, so handlers may navigate
            // from within it.
            m_stepActive = false;
            m_lastStatus = SessionStatus.Idle;

            if (onStepCompleted != null)
                onStepCompleted(this, m_stepNumber);

            // Does nothing in manual mode. In auto mode it selects and starts the next usable
            // step, or ends the test.
            RunFromNextStep();
        }

        /// <summary>
        /// Called by a step when it has completed, but faulted later.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void onStepHalt()
        {
            // The status name becomes the reason text. No event fires and no next step is run.
            m_stepActive = false;
            m_lastStatus = SessionStatus.StepHalted;
            m_reason = m_lastStatus.ToString();
        }

        /// <summary>
        /// Called when the current step is incomplete or cancelled but test continuation is considered uncritical.
        /// e.g. the test will continue whatever happens with the step.
        /// (reason could be cancelled by user? or disabled?)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void onStepHaltContinue()
        {
            // Unlike onStepComplete, no onStepCompleted event fires. In auto mode the run still
            // moves on to the next step.
            m_stepActive = false;
            m_lastStatus = SessionStatus.StepHalted;
            m_reason = m_lastStatus.ToString();

            // if in automatic mode continue as normal 
            RunFromNextStep();
        }

        /// <summary>
        /// Called when the current step has faulted and testing is considered critical.
        /// Auto session is stopped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void onTestHalt()
        {
            // onStepHalt runs first; its StepHalted status and reason are then overwritten with
            // TestHalted.
            onStepHalt();
            m_testActive = false;
            m_autoMode = false;
            m_lastStatus = SessionStatus.TestHalted;
            m_reason = m_lastStatus.ToString();
            // onTestCompleted fires for a halted test as well as a finished one. Handlers must
            // read LastStatus to tell them apart.
            if (onTestCompleted != null)
                onTestCompleted(this);
        }

        /// <summary>
        /// Called by an executing step to advises this session of a fault.
        /// </summary>
        /// <param name="cancel">Flag the session when a fault is 'fatal' and testing must be halted.</param>
        /// <param name="fault">A text description of the fault. </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void onStepError(ref bool cancel, string fault)
        {
            m_reason = fault;            
            // cancel is always set to true, whatever the step passed in, so the step sees every
            // reported error as fatal.
            cancel = true;
            if (onStepFault != null)
                onStepFault(this, m_reason);
        }

        /// <summary>
        /// Called by an executing step to advises this session of its progress.
        /// </summary>
        /// <param name="percent">Percentage progress through test steps. </param>
        /// <param name="description">Its a message indicating the result of this progress.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void onReportProgress(float percent, String description)
        {
            // The percentage is stored as given, without range checking.
            m_stepProgress = percent;
            m_stepProgressInfo = description;
            if (onStepProgress != null)
                onStepProgress(this, m_stepProgress, m_stepProgressInfo);
        }
        // ===========================================================
        // Helper methods

        private bool CanNavigate()
        {
            bool retVal = false;
            // Idle is the result whenever navigation is allowed.
            m_lastStatus = SessionStatus.Idle;

            // Checks run in order: an active step first, then a missing plan, then an empty plan.
            // Only the first failure is recorded.
            if (!m_stepActive)
            {
                if (m_tstPlan != null)
                {
                    if (m_tstPlan.Length > 0)
                        retVal = true;
                    else
                        m_lastStatus = SessionStatus.NotLoaded;
                }
                else
                {
                    m_lastStatus = SessionStatus.NoTestplan;
                }
            }
            else
            {
                m_lastStatus = SessionStatus.StepActive;
            }

            return retVal;
        }

        private void UpdatePlanProgress()
        {
            bool valued = false;

            if (m_tstPlan != null)
            {
                if (m_tstPlan.Length > 0)
                {
                    // For example, step 3 of 12 gives 25%, the last step gives 100%, and no
                    // selection (step 0) gives 0%.
                    m_testProgress = (((float)m_stepNumber / (float)m_tstPlan.Length)) * 100.0f;

                    // With no step selected, the info text keeps whatever it held before.
                    if (m_stepNumber > 0)
                    {
                        m_testProgressInfo = m_currentStep.StepName;
                    }

                    valued = true;
                }
            }

            if (!valued)
            {
                m_testProgress = 0.0f;
                // This marker text is shown when no plan is registered or the plan is empty.
                m_testProgressInfo = "@Idle";
            }
        }

        private bool GetNextStep()
        {
            bool proceed = false;
            bool available = false;
            // Works on local copies, so session state changes only when a usable step is found.
            int stepNo = m_stepNumber;
            ITestStep step = m_currentStep;

            if (m_testActive)
            {
                // Skips disabled or unpermitted steps. For example, from step 2 with step 3
                // disabled, step 4 is chosen. The loop ends with available set once the plan end
                // is reached.
                do
                {
                    if (stepNo < m_tstPlan.Length)
                    {
                        stepNo++;
                        step = m_tstPlan.GetStepAt(stepNo);
                        proceed = step.IsEnabled && step.IsPermitted;
                    }
                    else
                    {
                        available = true;
                    }
                } while (!proceed && !available);

                if (proceed)
                {
                    m_stepNumber = stepNo;
                    m_currentStep = step;
                }
            }

            return proceed;
        }

        private void RunFromNextStep()
        {
            if (m_autoMode)
            {
                if (GetNextStep())
                {
                    if (onStepSelected != null)
                        onStepSelected(this, m_stepNumber);

                    // execute the current step
                    if (m_currentStep.Execute(this))
                    {
                        m_stepActive = true;

                        if (onStepStarted != null)
                            onStepStarted(this);

                        m_lastStatus = SessionStatus.StepActive;

                        // In auto mode, plan progress is refreshed only when a step actually
                        // starts.
                        UpdatePlanProgress();
                    }
                    else
                    {
                        // A step that fails to start fires no event and leaves the test active and
                        // in auto mode.
                        m_lastStatus = SessionStatus.StepHalted;
                    }
                }
                else
                {
                    // Reaching the plan end leaves auto mode and reports completion.
                    m_testActive = false;
                    m_autoMode = false;
                    if (onTestCompleted != null)
                        onTestCompleted(this);
                }
            }
        }
    }
}
