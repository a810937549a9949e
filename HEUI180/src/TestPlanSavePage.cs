/*
 * A touch-screen page that saves the open test plan under a name the user chooses, in a Customer
 * folder below the plan's manufacturer folder. Each time the page is enabled it redefines the
 * function keys and works out the manufacturer folder and the file name from AppDat.TPName.
 * SetPageState enables the Save key only while a name is entered. A save starts from the Save key
 * or from passing validation when focus leaves the name box. It asks before overwriting and
 * refuses read-only or HART-named files, then stores the plan and returns to the previous page.
 * Leaving with unsaved edits first asks for confirmation through a callback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Torvomex.Library;
using Torvomex.Library.ThunderUI.IconSets;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
	public class TestPlanSavePage : TouchPage
	{
		/// <summary>
		/// Slot numbers for the icon function keys that IconFnKeys.DefineKey and SetKeyState use.
		/// </summary>
		private const int Btn_Previous = 1;
		private const int Btn_SaveTestplan = 3;
		private const int Btn_DeleteTestPlan = 4;

		string m_TPFile = String.Empty;
		/// <summary>
		/// Replaced by the manufacturer's Customer folder when AppDat.TPName can be split;
		/// otherwise the last value stays.
		/// </summary>
		string SavePath = ProgEnviron.TestPlanPath;
		string NameOfFileToDelete;

		private IContainer components;
		private Label TestplanLabel;
		private Label ManTypeLabel;
		private PictureBox pictureBox1;
		private TextBox TestPlan;
		private TextBox dspManuType;
		private PictureBox pictureBox2;

		#region Constructor

		public TestPlanSavePage()
		{
			InitializeComponent();

			this.PageName = "SaveTestPlan";
			this.PageLabel = Localise.Translate("@SaveTestPlan");

			// The page is disabled before the handler is attached, so the setup in
			// Page_EnabledChanged runs on the first real enable.
			this.Enabled = false;
			this.EnabledChanged += Page_EnabledChanged;

			this.IntialisePagecontent();
		}

		private void IntialisePagecontent()
		{
			this.ManTypeLabel.Text = Localise.Translate("@ManType");
			this.TestplanLabel.Text = Localise.Translate("@Testplan");
		}

		#endregion Constructor


		#region Overrides

		/// <summary>
		/// Resets the relevant parts of the display each time
		/// </summary>
		private void Page_EnabledChanged(object sender, EventArgs e)
		{
			BasePage FromParent = BasePage.FromParent;
			BasePage FromChild = BasePage.FromChild;

			if (Enabled)
			{
				//make sure the menu system is set correctly
				// if particular to this page make sure the correct icons are set correctly 
				IconFnKeys.UndefineAll();

				IconFnKeys.DefineKey(Btn_Previous, BackIcon.CmdSet, IconFnKeys.State.Enabled, new ActionFn(PrevScreenAction));
				// The Delete key is defined but hidden, so it does not appear on the page.
				IconFnKeys.DefineKey(Btn_DeleteTestPlan, DeleteIcon.CmdSet, IconFnKeys.State.Hidden, DeleteTPAction);
				IconFnKeys.DefineKey(Btn_SaveTestplan, SaveIcon.CmdSet, IconFnKeys.State.Enabled, SaveTestPlanAction);

				//save the testplan as the the one that is open with the new name
				if (AppDat.TPName != null)
				{
					// For example, "Root\MakerA\Customer\Plan1.xml" splits into four parts, and
					// part Length-2 is "Customer", so the code falls back to Length-3, "MakerA";
					// for "Root\MakerA\Plan1.xml", Length-2 is already "MakerA".
					string[] TPname = AppDat.TPName.Split(System.IO.Path.DirectorySeparatorChar);

					// At least three parts are needed so that index Length-3 exists.
					if (TPname.Length >= 3)
					{
						this.dspManuType.Text = TPname[TPname.Length - 2];

						// Sometimes the next element of the array has to be referenced
						if (this.dspManuType.Text.ToUpper() == "CUSTOMER")
						{
							this.dspManuType.Text = TPname[TPname.Length - 3];
						}

						// Gives TestPlanPath\MakerA\Customer, so saved copies go to the customer
						// subfolder.
						this.SavePath = Path.Combine(Path.Combine(ProgEnviron.TestPlanPath, this.dspManuType.Text), "Customer");

						this.TestPlan.Text = Path.GetFileNameWithoutExtension(AppDat.TPName); // Don't want the path or extension
					}
				}

				// Runs on every enable, even when TPName is null, so the Save key matches the
				// current text.
				SetPageState();
			}
		}


		public override void RefreshData()
		{
			SetPageState();
		}

		#endregion Overrides

		#region Button Actions
		private void SaveTestPlanAction()
		{
			// A name "Plan2" becomes SavePath\Plan2.xml.
			string Filepath = Path.Combine(this.SavePath, this.TestPlan.Text);
			string Saveas = Path.ChangeExtension(Filepath, ".xml");
			bool Save = true;

			//check to see if the file already exists and show dialog, never overwrite a read-only or factory file
			if (File.Exists(Saveas))
			{
				// Overwriting is refused when the file is read-only or the typed name contains
				// HART in any case.
				if ((File.GetAttributes(Saveas) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly || this.TestPlan.Text.ToUpper().Contains("HART"))
				{
					ThAlertMessage Message = new ThAlertMessage(Localise.Translate("@ReadOnlyTPFileMsg") + "\r\n" + Localise.Translate("@TPFileNotSavedMsg") + "\r\n" + Localise.Translate("@PleaseEnterNewName"),
																Localise.Translate("@SavingFileMsg"));
					Message.BringToFront();
					Message.ShowDialog();     // Modal, wait for button release
					Save = false;
				}
				else
				{
					ThAlertMessage Message = new ThAlertMessage(Localise.Translate("@TheTestPlanFileExists") + "\r\n" + Localise.Translate("@SavingOverwiteTPFileMsg"),
																Localise.Translate("@SavingFileMsg"), null, ThAlertMessage.Mode.YesNo,
																ThAlertMessage.MessageIcon.Question);
					Message.BringToFront();
					Message.ShowDialog();     // Modal, wait for button release

					// Only a Yes answer saves; No or closing the dialog leaves the file as it is.
					Save = (Message.DialogResult == DialogResult.Yes);
				}
			}

			if (Save)
			{
				// The flag is cleared before storing, so the saved copy is written as a
				// non-Torvomex file.
				AppDat.TestPlan.TestHeader.TorvomexFile = false;       // Customer will need to build a TPset from here
				//back to the info page and refresh
				AppDat.TestPlan.StoreAs(Saveas);
				// Cleared so PrevScreenAction no longer warns about unsaved edits.
				AppDat.TPEdited = false;
				BackToPreviousPage();
			}
		}

		private void DeleteTPAction()
		{
			// Looks in the manufacturer folder itself, not in the Customer subfolder that SavePath
			// points to.
			string Filepath = Path.Combine(Path.Combine(ProgEnviron.TestPlanPath, this.dspManuType.Text), this.TestPlan.Text);
			NameOfFileToDelete = Path.ChangeExtension(Filepath, ".xml");

			// Any exception from the check or the delete is ignored, and the page stays as it is.
			try
			{
				if (File.Exists(NameOfFileToDelete))
				{
					string SaveTestPlanFilename = Localise.Translate("@DeleteFile") + "\n" + TestPlan.Text + "\n";
					ThAlertMessage Message = new ThAlertMessage(SaveTestPlanFilename, Localise.Translate("@DeletingFile"), null, ThAlertMessage.Mode.YesNo, ThAlertMessage.MessageIcon.Question);
					Message.BringToFront();
					Message.ShowDialog();     // Modal, wait for button release

					if (Message.DialogResult == DialogResult.Yes)
					{
						File.Delete(this.NameOfFileToDelete);
					}
				}
			}
			catch
			{
			}
		}

		private void PrevScreenAction()
		{
			if (AppDat.TPEdited == true)
			{
				// The answer is handled in NotSavingAlertCallBack, which leaves the page only on
				// Yes.
				ThAlertMessage Message = new ThAlertMessage(TestPlan.Text + "\n" + Localise.Translate("@ThisTestPlanHasNotBeenSaveContinueAnyway"),
															Localise.Translate("@SavingFileMsg"), new ThAlertMessage.ThAlertMessageClosed(this.NotSavingAlertCallBack),
															ThAlertMessage.Mode.YesNo, ThAlertMessage.MessageIcon.Question);
				Message.BringToFront();
				Message.ShowDialog();     // Modal, wait for button release
			}
			else
			{
				BackToPreviousPage();
			}
		}

		// Response from not saving changes on a testplan file warning
		private void NotSavingAlertCallBack(ThAlertMessage box, DialogResult result)
		{
			if (result == DialogResult.Yes)
			{
				BackToPreviousPage();
			}
		}

		#endregion Button Actions

		#region Non-Interactive methods

		/// <summary>
		/// An empty name disables the Save key and any text enables it.
		/// </summary>
		private void SetPageState()
		{
			//if the resultsfilename has anything in it enabled
			if (this.TestPlan.Text == "")
			{
				IconFnKeys.SetKeyState(Btn_SaveTestplan, IconFnKeys.State.Disabled);
			}
			else
			{
				IconFnKeys.SetKeyState(Btn_SaveTestplan, IconFnKeys.State.Enabled);
			}
		}

		#endregion Non-Interactive methods

		#region Interactive events

		/// <summary>
		/// Rejects an empty name, a name containing "_HART" or any dot; setting e.Cancel keeps
		/// focus in the box so the user must enter a new name.
		/// </summary>
		private void TestPlan_Validating(object sender, CancelEventArgs e)
		{
			string UpperFilename = TestPlan.Text.ToUpper();

			if ((UpperFilename == "") || (UpperFilename.Contains("_HART")) || (UpperFilename.Contains(".")))
			{
				ThAlertMessage Message = new ThAlertMessage(Localise.Translate("@InvalidFileName") + "\n" + TestPlan.Text + "\n" + Localise.Translate("@PressOKNewName"),
															Localise.Translate("@TPCreateFail"));
				Message.BringToFront();
				Message.ShowDialog();
				e.Cancel = true;
			}
			else
			{
				// A valid name saves at once, with the same overwrite checks as the Save key.
				SaveTestPlanAction();
			}
		}


		#endregion Interactive events

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the labels, text boxes and background boxes and attaches the Validating handler
		/// to the name box.
		/// </summary>
		private void InitializeComponent()
		{
			this.TestplanLabel = new Label();
			this.ManTypeLabel = new Label();
			this.pictureBox1 = new PictureBox();
			this.TestPlan = new TextBox();
			this.dspManuType = new TextBox();
			this.pictureBox2 = new PictureBox();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			((ISupportInitialize)this.pictureBox2).BeginInit();
			this.SuspendLayout();
			// 
			// TestplanLabel
			// 
			this.TestplanLabel.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.TestplanLabel.ForeColor = Color.SteelBlue;
			this.TestplanLabel.Location = new Point(277, 106);
			this.TestplanLabel.Name = "TestplanLabel";
			this.TestplanLabel.Size = new Size(302, 32);
			this.TestplanLabel.TabIndex = 77;
			this.TestplanLabel.Text = "@Testplan";
			this.TestplanLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// ManTypeLabel
			// 
			this.ManTypeLabel.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.ManTypeLabel.ForeColor = Color.SteelBlue;
			this.ManTypeLabel.Location = new Point(285, 37);
			this.ManTypeLabel.Name = "ManTypeLabel";
			this.ManTypeLabel.Size = new Size(294, 34);
			this.ManTypeLabel.TabIndex = 75;
			this.ManTypeLabel.Text = "@ManufacturerType";
			this.ManTypeLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = BackgroundIcon.NarrowBoxActive;
			this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
			this.pictureBox1.Enabled = false;
			this.pictureBox1.Location = new Point(601, 87);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(409, 62);
			this.pictureBox1.TabIndex = 82;
			this.pictureBox1.TabStop = false;
			// 
			// TestPlan
			// 
			this.TestPlan.BorderStyle = BorderStyle.None;
			this.TestPlan.Font = new Font("Arial", 20.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.TestPlan.Location = new Point(620, 103);
			this.TestPlan.Name = "TestPlan";
			this.TestPlan.Size = new Size(372, 32);
			this.TestPlan.TabIndex = 83;
			this.TestPlan.Validating += new CancelEventHandler(this.TestPlan_Validating);
			// 
			// dspManuType
			// 
			this.dspManuType.BackColor = Color.White;
			this.dspManuType.BorderStyle = BorderStyle.None;
			this.dspManuType.Font = new Font("Arial", 20.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.dspManuType.Location = new Point(620, 35);
			this.dspManuType.Name = "dspManuType";
			this.dspManuType.ReadOnly = true;
			this.dspManuType.Size = new Size(372, 32);
			this.dspManuType.TabIndex = 85;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackgroundImage = BackgroundIcon.NarrowBoxActive;
			this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
			this.pictureBox2.Enabled = false;
			this.pictureBox2.Location = new Point(601, 19);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(409, 62);
			this.pictureBox2.TabIndex = 84;
			this.pictureBox2.TabStop = false;
			// 
			// TestPlanSavePage
			// 
			this.AutoScaleDimensions = new SizeF(6F, 14F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.Controls.Add(this.dspManuType);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.TestPlan);
			this.Controls.Add(this.TestplanLabel);
			this.Controls.Add(this.ManTypeLabel);
			this.Controls.Add(this.pictureBox1);
			this.Name = "TestPlanSavePage";
			this.Size = new Size(1280, 545);
			((ISupportInitialize)this.pictureBox1).EndInit();
			((ISupportInitialize)this.pictureBox2).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Designer
	}
}
