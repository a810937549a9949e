/*
 * Shows the live state and results of the current NOPStep whenever RefreshData is called. Each
 * call lists every measured point as its rail pressure and quantity, then passes the opening
 * pressure and delivery found, each with its limit, to CoilPane.ShowResult, and the step status to
 * ShowStatus. The layout is the same as the MDP pane's, with the list box between the state label
 * and the result labels.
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
    /// Data pane of the NOP step: the rail pressure and delivery of each point measured, and the
    /// opening pressure and delivery found, against their limits.
    /// </summary>
    public class NOPPane : UserControl
    {
        private IContainer components;
        private Label dspState;
        private ListBox dspPoints;
        private Label dspPressure;
        private Label dspQuantity;
        private Label dspStatus;

        public NOPPane()
        {
            InitializeComponent();
        }

        /// <summary>Regular update</summary>
        public void RefreshData()
        {
            NOPStep step = CoilPane.CurrentStep<NOPStep>();

            // When no NOPStep is current the step is null and the refresh does nothing, so stale
            // values stay on screen.
            if (step != null)
            {
                dspState.Text = Localise.Translate(step.StepName) + "   " + step.DelayRemaining + "   " + step.CurrentDAQCount;
                // The list is rebuilt on each refresh rather than appended to, so points are never
                // shown twice; an empty ResultSet shows an empty list.
                dspPoints.Items.Clear();
                foreach (NOPStep.ResultPoint point in step.ResultSet)
                {
                    dspPoints.Items.Add(point.RailPressure.ToString() + "   " + point.Quantity.ToString());
                }
                CoilPane.ShowResult(dspPressure, "@Pressure", step.NOPPressureMeasured, step.NOPPressureLimit);
                CoilPane.ShowResult(dspQuantity, "@Delivery", step.NOPQuantityMeasured, step.NOPQuantityLimit);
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
            this.dspPressure = CoilPane.NewLabel("dspPressure", 180);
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
            // NOPPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.dspState);
            this.Controls.Add(this.dspPoints);
            this.Controls.Add(this.dspPressure);
            this.Controls.Add(this.dspQuantity);
            this.Controls.Add(this.dspStatus);
            this.Name = "NOPPane";
            this.Size = new Size(980, 340);
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
