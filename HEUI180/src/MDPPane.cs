/*
 * Shows the live state and results of the current MDPStep whenever RefreshData is called. The call
 * fetches that step through CoilPane, rebuilds the point list from its ResultSet, and passes the
 * measured pulse width and delivery, each with its limit, to CoilPane.ShowResult. The controls are
 * built once in InitializeComponent, and the list box sits at y 50 with a height of 120.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torvomex.Library;
using HEUI180.TestPlanA259.v2;

namespace HEUI180
{
    /// <summary>
    /// Data pane of the MDP step: the pulse width and delivery of each point measured, and the
    /// minimum drive pulse width and delivery found, against their limits.
    /// </summary>
    public class MDPPane : UserControl
    {
        private IContainer components;
        private Label dspState;
        private ListBox dspPoints;
        private Label dspPulseWidth;
        private Label dspQuantity;
        private Label dspStatus;

        public MDPPane()
        {
            InitializeComponent();
        }

        /// <summary>Regular update</summary>
        public void RefreshData()
        {
            // If this yields null, which happens when no step of this type is current, the whole
            // refresh is skipped and the labels keep what they last showed.
            MDPStep step = CoilPane.CurrentStep<MDPStep>();

            if (step != null)
            {
                dspState.Text = Localise.Translate(step.StepName) + "   " + step.DelayRemaining + "   " + step.CurrentDAQCount;
                // The list is cleared and refilled on every refresh, so it always mirrors
                // ResultSet, and an empty set leaves an empty list.
                dspPoints.Items.Clear();
                foreach (MDPStep.ResultPoint point in step.ResultSet)
                {
                    // Each entry is the point's demanded pulse width and its quantity, separated
                    // by three spaces.
                    dspPoints.Items.Add(point.PulseWidthdmnd.ToString() + "   " + point.Quantity.ToString());
                }
                CoilPane.ShowResult(dspPulseWidth, "@PulseWidth", step.MDPPulseWidthMeasured, step.MDPPulseWidthLimit);
                CoilPane.ShowResult(dspQuantity, "@Delivery", step.MDPQuantityMeasured, step.MDPQuantityLimit);
                CoilPane.ShowStatus(dspStatus, step.StepStatus);
            }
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

        private void InitializeComponent()
        {
            this.dspState = CoilPane.NewLabel("dspState", 10);
            this.dspPoints = new ListBox();
            this.dspPulseWidth = CoilPane.NewLabel("dspPulseWidth", 180);
            this.dspQuantity = CoilPane.NewLabel("dspQuantity", 220);
            this.dspStatus = CoilPane.NewLabel("dspStatus", 260);
            this.SuspendLayout();
            // 
            // dspPoints
            // 
            this.dspPoints.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dspPoints.Location = new Point(20, 50);
            this.dspPoints.Name = "dspPoints";
            this.dspPoints.Size = new Size(940, 120);
            // 
            // MDPPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.dspState);
            this.Controls.Add(this.dspPoints);
            this.Controls.Add(this.dspPulseWidth);
            this.Controls.Add(this.dspQuantity);
            this.Controls.Add(this.dspStatus);
            this.Name = "MDPPane";
            this.Size = new Size(980, 340);
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
