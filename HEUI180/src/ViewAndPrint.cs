/*
 * Lists the XML results files in the results folder, shows the selected one in an embedded browser
 * at a user-set zoom, and prints its matching PDF through an external SumatraPDF process. Each
 * time the page is enabled it binds five icon function keys, fills the list (preferring the latest
 * results file), sets the key states and has the shared converter create PDF files from the
 * results using the stylesheets. SetPageState, also run from RefreshData, enables printing only
 * when the default queue is available, the default printer is not the PDF writer and a PDF exists
 * for the selection. While a print runs, abort replaces print.
 */
using System;
using System.Drawing;
using System.IO;
using System.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Linq;
using Automation = System.Windows.Automation;

using Torvomex.Library;
using ThunderUI = Torvomex.Library.ThunderUI;
using Torvomex.Diagnostics;

namespace HEUI180
{
	public class ViewAndPrint : TouchPage
	{
        private const string SumatraPath                = @"C:\Torvomex\Applications\HEUI-180\SumatraPDF\SumatraPDF.exe";
        /// <summary>
        /// {0} receives the quoted PDF path; the flags print to the default printer with no window
        /// and exit when done.
        /// </summary>
        private const string SumatraArgs                = @"-print-to-default -silent -exit-when-done {0}";
        /// <summary>
        /// When the default printer has this name, SetPageState keeps the print key disabled.
        /// </summary>
        private const string DefaultPrinterName         = @"Microsoft Print to PDF";
        /// <summary>
        /// Slot numbers passed to IconFnKeys, one per on-screen function key.
        /// </summary>
        private const int Btn_Previous = 1, Btn_Home = 2, Btn_Print = 3, Btn_Abort = 4, Btn_StoreResults = 5;
        private const int PrintTimeOut = 300;
 
        /// <summary>
        /// Shared converter; its source and stylesheet paths are set on every enable before
        /// createPDFFiles is called.
        /// </summary>
        private static PdfConversion m_ToPdf = PdfConversion.Instance();

        private IContainer components = null;
        private ComboBox ResultsSelect;
		private System.Windows.Forms.WebBrowser WebBrowser;
        
		/// <summary>
		/// One process object is reused for every print, so InProcess and AbortPrinting both refer
		/// to the most recent print job.
		/// </summary>
		RunProcess SumatraPdfPrint = new RunProcess();

		public ViewAndPrint()
		{
			InitializeComponent();

			PageName = "ViewAndPrint";
			PageLabel = Localise.Translate("@ViewResults");
			this.Enabled = false;
			this.EnabledChanged += new EventHandler(Page_EnabledChanged);

			IntialisePagecontent();

            ResultsSelect.IntegralHeight = false;
            ResultsSelect.MaxDropDownItems = 15;
		}
        

		void IntialisePagecontent()
		{
        }


        //function that run when the pages display property changes.
        void Page_EnabledChanged(object sender, EventArgs e)
        {
            TouchPage Parent = (TouchPage)(BasePage.FromParent);
            TouchPage Child = (TouchPage)(BasePage.FromChild);

            if (Enabled)
            {
                IconFnKeys.UndefineAll();

                IconFnKeys.DefineKey(Btn_Previous, ThunderUI.IconSets.BackIcon.CmdSet,            IconFnKeys.State.Enabled, PreviousScreenAction);
                IconFnKeys.DefineKey(Btn_Print, ThunderUI.IconSets.PrintIcon.CmdSet,              IconFnKeys.State.Enabled, PrintReportAction);
                IconFnKeys.DefineKey(Btn_Home, ThunderUI.IconSets.HomeIcon.CmdSet,                IconFnKeys.State.Enabled, HomeAction);
                // Abort starts disabled; SetPageState enables it only while a print is running.
                IconFnKeys.DefineKey(Btn_Abort, ThunderUI.IconSets.CancelIcon.CmdSet,             IconFnKeys.State.Disabled, AbortAction);
                IconFnKeys.DefineKey(Btn_StoreResults, ThunderUI.IconSets.USBExportIcon.CmdSet,   IconFnKeys.State.Enabled, StoreResultsAction);

                // Must run before SetPageState, which reads the item count and the selected item.
                PopulateResultsSelect();
                SetPageState();

                m_ToPdf.SourcePath = ProgEnviron.ResultsPath;
                m_ToPdf.StyleSheetsPath = ProgEnviron.StylesheetPath;
                // This runs after SetPageState, so a PDF created here for the current selection
                // shows in the print key state only from the next RefreshData.
                m_ToPdf.createPDFFiles();
            }
        }


