/*
 * Runs a loaded test plan step by step on a touch page: it shows the list of steps, demand values
 * for the current step that the operator may edit, live tank temperature and rail pressure, guard
 * and drive state, and a panel that shows one data pane at a time. The constructor builds the
 * panes and controls and subscribes to the shared test session's events. The session handlers set
 * m_TestStep and m_UpdateDemands, and Pageupdate, which RefreshData and most key actions call,
 * copies values between the step and the controls and sets the function key states. Flags in
 * AppDat (TPEdited, ResultsAvailable) and the static m_RefInjTest carry state between the
 * handlers.
 */
using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using IconSets = Torvomex.Library.ThunderUI.IconSets;
using System;
using System.Windows.Forms;
using Torvomex.Library.TestControl;
using static Torvomex.Library.TestControl.aTestSession;
using HEUI180.TestPlanA259.v2;


namespace HEUI180
{
    /// <summary>
    /// Test Plan page
    /// </summary>
    public partial class TestPlanPage : TouchPage
    {
        // Definitions of "Function key" buttons.
        const int Btn_Previous = 1;
        /// <summary>
        /// These are the key numbers passed to IconFnKeys. Keys 4, 6, 9 and 10 are never defined in
        /// Page_EnabledChanged, so they stay undefined after IconFnKeys.UndefineAll.
        /// </summary>
        const int Btn_StartStop = 2;
        const int Btn_RefInj = 3;
        const int Btn_Spare4 = 4;
        const int Btn_Results = 5;
        const int Btn_Spare6 = 6;
        const int Btn_SaveTPFile = 7;
        const int Btn_SaveResults = 8;
        const int Btn_Spare9 = 9;
        const int Btn_Spare10 = 10;

        /// <summary>Page definitions</summary>
        public TestPlanPage()
            : base()
        {
            InitializeComponent();

            // Identify the page
            this.PageName = "TestPlan";

            // For multi-language setting....
            this.PageLabel = Localise.Translate("@Testplan");

            // Important to locate the page on the screen first, then add components.
            Enabled = false;
            // The handler is attached only after Enabled is set to false, so that first change
            // does not trigger it. It runs later, when the page is enabled.
            EnabledChanged += new EventHandler(Page_EnabledChanged);

            // The panes and demand controls must exist before the session events below can fire,
            // because the handlers and Pageupdate use dpcSub and the demand controls.
            IntialisePagecontent();

            // Register for test-session events
            AppDat.TestSession.onStepStarted += new StepStartedFn(TestSession_onStepStarted);
            // The handlers only set m_TestStep, set flags or call the session. The displays catch
            // up on the next Pageupdate.
            AppDat.TestSession.onStepCompleted += new StepCompletedFn(TestSession_onStepCompleted);
            AppDat.TestSession.onStepSelected += new StepSelectedFn(TestSession_onStepSelected);
            AppDat.TestSession.onTestCompleted += new TestCompletedFn(TestSession_onTestCompleted);
            AppDat.TestSession.onStepFault += new StepFaultFn(TestSession_onStepFault);

            // This overrides the list font from the designer. ScrollVisible is set again here even
            // though the designer already set it to true.
            PBStepList.Font = new System.Drawing.Font("Arial", 12);
            PBStepList.ScrollVisible = true;
        }

        /// <summary>DAQ object</summary>
        DAQ m_Daq = DAQ.Instance();
        
        /// <summary>Controls permissibility of updating the demand display</summary>
        bool m_UpdateDemands = true;        
        
        /// <summary>Results saving pane</summary>
        SaveResultsPane m_SaveResultsPane = new SaveResultsPane();
        
        /// <summary>File saving pane</summary>
        SaveTestPane m_SaveTestPane = new SaveTestPane();

        /// <summary>Pane selector</summary>
        DataPaneCtrl dpcSub;
        
        /// <summary>Ref injector test flag</summary>
        static bool m_RefInjTest = false;
        /// <summary> Set True when Reference Injector Test Mode is enabled</summary>
        public static bool RefInjTest
        {
            // This is static and read-only outside the class. Only RefInjAction and
            // PreviousScreenCallBack change the backing field, and every instance of the page
            // shares it.
            get
            {
                return m_RefInjTest;
            }
        }

        /// <summary> BaseStep object for currently selected test</summary>
        BaseStep m_TestStep = null;

        /// <summary>Step number last shown in the step list</summary>
        int m_lastTestStepSelected;

        /// <summary>Step-active state last shown in the step list</summary>
        bool m_LastTestSessionActive;

        /// <summary>
        /// While this is false, Pageupdate keeps the current pane instead of switching to the
        /// step's DataPane. The save actions clear it so that a save pane stays visible, and other
        /// code sets it back through the setter.
        /// </summary>
        bool m_AllowChangePane = true;
        /// <summary> Set True when allow change pane to be consistent</summary>
        public bool AllowChangePane
        {
            set
            {
                m_AllowChangePane = value;
            }
        }

