using System;
using System.Windows.Forms;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using IconSets = Torvomex.Library.ThunderUI.IconSets;
using System.ComponentModel;
using System.Drawing;


namespace HEUI180
{
	public class PdfViewer : TouchPage
	{
		#region User funktion keys


      // Define keys for all the control options
      private const int Btn_Previous = 1;
      private const int Btn_Home = 2;
      private const int Btn_Print = 3;
      private const int Btn_FirstPage = 4;
      private const int Btn_PrevPage = 5;
      private const int Btn_NextPage = 6;
		private const int Btn_LastPage = 7;


		#endregion


      private const string DefaultPrinterName = "Microsoft Print to PDF";

      /// <summary>
      ///   Constructor
      /// </summary>
		public PdfViewer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Define the page title
			PageName = "PdfViewer";

         // Page label
         PageLabel = Localise.Translate("@PdfViewer");

         // Enable events for this screen
         Enabled = false;

			// attach an event handler for when the page becomes enabled/disabled
			this.EnabledChanged += new EventHandler(Page_EnabledChanged);

         IntialisePagecontent();
		}

      /// <summary>
      /// The zoom is set once so that a whole page fits in the viewer.
      /// </summary>
      private void IntialisePagecontent()
      {
			// Fit to window
			axXpdfViewer1.zoom = axXpdfViewer1.zoomPage;
      }

      /// <summary>
      ///   The page has been shown or hidden
      /// </summary>
      private void Page_EnabledChanged(object sender, EventArgs e)
		{
         //
         // If the page has become enabled we need to redefine the function keys
         //
         if (Enabled)
         {
				// Undefine all previous keys
				IconFnKeys.UndefineAll();

				// Define the fn keys
				IconFnKeys.DefineKey(Btn_Previous, IconSets.BackIcon.CmdSet, IconFnKeys.State.Ready, PreviousScreenAction);
				// Only Back and the four paging keys are bound. Keys are redefined on every enable
				// because UndefineAll clears the keys of the page shown before.
				IconFnKeys.DefineKey(Btn_FirstPage, IconSets.FirstPage.CmdSet, IconFnKeys.State.Ready, FirstPageAction);
				IconFnKeys.DefineKey(Btn_PrevPage, IconSets.PreviousPage.CmdSet, IconFnKeys.State.Ready, PrevPageAction);
				IconFnKeys.DefineKey(Btn_NextPage, IconSets.NextPage.CmdSet, IconFnKeys.State.Ready, NextPageAction);
				IconFnKeys.DefineKey(Btn_LastPage, IconSets.LastPage.CmdSet, IconFnKeys.State.Ready, LastPageAction);

            // Display results pdf document
            try
            {
               // A file that can't be loaded is ignored. The page still shows, and the keys are
               // set from whatever the viewer then reports.
               axXpdfViewer1.loadFile(AppDat.PdfFile);
            }
            catch
            {
					// do nothing
            }

            // Set page state
            SetPageState();
         }
      }

      /// <summary>
      ///   Refresh the page state
      /// </summary>
      public override void RefreshData()
      { 
         SetPageState();
      }

		/// <summary>
		///   Home
		/// </summary>
		private void HomeAction()
		{
			// This goes to the test plan when it has been edited, otherwise to plan selection.
			if (AppDat.TPEdited)
			{
				BasePage.SetActivePage("TestPlan");
			}
			else
			{
				BasePage.SetActivePage("TestPlanSelect");
			}
		}

		/// <summary>
		///   Previous screen
		/// </summary>
		private void PreviousScreenAction()
		{
			// The page only leaves, and closes the viewer's file, when there is a different page
			// to go back to. Otherwise the key does nothing.
			if (BasePage.GetActivePage() != BasePage.PreviousPage)
			{
				axXpdfViewer1.closeFile();
				// Go back to the previous page from which we came (ie. the results list)
				BasePage.BackToPreviousPage();
			}
		}

      /// <summary>
      ///   First page
      /// </summary>
      private void FirstPageAction()
      {
			// The key is marked busy while the viewer moves. SetPageState then sets it to Ready or
			// Disabled, but if that throws, the key stays Busy.
			IconFnKeys.SetKeyState(Btn_FirstPage, IconFnKeys.State.Busy);
			axXpdfViewer1.gotoFirstPage();

			SetPageState();
      }