        override public void RefreshData()
        {
            SetPageState();
        }


        private void HomeAction()
        {
            // After a test plan edit, Home returns to the TestPlan page rather than the selection
            // page.
            if (AppDat.TPEdited)
            {
                SetActivePage("TestPlan");
            }
            else
            {
                SetActivePage("TestPlanSelect");
            }
        }


        private void PrintReportAction()
        {
            if (ResultsSelect.SelectedItem != null)
            {
                // The PDF is expected to share the XML file's base name, taken from the list's
                // display text.
                string filePath = Path.Combine(ProgEnviron.ResultsPath, ResultsSelect.Text + ".pdf");

                if (System.IO.File.Exists(filePath))
                {
                    SumatraPdfPrint.ProcessAndPath = SumatraPath;
                    // Quoting keeps a path with spaces as one argument, e.g. C:\Results\Run 1.pdf
                    // is passed as "C:\Results\Run 1.pdf".
                    SumatraPdfPrint.Arguments = string.Format(SumatraArgs, "\"" + filePath + "\"");
                    SumatraPdfPrint.TimeOut = PrintTimeOut;
                    SumatraPdfPrint.Start();
                }
            }
        }


        private void PreviousScreenAction()
        {
            // Goes back only when the active page is not already the previous page.
            if (GetActivePage() != PreviousPage)
            {
                BackToPreviousPage();
            }
        }


        private void AbortAction()
        {
            System.Diagnostics.Debug.WriteLine("ViewAndPrint.AbortAction");
            SumatraPdfPrint.AbortPrinting = true;
        }


        private void ResultsSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null after the list is cleared, so nothing is loaded then.
            if (ResultsSelect.SelectedItem != null)
            {
                UpdateBrowser();
            }
        }


        private void StoreResultsAction()
        {
            SetActivePage("StoreResults");
        }


        private void UpdateBrowser()
        {
            if (ResultsSelect.SelectedItem != null)
            {
                string filePath = Path.Combine(ProgEnviron.ResultsPath, ResultsSelect.SelectedItem.ToString() + ".xml");
                // The browser opens the XML file directly through a file URI.
                WebBrowser.Navigate(new Uri(filePath));
            }
        }