        /// <summary>
        /// Adds the six data panes to DataPanel before dpcSub is created over that panel, then
        /// hides them all so that the first Pageupdate picks the step's pane. It then replaces the
        /// designer's placeholder icons, units and values with real units, zero decimal places and
        /// machine limits.
        /// </summary>
        void IntialisePagecontent()
        {
            // Add panes 
            DataPanel.Controls.Add(new CoilPane());
            // The two save panes are kept as fields so they can be reached later. The other panes
            // are added anonymously and are reached only through dpcSub by name.
            DataPanel.Controls.Add(new MeteringPane());
            DataPanel.Controls.Add(new NOPPane());
            DataPanel.Controls.Add(new MDPPane());
            DataPanel.Controls.Add(m_SaveResultsPane);
            DataPanel.Controls.Add(m_SaveTestPane);
			
			// Create the sub-page selector
            dpcSub = new DataPaneCtrl(DataPanel);

            // Enable all
            dpcSub.HideAll();

            #region Intialise Demand Controls

            #region Pressure
            // Live pressure and tank temperature are display-only (ReadOnlyValue stays true).
            // Pageupdate writes them from the DAQ readings.
            dspPressure.TypeIcon = IconSets.RailPressureIcon.CmdSet;
            dspPressure.UseNumericPad = true;
            dspPressure.ReadOnlyValue = true;
            #endregion

            #region Tank Temp
            dspTankTemp.TypeIcon = IconSets.FluidLevelIcon.CmdSet;
            dspTankTemp.UseNumericPad = true;
            dspTankTemp.ReadOnlyValue = true;
            #endregion

            #region Pressure Demand
            dspPressureDmnd.TypeIcon = IconSets.RailPressureIcon.CmdSet;
            // Each editable demand raises ValueChanged into DemandChanged, which writes the value
            // back into m_TestStep in the same units used here.
            dspPressureDmnd.ValueChanged += new EventHandler(DemandChanged);
            dspPressureDmnd.UseNumericPad = true;
            dspPressureDmnd.units = Pressure.UnitName(Pressure.Units.bar);
            dspPressureDmnd.DecimalPlaces = 0;
            // The machine limits are converted to bar and passed with the upper bound first, then
            // the lower. The other demand controls below follow the same order.
            dspPressureDmnd.ValueLimits = new SIBounds<double>(Convert.ToDouble(MachineLimits.PressureDmndLimits.Upper.GetValueAs(Pressure.Units.bar)),
                                                               Convert.ToDouble(MachineLimits.PressureDmndLimits.Lower.GetValueAs(Pressure.Units.bar)));

            #endregion

            #region Pulse Width Demand 
            dspPulseWidthDmnd.TypeIcon = IconSets.PulseWidth1Icon.CmdSet;
            // Only the pulse-width demand accepts zero while idle. UpdateDemands enables zero for
            // the DAQ count just while a step is active.
            dspPulseWidthDmnd.AllowZero = true;
            dspPulseWidthDmnd.ValueChanged += new EventHandler(DemandChanged);
            dspPulseWidthDmnd.UseNumericPad = true;
            dspPulseWidthDmnd.units = Time.UnitName(Time.Units.MicroSeconds);
            dspPulseWidthDmnd.DecimalPlaces = 0;
            dspPulseWidthDmnd.ValueLimits = new SIBounds<double>(Convert.ToDouble(MachineLimits.PulseWidthLimits.Upper.GetValueAs(Time.Units.MicroSeconds)),
                                                               Convert.ToDouble(MachineLimits.PulseWidthLimits.Lower.GetValueAs(Time.Units.MicroSeconds)));
            dspPulseWidthDmnd.AllowZero = true;
            #endregion

            #region Duration Demand
            dspDurationDmnd.TypeIcon = IconSets.StabilisationIcon.CmdSet;
            dspDurationDmnd.ValueChanged += new EventHandler(DemandChanged);
            dspDurationDmnd.UseNumericPad = true;
            dspDurationDmnd.units = Time.UnitName(Time.Units.Seconds);
            dspDurationDmnd.DecimalPlaces = 0;
            dspDurationDmnd.ValueLimits = new SIBounds<double>(Convert.ToDouble(MachineLimits.DurationLimits.Upper.GetValueAs(Time.Units.Seconds)
                                                           ), Convert.ToDouble(MachineLimits.DurationLimits.Lower.GetValueAs(Time.Units.Seconds)));
            #endregion

            #region Speed Demand
            dspSpeedDmnd.TypeIcon = IconSets.InjectionRateIcon.CmdSet;
            dspSpeedDmnd.ValueChanged += new EventHandler(DemandChanged);
            dspSpeedDmnd.UseNumericPad = true;
            dspSpeedDmnd.units = EventRate.UnitName(EventRate.Units.ips);
            dspSpeedDmnd.DecimalPlaces = 0;
            dspSpeedDmnd.ValueLimits = new SIBounds<double>(Convert.ToDouble(MachineLimits.SpeedLimits.Upper.GetValueAs(EventRate.Units.ips)),
                                                               Convert.ToDouble(MachineLimits.SpeedLimits.Lower.GetValueAs(EventRate.Units.ips)));
            #endregion

            #region DAQ Count
            dspDAQCount.TypeIcon = IconSets.DAQIcon.CmdSet;
            dspDAQCount.ValueChanged += new EventHandler(DemandChanged);
            dspDAQCount.UseNumericPad = true;
            dspDAQCount.DecimalPlaces = 0;
            // The DAQ count is unitless, so its label is a translated word rather than a unit
            // name. UpdateDemands may later replace both the units and the icon.
            dspDAQCount.units = Localise.Translate("@count");
            dspDAQCount.ValueLimits = new SIBounds<double>(Convert.ToDouble(MachineLimits.DAQCountLimits.Upper.GetValueAs(Natural.Units.count)),
                                                               Convert.ToDouble(MachineLimits.DAQCountLimits.Lower.GetValueAs(Natural.Units.count)));
            #endregion


            // The designer value of two decimal places is overridden: pressure shows whole bar and
            // tank temperature shows one decimal in degC.
            dspPressure.units = Pressure.UnitName(Pressure.Units.bar);
            dspPressure.DecimalPlaces = 0;
			
			
            dspTankTemp.units = Temperature.UnitName(Temperature.Units.degC);
            dspTankTemp.DecimalPlaces = 1;

            #endregion

            // Add status messages
            dspGuardState.ItemImage = IconSets.DeviceIcons.GuardDoor;
            dspMotorState.ItemImage = IconSets.DeviceIcons.Motor;
            // Both indicators start as NotValid until the first Pageupdate reads the DAQ and the
            // motor state.
            dspGuardState.State = ActivityState.NotValid;
            dspMotorState.State = ActivityState.NotValid;
            dspMotorState.UseWaiting = true;
        }