      /// <summary>
      ///   Next page
      /// </summary>
		private void NextPageAction()
      {
			IconFnKeys.SetKeyState(Btn_NextPage, IconFnKeys.State.Busy);
			axXpdfViewer1.gotoNextPage();

			SetPageState();
      }

      /// <summary>
      ///   Previous page
      /// </summary>
		private void PrevPageAction()
      {
			IconFnKeys.SetKeyState(Btn_PrevPage, IconFnKeys.State.Busy);
			axXpdfViewer1.gotoPreviousPage();

			SetPageState();
      }

      /// <summary>
      ///   Last page
      /// </summary>
		private void LastPageAction()
      {
			IconFnKeys.SetKeyState(Btn_LastPage, IconFnKeys.State.Busy);
			axXpdfViewer1.gotoLastPage();

			SetPageState();
		}

      /// <summary>
      ///   Set the page state
      /// </summary>
      private void SetPageState()
      {
         // Any error from the viewer is swallowed, and the keys keep their previous states.
         try
         {
            // For example, with 3 pages and page 3 showing, First and Prev are ready while Next
            // and Last are disabled. The single-page check comes first, so one page disables all
            // four keys.
            int PageCount = axXpdfViewer1.numPages;
            int CurrentPage = axXpdfViewer1.currentPage;

            // Document disabled
            if ((CurrentPage == 1) && (PageCount == 1))
            {
               IconFnKeys.SetKeyState(Btn_FirstPage, IconFnKeys.State.Disabled);
               IconFnKeys.SetKeyState(Btn_PrevPage, IconFnKeys.State.Disabled);
               IconFnKeys.SetKeyState(Btn_NextPage, IconFnKeys.State.Disabled);
               IconFnKeys.SetKeyState(Btn_LastPage, IconFnKeys.State.Disabled);
            }
            else if (CurrentPage == 1)
            {
               IconFnKeys.SetKeyState(Btn_FirstPage, IconFnKeys.State.Disabled);
               IconFnKeys.SetKeyState(Btn_PrevPage, IconFnKeys.State.Disabled);
               IconFnKeys.SetKeyState(Btn_NextPage, IconFnKeys.State.Ready);
               IconFnKeys.SetKeyState(Btn_LastPage, IconFnKeys.State.Ready);
            }
            else if (CurrentPage == PageCount)
            {
               IconFnKeys.SetKeyState(Btn_FirstPage, IconFnKeys.State.Ready);
               IconFnKeys.SetKeyState(Btn_PrevPage, IconFnKeys.State.Ready);
               IconFnKeys.SetKeyState(Btn_NextPage, IconFnKeys.State.Disabled);
               IconFnKeys.SetKeyState(Btn_LastPage, IconFnKeys.State.Disabled);
            }
            else
            {
               IconFnKeys.SetKeyState(Btn_FirstPage, IconFnKeys.State.Ready);
               IconFnKeys.SetKeyState(Btn_PrevPage, IconFnKeys.State.Ready);
               IconFnKeys.SetKeyState(Btn_NextPage, IconFnKeys.State.Ready);
               IconFnKeys.SetKeyState(Btn_LastPage, IconFnKeys.State.Ready);
            }
         }
         catch
         {}
      }


      /// <summary>
      ///   Dispose
      /// </summary>
      protected override void Dispose(bool disposing)
      {
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// The base call disposes the child controls, including the viewer.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		///   Designer support
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfViewer));
			this.axXpdfViewer1 = new AxXpdfViewer.AxXpdfViewer();
			((System.ComponentModel.ISupportInitialize)(this.axXpdfViewer1)).BeginInit();
			this.SuspendLayout();
			// 
			// axXpdfViewer1
			// 
			this.axXpdfViewer1.Enabled = true;
			this.axXpdfViewer1.Location = new System.Drawing.Point(3, 3);
			this.axXpdfViewer1.Name = "axXpdfViewer1";
			this.axXpdfViewer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axXpdfViewer1.OcxState")));
			this.axXpdfViewer1.Size = new System.Drawing.Size(1274, 539);
			this.axXpdfViewer1.TabIndex = 73;
			// 
			// PdfViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.axXpdfViewer1);
			this.Name = "PdfViewer";
			this.Size = new System.Drawing.Size(1280, 545);
			((System.ComponentModel.ISupportInitialize)(this.axXpdfViewer1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


      // Form components
      private System.ComponentModel.IContainer components;

      // Results pdf viewer
      private AxXpdfViewer.AxXpdfViewer axXpdfViewer1;
	}
}
