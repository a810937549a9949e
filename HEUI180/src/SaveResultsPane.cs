/*
 * Collects a results file name and injector details from the operator, copies them with the stored
 * owner details and the plan's overall result into the plan's ResultsInfo, and writes the whole
 * plan as XML to the results folder. Each time the pane becomes visible a file name is proposed.
 * Save rejects only an empty name, stores the file with ResultsPresent set just for that write,
 * and then runs the same exit path as Cancel, which clears ResultsAvailable and lets the parent
 * TestPlanPage change pane.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using HEUI180.TestPlanA259.v2;

namespace HEUI180
{
    /// <summary>
    /// Saves the results of the run: the plan with its step results, the injector details the
    /// operator enters and the owner's details, as an XML file in the Results folder.
    /// </summary>
    public class SaveResultsPane : UserControl
    {
        private IContainer components;
        private Label FileNameLabel;
        private Label InjSerialLabel;
        private Label InjPartLabel;
        private Label CommentLabel;
        private Label OperatorLabel;
        private ThTextField FileName;
        private ThTextField InjSerial;
        private ThTextField InjPart;
        private ThTextField Comment;
        private ThTextField Operator;
        private Button SaveBtn;
        private Button CancelBtn;

        public SaveResultsPane()
        {
            InitializeComponent();
            this.VisibleChanged += new EventHandler(Pane_VisibleChanged);
        }

        /// <summary>Regular update</summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// VisibleChanged also fires when the pane is hidden; only the change to visible refills
        /// the fields, so the name and serial are replaced on every show.
        /// </summary>
        private void Pane_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // The offered name is the injector reference (or the plan) with the date and time.
                string reference = String.IsNullOrEmpty(UserSettings.InjRef) ? AppDat.TestPlanOrPartNumber : UserSettings.InjRef;
                // The timestamp uses hyphens and underscores and no colons, because colons are not
                // allowed in Windows file names; saves made in different seconds get distinct
                // names.
                FileName.Text = reference + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                InjSerial.Text = UserSettings.InjRef;
            }
        }

        private void SaveBtn_Click(object sender, EventArgs e)
        {
            // Only an empty name is rejected, and the early return keeps the pane open so the
            // operator can type a new one.
            if (FileName.GetDisplayedText == "")
            {
                ThAlertMessage Message = new ThAlertMessage(Localise.Translate("@InvalidFileName") + "\n" + Localise.Translate("@PressOKNewName"),
                                                            Localise.Translate("@SavingFileMsg"));
                Message.BringToFront();
                Message.ShowDialog();     // Modal, wait for button release
                return;
            }

            // ResultsInfo is changed in place on the plan, so these values are part of what
            // StoreAs writes below.
            ResultsInfo info = AppDat.TestPlan.ResultsInfo;
            info.InjectorSerial = InjSerial.GetDisplayedText;
            info.InjectorPart = InjPart.GetDisplayedText;
            info.Comment = Comment.GetDisplayedText;
            info.OeratorName = Operator.GetDisplayedText;
            info.AutoTest = UserSettings.AutoTest;
            // The status is worked out from the plan's step results at save time, not when the run
            // ended.
            info.TestStatus = AppDat.TestPlan.OverallResult();
            info.OwnerName = UserSettings.OwnersName;
            info.HouseNumber = UserSettings.OwnersAddNum;
            info.Street = UserSettings.OwnersStreet;
            info.Town = UserSettings.OwnersTown;
            info.County = UserSettings.OwnersCountry;
            info.PostCode = UserSettings.OwnersPostCode;
            info.TelephoneNum = UserSettings.OwnersTelNum;
            info.FaxNum = UserSettings.OwnersFaxNum;
            info.EmailAddress = UserSettings.OwnersEMail;

            // ViewAndPrint preselects this file.
            AppDat.ResFileAndDateName = Path.Combine(ProgEnviron.ResultsPath, FileName.GetDisplayedText + ".xml");
            // The flag is raised only around this write, so the stored file is the one marked as
            // holding results.
            AppDat.TestPlan.TestHeader.ResultsPresent = true;
            AppDat.TestPlan.StoreAs(AppDat.ResFileAndDateName);
            // A plan saved later is saved without results.
            AppDat.TestPlan.TestHeader.ResultsPresent = false;
            AppDat.ResultsAvailable = false;
            // Save ends through the Cancel handler, so both buttons share the same exit steps.
            CancelBtn_Click(sender, e);
        }

        /// <summary>
        /// The pane must sit two levels below a TestPlanPage, because the cast of Parent.Parent
        /// fails otherwise.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            // The results are not kept (as after F1's abort), so an auto run does not open this pane again.
            AppDat.ResultsAvailable = false;
            // Back to the step's own pane
            ((TestPlanPage)Parent.Parent).AllowChangePane = true;
        }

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
        /// Lays out one label-and-field pair on a shared row. The label is right-aligned in a
        /// 300-wide box at x 20, and the field starts at x 340 with a width of 500. Only the field
        /// named FileName is flagged for file name entry.
        /// </summary>
        private static void Place(Label label, ThTextField field, string name, string text, int top)
        {
            label.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            label.ForeColor = Color.SteelBlue;
            label.Location = new Point(20, top);
            label.Name = name + "Label";
            label.Size = new Size(300, 37);
            label.Text = Localise.Translate(text);
            label.TextAlign = ContentAlignment.MiddleRight;
            field.FilenameEntry = (name == "FileName");
            field.Location = new Point(340, top);
            field.Name = name;
            field.Size = new Size(500, 37);
        }

        /// <summary>
        /// The five rows are placed 50 apart at tops 10 to 210, and the two buttons share y 270
        /// below them.
        /// </summary>
        private void InitializeComponent()
        {
            this.FileNameLabel = new Label();
            this.InjSerialLabel = new Label();
            this.InjPartLabel = new Label();
            this.CommentLabel = new Label();
            this.OperatorLabel = new Label();
            this.FileName = new ThTextField();
            this.InjSerial = new ThTextField();
            this.InjPart = new ThTextField();
            this.Comment = new ThTextField();
            this.Operator = new ThTextField();
            this.SaveBtn = new Button();
            this.CancelBtn = new Button();
            this.SuspendLayout();
            Place(this.FileNameLabel, this.FileName, "FileName", "@ResultsFile", 10);
            Place(this.InjSerialLabel, this.InjSerial, "InjSerial", "@InjectorSN", 60);
            Place(this.InjPartLabel, this.InjPart, "InjPart", "@InjectorPN", 110);
            Place(this.CommentLabel, this.Comment, "Comment", "@Comment", 160);
            Place(this.OperatorLabel, this.Operator, "Operator", "@Operator", 210);
            // 
            // SaveBtn
            // 
            this.SaveBtn.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.SaveBtn.Location = new Point(340, 270);
            this.SaveBtn.Name = "SaveBtn";
            this.SaveBtn.Size = new Size(240, 50);
            this.SaveBtn.Text = Localise.Translate("@Save");
            this.SaveBtn.Click += new EventHandler(this.SaveBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.CancelBtn.Location = new Point(600, 270);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(240, 50);
            this.CancelBtn.Text = Localise.Translate("@Cancel");
            this.CancelBtn.Click += new EventHandler(this.CancelBtn_Click);
            // 
            // SaveResultsPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.AddRange(new Control[] { this.FileNameLabel, this.FileName, this.InjSerialLabel, this.InjSerial,
                this.InjPartLabel, this.InjPart, this.CommentLabel, this.Comment, this.OperatorLabel, this.Operator,
                this.SaveBtn, this.CancelBtn });
            this.Name = "SaveResultsPane";
            this.Size = new Size(980, 340);
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