        /// <summary>
        /// Runs on every change of Enabled but acts only when the page becomes enabled. It
        /// redefines this page's function keys, rebuilds the step list from the test plan and
        /// forces the step buttons to redraw.
        /// </summary>
        void Page_EnabledChanged(object sender, EventArgs e)
        {
            BasePage fp = BasePage.FromParent;
            BasePage fc = BasePage.FromChild;

            if (this.Enabled)
            {
                // Define the function buttons
                IconFnKeys.UndefineAll();
                // UndefineAll above clears keys left by another page. These definitions set only
                // the starting states, and Pageupdate adjusts them afterwards.
                IconFnKeys.DefineKey(Btn_Previous, IconSets.BackIcon.CmdSet, IconFnKeys.State.Active, PrevScreenAction);
                IconFnKeys.DefineKey(Btn_StartStop, IconSets.StartIcon.CmdSet, IconFnKeys.State.Active, StartStopAction);
                IconFnKeys.DefineKey(Btn_RefInj, IconSets.AddInjectorIcon.CmdSet, IconFnKeys.State.Active, RefInjAction);
                // ActiveSelect is called only for the reference-injector key, right after it is
                // defined.
                IconFnKeys.ActiveSelect(Btn_RefInj);
                // Saving the plan starts Inactive. Pageupdate activates it only once the plan is
                // edited and nothing is running.
                IconFnKeys.DefineKey(Btn_SaveTPFile, IconSets.SaveIcon.CmdSet, IconFnKeys.State.Inactive, SaveTestPlanFileAction);
                IconFnKeys.DefineKey(Btn_SaveResults, IconSets.FinishSaveIcon.CmdSet, IconFnKeys.State.Active, SaveResultsAction);
                IconFnKeys.DefineKey(Btn_Results, IconSets.ResultsPdfIcon.CmdSet, IconFnKeys.State.Active, ResultsAction);

                // Draw the list ...
                PBStepList.Clear();

                // The plan's steps are numbered from 1 (GetStepAt(i+1)). After Clear the list is
                // empty, so each step's translated name is added once until the list count reaches
                // the plan length. For a 3-step plan this adds steps 1, 2 and 3.
                for (int i = 0; i < AppDat.TestPlan.Length; i++)
                {
                    BaseStep newStep = AppDat.TestPlan.GetStepAt(i+1) as BaseStep;

                    if (PBStepList.Count != AppDat.TestPlan.Length)
                    {
                        PBStepList.Add(Localise.Translate(newStep.StepName));
                    }
                }

                // -1 never equals a step number, so the next UpdateStepButtonsAndTables redraws
                // every button.
                m_lastTestStepSelected = -1;
                // Converts the one-based session step to a zero-based list index. Step 1 becomes
                // index 0.
                PBStepList.SelectedIndex = AppDat.TestSession.StepNumber-1;
                PBStepList.ShowSelected();

                // Schedule an update
                Pageupdate();
            }
        }

