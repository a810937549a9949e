/*
 * Lets the operator pick a test plan file from a folder tree of manufacturer folders, type
 * prefixes and plan files, then load it and start a test. The manufacturer list feeds the prefix
 * list. The prefix, the search pattern and the manufacturer/customer filters feed
 * m_testplanLookup, whose results fill the plan list. Touching a plan resolves its path, loads it
 * into AppDat.TestPlan, and SetPageState then enables the function keys. Selections are written to
 * UserSettings by saveData once m_initial_load is cleared, and the first enable of the page
 * replays the stored selection. m_SuspendUpdate keeps index changes made in code from rebuilding
 * the plan list, and the page also answers the licence message callbacks.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torvomex.Library;
using Torvomex.Library.TestControl;
using Torvomex.Library.ThunderUI;
using Torvomex.Library.ThunderUI.IconSets;
using HEUI180.Properties;
using HEUI180.TestPlanA259;
using System.IO.Ports;
using System.Threading;
using System.IO;

using System.Diagnostics;
#endregion

namespace HEUI180
{
    /// <summary>
    /// The HEUI test plan selection page.
    /// </summary>
    public class TestPlanSelectPage : TouchPage, ILicenceMsgInterface
    {
        /// <summary>
        /// Screen position of the busy spinner shown while the plan list is rebuilt; GetAllFilesDir
        /// sets it to (541, 396) each time.
        /// </summary>
        private Point m_BusySpinnerLocation;

        private const Int32 Btn_FileMgmt = 1;

        /// <summary>
        /// Key identifiers passed to IconFnKeys; the action keys defined in Page_EnabledChanged are
        /// later enabled, disabled or hidden by these numbers.
        /// </summary>
        private const Int32 Btn_InjHelp = 2;

        private const Int32 Btn_NewTestPlan = 3;

        private const Int32 Btn_DeleteTestPlan = 4;

        private const Int32 Btn_InjFittingHelp = 5;

        private const Int32 Btn_PrintReport = 6;

        private const Int32 Btn_StartEndurance = 7;

        private const Int32 Btn_StartTest = 8;

        private const Int32 Btn_DiagRpt = 9;

        private const Int32 Btn_ScreenShot = 10;
        private string NameOfFileToDelete;

        /// <summary>
        /// Full path of the plan chosen in the list. A plan touch or SetupSelectionBoxes sets it,
        /// TestPlanPathAndName and TestPlanLoaded test it, and it is cleared when loading finds no
        /// usable file.
        /// </summary>
        string m_TestPlanPath;
        /// <summary>
        /// PDF file name of the chosen plan's fitting instructions, taken from the lookup and
        /// joined to ProgEnviron.DocFilesPath by TIBFileAction; when empty, the fitting help key is
        /// disabled.
        /// </summary>
        string m_InstructionName = String.Empty;

        /// <summary>
        /// Whether the chosen plan came from the customer side of the lookup; the delete key can be
        /// enabled only when this is true.
        /// </summary>
        Boolean m_isCustomer;
        
        /// <summary>
        /// Folder matcher used to list the manufacturer subfolders of the plan root.
        /// </summary>
        FileMatch m_match;
        /// <summary>
        /// Plan finder holding the root folder, prefix, pattern and filters. Its parallel
        /// InjectorList and IsCustomerList arrays back the plan list.
        /// </summary>
        TestplanLookup m_testplanLookup;

        /// <summary>
        /// Countdown of GetAllFilesDir calls to ignore. Starting at 5, calls one to four only
        /// decrement it (to 4, 3, 2 and 1) and return; the fifth call brings it to 0 and rebuilds
        /// the list.
        /// </summary>
        private Int32 m_skipInitialUpdate;

        /// <summary>
        /// True until RefreshData finishes its first full load, and set again to force a reload.
        /// While it is true, saveData writes nothing and the filter button handlers return at once.
        /// </summary>
        private bool m_initial_load;

        /// <summary>
        /// Set around code that changes dspSelectType.SelectedIndex, so that SelectTypeChange skips
        /// the plan list rebuild it would otherwise run.
        /// </summary>
        Boolean m_SuspendUpdate;

        /// <summary>
        /// Path of the plan most recently passed to TestPlanLoaded.
        /// </summary>
        private string m_TPFile = string.Empty;

        /// <summary>
        /// Display index of the last plan acted on by dspTestplan_Click; -1 makes the next click
        /// load, even at the same index.
        /// </summary>
        private Int32 m_lastSelectedIndex;

        private Boolean LibraryOK = true;

        private IContainer components;
        private ThButtonList dspSelectType;
        private ThButtonList dspTestplan;
        private ThButtonList dspManuType;
        private PictureBox pictureBox1;
        private Label labelRef1;
        private Label CodeLabel;
        private PictureBox dspInjectorNumber;
        private ThSimpleButton dspManufacturer;
        private ThSimpleButton dspCustomer;
        private ThTextField txtSearchEntry;
        private PictureBox exclamationTriangle;
        private Label noPartNoMessage;
        private PictureBox pictureBox2;
        private ThTextField InjSerialNum;
        private ThTextField InjCode;
        private ThClearButton btnClearPattern;
        private ThClearButton btnClearRefNumber;
        private ThCheckBox chkAbortOnFailure;
        private ThAutoManual dspAutoManual;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestPlanSelectPage"/> class.
        /// </summary>
        public TestPlanSelectPage()
        {
            // Enabled starts false, so the first enable raises EnabledChanged and runs
            // Page_EnabledChanged, which defines the keys and replays the stored selection.
            InitializeComponent();
            PageName = "TestPlanSelect";
            PageLabel = Localise.Translate("@HomeScreen"); 
            Enabled = false;
            EnabledChanged += new EventHandler(Page_EnabledChanged);

            labelRef1.Text = Localise.Translate("@Ref");
            CodeLabel.Text = Localise.Translate("@Code");
            noPartNoMessage.Text = Localise.Translate("@NoPartOrTestPlanFound");
            
            // Labels are translated before the content setup, which reads UserSettings to restore
            // the filters, mode and reference number.
            IntialisePagecontent();
        }
    
        /// <summary>
        /// Initializes the page content.
        /// </summary>
        private void IntialisePagecontent()
        {
            dspManuType.Font = new Font("Calibri", 14);
            dspSelectType.Font = new Font("Calibri", 14);
            dspTestplan.Font = new Font("Calibri", 12);


            // m_initial_load stays true until the first RefreshData pass completes, so the
            // restoring steps cannot write back to UserSettings through saveData.
            m_initial_load = true;
            dspManufacturer.Selected = UserSettings.IsManufacturer;
            dspCustomer.Selected = UserSettings.IsCustomer;
         
            m_match = new FileMatch();
            m_testplanLookup = new TestplanLookup();
            // The first four GetAllFilesDir calls made during start-up are skipped; the fifth
            // builds the list.
            m_skipInitialUpdate = 5;
            m_SuspendUpdate = false;
            m_isCustomer = false;

            dspAutoManual.IsAuto = UserSettings.AutoTest;

            InjSerialNum.AllowPathChars = false;
            InjSerialNum.FilenameEntry = true;
            InjSerialNum.AllowDot = false;
            InjSerialNum.Text = UserSettings.InjRef;

            dspAutoManual.BorderStyle = BorderStyle.None;

            // No plan has been acted on yet, so the first click at any index loads.
            m_lastSelectedIndex = -1;
            // AppDat.TPName starts as the last plan stored in settings.
            AppDat.TPName = UserSettings.LastTestPlan;
            dspInjectorNumber.BackgroundImage = InjectorIcon.InjNumberBasic(1);
        }
        /// <summary>
        /// Page enabled changed handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Page_EnabledChanged(Object sender, EventArgs e)
        {
            /* Remove unused warning */

            BasePage FromParent = BasePage.FromParent;

            BasePage FromChild = BasePage.FromChild;

            // All setup runs only when the page becomes enabled; disabling the page leaves the
            // keys as they are.
            if (this.Enabled)
            {
                // Keys are undefined and redefined on every enable, so each visit starts from
                // these initial states; SetPageState then adjusts them to the current plan.
                IconFnKeys.UndefineAll();

                IconFnKeys.DefineKey(
                    Btn_InjHelp,
                    InjHelpIcon.CmdSet,
                    IconFnKeys.State.Enabled,
                    new ActionFn(this.GenTIBFileAction));

                // The new, delete, fitting help and start keys begin disabled until a usable plan
                // is chosen.
                IconFnKeys.DefineKey(
                    Btn_NewTestPlan,
                    NewFileIcon.CmdSet,
                    IconFnKeys.State.Disabled,
                    new ActionFn(this.NewTestPlanAction));

                IconFnKeys.DefineKey(
                    Btn_DeleteTestPlan,
                    DeleteIcon.CmdSet,
                    IconFnKeys.State.Disabled,
                    new ActionFn(this.DeleteTPAction));

                IconFnKeys.DefineKey(
                    Btn_InjFittingHelp,
                    InjFittingIcon.CmdSet,
                    IconFnKeys.State.Disabled,
                    new ActionFn(this.TIBFileAction));
                
                IconFnKeys.DefineKey(
                    Btn_PrintReport,
                    ResultsPdfIcon.CmdSet,
                    IconFnKeys.State.Enabled,
                    new ActionFn(this.PrintReportAction));

                IconFnKeys.DefineKey(
                    Btn_StartTest,
                    NextIcon.CmdSet,
                    IconFnKeys.State.Disabled,
                    new ActionFn(this.StartTestAction));

                // The endurance key begins hidden; SetEnduranceKey shows it only when
                // UserSettings.AllowEndurance is set.
                IconFnKeys.DefineKey(
                    Btn_StartEndurance,
                    ContinuousRunIcon.CmdSet,
                    IconFnKeys.State.Hidden,
                    new ActionFn(this.StartEnduranceTest));

                IconFnKeys.ActiveSelect(Btn_StartEndurance);

                // Controls are restored from settings before SetPageState reads them.
                dspAutoManual.IsManual = !UserSettings.AutoTest;
                chkAbortOnFailure.Enabled = UserSettings.AutoTest;
                chkAbortOnFailure.Checked = UserSettings.AbortOnFailure;
                txtSearchEntry.Text = UserSettings.Pattern;

                SetPageState();
                // On the first showing only, an empty call rebuilds the plan list and counts down
                // m_skipInitialUpdate. The stored last plan then restores the manufacturer, prefix
                // and plan selection, and TestPlanLoaded loads it into AppDat.TestPlan. With no
                // stored plan, the load shows the file error and clears the stored path.
                if (m_initial_load)
                {
                    SetupSelectionBoxes("");
                    SetPageState();
                    SetupSelectionBoxes(UserSettings.LastTestPlan);
                    TestPlanLoaded();
                }
            }
        }

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        public override void RefreshData()
        {
            // The first pass rebuilds everything from settings in order: manufacturer list, prefix
            // list, plan list, then the stored plan index.
            if (m_initial_load)
            {
                dspAutoManual.IsManual = !UserSettings.AutoTest;
                chkAbortOnFailure.Enabled = UserSettings.AutoTest;
                chkAbortOnFailure.Checked = UserSettings.AbortOnFailure;

                UpdateManufList();
                dspManuType.Refresh();
                this.ManufTypeChange();
                this.GetAllFilesDir();
          
                // Examples: with 10 plans and TPlanIndex 3 the index becomes 3; with TPlanIndex 12
                // it stays 0; with TPlanIndex -1 it becomes -1, because any count exceeds -1.
                dspTestplan.SelectedIndex = 0;
                if (dspTestplan.Count > UserSettings.TPlanIndex)
                {
                    dspTestplan.SelectedIndex = UserSettings.TPlanIndex;
                }

                // The stored plan's click is replayed so that its path, instructions and customer
                // flag are resolved and the plan is loaded. m_lastSelectedIndex is reset first so
                // dspTestplan_Click does not skip it as a repeat. An index of 0 is not replayed
                // here.
                if (dspTestplan.Count > 0 && dspTestplan.SelectedIndex > 0)
                {
                    Trace.WriteLine("1 : " + dspTestplan.SelectedIndex.ToString());
                    dspTestplan.ShowSelected();
                    dspManuType.ShowSelected();
                    m_lastSelectedIndex = -1;
                    dspTestplan_Click(new Object(), new ThButtonList.BL_EventArgs(dspTestplan.SelectedIndex.ToString(), dspTestplan.SelectedIndex));
                }
                // From here on, saveData writes selections to UserSettings.
                m_initial_load = false;
            }
            else
            {
                // Later passes only bring the list selection back to the stored index.
                if (dspTestplan.SelectedIndex != UserSettings.TPlanIndex)
                {
                    dspTestplan.SelectedIndex = UserSettings.TPlanIndex;
                    Trace.WriteLine("2 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
                }
            }

            // The warning icon and message are shown exactly when the plan list is empty.
            exclamationTriangle.Visible = dspTestplan.Count == 0;
            noPartNoMessage.Visible = dspTestplan.Count == 0;
        }// end of "refreshData()" function
        #region Usages controller
        /// <summary>
        /// Configurations the action.
        /// </summary>
        private void ConfigAction()
        {
            BasePage.SetActivePage("Diagnostics");
        }//end of ConfigAction()

        /// <summary>
        /// Generates the TIB file action.
        /// </summary>
        private void GenTIBFileAction()
        {
            // The PdfViewer page is given the file through AppDat.PdfFile, which is set before the
            // page switch.
            AppDat.PdfFile = Path.Combine(ProgEnviron.DocFilesPath, "TB251_1.pdf");
            BasePage.SetActivePage("PdfViewer");
        }//end of GenTIBFileAction

        /// <summary>
        /// Tibs the file action.
        /// </summary>
        private void TIBFileAction()
        {
            // The instruction name comes from the lookup for the touched plan. The viewer page
            // opens only when that file is present; otherwise a warning names the full path.
            AppDat.PdfFile = Path.Combine(ProgEnviron.DocFilesPath, m_InstructionName);

            //Check whether PDF file exists else give error that the file doesn't exist. 
            if (File.Exists(AppDat.PdfFile))
            {
                BasePage.SetActivePage("PdfViewer");
            }
            else
            {
                MessageBox.Show("Failed to load instruction file  " + AppDat.PdfFile, "Instruction file load error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }//end of TIBFileAction()


        /// <summary>
        /// Prints the report action.
        /// </summary>
        private void PrintReportAction()
        {
            BasePage.SetActivePage("ViewAndPrint");
        }

        /// <summary>
        /// Starts the test action.
        /// </summary>
        private void StartTestAction()
        {
            // A test starts only when both the core and the maintenance licences permit it. The
            // maintenance and advanced-feature licences are built anew on each press with this
            // page as the message target, so their errors and warnings come back through the
            // licence methods below.
            if (LicenceSet.MagmahCore.IsPermitted)
            {
                LicenceSet.Maintain = new LicenceMaintenance(ProgEnviron.LicenseFilePath, LicenceSet.LicenseFilename.Maintain, this);
                LicenceSet.AdvancedFn = new LicenceFeature(ProgEnviron.LicenseFilePath, LicenceSet.LicenseFilename.AdvancedFn, this);
                if (LicenceSet.Maintain.IsPermitted)
                {
                    // The plan is reloaded from disk before it is registered, so the session gets
                    // the file's current content; a failed load shows an error and no test starts.
                    if (TestPlanLoaded())
                    {
                        // The results flag is cleared on the freshly loaded plan before the plan
                        // is registered with the session.
                        AppDat.TestPlan.TestHeader.ResultsPresent = false;
                        AppDat.TestSession.Register(AppDat.TestPlan);
                        AppDat.TPEdited = false;
                        // saveData runs before and after the session moves to its last and then
                        // its first entry. It stores only page selections and writes nothing while
                        // m_initial_load is set.
                        this.saveData();
                        AppDat.TestSession.Last();
                        AppDat.TestSession.First();
                        this.saveData();

                        BasePage.SetActivePage("TestPlan");
                    }
                }
            }

        }//end of StartTestAction()
        #endregion

        #region Local test plan management
        /// <summary>
        /// Create a newTestPlan action.
        /// </summary>
        private void NewTestPlanAction()
        {
            // Saves the loaded plan under a new name as a customer copy. The dialog targets the
            // Customer subfolder of the selected manufacturer folder, so for manufacturer X the
            // file goes to TestPlanPath\X\Customer\name.xml.
            ThFileSaveAsDlg tpSaveAsDlg = new ThFileSaveAsDlg();
            tpSaveAsDlg.Text = Localise.Translate("@EnterTestPlanName");
            tpSaveAsDlg.FolderPath = Path.Combine(Path.Combine(ProgEnviron.TestPlanPath, dspManuType.SelectedText), "Customer");
            tpSaveAsDlg.FileExtension = ".xml";
            tpSaveAsDlg.ExcludeHART = true;
            tpSaveAsDlg.AllowDot = false;
            tpSaveAsDlg.Instructions = dspManuType.SelectedText;
            tpSaveAsDlg.FileExistsMessage = Localise.Translate("@TheTestPlanFileExists") + "\r\n" + Localise.Translate("@SavingOverwiteTPFileMsg");
            // The current plan's list text is offered as the starting name.
            tpSaveAsDlg.InitialName = this.dspTestplan.SelectedText;
            tpSaveAsDlg.BringToFront();
            tpSaveAsDlg.ShowDialog();

            // Cancelling leaves everything unchanged.
            if (tpSaveAsDlg.DialogResult == DialogResult.OK)
            {
                // A header flag is cleared on the plan before it is written with an .xml
                // extension.
                AppDat.TestPlan.TestHeader.TorvomexFile = false;
                AppDat.TestPlan.StoreAs(Path.ChangeExtension(tpSaveAsDlg.Filename, ".xml"));
                // The filter switches to customer plans only, where the new copy belongs. Setting
                // m_initial_load before RefreshData forces the full first-load rebuild.
                this.dspCustomer.Selected = true;
                this.dspManufacturer.Selected = false;
                m_initial_load = true;
                this.RefreshData();
                // Replaying the manufacturer click clears the search pattern and the selection and
                // rebuilds the lists. The new plan is then selected by searching the list for the
                // dialog's InitialName.
                dspManuType_Click(new Object(), new EventArgs());
                dspTestplan.SelectedIndex = dspTestplan.Search(tpSaveAsDlg.InitialName);
                dspTestplan.Update();

                this.saveData();
            }
        }//end of NewTestPlanAction

        /// <summary>
        /// Deletes the testplan action.
        /// </summary>
        private void DeleteTPAction()
        {
            // Only files in the Customer subfolder are targeted. The path
            // TestPlanPath\manufacturer\Customer\plan.xml is built from the two selected list
            // texts, so a plan that has no file there is left alone.
            NameOfFileToDelete = Path.ChangeExtension(Path.Combine(Path.Combine(Path.Combine(ProgEnviron.TestPlanPath, dspManuType.SelectedText), "Customer"), dspTestplan.SelectedText), ".xml");
            try
            {
                if (File.Exists(NameOfFileToDelete))
                {
                    ThAlertMessage DeleteFileMsg = new ThAlertMessage(Localise.Translate("@DeleteFile") + "\n" + dspTestplan.SelectedText + "\n", Localise.Translate("@DeletingFile"), null, ThAlertMessage.Mode.YesNo, ThAlertMessage.MessageIcon.Warning);
                    DeleteFileMsg.BringToFront();
                    DeleteFileMsg.ShowDialog();

                    if (DeleteFileMsg.DialogResult == DialogResult.Yes)
                    {
                        // Before the file is deleted, the selection moves one entry up (index 4
                        // becomes 3) and that index is stored. Deleting the first entry leaves no
                        // selection and a stored index of -1.
                        if (dspTestplan.SelectedIndex > 0)
                        {
                            dspTestplan.SelectedIndex = dspTestplan.SelectedIndex - 1;
                            UserSettings.TPlanIndex = dspTestplan.SelectedIndex;
                        }
                        else
                        {
                            UserSettings.TPlanIndex = -1;
                            dspTestplan.SelectedIndex = -1;
                        }
                        File.Delete(NameOfFileToDelete);
                        // Setting m_initial_load makes RefreshData take its first-load path, so
                        // all lists are rebuilt without the deleted file.
                        m_initial_load = true;

                        this.RefreshData();
                    }
                }
            }
            catch
            {
                // the TP file doesn't exist what can we do here.
            }

        }
        #endregion

        /// <summary>
        /// Previous screen action.
        /// </summary>
        private void PrevScreenAction()
        {
            if (BasePage.GetActivePage() != BasePage.PreviousPage)
            {
                BasePage.BackToPreviousPage();
            }
        }//end of "PrevScreenAction()" function

        /// <summary>
        /// Continue runTest.
        /// </summary>
        private void StartEnduranceTest()
        {
            // Toggles endurance mode. Turning it on also switches to automatic mode, because
            // SetPageState enables the endurance key only in auto mode.
            if (!UserSettings.EnduranceTest)
            {
                UserSettings.AutoTest = true;
                UserSettings.EnduranceTest = true;
            }
            else
            {
                UserSettings.EnduranceTest = false;
            }
            // The endurance key shows the new mode: active when endurance is on, enabled when it
            // is off in auto mode.
            SetPageState();
        }//end of StartEnduranceTest

        /// <summary>
        /// Shut down program action.
        /// </summary>
        private void ShutdownAction()
        {
            Application.Exit();
        }//end of "ShutdownAction()" function

        /// <summary>
        /// Gets all files/ dir.
        /// </summary>
        private void GetAllFilesDir()
        {
            // Rebuilds the plan list from the selected manufacturer folder, the stored prefix
            // index and the search pattern; m_skipInitialUpdate governs the calls skipped at
            // start-up.
            if (m_skipInitialUpdate > 0)
            {
                m_skipInitialUpdate--;
            }// end of "if (m_skipInitialUpdate > 0)"

            if (m_skipInitialUpdate > 0 || m_testplanLookup == null)
            {
                return;
            }
            // The list is rebuilt, so the next touch loads whatever plan is then at its index.
            m_lastSelectedIndex = -1;

            // The filters are read from UserSettings, not from the buttons directly; with both
            // filters off, the list is emptied.
            m_testplanLookup.ManufacturerSearch = UserSettings.IsManufacturer;
            m_testplanLookup.CustomerSearch = UserSettings.IsCustomer;
            if (!m_testplanLookup.ManufacturerSearch && !m_testplanLookup.CustomerSearch)
            {
                this.dspTestplan.Clear();
                return;
            }

            //check the integrity of the Manufacturer directory
            String ManufFolder = dspManuType.SelectedText;
            String RootFolder = Path.Combine(ProgEnviron.TestPlanPath, ManufFolder);
            if (Directory.Exists(RootFolder))
            {
                m_BusySpinnerLocation.X = 541;
                m_BusySpinnerLocation.Y = 396;
                // The spinner is disposed when the using block ends, including on the early return
                // below.
                using (ThSpinner BusySpinner = new ThSpinner(m_BusySpinnerLocation))
                {
                    m_testplanLookup.RootFolder = RootFolder;
                                       
                    // The prefix index is set under m_SuspendUpdate so that SelectTypeChange, if
                    // the index change reaches it, does not call back into this method.
                    m_SuspendUpdate = true;
                    dspSelectType.SelectedIndex = UserSettings.PrefixIndex;
                    m_SuspendUpdate = false;
                    m_testplanLookup.Prefix = dspSelectType.SelectedText;
                    m_testplanLookup.Pattern = UserSettings.Pattern;
                    txtSearchEntry.Text = UserSettings.Pattern;

                    // A failing match is ignored, and the list is built from whatever InjectorList
                    // holds afterwards.
                    try
                    {
                        m_testplanLookup.Match();
                    }
                    catch
                    {
                        //catch an exception here 
                    }
                    
                    // With no matches, the list is emptied and the method waits 100 ms before
                    // returning.
                    if (m_testplanLookup.InjectorList.Length == 0)
                    {
                        dspTestplan.Clear();
                        Thread.Sleep(100);
                        return;
                    }

                    this.dspTestplan.SuspendLayout();
                    dspTestplan.Clear();
                    // Entries named Manufacturer.inf are left out, so display indexes can differ
                    // from lookup indexes; LookupIndexFor maps them back. Customer plans get the
                    // user icon and all others get the logo.
                    for (int i = 0; i < m_testplanLookup.InjectorList.Length; i++)
                    {
                        if (m_testplanLookup.InjectorList[i] != "Manufacturer.inf")
                        {
                            this.dspTestplan.Add(m_testplanLookup.InjectorList[i], m_testplanLookup.IsCustomerList[i] ? TorvomexIcons.UserOutline : TorvomexIcons.Logo_64x64);
                        }
                    }
                    this.dspTestplan.ResumeLayout();
                }
            }
            else
            {
                this.dspTestplan.Clear();
            }
        }//end of GetAllFilesDir()

        /// <summary>
        /// Gets all subdirectories inside the param.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="panel">The panel.</param>
        /// <returns>Boolean </returns>
        private Boolean GetAllSubDir(String path, ThButtonList panel)
        {
            // Returns true when the folder is missing or has no subfolders. The lookup's filters
            // are reset to empty with both searches on. m_match lists the subfolders of path, each
            // is added to panel, and panel is left on its first entry.
            Boolean FoundNone = true;
            if (Directory.Exists(path))
            {
                m_testplanLookup.Pattern = String.Empty;
                m_testplanLookup.TestplanFileExt = String.Empty;
                m_testplanLookup.Prefix = String.Empty;
                m_testplanLookup.ManufacturerSearch = true;
                m_testplanLookup.CustomerSearch = true;
                m_match.FolderName = path;
                m_match.FileExt = "";
                m_match.Pattern = "";
                m_match.Match();
                
                foreach (String FolderName in m_match.FolderList)
			    {
                    FoundNone = false;
                    panel.Add( FolderName );
            	}

            	panel.SelectedIndex = 0;
            }

            return FoundNone;

        }//end of GetAllSubDir()

        /// <summary>
        /// Updates the manuf list.
        /// </summary>
        private void UpdateManufList()
        {
            // Refills the manufacturer list from the subfolders of the plan root and restores the
            // stored manufacturer index.
            String path = ProgEnviron.TestPlanPath;
            if (Directory.Exists(path))
            {
                dspManuType.Clear();
                GetAllSubDir(path, dspManuType);
                dspManuType.SelectedIndex = UserSettings.ManufIndex;
            }
        }//end of "UpdateManufList() function"

        /// <summary>
        /// Handle manufacturer type changes.
        /// </summary>
        private void ManufTypeChange()
        {          
            // Refills the prefix list from the selected manufacturer folder and empties the plan
            // list; a missing folder changes nothing.
            String path = Path.Combine(ProgEnviron.TestPlanPath, dspManuType.SelectedText);

            if (Directory.Exists(path))
            {
                dspSelectType.Clear();
                PopInjectorTypeList(path, dspSelectType);

                dspTestplan.Clear();

                // With no prefixes, the plan list is rebuilt here through SelectTypeChange;
                // otherwise the stored prefix index is marked selected.
                if (dspSelectType.Count == 0)
                {
                    SelectTypeChange();
                    return;
                }
                
                dspSelectType.SetState(UserSettings.PrefixIndex, ThButtonList.SelectState.Selected);
            }
        }//end of "ManufTypeChange()" function


        /// <summary>
        /// Handle select type changes.
        /// </summary>
        private void SelectTypeChange()
        {   
            // Rebuilds the plan list for the selected prefix unless m_SuspendUpdate is set or the
            // manufacturer folder is missing. GetAllFilesDir then sets the prefix again from the
            // stored PrefixIndex.
            if (m_SuspendUpdate == false &&
                Directory.Exists(Path.Combine(ProgEnviron.TestPlanPath, dspManuType.SelectedText)))
            {
                dspTestplan.Clear();

                m_testplanLookup.Prefix = dspSelectType.SelectedText;
                GetAllFilesDir();
            }   
        }//end of SelectTypeChange()


        /// <summary>
        /// Test plan path and name.
        /// </summary>
        /// <returns>string</returns>
        private string TestPlanPathAndName()
        {
            // Returns the chosen plan path only when it is set, a plan index is stored, the file
            // exists and its name ends in xml in any case, so C:\Plans\A.XML passes. Otherwise it
            // returns an empty string, which SetPageState reads as no usable plan.
            if (m_TestPlanPath != String.Empty && UserSettings.TPlanIndex != -1)
            {
                if (File.Exists(m_TestPlanPath) &&
                    m_TestPlanPath.ToLower().EndsWith("xml"))
                {
                    return m_TestPlanPath;
                }
            }
            return "";
        }//end of "TestPlanPathAndName()" function


        /// <summary>
        /// Test plan file loaded.
        /// </summary>
        /// <returns>true or false</returns>
        private Boolean TestPlanLoaded()
        {
            // Loads m_TestPlanPath into AppDat.TestPlan in two steps, construction and then Load.
            // The plan's ManDataDefault is sent to DAQ.Instance() and true is returned only when
            // both steps succeed.
            if (File.Exists(m_TestPlanPath) &&
                m_TestPlanPath.ToLower().EndsWith("xml"))
            {
                // The path is recorded as the current plan name before the load is tried.
                m_TPFile = AppDat.TPName = m_TestPlanPath;
                try
                {
                    AppDat.TestPlan = new TestPlanA259v2(m_TestPlanPath);
                }
                catch (Exception)
                {
                    ThAlertMessage tpFileError = new ThAlertMessage(Localise.Translate("@InvalidFileName") + "\n" + m_TestPlanPath + "\n", Localise.Translate("@FileError"));
                    tpFileError.BringToFront();
                    tpFileError.ShowDialog();
                    // After a parse or load failure, the plan list is rebuilt without restoring a
                    // plan, and the stored last plan is left as it was.
                    SetupSelectionBoxes("");
                    return false;
                }

                if (!AppDat.TestPlan.Load())
                {
                    ThAlertMessage tpFileError = new ThAlertMessage(Localise.Translate("@InvalidFileName") + "\n" + m_TestPlanPath + "\n", Localise.Translate("@FileError"));
                    tpFileError.BringToFront();
                    tpFileError.ShowDialog();
                    SetupSelectionBoxes("");
                    return false;
                }

                DAQ.Instance().SendTPlanSettings(AppDat.TestPlan.ManDataDefault);
                return true;
            }
            else
            {
                ThAlertMessage tpFileError = new ThAlertMessage(Localise.Translate("@InvalidFileName") + "\n" + m_TestPlanPath + "\n", Localise.Translate("@FileError"));
                tpFileError.BringToFront();
                tpFileError.ShowDialog();
                // A missing or non-xml file clears the stored last plan, the current name and the
                // path together, so the next first enable does not try that file again.
                UserSettings.LastTestPlan = AppDat.TPName = m_TestPlanPath = String.Empty;
                SetupSelectionBoxes(UserSettings.LastTestPlan);
                return false;
            }
        }//end of "TestPlanLoaded()" function


        /// <summary>
        /// Pop injector  type list .
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="tp">The tp.</param>
        private void PopInjectorTypeList(String path, ThButtonList tp)
        {
            // Points the lookup at the selected manufacturer folder and adds each range it finds
            // to the prefix list.
            List<string> TypeList = new List<string>();
            m_testplanLookup.RootFolder = Path.Combine(ProgEnviron.TestPlanPath, dspManuType.SelectedText);
            m_testplanLookup.GetRange();
            foreach (string range in m_testplanLookup.RangeList)
            {
                dspSelectType.Add(range);
            }
        }//end of "PopInjectorTypelist()" function

        /// <summary>
        /// Applies the requested state to the endurance key only when endurance runs are allowed in
        /// settings; otherwise the key stays hidden.
        /// </summary>
        private void SetEnduranceKey(IconFnKeys.State EnduranceState)
        {
            if (UserSettings.AllowEndurance)
            {
                IconFnKeys.SetKeyState(Btn_StartEndurance, EnduranceState);
            }
            else
            {
                IconFnKeys.SetKeyState(Btn_StartEndurance, IconFnKeys.State.Hidden);
            }
        }

        /// <summary>
        /// Sets the state of the page.
        /// </summary>
        private void SetPageState()
        {
            // Derives key and control states from the chosen plan and the settings. It changes no
            // selection, so the many handlers can call it as their last step.
            IconFnKeys.SetKeyState(Btn_DeleteTestPlan, IconFnKeys.State.Disabled);
            IconFnKeys.SetKeyState(Btn_InjFittingHelp, IconFnKeys.State.Enabled);
            // With no usable plan, the mode switch, delete, fitting help and start are all
            // switched off.
            if (TestPlanPathAndName() == "")
            {
                dspAutoManual.Enabled = false;
                IconFnKeys.SetKeyState(Btn_DeleteTestPlan, IconFnKeys.State.Disabled);
                IconFnKeys.SetKeyState(Btn_InjFittingHelp, IconFnKeys.State.Disabled);
                IconFnKeys.SetKeyState(Btn_StartTest, IconFnKeys.State.Disabled);
            }
            else
            {
                dspAutoManual.Enabled = true;
                // Endurance key: manual mode disables it, auto mode with endurance on shows it
                // active, and auto mode with endurance off enables it, all subject to
                // AllowEndurance.
                if (!UserSettings.AutoTest)
                {
                    SetEnduranceKey(IconFnKeys.State.Disabled);
                }
                else
                if (UserSettings.EnduranceTest)
                {
                    SetEnduranceKey(IconFnKeys.State.Active);
                }
                else
                {
                    SetEnduranceKey(IconFnKeys.State.Enabled);
                }

                InjSerialNum.BackColor = System.Drawing.Color.White;
                IconFnKeys.SetKeyState(Btn_StartTest, IconFnKeys.State.Enabled);
                // Fitting help needs an instruction file name from the lookup, and delete needs a
                // customer plan.
                if (m_InstructionName != String.Empty)
                {
                    IconFnKeys.SetKeyState(Btn_InjFittingHelp, IconFnKeys.State.Enabled);
                }
                else
                {
                    IconFnKeys.SetKeyState(Btn_InjFittingHelp, IconFnKeys.State.Disabled);
                }

                if (m_isCustomer)
                {
                    IconFnKeys.SetKeyState(Btn_DeleteTestPlan, IconFnKeys.State.Enabled);
                }
                else
                {
                    IconFnKeys.SetKeyState(Btn_DeleteTestPlan, IconFnKeys.State.Disabled);
                }
            }

            // Abort-on-failure applies only in auto mode with a usable plan, and its image follows
            // that enabled state.
            chkAbortOnFailure.Enabled = UserSettings.AutoTest && dspAutoManual.Enabled;
            chkAbortOnFailure.Checked = UserSettings.AbortOnFailure;
            if (chkAbortOnFailure.Enabled)
            {
                chkAbortOnFailure.ItemImage = Resources.AbortOnFail_Visible;
            }
            else
            {
                chkAbortOnFailure.ItemImage = Resources.AbortOnFail_GreyedOut;
            }

            // Saving a new copy requires the chosen plan file to exist on disk.
            if (File.Exists(m_TestPlanPath))
            {
                IconFnKeys.SetKeyState(Btn_NewTestPlan, IconFnKeys.State.Enabled);
            }
            else
            {
                IconFnKeys.SetKeyState(Btn_NewTestPlan, IconFnKeys.State.Disabled);
            }
        }
        #region Control event handler
        /// <summary>
        /// Handles the SelectedIndexChanged event of the dspManuType control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dspManuType_SelectedIndexChanged(object sparams, EventArgs e)
        {
            // Index changes rebuild the prefix list only during the first load; later manufacturer
            // changes go through dspManuType_Click.
            if (m_initial_load)
            {
                ManufTypeChange();
                SetPageState();
            }
        }//end of dspManuType_SelectedIndexChanged()
        
        /// <summary>
        /// Handles the SelectedIndexChanged event of the dspSelectType control.
        /// </summary>
        /// <param name="sparams">The sparams.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dspSelectType_SelectedIndexChanged(object sparams, EventArgs e)
        {
            // Keeps the chosen plan across a prefix change. After the first load, when the prefix
            // has really changed, the plan's text is remembered and the new prefix stored. The
            // list is then rebuilt and the plan searched for by name, so a plan also listed under
            // the new prefix stays chosen at its new position.
            Int32 currentIndex = -1;
            String currentText = String.Empty;
            dspSelectType.Update();
            if (!m_initial_load  && UserSettings.PrefixIndex != dspSelectType.SelectedIndex)
            {
                if (dspTestplan.SelectedIndex != -1)
                {
                    currentIndex = dspTestplan.SelectedIndex;
                    currentText = dspTestplan.SelectedText;
                }
                UserSettings.PrefixIndex = dspSelectType.SelectedIndex;
            }

            this.SelectTypeChange();
            if (currentIndex != -1)
            {
                int index = dspTestplan.Search(currentText);
                dspTestplan.SelectedIndex = index;
                Trace.WriteLine("3 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
            }

            // The resulting plan index is stored only after the first load, when settings are
            // being written.
            if (!m_initial_load)
            {
                UserSettings.TPlanIndex = dspTestplan.SelectedIndex;
            }
            SetPageState();
        }//end of dspSelectType_SelectedIndexChanged

        /// <summary>
        /// Handles the SelectedIndexChanged event of the dspTestplan control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dspTestplan_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes only refresh the key states; loading happens in dspTestplan_Click.
            SetPageState();
        }
        #endregion

        /// <summary>
        /// Setups the selection boxes.
        /// </summary>
        /// <param name="TPPathAndName">Name of the TP path and.</param>
        private void SetupSelectionBoxes(String TPPathAndName)
        {
            // Restores the page to a stored plan. With a usable path, the manufacturer, prefix and
            // plan indexes come from UserSettings, not from the path itself, and the plan list is
            // rebuilt in between. An empty or null path only rebuilds the list.
            if (TPPathAndName != null &&
                TPPathAndName != String.Empty)
            {
                m_TestPlanPath = TPPathAndName;
                String[] parsedpath = TPPathAndName.Split(Path.DirectorySeparatorChar);
                // the TPPathAndName should always be minimum C:\DATVWorking\TestPlans\Bosch_Diesel_Injector\TP_034_JDOKJDFR.xml
                if (parsedpath.Length >= 3)
                {
                    // m_SuspendUpdate stays set through the whole restore, so the index changes
                    // made here do not start rebuilds through SelectTypeChange; the only rebuild
                    // is the direct GetAllFilesDir call.
                    m_SuspendUpdate = true;
                    dspSelectType.SelectedIndex = UserSettings.PrefixIndex;
                    this.SelectTypeChange();
               

                    dspManuType.SelectedIndex = UserSettings.ManufIndex;
                    
                    dspSelectType.SelectedIndex = UserSettings.PrefixIndex;
                    SetPageState();
                    this.GetAllFilesDir();
                    


                    dspTestplan.SelectedIndex = UserSettings.TPlanIndex;
                    Trace.WriteLine("4 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());

                    // Scrolls both lists to their selected entries.
                    dspTestplan.ShowSelected();
                    dspManuType.ShowSelected();
                    m_SuspendUpdate = false;

                    dspTestplan_FakeClick();
                    return;
                }
            }
            else
            {
                this.GetAllFilesDir();
            }
        }//end of SetupSelectionBoxes()

        /// <summary>
        /// Toggles the manufacturer filter and rebuilds the plan list, keeping the chosen plan by
        /// name where it is still listed; ignored during the first load.
        /// </summary>
        private void dspManufacturer_SelectChanged()
        {
            if (m_initial_load)
                return;
            Int32 currentIndex = -1;
            String currentText = String.Empty;
            // At least one filter must stay on: turning off the last one turns manufacturer back
            // on and stops here.
            if (dspManufacturer.Selected == false && dspCustomer.Selected == false)
            {
                dspManufacturer.Selected = true;
                return;
            }
            // Frame 0 is this method. When frame 2 is this same handler, the call is nested inside
            // an earlier run of it, and storing the filter and rebuilding are skipped so that they
            // run once.
            StackTrace stackTrace = new StackTrace();
            Int32 iLevel = 2;
            String CallerName = stackTrace.GetFrame(iLevel).GetMethod().Name;
            if (CallerName != "dspManufacturer_SelectChanged")
            {
                // The selected plan's text is kept before the rebuild and searched for after it;
                // with nothing selected, the selection is cleared and -1 is stored.
                if (dspTestplan.SelectedIndex != -1)
                {
                    currentIndex = dspTestplan.SelectedIndex;
                    currentText = dspTestplan.SelectedText;
                }
                UserSettings.IsManufacturer = dspManufacturer.Selected;
                this.GetAllFilesDir();
                if (currentIndex != -1)
                {
                    int index = dspTestplan.Search(currentText);
                    dspTestplan.SelectedIndex = index;
                    Trace.WriteLine("5 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
                }
                else
                {
                    dspTestplan.SelectedIndex = -1;
                    Trace.WriteLine("6 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
                }
                UserSettings.TPlanIndex = dspTestplan.SelectedIndex;
            }
            SetPageState();
        }

        /// <summary>
        /// Mirrors dspManufacturer_SelectChanged for the customer filter; turning off the last
        /// filter turns customer back on.
        /// </summary>
        private void dspCustomer_SelectChanged()
        {
            if (m_initial_load)
                return;
            Int32 currentIndex = -1;
            String currentText = String.Empty;
            if (dspManufacturer.Selected == false && dspCustomer.Selected == false)
            {
                dspCustomer.Selected = true;
                return;
            }
            // The same stack check applies: a call whose frame 2 is this handler counts as nested
            // and only refreshes the keys.
            StackTrace stackTrace = new StackTrace();
            Int32 iLevel = 2;
            String CallerName = stackTrace.GetFrame(iLevel).GetMethod().Name;
            if (CallerName != "dspCustomer_SelectChanged")
            {
                if (dspTestplan.SelectedIndex != -1)
                {
                    currentIndex = dspTestplan.SelectedIndex;
                    currentText = dspTestplan.SelectedText;
                }
                UserSettings.IsCustomer = dspCustomer.Selected;

                this.GetAllFilesDir();
                
                if (currentIndex != -1)
                {
                    int index = dspTestplan.Search(currentText);
                    dspTestplan.SelectedIndex = index;
                    Trace.WriteLine("7 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
                }
                else
                {
                    dspTestplan.SelectedIndex = -1;
                    Trace.WriteLine("8 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
                }
                UserSettings.TPlanIndex = dspTestplan.SelectedIndex;
            }
            SetPageState();
        }
        /// <summary>
        /// Loads the touched plan. The event args are cast to ThButtonList.BL_EventArgs for the
        /// item index, and touching the entry already acted on only refreshes the keys.
        /// </summary>
        private void dspTestplan_Click(Object sender, EventArgs e)
        {
            ThButtonList.BL_EventArgs evArgs = e as ThButtonList.BL_EventArgs;

            if (m_lastSelectedIndex != evArgs.ItemIndex)
            {
                m_lastSelectedIndex = evArgs.ItemIndex;

                // All three values are looked up by the lookup index that matches the display
                // index, skipping entries left out of the display list.
                Int32 lookupIndex = LookupIndexFor(evArgs.ItemIndex);
                m_TestPlanPath = m_testplanLookup.TestplanFor(lookupIndex);
                m_InstructionName = m_testplanLookup.InstructionsFor(lookupIndex);
                m_isCustomer = m_testplanLookup.IsCustomerList[lookupIndex];
                // Settings, including the last plan path, are written before the load; a load that
                // finds no usable file clears that stored path again.
                this.saveData();
                
                TestPlanLoaded();
            }

            SetPageState();
        }

        /// <summary>
        /// Maps a plan list position back to a lookup array position by counting only entries not
        /// named Manufacturer.inf. Example: for InjectorList [A, Manufacturer.inf, B], display
        /// index 1 (B) gives lookup index 2. A display index with no match, such as -1 or one past
        /// the end, is returned unchanged.
        /// </summary>
        private Int32 LookupIndexFor(Int32 displayIndex)
        {
            Int32 shown = -1;
            for (int i = 0; i < m_testplanLookup.InjectorList.Length; i++)
            {
                if (m_testplanLookup.InjectorList[i] != "Manufacturer.inf")
                {
                    shown++;
                    if (shown == displayIndex)
                    {
                        return i;
                    }
                }
            }
            return displayIndex;
        }

        private void saveData()
        {
            // Writes the page's selections, text fields, filters and mode to UserSettings, and the
            // plan path and list text to AppDat. It does nothing during the first load, so the
            // restoring steps cannot overwrite the stored values they are reading.
            if (!m_initial_load)
            {
                UserSettings.TPlanIndex = dspTestplan.SelectedIndex;
                UserSettings.ManufIndex = dspManuType.SelectedIndex;
                UserSettings.PrefixIndex = dspSelectType.SelectedIndex;
                String path = m_TestPlanPath;
                UserSettings.LastTestPlan = AppDat.TPName = path;
                UserSettings.InjRef = InjSerialNum.GetDisplayedText;
                UserSettings.Pattern = txtSearchEntry.GetDisplayedText;
                UserSettings.IsManufacturer = dspManufacturer.Selected;
                UserSettings.IsCustomer = dspCustomer.Selected;
                UserSettings.AutoTest = dspAutoManual.IsAuto;

                AppDat.TestPlanOrPartNumber = dspTestplan.SelectedText;
            }
        }

        private void dspTestplan_FakeClick()
        {
            // Used after SetupSelectionBoxes restores a plan. It only refreshes the key states;
            // the caller loads the plan through TestPlanLoaded.
            SetPageState();
        }

        private void dspManuType_Click(Object sender, EventArgs e)
        {
            // A manufacturer touch starts a fresh search. The pattern and reference number are
            // cleared, and the prefix goes to its first entry under m_SuspendUpdate. The prefix
            // and plan lists are rebuilt, and the plan selection and stored index are set to -1
            // before saving.
            dspManuType.Update();
            // Reset so that the first plan touch in the new folder always loads, even at the old
            // index.
            m_lastSelectedIndex = -1;
            txtSearchEntry.Text = String.Empty;
            UserSettings.Pattern = txtSearchEntry.GetDisplayedText;
            InjSerialNum.Text = String.Empty;
            m_SuspendUpdate = true;
            dspSelectType.SelectedIndex = 0;
            m_SuspendUpdate = false;
            ManufTypeChange();
            dspManuType.ShowSelected();
            UserSettings.TPlanIndex = dspTestplan.SelectedIndex = -1;
            saveData();
            SetPageState();
        }

        /// <summary>
        /// Handles txtSearchEntry callback from an Enter button.
        /// </summary>
        /// <param name="result">The result.</param>
        private void txtSearchEntry_OnFinish(DialogResult result)
        {
            // Applies the typed pattern. The chosen plan's text is kept, the list is rebuilt with
            // the pattern, and the plan is searched for by name.
            Int32 currentIndex = -1;
            String currentText = String.Empty;
            if (dspTestplan.SelectedIndex != -1)
            {
                currentIndex = dspTestplan.SelectedIndex;
                currentText = dspTestplan.SelectedText;
            }

            UserSettings.Pattern = txtSearchEntry.Text;
            
            this.GetAllFilesDir();
            if (currentIndex != -1)
            {
                int index = dspTestplan.Search(currentText);
                dspTestplan.SelectedIndex = index;
                Trace.WriteLine("11 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
            }
            else
            {
                dspTestplan.SelectedIndex = -1;
                Trace.WriteLine("12 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
            }
            // An empty list clears both the selection and the stored index; otherwise the index
            // found above is stored.
            if (dspTestplan.Count == 0)
            {
                dspTestplan.SelectedIndex = -1;
                UserSettings.TPlanIndex = -1;
            }
            else
            {
                UserSettings.TPlanIndex = dspTestplan.SelectedIndex;
            }
            SetPageState();
        }

        /// <summary>
        /// Handles the OnFinish event of the InjSerialNum control.
        /// </summary>
        /// <param name="result">The result.</param>
        private void InjSerialNum_OnFinish(DialogResult result)
        {
            // Finishing the reference number saves all settings, then reruns the search handler so
            // the list and the stored index are refreshed with the current pattern.
            if (!m_initial_load)
                this.saveData();

            txtSearchEntry_OnFinish(DialogResult.None);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the dspAutoManual control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dspAutoManual_SelectionChanged(object sender, EventArgs e)
        {
            UserSettings.AutoTest = dspAutoManual.IsAuto;
            SetPageState();
        }

        /// <summary>
        /// Handles the Click event of the btnClearPattern control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void btnClearPattern_Click(object sender, EventArgs e)
        {

            // Clears the search pattern and rebuilds the list, keeping the chosen plan by name in
            // the same way as the search handler.
            Int32 currentIndex = -1;
            String currentText = String.Empty;
            if (dspTestplan.SelectedIndex != -1)
            {
                currentIndex = dspTestplan.SelectedIndex;
                currentText = dspTestplan.SelectedText;
            }
            txtSearchEntry.Text = "";
            UserSettings.Pattern = txtSearchEntry.Text;

            this.GetAllFilesDir();
            
            if (currentIndex != -1)
            {
                int index = dspTestplan.Search(currentText);
                dspTestplan.SelectedIndex = index;
                Trace.WriteLine("9 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
            }
            else
            {
                dspTestplan.SelectedIndex = -1;
                Trace.WriteLine("10 : " + dspTestplan.SelectedIndex.ToString(), this.ToString());
            }

            UserSettings.TPlanIndex = dspTestplan.SelectedIndex;
            
            SetPageState();
        }

        /// <summary>
        /// Clears only the displayed reference; the stored value changes at the next saveData.
        /// </summary>
        private void btnClearRefNumber_Click(object sender, EventArgs e)
        {
            InjSerialNum.Text = String.Empty;
        }
        /// <summary>
        /// Handles the SelectionChanged event of the dspAutoManual control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void chkAbortOnFailure_Click(object sender, EventArgs e)
        {
            
            // Wired to the auto/manual switch's SelectionChanged. It stores auto mode whenever
            // manual is not selected, then refreshes the keys, which enables or greys out
            // abort-on-failure.
            UserSettings.AutoTest = !dspAutoManual.IsManual;
            SetPageState();
        }

        /// <summary>
        /// Handles the Click event of the chkAbortOnFailure control.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void chkAbortOnFailure_Click(EventArgs e)
        {
            // Wired to the checkbox's CheckChanged; it stores the abort-on-failure choice and
            // refreshes the checkbox state.
            UserSettings.AbortOnFailure = chkAbortOnFailure.Checked;
            SetPageState();
        }

        /// <summary>
        /// Libraries the error MSG.
        /// </summary>
        public void LibraryErrorMsg()
        {
            // The licence callbacks show their messages as modal alerts on this page; this one
            // reports a library error and records it in LibraryOK.
            LibraryOK = false;
            ThAlertMessage MsgBox = new ThAlertMessage(
                Localise.Translate("@CorruptLibrary") + "\n"
                + Localise.Translate("@ContactSupplier")
                , Localise.Translate("@LicenceErrorTitle"));
            MsgBox.ShowDialog();
        }

        public void LicenceErrorMsg(int ErrCode, string ErrText)
        {
            // Shows the licence error code and text, followed by the contact line.
            ThAlertMessage MsgBox = new ThAlertMessage(
                Localise.Translate("@LicenceError") + " " + ErrCode.ToString() + "\n"
                + ErrText + "\n"
                + Localise.Translate("@ContactSupplier")
                , Localise.Translate("@LicenceErrorTitle"));
            MsgBox.ShowDialog();
        }

        public void LicenceWarningMsg(string FeatureName, LicenceMsgType Lmt)
        {
            // The message key is the enum name prefixed with @, so NotAuthorised translates
            // @NotAuthorised, and that value also adds the upgrade line. A null feature name is
            // replaced by the translated unknown-feature title.
            string MsgText = Localise.Translate("@" + Lmt.ToString());
            if (LicenceMsgType.NotAuthorised == Lmt)
            {
                MsgText += "\n" + Localise.Translate("@NoActivationUpgrade");
            }

            MsgText += "\n" + Localise.Translate("@ContactSupplier");

            if (null == FeatureName)
                FeatureName = Localise.Translate("@UnknownFeature");

            ThAlertMessage MsgBox = new ThAlertMessage(MsgText, FeatureName);
            MsgBox.ShowDialog();
        }

        public void LicenceExpiryDueMsg(string FeatureName, int DaysLeft)
        {
            // The translated text carries NNNN as a placeholder for the day count; with DaysLeft
            // 14, each NNNN becomes 14.
            string MsgText = Localise.Translate("@ExpiryDueSoon").Replace("NNNN", DaysLeft.ToString());
            ThAlertMessage MsgBox = new ThAlertMessage(MsgText, FeatureName);
            MsgBox.ShowDialog();
        }

        public bool LicenceGetAgreement(string FeatureName, int FeatureNumber)
        {
            // Returns the user's answer from the terms dialog for the feature, in the current
            // language. Any exception shows an alert and counts as declined.
            bool Result = false;
            try
            {
                LicenceTerms t = new LicenceTerms();
                t.OkText = Localise.Translate("@OK");
                t.AcceptText = Localise.Translate("@Accept");
                t.DeclineText = Localise.Translate("@Decline");

                Result = t.GetAgreement(ProgEnviron.LicenceTermsPath, FeatureName, Localise.LanguageName);
            }
            catch (LicenceTermsException t)
            {
                // A terms file error shows its translated message together with the file name.
                Result = false;
                ThAlertMessage MsgBox = new ThAlertMessage(
                    Localise.Translate(t.ErrorMsg) + "\n" + t.Filename, Localise.Translate("@LicenceErrorTitle"));
                MsgBox.ShowDialog();
            }
            catch (Exception exc)
            {
                Result = false;
                ThAlertMessage MsgBox = new ThAlertMessage(
                    Localise.Translate(exc.Message), Localise.Translate("@LicenceErrorTitle"));
                MsgBox.ShowDialog();
            }

            return Result;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from finalisation;
            // the base class then releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }// end of "Dispose()" function
        #region Auto generated code by windows form designer
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestPlanSelectPage));
            this.labelRef1 = new System.Windows.Forms.Label();
            this.CodeLabel = new System.Windows.Forms.Label();
            this.noPartNoMessage = new System.Windows.Forms.Label();
            this.dspManuType = new Torvomex.Library.ThunderUI.ThButtonList(this.components);
            this.dspTestplan = new Torvomex.Library.ThunderUI.ThButtonList(this.components);
            this.dspSelectType = new Torvomex.Library.ThunderUI.ThButtonList(this.components);
            this.dspAutoManual = new Torvomex.Library.ThunderUI.ThAutoManual();
            this.chkAbortOnFailure = new Torvomex.Library.ThunderUI.ThCheckBox();
            this.btnClearRefNumber = new Torvomex.Library.ThunderUI.ThClearButton();
            this.btnClearPattern = new Torvomex.Library.ThunderUI.ThClearButton();
            this.InjCode = new Torvomex.Library.ThunderUI.ThTextField();
            this.InjSerialNum = new Torvomex.Library.ThunderUI.ThTextField();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.exclamationTriangle = new System.Windows.Forms.PictureBox();
            this.txtSearchEntry = new Torvomex.Library.ThunderUI.ThTextField();
            this.dspCustomer = new Torvomex.Library.ThunderUI.ThSimpleButton();
            this.dspManufacturer = new Torvomex.Library.ThunderUI.ThSimpleButton();
            this.dspInjectorNumber = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.exclamationTriangle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dspInjectorNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelRef1
            // 
            this.labelRef1.Font = new System.Drawing.Font("Arial", 14.25F);
            this.labelRef1.ForeColor = System.Drawing.Color.SteelBlue;
            this.labelRef1.Location = new System.Drawing.Point(875, 83);
            this.labelRef1.Name = "labelRef1";
            this.labelRef1.Size = new System.Drawing.Size(64, 21);
            this.labelRef1.TabIndex = 85;
            this.labelRef1.Text = "Ref.";
            this.labelRef1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CodeLabel
            // 
            this.CodeLabel.Font = new System.Drawing.Font("Arial", 14.25F);
            this.CodeLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.CodeLabel.Location = new System.Drawing.Point(862, 126);
            this.CodeLabel.Name = "CodeLabel";
            this.CodeLabel.Size = new System.Drawing.Size(77, 21);
            this.CodeLabel.TabIndex = 86;
            this.CodeLabel.Text = "Code";
            this.CodeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // noPartNoMessage
            // 
            this.noPartNoMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noPartNoMessage.ForeColor = System.Drawing.Color.Black;
            this.noPartNoMessage.Location = new System.Drawing.Point(511, 350);
            this.noPartNoMessage.Name = "noPartNoMessage";
            this.noPartNoMessage.Size = new System.Drawing.Size(133, 39);
            this.noPartNoMessage.TabIndex = 115;
            this.noPartNoMessage.Text = "No part numbers / testplans found.";
            this.noPartNoMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.noPartNoMessage.Visible = false;
            // 
            // dspManuType
            // 
            this.dspManuType.AutoScroll = true;
            this.dspManuType.ButtonHeight = 0;
            this.dspManuType.Location = new System.Drawing.Point(19, 7);
            this.dspManuType.Name = "dspManuType";
            this.dspManuType.ScrollVisible = true;
            this.dspManuType.SelectedIndex = -1;
            this.dspManuType.SelectedText = null;
            this.dspManuType.Size = new System.Drawing.Size(353, 250);
            this.dspManuType.TabIndex = 79;
            this.dspManuType.SelectedIndexChanged += new System.EventHandler(this.dspManuType_SelectedIndexChanged);
            this.dspManuType.Click += new System.EventHandler(this.dspManuType_Click);
            // 
            // dspTestplan
            // 
            this.dspTestplan.AutoScroll = true;
            this.dspTestplan.ButtonHeight = 0;
            this.dspTestplan.Location = new System.Drawing.Point(396, 98);
            this.dspTestplan.Name = "dspTestplan";
            this.dspTestplan.ScrollVisible = true;
            this.dspTestplan.SelectedIndex = -1;
            this.dspTestplan.SelectedText = null;
            this.dspTestplan.Size = new System.Drawing.Size(353, 449);
            this.dspTestplan.TabIndex = 81;
            this.dspTestplan.SelectedIndexChanged += new System.EventHandler(this.dspTestplan_SelectedIndexChanged);
            this.dspTestplan.Click += new System.EventHandler(this.dspTestplan_Click);
            // 
            // dspSelectType
            // 
            this.dspSelectType.AutoScroll = true;
            this.dspSelectType.ButtonHeight = 0;
            this.dspSelectType.Location = new System.Drawing.Point(19, 297);
            this.dspSelectType.Name = "dspSelectType";
            this.dspSelectType.ScrollVisible = true;
            this.dspSelectType.SelectedIndex = -1;
            this.dspSelectType.SelectedText = null;
            this.dspSelectType.Size = new System.Drawing.Size(353, 250);
            this.dspSelectType.TabIndex = 101;
            this.dspSelectType.SelectedIndexChanged += new System.EventHandler(this.dspSelectType_SelectedIndexChanged);
            // 
            // dspAutoManual
            // 
            this.dspAutoManual.BackColor = System.Drawing.Color.White;
            this.dspAutoManual.IsAuto = false;
            this.dspAutoManual.IsManual = true;
            this.dspAutoManual.Location = new System.Drawing.Point(785, 442);
            this.dspAutoManual.Name = "dspAutoManual";
            this.dspAutoManual.Size = new System.Drawing.Size(164, 89);
            this.dspAutoManual.TabIndex = 124;
            this.dspAutoManual.SelectionChanged += new Torvomex.Library.ThunderUI.ThAutoManual.SelectionChangedFn(this.chkAbortOnFailure_Click);
            // 
            // chkAbortOnFailure
            // 
            this.chkAbortOnFailure.BackColor = System.Drawing.Color.Transparent;
            this.chkAbortOnFailure.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkAbortOnFailure.BackgroundImage")));
            this.chkAbortOnFailure.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkAbortOnFailure.Checked = false;
            this.chkAbortOnFailure.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAbortOnFailure.ForeColor = System.Drawing.Color.SteelBlue;
            this.chkAbortOnFailure.ItemImage = null;
            this.chkAbortOnFailure.Location = new System.Drawing.Point(955, 455);
            this.chkAbortOnFailure.Name = "chkAbortOnFailure";
            this.chkAbortOnFailure.Size = new System.Drawing.Size(227, 60);
            this.chkAbortOnFailure.TabIndex = 123;
            this.chkAbortOnFailure.CheckChanged += new Torvomex.Library.ThunderUI.ThCheckBox.CheckChangedFn(this.chkAbortOnFailure_Click);
            // 
            // btnClearRefNumber
            // 
            this.btnClearRefNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClearRefNumber.BackgroundImage")));
            this.btnClearRefNumber.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearRefNumber.Location = new System.Drawing.Point(1207, 22);
            this.btnClearRefNumber.Name = "btnClearRefNumber";
            this.btnClearRefNumber.Size = new System.Drawing.Size(37, 38);
            this.btnClearRefNumber.TabIndex = 122;
            this.btnClearRefNumber.Click += new System.EventHandler(this.btnClearRefNumber_Click);
            // 
            // btnClearPattern
            // 
            this.btnClearPattern.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClearPattern.BackgroundImage")));
            this.btnClearPattern.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClearPattern.Location = new System.Drawing.Point(712, 54);
            this.btnClearPattern.Name = "btnClearPattern";
            this.btnClearPattern.Size = new System.Drawing.Size(37, 38);
            this.btnClearPattern.TabIndex = 121;
            this.btnClearPattern.Click += new System.EventHandler(this.btnClearPattern_Click);
            // 
            // InjCode
            // 
            this.InjCode.AllowDot = true;
            this.InjCode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("InjCode.BackgroundImage")));
            this.InjCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.InjCode.Enabled = false;
            this.InjCode.Location = new System.Drawing.Point(943, 119);
            this.InjCode.MaxLength = ((uint)(0u));
            this.InjCode.Name = "InjCode";
            this.InjCode.PasswordEntry = false;
            this.InjCode.ReadOnly = false;
            this.InjCode.Size = new System.Drawing.Size(301, 37);
            this.InjCode.TabIndex = 120;
            // 
            // InjSerialNum
            // 
            this.InjSerialNum.AllowDot = true;
            this.InjSerialNum.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("InjSerialNum.BackgroundImage")));
            this.InjSerialNum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.InjSerialNum.FilenameEntry = true;
            this.InjSerialNum.Location = new System.Drawing.Point(943, 76);
            this.InjSerialNum.MaxLength = ((uint)(0u));
            this.InjSerialNum.Name = "InjSerialNum";
            this.InjSerialNum.PasswordEntry = false;
            this.InjSerialNum.ReadOnly = false;
            this.InjSerialNum.Size = new System.Drawing.Size(301, 37);
            this.InjSerialNum.TabIndex = 118;
            this.InjSerialNum.OnFinish += new Torvomex.Library.ThunderUI.ThTextField.OnEnterKeyFn(this.InjSerialNum_OnFinish);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(397, 61);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(25, 23);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 116;
            this.pictureBox2.TabStop = false;
            // 
            // exclamationTriangle
            // 
            this.exclamationTriangle.Image = ((System.Drawing.Image)(resources.GetObject("exclamationTriangle.Image")));
            this.exclamationTriangle.Location = new System.Drawing.Point(527, 250);
            this.exclamationTriangle.Name = "exclamationTriangle";
            this.exclamationTriangle.Size = new System.Drawing.Size(97, 88);
            this.exclamationTriangle.TabIndex = 114;
            this.exclamationTriangle.TabStop = false;
            this.exclamationTriangle.Visible = false;
            // 
            // txtSearchEntry
            // 
            this.txtSearchEntry.AllowDot = true;
            this.txtSearchEntry.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtSearchEntry.BackgroundImage")));
            this.txtSearchEntry.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.txtSearchEntry.Location = new System.Drawing.Point(423, 54);
            this.txtSearchEntry.MaxLength = ((uint)(0u));
            this.txtSearchEntry.Name = "txtSearchEntry";
            this.txtSearchEntry.PasswordEntry = false;
            this.txtSearchEntry.ReadOnly = false;
            this.txtSearchEntry.Size = new System.Drawing.Size(287, 37);
            this.txtSearchEntry.TabIndex = 110;
            this.txtSearchEntry.OnFinish += new Torvomex.Library.ThunderUI.ThTextField.OnEnterKeyFn(this.txtSearchEntry_OnFinish);
            // 
            // dspCustomer
            // 
            this.dspCustomer.CategoryImage = ((System.Drawing.Image)(resources.GetObject("dspCustomer.CategoryImage")));
            this.dspCustomer.Location = new System.Drawing.Point(580, 7);
            this.dspCustomer.Name = "dspCustomer";
            this.dspCustomer.Selected = true;
            this.dspCustomer.Size = new System.Drawing.Size(169, 43);
            this.dspCustomer.TabIndex = 109;
            this.dspCustomer.SelectChanged += new Torvomex.Library.ThunderUI.ThSimpleButton.SelectChangedFn(this.dspCustomer_SelectChanged);
            // 
            // dspManufacturer
            // 
            this.dspManufacturer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dspManufacturer.CategoryImage = ((System.Drawing.Image)(resources.GetObject("dspManufacturer.CategoryImage")));
            this.dspManufacturer.Location = new System.Drawing.Point(396, 7);
            this.dspManufacturer.Name = "dspManufacturer";
            this.dspManufacturer.Selected = true;
            this.dspManufacturer.Size = new System.Drawing.Size(169, 43);
            this.dspManufacturer.TabIndex = 108;
            this.dspManufacturer.SelectChanged += new Torvomex.Library.ThunderUI.ThSimpleButton.SelectChangedFn(this.dspManufacturer_SelectChanged);
            // 
            // dspInjectorNumber
            // 
            this.dspInjectorNumber.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dspInjectorNumber.Location = new System.Drawing.Point(807, 76);
            this.dspInjectorNumber.Name = "dspInjectorNumber";
            this.dspInjectorNumber.Size = new System.Drawing.Size(48, 48);
            this.dspInjectorNumber.TabIndex = 107;
            this.dspInjectorNumber.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.HighlightText;
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(764, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(502, 576);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // TestPlanSelectPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.dspAutoManual);
            this.Controls.Add(this.chkAbortOnFailure);
            this.Controls.Add(this.btnClearRefNumber);
            this.Controls.Add(this.btnClearPattern);
            this.Controls.Add(this.InjCode);
            this.Controls.Add(this.InjSerialNum);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.noPartNoMessage);
            this.Controls.Add(this.exclamationTriangle);
            this.Controls.Add(this.txtSearchEntry);
            this.Controls.Add(this.dspCustomer);
            this.Controls.Add(this.dspManufacturer);
            this.Controls.Add(this.dspInjectorNumber);
            this.Controls.Add(this.CodeLabel);
            this.Controls.Add(this.labelRef1);
            this.Controls.Add(this.dspManuType);
            this.Controls.Add(this.dspTestplan);
            this.Controls.Add(this.dspSelectType);
            this.Controls.Add(this.pictureBox1);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "TestPlanSelectPage";
            this.Size = new System.Drawing.Size(1280, 550);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.exclamationTriangle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dspInjectorNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
      }// end of "TestPlanSelectPage" class
}// end of "HEUI180" namespace
