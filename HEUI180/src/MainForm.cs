using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Automation;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
    public partial class MainForm : Form, ILicenceMsgInterface
    {
        private HouseKeeping m_houseKeeping;
        static private ErrorHandler m_errHandler;
        private ProgVersion m_ThisProg = new ProgVersion();
        private bool m_error = false;
        private uint m_TraceCount = 0;
        private bool IsLoadedOK = false;
        private int InitCount = 0;
        private bool LibraryOK = true;
        private bool FirmwareVersionChecked = false;
        private DAQ m_daq = null;

        /// <summary>
        /// Reading Handle creates the native window here, before Load, so the automation element
        /// can be built for it.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // force an accessibility object to be created
            AutomationElement el = AutomationElement.FromHandle(this.Handle);
        }

        //---------------------------------------------------------------------
        #region Form Events

        private void MainForm_Load(object sender, EventArgs e)
        {
            // This stays false until every step has run. MainForm_FormClosing relies on it,
            // because m_houseKeeping is only created on the licensed path.
            IsLoadedOK = false;
            try
            {
                // retrieve the application version numbers
                m_ThisProg = new ProgVersion();

                // set language translations based on last user selection
                LoadLanguage();

                // get instance of Data Acquisition interface
                m_daq = DAQ.Instance();

                // load machine data from file
                Machineinfo.LoadData();

                // load electrical system calibration from file
                ElectricalCal.LoadData();

                // Entitlement now permitted
                // check license before loading test plans
                if (LicenceSet.CheckLibraryDLL())
                {
                    // This form is passed as the licence message sink. LibraryErrorMsg clears
                    // LibraryOK, so a library error reported while LicenceCore is built fails the
                    // check below even if IsPermitted reads true.
                    LicenceSet.MagmahCore = new LicenceCore(ProgEnviron.LicenseFilePath, LicenceSet.LicenseFilename.MagmahCore, this);
                    if (LibraryOK && LicenceSet.MagmahCore.IsPermitted)
                    {
                        LicenceSet.Maintain = new LicenceMaintenance(ProgEnviron.LicenseFilePath, LicenceSet.LicenseFilename.Maintain, this);
                        LicenceSet.AdvancedFn = new LicenceFeature(ProgEnviron.LicenseFilePath, LicenceSet.LicenseFilename.AdvancedFn, this);
                        if (LicenceSet.Maintain.IsPermitted)
                        {
                            // retrieve the last used test plan file name before limits check
                            AppDat.TPName = UserSettings.LastTestPlan;

                            // load electrical system test limits from file
                            MachineLimits.LoadData();

                            // load pressure control data from file
                            PressureControlData.LoadData();
                            InitCount++;

                            // attach icon function keys to their buttons
                            AttachCmdButtons();
                            InitCount++;

                            // attach the message boxes
                            AttachMessageBoxes();
                            // This step counts twice, so the count is 4 before ConstructMainPages
                            // and 4 + 11 = 15 after it.
                            InitCount++;
                            InitCount++;

                            // construct all page objects
                            ConstructMainPages();
                            InitCount++;

                            // style the pages
                            SetPageStyles();
                            InitCount++;

                            // initialise all page button and label text
                            UpdateFixedHeader();
                            InitCount++;

                            // instantiate the data loggers
                            m_houseKeeping = new HouseKeeping();
                            InitCount++;

                            // instantiate the error handler
                            m_errHandler = ErrorHandler.Instance();
                            InitCount++;

                            // perform language substitution for the all the controls in the form
                            Localise.Translate(this);
                            InitCount++;

                            // activate form timers and help
                            KeyPreview = true;
                            InitCount++;

                            // set display timer interval
                            tmrDataRefresh.Interval = 500;

                            // activate display timer
                            tmrDataRefresh.Enabled = true;
                            // The timer is enabled only after the pages, m_daq and m_errHandler
                            // exist, because every tick uses them. Load never reaches this point
                            // when a licence check fails.
                            InitCount++;

                            // complete the start-up process
                            InitCount++;
                            Narrative.NotifyUI(lMessageBox);

                            // send software start up message to listener
                            Trace.WriteLine("Application starting:  " + DateTime.Now.ToString(),
                                this.ToString());

                            IsLoadedOK = true;
                        }
                        else
                        {
                            // license is not acceptable, redirect to licence application
                            Process.Start(ProgEnviron.LicenceApplication);

                            // close down
                            Application.Exit();
                        }
                    }
                    else
                    {
                        // license is not acceptable, redirect to licence application
                        Process.Start(ProgEnviron.LicenceApplication);

                        // close down
                        Application.Exit();
                    }

                    // if program load failed, then exit
                    if (!IsLoadedOK)
                    {
                        this.Hide();
                        Application.Exit();
                    }
                }                
            }
            catch (Exception ex)
            {
                // InitCount counts completed steps, not the failing one. If building ViewAndPrint
                // throws, the message shows [6] (4 before ConstructMainPages plus 2 pages). [24]
                // means every step ran and NotifyUI or later failed. [0] means the failure came
                // before PressureControlData.LoadData finished.
                MessageBox.Show("Failed to properly initialise the program structure. [" + InitCount.ToString() +
                    "]\n" + ExceptionInfo.ExtractText(ex), "Program Start-up",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The exception is rethrown after the message so start-up does not continue with a
                // half-built form.
                throw;
            }

            // if program load failed, then exit
            if (!IsLoadedOK)
            {
                // This also covers CheckLibraryDLL returning false, which leaves IsLoadedOK false
                // without reaching the check above.
                this.Hide();
                Application.Exit();
            }
        }

        /// <summary>
        /// Cleanup runs only after a full load, since m_houseKeeping is null otherwise.
        /// Application.Exit in ShutDownCallBack also lands here, so the COM ports close only after
        /// the drive has been stopped there.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // turn off the data refresh timer
            if (IsLoadedOK)
            {
                // Key handling and the timer stop first, so no tick or key press reaches pages or
                // ports that are being shut down.
                KeyPreview = false;
                tmrDataRefresh.Enabled = false;

                // shut down all maintenance tasks
                m_houseKeeping.DisableTasks();

                // Close all COM ports
                COMs.Close();

                // Avoid double clicking on the Footer area being recognised by main form
                System.Threading.Thread.Sleep(100);
            }
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // scan the icon function keys
            IconFnKeys.KeyDownHandler(e);

            //------------------------------------------------------------------
            // pass the key on to the active page
            if (e.Handled == false)
            {
                // This is reached only when IconFnKeys left the key unhandled, so icon function
                // keys take priority over the page.
                BasePage.GetActivePage().DoKeyDownHandler(e);
            }

            //------------------------------------------------------------------
            // if a function key is not available for the current page
            if (e.Handled == false)
            {
                switch (e.KeyCode)
                {
                    // Alt-F4 pressed
                    case Keys.F4:
                        // Only plain Alt+F4 is marked handled, keeping it away from the form's
                        // default close so that closing goes through the ShutDown label. With Ctrl
                        // or Shift held, the key passes on.
                        if (e.Alt && !e.Control && !e.Shift)
                        {
                            e.Handled = true;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The interval is 500 ms, set both in the designer and in MainForm_Load. Every step below
        /// runs on each tick, on the UI thread.
        /// </summary>
        private void tmrDataRefresh_Tick(object sender, EventArgs e)
        {
            // update footer display
            UpdateMainHeader();

            // signal page to initiate refresh data methods
            AppControl.Instance.SignalRefreshUI();

            // request current page to refresh data content
            BasePage.GetActivePage().RefreshData();

            // manage writing of debug lines
            if (m_TraceCount++ > 120)
            {
                // The post-increment compares the old value, so the flush happens on the 122nd
                // tick, about every 61 s at the 500 ms interval.
                Trace.Flush();
                m_TraceCount = 0;
            }

            ChkFirmwareVersion();

            UpdateErrorStatus();

            // If enabled, then perform logging of ACB3 Coms
            if (Machineinfo.LogACB3Coms && COMs.ACB != null)
            {
                // This is checked on every tick, so logging restarts whenever it has stopped while
                // LogACB3Coms is set and the ACB port exists.
                ACB3Monitor acbM = ACB3Monitor.Instance(this);
                if (acbM != null && !acbM.ACB3Logging())
                {
                    acbM.startLogging();
                }
            }
        }

        private void ChkFirmwareVersion()
        {
            // Firmware is judged only while the TestPlanSelect page is active, and this name must
            // match that page's PageName exactly.
            if (BasePage.GetActivePage().PageName == "TestPlanSelect")
            {
                if (!m_daq.ValidFirmwareVersion || !m_daq.CompatibleFirmware())
                {
                    // The alert appears at most once per run, and only after m_daq reports
                    // InitialiseComplete, so a version that has not been read yet does not trigger
                    // it.
                    if (!FirmwareVersionChecked && m_daq.InitialiseComplete)
                    {
                        FirmwareVersionChecked = true;
                        // FirmwareVersionChecked is set before ShowDialog because the WinForms
                        // timer keeps ticking inside the modal loop, and setting it afterwards
                        // would stack one alert per tick. The required version text is fixed, and
                        // (1.1).ToString() follows the current culture, so it may read "1,1".
                        ThAlertMessage box = new ThAlertMessage(Localise.Translate("@FirmwareVersionFound") + " : " + m_daq.FirmwareRef + " - " + m_daq.FirmwareVersion + "\r\n" +
                                                                Localise.Translate("@FirmwareVersionRequired") + " : A259A902 - " + (1.1).ToString() + "\r\n" +
                                                                Localise.Translate("@ShutDownSoftware"),
                                                                Localise.Translate("@FirmwareVersionError"), null,
                                                                ThAlertMessage.Mode.OK, ThAlertMessage.MessageIcon.NoIcon);
                        box.BringToFront();
                        box.ShowDialog();

                        if (box.DialogResult == DialogResult.OK)
                        {
                            // The OK-only box has no callback, so shutdown is started here by
                            // passing Yes directly. If the box closes without OK, no shutdown
                            // follows and the alert is not repeated.
                            ShutDownCallBack(box, DialogResult.Yes);
                        }
                    }
                }
            }
        }

        private void UpdateErrorStatus()
        {
            bool hasError = !(m_errHandler.DisplayStatusAndInputsOK());

            // The header image is swapped only when the state changes, not on every tick.
            if (hasError != m_error)
            {
                Header.BackgroundImage = hasError ? Properties.Resources.headerError_bar : Properties.Resources.header_bar;

                m_error = hasError;
            }
        }
        #endregion

        //---------------------------------------------------------------------
        #region Local Routines
        private void AttachCmdButtons()
        {
            IconFnKeys.NotifyButtonSet(new Button[] { CmdBtn1, CmdBtn2, CmdBtn3, CmdBtn4, CmdBtn5,
                CmdBtn6, CmdBtn7, CmdBtn8, CmdBtn9, CmdBtn10 });
        }

        //---------------------------------------------------------
        private void ConstructMainPages()
        {
            // The order of adding sets each page's index. FrontPage must stay first because the
            // default page is taken from Controls[0].
            PageView.Controls.Add(new FrontPage()); // index 0
            InitCount++;

            PageView.Controls.Add(new TestPlanSelectPage()); // index 1 
            InitCount++;

            PageView.Controls.Add(new ViewAndPrint()); // index 2
            InitCount++;

            PageView.Controls.Add(new DiagnosticsPage()); // index 3
            InitCount++;

            PageView.Controls.Add(new TestPlanPage()); // index 4
            InitCount++;

            PageView.Controls.Add(new WorkShopDetail()); // index 5
            InitCount++;

            PageView.Controls.Add(new OptionsPage()); // index 6
            InitCount++;

            PageView.Controls.Add(new Calibration()); // index 7
            InitCount++;

            PageView.Controls.Add(new TestPlanSavePage()); // index 8
            InitCount++;

            PageView.Controls.Add(new StoreResults()); // index 9
            InitCount++;

            PageView.Controls.Add(new PdfViewer()); // index 10
            InitCount++;


            // notify the base class of the display elements it controls
            BasePage.PageTitleLabel = dspPageTitle;
            // The page set is handed over only after every page is added and the title label is
            // set.
            BasePage.NotifyPageSet(PageView.Controls);

            // set the first page as default page
            BasePage.SetActivePage(PageView.Controls[0].Name);
        }
        #endregion

        //---------------------------------------------------------
        private void AttachMessageBoxes()
        {
        }

        //---------------------------------------------------------
        private void UpdateFixedHeader()
        {
            // A transparent BackColor draws the parent's background, so the labels move onto
            // Header to show the header image behind them. Header sits at (0, 0) in IdentView, so
            // their positions need no conversion.
            Diagnostics.Parent = Header;
            Diagnostics.BackColor = Color.Transparent;

            ShutDown.Parent = Header;
            ShutDown.BackColor = Color.Transparent;

            SoftwareVersion.Parent = Header;
            SoftwareVersion.Text = m_ThisProg.ToString();
            SoftwareVersion.BackColor = Color.Transparent;

            // Find the position on the screen of the Footer where the time display should be positioned
            Point DateTimePos = this.PointToScreen(dspDateTime.Location);
            // Location is relative to the current parent, so the position is converted before
            // reparenting. The designer's (968, 771) on the form, less the footer top of 744,
            // gives (968, 27) within the footer.
            Point relPos = Footer.PointToClient(DateTimePos);

            // Reparent the date/time display to the Footer, and position it correctly
            dspDateTime.Parent = Footer;
            dspDateTime.Location = relPos;
            dspDateTime.BackColor = Color.Transparent;
        }

        private void UpdateMainHeader()
        {
            // update dynamic header/footer strings

            // Time of Day
            dspDateTime.Text = DateTime.Now.ToShortDateString() + ' ' + DateTime.Now.ToShortTimeString();

            // if the cursor is positioned over the toolbar area, when it shouldn't be
            // ie when in the app, reactivate the app and hide the toolbar.
            Point MousePos = PointToClient(Cursor.Position);
            // The footer starts at y = 744 and the client area is 800 high, so this band covers
            // the footer and up to 10 px below it. Both bounds are exclusive.
            if ((MousePos.Y > 744) && (MousePos.Y < 810) && TouchPage.ApplicationIsActivated())
            {
                TouchPage.ActivateTaskBar();
            }
        }

        //---------------------------------------------------------------------
        #region Event Handlers
        private void Footer_MouseDown(object sender, MouseEventArgs e)
        {
            Point p = PointToClient(Cursor.Position);
        }
        #endregion

        //--------------------------------------------------------------
        /// <summary>
        /// User Language Settings - Language translation of MessageBoxes
        /// </summary>
        /// 
        private void LoadLanguage()
        {
            // load local language translations
            string iniPath = ProgEnviron.LangPath;
            string language = UserSettings.Language;
            // Only IOException and ApplicationException are reported here, and start-up then
            // continues, possibly untranslated. Any other exception reaches the handler in
            // MainForm_Load with InitCount still 0.
            try
            {
                Localise.Initialise(iniPath, language);

                UpdateLangStyleSheets();
            }
            catch (IOException e)
            {
                MessageBox.Show(e.Message + "\nTranslations may not be done",
                    "Language File Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (ApplicationException e)
            {
                MessageBox.Show(e.Message + "\nTranslations may be incomplete",
                    "Language File Content", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        } 

        /// <summary>
        /// This returns false when the language folder is missing or any copy throws. Files copied
        /// before a failure stay in place. With LanguageEnglishName "German", the .xsl files in
        /// StylesheetPath\German overwrite the same names in StylesheetPath.
        /// </summary>
        private bool UpdateLangStyleSheets()
        {
            bool result = true;
            // Copy the appropriate style sheets to the StyleSheets directory
            string LanguageName = Localise.LanguageEnglishName;
            string LangFilePath = System.IO.Path.Combine(ProgEnviron.StylesheetPath, LanguageName);
            try
            {
                // CHECK IF DIRECTORY EXISTS, IF NOT , THEN DON'T CHANGE THE STYLE SHEETS...
                if (System.IO.Directory.Exists(LangFilePath))
                {
                    String[] dir = System.IO.Directory.GetFiles(LangFilePath);
                    foreach (String d in dir)
                    {
                        // The match is on the whole path, so .xslt files are copied as well.
                        if (d.Contains(".xsl"))
                        {
                            string leafname = System.IO.Path.GetFileName(d);
                            System.IO.File.Copy(d, System.IO.Path.Combine(ProgEnviron.StylesheetPath, leafname), true);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        private void HideButtonBorders(System.Windows.Forms.Button Btn)
        {
            Btn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Btn.BackgroundImageLayout = ImageLayout.Stretch;
            Btn.FlatAppearance.BorderSize = 0;
            // Alpha 0 makes the border colour fully transparent.
            Btn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }

        private void SetPageStyles()
        {
        }

        private void ShutDownAction()
        {
            ThAlertMessage box = new ThAlertMessage(Localise.Translate("@CloseApp"),
                            Localise.Translate("@CloseApp"),
                            ShutDownCallBack,
                            ThAlertMessage.Mode.YesNo, ThAlertMessage.MessageIcon.NoIcon);

            box.BringToFront();
            box.ShowDialog();
        }

        /// <summary>
        /// This runs from the ShutDown alert, and from the firmware alert with Yes forced. Any
        /// other result does nothing and the application keeps running.
        /// </summary>
        private void ShutDownCallBack(ThAlertMessage box, DialogResult result)
        {
            // because we are in the call-back pipe, which is within the context of the ShutDown
            // label, we need to tidy up after ourselves
            if (result == DialogResult.Yes)
            {
                // Clear anything that is remaining in the Notification Area
                Narrative.ClearAll();

                // Notify user of shutdown sequence ...
                Narrative.Message(Localise.Translate("@ClosingApp"));

                // Dispose of the Alert Message
                box.Dispose();

                //Shut down License manager
                LicenceFns.StopLicenseManager();

                // Signal App Shut-down
                AppControl.Instance.SignalShutdown();

                // The order matters. The drive is disabled and rail pressure zeroed, 500 ms are
                // allowed for the drive to stop, outstanding requests are cleared, and only then
                // is control handed back to the firmware. The ports are still open at this point;
                // MainForm_FormClosing closes them after Application.Exit.
                if (COMs.Connected)
                {
                    m_daq.DisableDrive = true;
                    m_daq.SetRailPressure(new Pressure(0.0, Pressure.Units.bar));

                    // Allow drive shut down
                    Thread.Sleep(500);

                    // Remove any outstanding Requests before changing the Firmware control mode...
                    m_daq.SetToDefault();

                    // Give control back to the firmware...
                    m_daq.DriveUnderFirmwareControl = true;
                }

                // send software closure down message to listener
                Trace.WriteLine("Application closing:  " + DateTime.Now.ToString(),
                    this.ToString());
                // Trace is closed after the final line is written; nothing later in this method
                // writes to it.
                Trace.Close();

                // Exit application
                Application.Exit();
            }
        }

        private void Diagnostics_Click(object sender, EventArgs e)
        {
            string currPageName = BasePage.GetActivePage().PageName; // Current page

            // Clicking has no effect on the Diagnostics page itself or on FrontPage.
            if(BasePage.GetActivePage().PageName != "Diagnostics" && BasePage.GetActivePage().PageName != "FrontPage") 
            {
                BasePage.SetActivePage("Diagnostics");
            }
        }

        //------------------------------------------------------------------------

        private void CmdBtn7_Click(object sender, EventArgs e)
        {
        }

        private void CmdBtn6_Click(object sender, EventArgs e)
        {

        }

        private void CmdBtn5_Click(object sender, EventArgs e)
        {

        }

        private void CmdBtn4_Click(object sender, EventArgs e)
        {

        }

        private void CmdBtn3_Click(object sender, EventArgs e)
        {

        }

        private void CmdBtn2_Click(object sender, EventArgs e)
        {

        }

        private void ShutDown_Click(object sender, EventArgs e)
        {
            ShutDownAction();
        }

        /// <summary>
        /// Message routine for displaying a license/library error message
        /// </summary>
        public void LibraryErrorMsg()
        {
            // LibraryOK is cleared before the dialog so the check after LicenceCore is built in
            // MainForm_Load sees the library failure.
            LibraryOK = false;

            ThAlertMessage box = new ThAlertMessage(Localise.Translate("@CorruptLibrary") + "\n" + Localise.Translate("@ContactSupplier"),
                                                    Localise.Translate("@LicenceErrorTitle"), null,
                                                    ThAlertMessage.Mode.OK, ThAlertMessage.MessageIcon.NoIcon);

            box.ShowDialog();
        }


        /// <summary>
        /// Message routine for displaying a license error/warning
        /// </summary>
        /// <param name="ErrCode"></param>
        /// <param name="ErrText"></param>
        public void LicenceErrorMsg(int ErrCode, String ErrText)
        {
            ThAlertMessage box = new ThAlertMessage(Localise.Translate("@LicenceError") + " " + ErrCode.ToString() + "\n" + ErrText + "\n" + Localise.Translate("@ContactSupplier"),
                                                    Localise.Translate("@LicenceErrorTitle"), null,
                                                    ThAlertMessage.Mode.OK, ThAlertMessage.MessageIcon.NoIcon);

            box.ShowDialog();
        }

        /// <summary>
        /// Message routin eto display a license warning message.
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <param name="Lmt"></param>
        public void LicenceWarningMsg(String FeatureName, LicenceMsgType Lmt)
        {
            // Form the message to be displayed
            String errMsg = Localise.Translate("@" + Lmt.ToString());
            // The text key above is "@" plus the enum member name, so renaming a LicenceMsgType
            // member needs a matching translation key.
            if(LicenceMsgType.FuturePeriodLicenced == Lmt)
            {
                errMsg += "\n" + Localise.Translate("@NoActivationUpgrade");
            }
            errMsg += "\n" + Localise.Translate("@ContactSupplier");

            // A null feature name falls back to a translated placeholder for the box title.
            if (FeatureName == null)
            {
                FeatureName = Localise.Translate("@UnknownFeature");
            }

            ThAlertMessage box = new ThAlertMessage(errMsg, FeatureName, null,
                                                    ThAlertMessage.Mode.OK, ThAlertMessage.MessageIcon.NoIcon);

            box.ShowDialog();
        }

        /// <summary>
        /// Warning Message that License is about to expire
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <param name="DaysLeft"></param>
        public void LicenceExpiryDueMsg(String FeatureName, int DaysLeft)
        {
            // Form the message to be displayed
            String errMsg = Localise.Translate("@ExpiryDueSoon").Replace("NNNN", DaysLeft.ToString());

            // The translated text must contain the literal NNNN; for DaysLeft 14 it becomes "14".
            ThAlertMessage box = new ThAlertMessage(errMsg, FeatureName, null,
                                                    ThAlertMessage.Mode.OK, ThAlertMessage.MessageIcon.NoIcon);

            box.ShowDialog();
        }

        /// <summary>
        /// Get agreement/acceptance to terms and conditions of the Advanvced Functions Entitlement
        /// </summary>
        /// <param name="FeatureName"></param>
        /// <param name="FeatureNumber"></param>
        /// <returns></returns>
        public Boolean LicenceGetAgreement(string FeatureName, int FeatureNumber)
        {
            // This starts false, so any exception below counts as the terms not being accepted.
            Boolean result = false;
            try
            {
                LicenceTerms lic = new LicenceTerms();
                lic.OkText = Localise.Translate("@OK");
                lic.AcceptText = Localise.Translate("@Accept");
                lic.DeclineText = Localise.Translate("@Decline");

                result = lic.GetAgreement(ProgEnviron.LicenceTermsPath, FeatureName, Localise.LanguageName);
            }
            catch (LicenceTermsException e)
            {
                result = false;
                ThAlertMessage box = new ThAlertMessage(Localise.Translate(e.ErrorMsg) + "\n" + e.Filename,
                                                    Localise.Translate("@LicenceErrorTitle"), null,
                                                    ThAlertMessage.Mode.OK, ThAlertMessage.MessageIcon.NoIcon);

                box.ShowDialog();
            }
            catch (Exception e)
            {
                result = false;
                ThAlertMessage box = new ThAlertMessage(Localise.Translate(e.Message),
                                                        Localise.Translate("@LicenceErrorTitle"), null,
                                                        ThAlertMessage.Mode.OK, ThAlertMessage.MessageIcon.NoIcon);

                box.ShowDialog();
            }

            return result;
        }
    }
}