        /// <summary>
        /// Toggles reference-injector test mode and refreshes. While the mode is on, completed
        /// steps mark the plan as edited and the key shows Busy.
        /// </summary>
        void RefInjAction()
        {
            if (m_RefInjTest == true)
            {
                m_RefInjTest = false;
            }
            else
            {
                m_RefInjTest = true;
            }
            Pageupdate();
        }

        /// <summary>
        /// The key shows Busy at once. It leaves only if the active page differs from
        /// BasePage.PreviousPage. If there are unsaved edits or results, the user must confirm
        /// first.
        /// </summary>
        void PrevScreenAction()
        {                      
            IconFnKeys.SetKeyState(Btn_Previous, IconFnKeys.State.Busy); 

            if (BasePage.GetActivePage() != BasePage.PreviousPage)
            {
                // Warn about results destruction?
                if (AppDat.TPEdited || AppDat.ResultsAvailable)
                {
                    string mess = Localise.Translate("@AbortTestAndLoseTheResults");
                    // When both edits and results are present, the message about losing the test
                    // plan changes is the one shown.
                    if (AppDat.TPEdited) mess = Localise.Translate("@AbortTestAndLoseTheTestPlanChanges");

                    ThAlertMessage ask = new ThAlertMessage(mess, Localise.Translate("@AbortingTest"), new ThAlertMessage.ThAlertMessageClosed(PreviousScreenCallBack), ThAlertMessage.Mode.YesNo);
                    ask.BringToFront();
                    ask.ShowDialog();
                }
                else
                {
                    // With nothing to lose, the confirmation callback is called directly with Yes,
                    // so both paths share the same teardown.
                    PreviousScreenCallBack(null, DialogResult.Yes);
                }
            }
        }

        /// <summary>
        /// Acts only on Yes. A No leaves everything as it was, and the Busy previous key returns to
        /// Active on the next Pageupdate while nothing runs.
        /// </summary>
        private void PreviousScreenCallBack(ThAlertMessage box, DialogResult result)
        {
            if (result == DialogResult.Yes)
            {
                // Ensure motor stop is called
                if (AppDat.TestSession.StepActive == true)
                {
                    // A running step is stopped through the session. Otherwise the DAQ is put back
                    // to its defaults directly.
                    AppDat.TestSession.Stop();
                }
                else
                {
                    m_Daq.SetToDefault();
                }

                // Clears the reference-injector mode and both AppDat flags before leaving, so the
                // next test plan starts with no results or edits pending.
                m_RefInjTest = false;
                AppDat.ResultsAvailable = false;
                AppDat.TPEdited = false;
                BasePage.SetActivePage("TestPlanSelect");
            }
        }

        /// <summary>
        /// In auto-test mode the key runs or stops the whole session. In manual mode it applies or
        /// stops only the selected step. Pageupdate then redefines the key as Start or Stop.
        /// </summary>
        void StartStopAction()
        {
            IconFnKeys.SetKeyState(Btn_StartStop, IconFnKeys.State.Busy);

            if (UserSettings.AutoTest) 
            {
                if (AppDat.TestSession.TestActive)
                {
                    // Stops the current step object first, then the session.
                    m_TestStep.Stop();
                    AppDat.TestSession.Stop();
                }
                else
                {
                    if (AppDat.ResultsAvailable)
                    {
                        // The alert has no callback. ShowDialog blocks, and the answer is then
                        // read from ask.DialogResult.
                        ThAlertMessage ask = new ThAlertMessage(Localise.Translate("@SaveResultsBeforeRestsrtingTest"),
                                                                Localise.Translate("@ResultsPresent"),
                                                                (ThAlertMessage.ThAlertMessageClosed)null,
                                                                ThAlertMessage.Mode.YesNo);
                        ask.BringToFront();
                        ask.ShowDialog();
                        if (ask.DialogResult == DialogResult.Yes)
                        {
                            dpcSub.Show("SaveResultsPane");
                            // Returns without starting the test, so the user can save first. A No
                            // answer falls through and restarts the test from the first step.
                            return;
                        }
                    }
					
                    // First moves the session back to the first step before Run, so an automatic
                    // test always starts from step 1.
                    AppDat.TestSession.First();
                    AppDat.TestSession.Run();
                }
            }
            else
            {
                if (AppDat.TestSession.StepActive)
                {
                    AppDat.TestSession.Stop();
                }
                else
                {
                    // Apply runs the step chosen in the list with the demands currently stored in
                    // it.
                    AppDat.TestSession.Apply();
                }
            }

            // Schedule an update
            Pageupdate();
        }

