/*
 * Shows the live state and results of the current DeliveryStep whenever RefreshData is called.
 * Each of the four measured quantities goes to CoilPane.ShowResult with its own label, a
 * translation tag and its limit, and the step status goes to ShowStatus. Unlike the panes with a
 * point list, nothing is rebuilt here; only the label texts are set.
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
    /// Data pane of the delivery (metering) step: delivery, back-leak, response time and rail
    /// pressure against their limits, as the step acquires them and as its result.
    /// </summary>
    public class MeteringPane : UserControl
    {
        private IContainer components;
        private Label dspState;
        private Label dspDelivery;
        private Label dspBackLeak;
        private Label dspResponse;
        private Label dspPressure;
        private Label dspStatus;

        public MeteringPane()
        {
            InitializeComponent();
        }

        /// <summary>Regular update</summary>
        public void RefreshData()
        {
            DeliveryStep step = CoilPane.CurrentStep<DeliveryStep>();

            // A null step, as when another step type is current, leaves every label as it was.
            if (step != null)
            {
                // The state line is the translated step name, then DelayRemaining, then
                // CurrentDAQCount, separated by three spaces.
                dspState.Text = Localise.Translate(step.StepName) + "   " + step.DelayRemaining + "   " + step.CurrentDAQCount;
                CoilPane.ShowResult(dspDelivery, "@Delivery", step.MeasuredDelivery, step.QuantityLimit);
                CoilPane.ShowResult(dspBackLeak, "@BackLeak", step.MeasuredBackleakFlow, step.BackleakFlowLimit);
                CoilPane.ShowResult(dspResponse, "@ResponseTime", step.MeasuredResponseTime, step.ResponseTimeLimit);
                CoilPane.ShowResult(dspPressure, "@RailPressure", step.MeasuredPressure, step.PressureLimit);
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

        /// <summary>
        /// Labels come from CoilPane.NewLabel with the arguments 10, 60, 100, 140, 180 and 260,
        /// which leaves a wider gap before the status label; the pane is fixed at 980 by 340.
        /// </summary>
        private void InitializeComponent()
        {
            this.dspState = CoilPane.NewLabel("dspState", 10);
            this.dspDelivery = CoilPane.NewLabel("dspDelivery", 60);
            this.dspBackLeak = CoilPane.NewLabel("dspBackLeak", 100);
            this.dspResponse = CoilPane.NewLabel("dspResponse", 140);
            this.dspPressure = CoilPane.NewLabel("dspPressure", 180);
            this.dspStatus = CoilPane.NewLabel("dspStatus", 260);
            this.SuspendLayout();
            // 
            // MeteringPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.dspState);
            this.Controls.Add(this.dspDelivery);
            this.Controls.Add(this.dspBackLeak);
            this.Controls.Add(this.dspResponse);
            this.Controls.Add(this.dspPressure);
            this.Controls.Add(this.dspStatus);
            this.Name = "MeteringPane";
            this.Size = new Size(980, 340);
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