        /// <summary>
        /// Runs after each navigation completes and applies the user's percentage as CSS zoom on
        /// the body, e.g. a setting of 75 gives "zoom:75%".
        /// </summary>
        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //  Scale page to view format
            WebBrowser.Document.Body.Style = "zoom:" + UserSettings.ResultsViewPercentScale.ToString() + "%";
        }


        private void PopulateResultsSelect()
        {
            ResultsSelect.Items.Clear();

            string location = ProgEnviron.ResultsPath;

            if (Directory.Exists(location))
            {
                //  Add every results file to the selection list
                string[] fileEntries = Directory.GetFiles(location);

                foreach (string file in fileEntries)
                {
                    // Matches ".xml" anywhere in the path, not only as the extension, e.g.
                    // "a.xml.bak" is listed as "a.xml".
                    if (file.Contains(".xml"))
                    {
                        ResultsSelect.Items.Add(Path.GetFileNameWithoutExtension(file));
                    }
                }

                //  If there any results files make a selection
                if (ResultsSelect.Items.Count > 0)
                {
                    //  Select the just added results file
                    if(ResultsSelect.Items.Contains(Path.GetFileNameWithoutExtension(AppDat.ResFileAndDateName)))
                    {
                        // Setting the selection raises SelectedIndexChanged, which loads the file
                        // into the browser.
                        ResultsSelect.SelectedItem = Path.GetFileNameWithoutExtension(AppDat.ResFileAndDateName);
                    }
                    else
                    {
                        //  Desired result not in path so simply Select the first results file
                        ResultsSelect.SelectedItem = ResultsSelect.Items[0];
                    }
                }
            }
        }


        private void SetPageState()
        {
            // A new PrinterSettings describes the default printer, so PrinterName is the default
            // printer's name.
            PrinterSettings ps = new PrinterSettings();
            PrintQueue pq = LocalPrintServer.GetDefaultPrintQueue();

            if (ResultsSelect.Items.Count > 0)
            {
                IconFnKeys.SetKeyState(Btn_StoreResults, IconFnKeys.State.Enabled);

                // PopulateResultsSelect always selects an item when the list is non-empty, so
                // SelectedItem is set here.
                bool pdf = File.Exists(Path.Combine(ProgEnviron.ResultsPath, ResultsSelect.SelectedItem.ToString() + ".pdf"));

                // All three must hold: the queue is available, the default printer is not the PDF
                // writer and a PDF exists for the selection.
                if ((pq.IsNotAvailable == false) && (ps.PrinterName != DefaultPrinterName) && pdf)
                {
                    IconFnKeys.SetKeyState(Btn_Print, IconFnKeys.State.Enabled);

                    //  Print button changes for print abort, and only enabled if printing started
                    if (SumatraPdfPrint.InProcess)
                    {
                        // While the print process runs, abort is offered and print is blocked so a
                        // second job cannot start.
                        IconFnKeys.SetKeyState(Btn_Abort, IconFnKeys.State.Enabled);
                        IconFnKeys.SetKeyState(Btn_Print, IconFnKeys.State.Disabled);
                    }
                    else
                    {
                        IconFnKeys.SetKeyState(Btn_Abort, IconFnKeys.State.Disabled);
                        IconFnKeys.SetKeyState(Btn_Print, IconFnKeys.State.Enabled);
                    }
                }
                else
                {
                    IconFnKeys.SetKeyState(Btn_Print, IconFnKeys.State.Disabled);
                    IconFnKeys.SetKeyState(Btn_Abort, IconFnKeys.State.Disabled);
                }
            }
            else
            {
                // With no results, print, abort and store are disabled; Previous and Home keep the
                // state they were given on enable.
                IconFnKeys.SetKeyState(Btn_Print, IconFnKeys.State.Disabled);
                IconFnKeys.SetKeyState(Btn_Abort, IconFnKeys.State.Disabled);
                IconFnKeys.SetKeyState(Btn_StoreResults, IconFnKeys.State.Disabled);
            }
        }


        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}



		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.WebBrowser = new System.Windows.Forms.WebBrowser();
            this.ResultsSelect = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // WebBrowser
            // 
            this.WebBrowser.AllowWebBrowserDrop = false;
            this.WebBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.WebBrowser.CausesValidation = false;
            this.WebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.WebBrowser.Location = new System.Drawing.Point(32, 50);
            this.WebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.WebBrowser.Name = "WebBrowser";
            this.WebBrowser.ScriptErrorsSuppressed = true;
            this.WebBrowser.Size = new System.Drawing.Size(1218, 476);
            this.WebBrowser.TabIndex = 0;
            this.WebBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.WebBrowser.WebBrowserShortcutsEnabled = false;
            this.WebBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.WebBrowser_DocumentCompleted);
            // 
            // ResultsSelect
            // 
            this.ResultsSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ResultsSelect.Font = new System.Drawing.Font("Arial", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ResultsSelect.FormattingEnabled = true;
            this.ResultsSelect.Location = new System.Drawing.Point(32, 3);
            this.ResultsSelect.Name = "ResultsSelect";
            this.ResultsSelect.Size = new System.Drawing.Size(1218, 41);
            this.ResultsSelect.TabIndex = 72;
            this.ResultsSelect.SelectedIndexChanged += new System.EventHandler(this.ResultsSelect_SelectedIndexChanged);
            // 
            // ViewAndPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ResultsSelect);
            this.Controls.Add(this.WebBrowser);
            this.Name = "ViewAndPrint";
            this.Size = new System.Drawing.Size(1280, 545);
            this.ResumeLayout(false);

		}
    }
}