        /// <summary>
        /// Copies each demand that the step allows to be edited back from its control, in bar,
        /// microseconds, ips, seconds and counts. Whenever a step is selected, the plan is then
        /// marked as edited, even if no field was editable.
        /// </summary>
        void DemandChanged(object sender, EventArgs e)
        {
            if (m_TestStep != null)
            {
                if (m_TestStep.PressureDmndAllowEdit == true)
                {
                    m_TestStep.PressureDemand = new Pressure(Convert.ToDouble(dspPressureDmnd.Value), Pressure.Units.bar);
                }

                if (m_TestStep.PulseWidthDmndAllowEdit == true)
                {
                    m_TestStep.PulseWidthDemand = new Time(Convert.ToDouble(dspPulseWidthDmnd.Value), Time.Units.MicroSeconds);
                }

                if (m_TestStep.m_SpeedDmndAllowEdit == true)
                {
                    m_TestStep.SpeedDemand = new EventRate(Convert.ToDouble(dspSpeedDmnd.Value), EventRate.Units.ips);
                }

                if (m_TestStep.DelayDmndAllowEdit == true)
                {
                    m_TestStep.DurationDemand = new Time(Convert.ToDouble(dspDurationDmnd.Value), Time.Units.Seconds);
                }

                if (m_TestStep.DAQDmndAllowEdit == true)
                {
                    m_TestStep.DAQCount = new Natural(dspDAQCount.Value, Natural.Units.count);
                }

                // TPEdited makes Pageupdate activate the save-plan key when stopped and makes
                // PrevScreenAction ask before leaving.
                AppDat.TPEdited = true;
            }
        }

        void TestSession_onStepSelected(object sender, int stepNo)
        {
            // Takes the step from the session's StepNumber rather than the stepNo argument, then
            // sets m_UpdateDemands so that the next UpdateDemands loads its values once.
            m_TestStep = AppDat.TestPlan.GetStepAt(AppDat.TestSession.StepNumber) as BaseStep;
            m_UpdateDemands = true;
        }

        /// <summary>
        /// ResultsAvailable latches: once any step ends with a status other than Untested it stays
        /// true until PreviousScreenCallBack clears it. For example, steps ending Passed then
        /// Untested leave it true.
        /// </summary>
        void TestSession_onStepCompleted(object sender, int stepNo)
        {        
            // Do we have results?
            AppDat.ResultsAvailable = AppDat.ResultsAvailable || (m_TestStep.StepStatus != TestResultState.Untested);

            // Ref injector test? then edited!
            if (m_RefInjTest) AppDat.TPEdited = true;

            // If we are autotest and 'abort on failure' abort 
            if (UserSettings.AutoTest && m_TestStep.StepStatus == TestResultState.Failed && UserSettings.AbortOnFailure)
            {
                // With AbortOnFailure set, a failed step stops the whole automatic run.
                AppDat.TestSession.Stop();
            }

            m_UpdateDemands = true;
        }

        void TestSession_onTestCompleted(object sender)
        {
            // In endurance mode a completed automatic test restarts at step 1, so it repeats until
            // it is stopped or aborts on a failure.
            if (UserSettings.AutoTest && UserSettings.EnduranceTest)
            {
                AppDat.TestSession.First();
                AppDat.TestSession.Run();
            }
        }

        /// <summary>
        /// The step-started event is subscribed but has no action. The display follows the step
        /// through Pageupdate instead.
        /// </summary>
        void TestSession_onStepStarted(object sender)
        {
        }

        void TestSession_onStepFault(object sender, string Fault)
        {
            // Any step fault stops the session. The fault text is not shown here.
            AppDat.TestSession.Stop();
        }

        /// <summary>Regular update</summary>
        public override void RefreshData()
        {
            // The COMs.ImageUpdate flag is only cleared here, and nothing else is done with it.
            if (COMs.ImageUpdate)
            {
                COMs.ImageUpdate = false;
            }
            // The active pane is refreshed before Pageupdate, which may then switch panes.
            dpcSub.RefreshData();

            // Perform page update
            Pageupdate();
        }

        /// <summary>
        /// Opens the results save pane and keeps it open by clearing m_AllowChangePane. The
        /// following Pageupdate then finds a save pane active and disables the function keys.
        /// </summary>
        void SaveResultsAction()
        {
            IconFnKeys.SetKeyState(Btn_SaveResults, IconFnKeys.State.Busy);
            
            if (dpcSub.ActivePane != "SaveResultsPane")
            {
                m_AllowChangePane=false;
                dpcSub.Show("SaveResultsPane");
            }

            Pageupdate();
        }

        void SaveTestPlanFileAction()
        {
            IconFnKeys.SetKeyState(Btn_SaveTPFile, IconFnKeys.State.Busy);
            
            // Same pattern as SaveResultsAction, for the test-plan save pane.
            if (dpcSub.ActivePane != "SaveTestPane")
            {
                m_AllowChangePane=false;
                dpcSub.Show("SaveTestPane");
            }

            Pageupdate();
        }

        void ResultsAction()
        {
            IconFnKeys.SetKeyState(Btn_Results, IconFnKeys.State.Busy);
            // Leaves this page straight away without a Pageupdate. The key is left Busy until this
            // page is enabled again.
            BasePage.SetActivePage("ViewAndPrint");
        }

