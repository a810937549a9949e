/*
 * Shows the coil step of the running test. On each RefreshData call the pane looks up the
 * session's current step and, only when it is a CoilStep, writes the step name, remaining delay,
 * each coil's measured resistance and inductance with its limits, and the pass or fail into
 * labels. The labels cover two coils. Coils beyond AppDat.NumOfCoils are hidden, though their
 * labels are still written. The static helpers are internal so that other step panes can reuse
 * them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torvomex.Library;
using Torvomex.Library.TestControl;
using HEUI180.TestPlanA259.v2;

namespace HEUI180
{
    /// <summary>
    /// Data pane of the coil (electrical) step: per injector coil the resistance and inductance
    /// against their limits, live while the step runs and as its result afterwards.
    /// </summary>
    public class CoilPane : UserControl
    {
        private IContainer components;
        private Label dspState;
        private Label dspStatus;
        private Label[] dspResistance;
        private Label[] dspInductance;

        public CoilPane()
        {
            InitializeComponent();
        }

        /// <summary>Regular update</summary>
        public void RefreshData()
        {
            // Null when there is no test plan or the current step is of another type, and then
            // every label keeps its last text.
            CoilStep step = CurrentStep<CoilStep>();

            if (step != null)
            {
                dspState.Text = Localise.Translate(step.StepName) + "   " + step.DelayRemaining;
                // Both arrays hold two labels, so i is 0 then 1. With NumOfCoils = 1, the second
                // pair is hidden but its measurements are still read.
                for (int i = 0; i < dspResistance.Length; i++)
                {
                    // Only the coils the injector has are shown.
                    dspResistance[i].Visible = dspInductance[i].Visible = (i < AppDat.NumOfCoils);
                    ShowResult(dspResistance[i], "@Resistance", step.MeasuredResistance(i), step.ResistanceLimit(i));
                    ShowResult(dspInductance[i], "@Inductance", step.MeasuredInductance(i), step.InductanceLimit(i));
                }
                ShowStatus(dspStatus, step.StepStatus);
            }
        }

        #region Shared by the step panes

        /// <summary>The current step of the session, if it is of the pane's type.</summary>
        internal static T CurrentStep<T>() where T : class
        {
            // The as cast yields null rather than throwing when the step is not a T.
            return (AppDat.TestPlan == null) ? null : AppDat.TestPlan.GetStepAt(AppDat.TestSession.StepNumber) as T;
        }

        /// <summary>Shows a value with its limits, red when it is outside them.</summary>
        internal static void ShowResult<T>(Label lbl, string title, T value, StepLimit<T> limit)
        {
            lbl.Text = Localise.Translate(title) + ":  " + value.ToString() + "   [" + limit.Limits.Lower.ToString() + " .. " + limit.Limits.Upper.ToString() + "]";
            // The colour depends only on InRange; for example, a value below Limits.Lower shows
            // red.
            lbl.ForeColor = limit.InRange(value) ? Color.SteelBlue : Color.Red;
        }

        /// <summary>Shows the pass or fail of the step.</summary>
        internal static void ShowStatus(Label lbl, TestResultState status)
        {
            // The status name prefixed with @ is the translation key, so Passed is looked up as
            // @Passed.
            lbl.Text = Localise.Translate("@" + status.ToString());
            // Failed shows red, Passed green, and any other state SteelBlue.
            lbl.ForeColor = (status == TestResultState.Failed) ? Color.Red : (status == TestResultState.Passed) ? Color.Green : Color.SteelBlue;
        }

        /// <summary>Designer-style label of the step panes.</summary>
        internal static Label NewLabel(string name, int top)
        {
            Label lbl = new Label();
            lbl.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbl.ForeColor = Color.SteelBlue;
            lbl.Location = new Point(20, top);
            lbl.Name = name;
            lbl.Size = new Size(940, 32);
            lbl.Text = "";
            return lbl;
        }

        #endregion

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
        /// Coil 1 has tops 60 and 100, coil 2 has 150 and 190, so each resistance sits above its
        /// inductance. Components is never assigned, so Dispose only reaches the base.
        /// </summary>
        private void InitializeComponent()
        {
            this.dspState = NewLabel("dspState", 10);
            this.dspResistance = new Label[] { NewLabel("dspResistance1", 60), NewLabel("dspResistance2", 150) };
            this.dspInductance = new Label[] { NewLabel("dspInductance1", 100), NewLabel("dspInductance2", 190) };
            this.dspStatus = NewLabel("dspStatus", 260);
            this.SuspendLayout();
            // 
            // CoilPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.dspState);
            this.Controls.AddRange(this.dspResistance);
            this.Controls.AddRange(this.dspInductance);
            this.Controls.Add(this.dspStatus);
            this.Name = "CoilPane";
            this.Size = new Size(980, 340);
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