        /// <summary>
        /// Loads the demand controls from m_TestStep once after each step change (m_UpdateDemands)
        /// and on every call while a step runs. The DAQ count accepts zero only while a step is
        /// active.
        /// </summary>
        void UpdateDemands()
        {
            // Run some tests ...
            dspDAQCount.AllowZero = AppDat.TestSession.StepActive;

            if (m_TestStep != null)
            {
                if (m_UpdateDemands || AppDat.TestSession.StepActive)
                {
                    dspPressureDmnd.Value = m_TestStep.PressureDemand.GetValueAs(Pressure.Units.bar);
                    dspPulseWidthDmnd.Value = m_TestStep.PulseWidthDemand.GetValueAs(Time.Units.MicroSeconds);
                    dspSpeedDmnd.Value = m_TestStep.SpeedDemand.GetValueAs(EventRate.Units.ips);
                    dspDurationDmnd.Value = m_TestStep.DurationDemand.GetValueAs(Time.Units.Seconds);

                    // The test is case-insensitive. If the step's CurrentDAQCount text contains
                    // "count", the control shows the numeric DAQCount with its unit and the DAQ
                    // icon. Otherwise it shows the raw text with the stabilisation icon.
                    if (m_TestStep.CurrentDAQCount.ToUpper().Contains("COUNT") == true)
                    {
                        dspDAQCount.units = m_TestStep.DAQCount.Unit.ToString();
                        dspDAQCount.TypeIcon = IconSets.DAQIcon.CmdSet;
                        dspDAQCount.Value = m_TestStep.DAQCount.GetValueAs(Natural.Units.count);
                    }
                    else
                    {
                        dspDAQCount.ValueAndUnits = m_TestStep.CurrentDAQCount;
                        dspDAQCount.TypeIcon = IconSets.StabilisationIcon.CmdSet;
                    }

                    // Clearing the flag stops idle updates from overwriting what the operator
                    // types, until the session selects or completes a step again.
                    m_UpdateDemands = false;
                }
            }          
        }

        /// <summary>
        /// Pageupdate calls this only when m_TestStep is non-null. While a step is active it
        /// replaces the numbers just written by UpdateDemands with the step's remaining-delay and
        /// DAQ-count text.
        /// </summary>
        void UpdateDuration()
        {
            // Update duration ...
           if (AppDat.TestSession.StepActive)
            {
              dspDurationDmnd.ValueAndUnits = m_TestStep.DelayRemaining;

                dspDAQCount.ValueAndUnits = m_TestStep.CurrentDAQCount;
            }
        }

        /// <summary>
        /// Refreshes the step displays and readings when a step is selected, then sets the function
        /// keys. Keys are disabled while a save pane is shown. Otherwise the reference-injector key
        /// is Active when the mode is off and idle, Busy whenever the mode is on, and Inactive when
        /// the mode is off and running.
        /// </summary>
        void Pageupdate()
        {
            if (m_TestStep != null)
            {
                // The header is the plan's manufacturer and the plan or part number, separated by
                // a comma.
                TestInfo.Text = AppDat.TestPlan.TestHeader.Manufacturer + ", " + AppDat.TestPlanOrPartNumber;

                UpdateDemands();
                UpdateDuration();

                // Set the current data pane
                if ((dpcSub.ActivePane != m_TestStep.DataPane) && m_AllowChangePane == true)
                {
                    // The step's own pane is shown only when it differs from the active one and no
                    // save pane holds the panel. The second argument passes whether a step is
                    // running.
                    dpcSub.Show(m_TestStep.DataPane, AppDat.TestSession.StepActive);
                }

                dspTankTemp.Value = m_Daq.TankTemp.GetValueAs(Temperature.Units.degC);

                double pressure = m_Daq.AvRailPressure.GetValueAs(Pressure.Units.bar);
                // Negative average rail pressure is shown as 0. For example, a reading of -0.4 bar
                // displays 0.
                dspPressure.Value = (pressure > 0) ? pressure : 0;

                // While a step is active the live pressure is shown NonActive, and it returns to
                // Active when idle.
                if (AppDat.TestSession.StepActive == true)
                {
                    dspPressure.PresentState = ThDemand.ControlState.NonActive;
                }
                else
                {
                    dspPressure.PresentState = ThDemand.ControlState.Active;
                }

                // A closed door shows Okay, and an open one shows Active.
                dspGuardState.State = (m_Daq.DoorClosed == true) ? ActivityState.Okay : ActivityState.Active;

                // A stopped motor shows Active. A running motor shows Okay when the hydraulic
                // system reports OK, otherwise Fault.
                if (ErrorHandler.Instance().MotorRunning() == false)
                {
                    dspMotorState.State = ActivityState.Active;
                }
                else
                {
                    dspMotorState.State = (m_Daq.HydraulicSystemOK == true) ? ActivityState.Okay : ActivityState.Fault;
                }

                // Edit limited to a flag in the test plan 
                EditTestplan();
                // EditTestplan must run before the list update, and both rely on m_TestStep, which
                // is checked for null above.
                this.UpdateStepButtonsAndTables();
            }

            // Counts as running if either a single step or a whole automatic test is active.
            bool run = AppDat.TestSession.StepActive || AppDat.TestSession.TestActive;

            if ((dpcSub.ActivePane == "SaveResultsPane") || (dpcSub.ActivePane == "SaveTestPane"))
            {
                // Dump here
                IconFnKeys.DisableKeys();
            }
            else
            {              
                // Results are never an option in auto test
                if (AppDat.ResultsAvailable == true && (run == false))
                {
                    // In auto-test mode, finished results go straight to the save pane. That call
                    // runs Pageupdate again, which then sees the save pane and disables the keys.
                    if (UserSettings.AutoTest) SaveResultsAction(); // Directly into the subpage!
                    IconFnKeys.SetKeyState(Btn_SaveResults, IconFnKeys.State.Active);
                }
                else
                {
                    IconFnKeys.SetKeyState(Btn_SaveResults, IconFnKeys.State.Inactive);
                }

                // During a test disable previous screen and results display
                if (run == true)
                {
                    // While running, the user can neither leave the page nor open the results
                    // view.
                    IconFnKeys.SetKeyState(Btn_Previous, IconFnKeys.State.Inactive);
                    IconFnKeys.SetKeyState(Btn_Results, IconFnKeys.State.Inactive);
                }
                else
                {
                    IconFnKeys.SetKeyState(Btn_Previous, IconFnKeys.State.Active);
                    IconFnKeys.SetKeyState(Btn_Results, IconFnKeys.State.Active);
                }

                // Testplan save only allowed when stopped and edited
                if ((AppDat.TPEdited == true) && (run == false))
                {
                    // Saving the plan needs both an edit and an idle session.
                    IconFnKeys.SetKeyState(Btn_SaveTPFile, IconFnKeys.State.Active);
                }
                else
                {
                    IconFnKeys.SetKeyState(Btn_SaveTPFile, IconFnKeys.State.Inactive);
                }

                // Only allow ref injection test when not running
                if ((m_RefInjTest == false) && (run == false))
                    IconFnKeys.SetKeyState(Btn_RefInj, IconFnKeys.State.Active);
                else if (m_RefInjTest == true)
                    IconFnKeys.SetKeyState(Btn_RefInj, IconFnKeys.State.Busy);
                else
                    IconFnKeys.SetKeyState(Btn_RefInj, IconFnKeys.State.Inactive);

                // Modify key behaviour as appropriate?
                if ((m_Daq.SystemReady(true) == false) || (m_TestStep == null) || (m_TestStep.IsPermitted == false))
                {
                    // The start key is Inactive unless the DAQ reports ready, a step is selected
                    // and that step is permitted. When allowed, it shows Stop while running and
                    // Start while idle, and always calls StartStopAction.
                    IconFnKeys.DefineKey(Btn_StartStop, IconSets.StartIcon.CmdSet, IconFnKeys.State.Inactive, StartStopAction);
                }
                else
                {
                    if (run == true)
                    {
                        IconFnKeys.DefineKey(Btn_StartStop, IconSets.StopIcon.CmdSet, IconFnKeys.State.Active, StartStopAction);
                    }
                    else
                    {
                        IconFnKeys.DefineKey(Btn_StartStop, IconSets.StartIcon.CmdSet, IconFnKeys.State.Active, StartStopAction);
                    }
                }
            }           
        }

        /// <summary>
        /// Sets each demand control read-only while anything runs, and NonActive when the step
        /// forbids editing it. When editing is allowed, only a NonActive state is turned back to
        /// Active, and other states are left as they are.
        /// </summary>
        void EditTestplan()
        {
            // Limit demands
            this.dspPressureDmnd.ReadOnlyValue = AppDat.TestSession.StepActive || AppDat.TestSession.TestActive;
          
            if (m_TestStep.m_PressureDmndAllowEdit == false)
            {
                this.dspPressureDmnd.PresentState = ThDemand.ControlState.NonActive;
            }
            else
            {
                // Only NonActive is changed. Any other present state set elsewhere is kept.
                this.dspPressureDmnd.PresentState = this.dspPressureDmnd.PresentState == ThDemand.ControlState.NonActive ? ThDemand.ControlState.Active : this.dspPressureDmnd.PresentState;
            }

            //--------------------------------------------------------------------------------------
            this.dspSpeedDmnd.ReadOnlyValue = AppDat.TestSession.StepActive || AppDat.TestSession.TestActive;

            if (m_TestStep.m_SpeedDmndAllowEdit == false)
            {
                this.dspSpeedDmnd.PresentState = ThDemand.ControlState.NonActive;
            }
            else
            {
                this.dspSpeedDmnd.PresentState = this.dspSpeedDmnd.PresentState == ThDemand.ControlState.NonActive ? ThDemand.ControlState.Active : this.dspSpeedDmnd.PresentState;
            }

            //--------------------------------------------------------------------------------------
            this.dspPulseWidthDmnd.ReadOnlyValue = AppDat.TestSession.StepActive || AppDat.TestSession.TestActive;

            if (m_TestStep.PulseWidthDmndAllowEdit == false)
            {
                this.dspPulseWidthDmnd.PresentState = ThDemand.ControlState.NonActive;
            }
            else
            {
                this.dspPulseWidthDmnd.PresentState = this.dspPulseWidthDmnd.PresentState == ThDemand.ControlState.NonActive ? ThDemand.ControlState.Active : this.dspPulseWidthDmnd.PresentState;
            }

            //--------------------------------------------------------------------------------------

            this.dspDAQCount.ReadOnlyValue = AppDat.TestSession.StepActive || AppDat.TestSession.TestActive;

            if (m_TestStep.DAQDmndAllowEdit == false)
            {
                this.dspDAQCount.PresentState = ThDemand.ControlState.NonActive;
            }
            else
            {
                this.dspDAQCount.PresentState = this.dspDAQCount.PresentState == ThDemand.ControlState.NonActive ? ThDemand.ControlState.Active : this.dspDAQCount.PresentState;
            }

            //------------------------------------------------------------------------------------------------
            this.dspDurationDmnd.ReadOnlyValue = AppDat.TestSession.StepActive || AppDat.TestSession.TestActive;
                     
            // The duration control is governed by the step's delay edit flag, which is the same
            // flag DemandChanged checks before writing DurationDemand.
            if (m_TestStep.DelayDmndAllowEdit == false)
            {
                this.dspDurationDmnd.PresentState = ThDemand.ControlState.NonActive;
            }
            else
            {
                this.dspDurationDmnd.PresentState = this.dspDurationDmnd.PresentState == ThDemand.ControlState.NonActive ? ThDemand.ControlState.Active : this.dspDurationDmnd.PresentState;
            }
        }

        /// <summary>
        /// Redraws every step button only when the session's step number or step-active state
        /// differs from what was last drawn, then records both. The list itself is disabled during
        /// an automatic test.
        /// </summary>
        private void UpdateStepButtonsAndTables()
        {
            if (AppDat.TestSession.StepNumber != m_lastTestStepSelected || AppDat.TestSession.StepActive != m_LastTestSessionActive)
            {
                PBStepList.Enabled = true;

                for (int i = 0; i < AppDat.TestPlan.Length; i++)
                {
                    if (i + 1 == AppDat.TestSession.StepNumber)
                    {
                        // While the current step runs it is drawn as Untested, so an earlier
                        // result is not shown during the new run.
                        if(AppDat.TestSession.StepActive == true)
                            UpdateListButton(i, TestResultState.Untested, true);
                        else
                            UpdateListButton(i, AppDat.TestPlan.GetStepAt(i + 1).StepStatus, true);
                    }
                    else
                    {
                        UpdateListButton(i, AppDat.TestPlan.GetStepAt(i + 1).StepStatus, false);
                    }
                }

                m_lastTestStepSelected = AppDat.TestSession.StepNumber;
                m_LastTestSessionActive = AppDat.TestSession.StepActive;
            }

            PBStepList.Enabled = !AppDat.TestSession.TestActive;
        }

        /// <summary>
        /// Marks the button selected or normal and shows its result. Selecting it also moves the
        /// list's SelectedIndex, and any status other than Passed or Failed is drawn as Untested.
        /// </summary>
        private void UpdateListButton(int index, TestResultState Status, bool Selected)
        {
            if (Selected)
            {
                PBStepList.SetState(index, ThButtonList.SelectState.Selected);
                PBStepList.SelectedIndex = index;
            }
            else
            {
                PBStepList.SetState(index, ThButtonList.SelectState.Normal);
            }

            switch (Status)
            {
                case TestResultState.Passed:
                    PBStepList.SetResult(index, TestResultState.Passed);
                    break;
                case TestResultState.Failed:
                    PBStepList.SetResult(index, TestResultState.Failed);
                    break;
                default:
                    PBStepList.SetResult(index, TestResultState.Untested);
                    break;
            }
        }

        private void RemoveButtonBorder(Button Btn)
        {
            Btn.FlatStyle = FlatStyle.Flat;
            Btn.FlatAppearance.BorderSize = 0;
            // An alpha of 0 makes the border colour fully transparent, on top of the zero border
            // width.
            Btn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>Selects a different test step</summary>
        private void PBStepList_Click(object sender, EventArgs e)
        {
            // Picking a step only changes the session in manual mode when no step is running. The
            // list index is converted back to a one-based step number, so index 2 selects step 3.
            if (AppDat.TestSession.AutoMode == false)
            {
                if (AppDat.TestSession.StepActive == false)
                {
                    AppDat.TestSession.Select(PBStepList.SelectedIndex + 1);
                }
            }

            // Pageupdate runs even when the click was ignored, so the buttons are redrawn from the
            // session's own step.
            Pageupdate();
        }
    }
}
