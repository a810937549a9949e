using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torvomex.Library.Properties;

namespace Torvomex.Library
{
    /// <summary>
    /// Splash panel showing the product logos with optional 
    /// progress indicator and copyright notice
    /// </summary>
    public class SplashPanel : Form
    {
        //constants
        private const string c_copyright = "(c) Copyright ";
        /// <summary>
        /// GetCopyright joins these two pieces around the year, so any spacing change here shows in
        /// the label.
        /// </summary>
        private const string c_ownerright = " Torvomex Ltd.  All Rights Reserved.";

        /// <summary>
        /// constructor
        /// </summary>
        public SplashPanel()
        {
            // The designer label text holds a fixed year; Load replaces it with GetCopyright's
            // result.
            InitializeComponent();
        }

        /// <summary>
        /// event handler for load 
        /// </summary>
        private void SplashPanel_Load(object sender, EventArgs e)
        {
            //hide the stage-indicator
            m_TotalStages = dspProgress.Maximum;
            // Resetting the stage here means stages set before Load are lost, while TotalStages is
            // taken back from the gauge's Maximum.
            m_StageNow = 0;
            dspProgress.Minimum = 0;
            dspProgress.Value = 0;
            // The gauge stays hidden until a stage or total is set, because DrawProgress is the
            // only code that shows it.
            dspProgress.Visible = false;

            dspCopyright.Text = GetCopyright();

            //force display of changes
            this.Refresh();
            this.Refresh();
            
            //duration
            if (m_MaxDuration == 0)
            {
                m_MaxDuration = c_defaultDisplayTime;
            }
            // Load applies 4000 ms only when no duration was set, and creates the timer, so a
            // MaxDuration set before Load is kept and started here.
            m_VisualTimer = new System.Timers.Timer();
            m_VisualTimer.Elapsed += OnExpiry;
            m_VisualTimer.AutoReset = false;
            StartDurationTimer();

            // The designer sets TopMost to true, so clearing it here lets other windows cover the
            // splash after it loads.
            this.TopMost = false;
        }
        /// <summary>
        /// Sets, gets total number of action-stages
        /// </summary>
        public int TotalStages
        {
            set 
            { 
                m_TotalStages = value;
                // DrawProgress runs right after, so setting a total equal to the current stage
                // hides the panel at once; for example, 0 with no stages done.
                dspProgress.Maximum = value;
                DrawProgress();
            }
            get { return m_TotalStages; }
        }

        /// <summary>
        /// Sets, gets current number of action-stages
        /// </summary>
        public int StageNow
        {
            set 
            { 
                m_StageNow = value;
                DrawProgress();
            }
            get { return m_StageNow; }
        }

        /// <summary>
        /// move to next stage
        /// </summary>
        public void NextStage()
        {
            m_StageNow++;
            DrawProgress();
        }

        [Description("Gets, sets the maximum duration for panel visibility, milliseconds.")]
        public Int64 MaxDuration 
        { set { 
                m_MaxDuration = value;
                // This restarts the countdown from now with the new interval if Load has already
                // created the timer.
                StartDurationTimer();
            } get { return m_MaxDuration; } }

        /// <summary>
        /// Fix the value of displayed © year
        /// </summary>
        public UInt32 CopyrightYear
        {
            set { m_copyrightYear = value; }
            get { return m_copyrightYear; }
        }

        /// <summary>
        /// Draw progression
        /// </summary>
        private void DrawProgress()
        {
            //re-set gauge
            dspProgress.Value = Math.Min(m_TotalStages, Math.Max(0, m_StageNow));
            // Any stage change makes the gauge visible, even though Load hid it.
            dspProgress.Visible = true;

            dspCopyright.Text = GetCopyright();

            //do the displays
            dspProgress.Refresh();

            //if all done, close
            if (m_StageNow == m_TotalStages)
            {
                StopDurationTimer();
                HideSplashPanel();
            }
        }

        /// <summary>
        /// timer ticks 
        /// </summary>
        private void OnExpiry(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // System.Timers.Timer raises Elapsed on a pool thread unless a synchronizing
                // object is set, and form calls must run on the thread that owns the form.
                if (this.InvokeRequired)
                {
                    //cannot work directly on the form: invoke this function again in the proper thread...
                    safeHide MyDelegate = new safeHide(HideSplashPanel);
                    // Invoke blocks the timer thread until the UI thread has run the hide.
                    this.Invoke(MyDelegate);
                }
                else
                {
                    HideSplashPanel();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// a delegate to allow safe invocation of hide from a timer ticking in the wrong thread
        /// </summary>
        private delegate void safeHide();

        /// <summary>
        /// do a proper hide 
        /// </summary>
        private void HideSplashPanel()
        {
            // Hide only makes the form invisible; it is not closed or disposed.
            this.Hide();
        }

        /// <summary>
        /// start the timer running
        /// </summary>
        private void StartDurationTimer()
        {
            if (m_VisualTimer != null)
            {
                m_VisualTimer.Enabled = false;
                m_VisualTimer.Interval = this.MaxDuration;
                // Switching Enabled off and on restarts the countdown instead of keeping the time
                // already elapsed; AutoReset is false, so it fires once.
                m_VisualTimer.Enabled = true;
            }
        }

        /// <summary>
        /// shut the timer down
        /// </summary>
        private void StopDurationTimer()
        {
            m_VisualTimer.Enabled = false;
        }

        /// <summary>
        /// Get text for copyright panel display
        /// </summary>
        private string GetCopyright()
        {
            if (m_copyrightYear == 0)
            {
                m_copyrightYear = (UInt32)DateTime.Now.Year;
            }
            return c_copyright + m_copyrightYear.ToString() + c_ownerright;
        }

        /// <summary>
        /// release resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// build the controls of the panel
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashPanel));
            this.dspProgress = new ProgressBar();
            this.dspTorvomexLogo = new PictureBox();
            this.dspMagmahLogo = new PictureBox();
            this.dspCopyright = new Label();
            this.panel1 = new Panel();
            ((ISupportInitialize)(this.dspTorvomexLogo)).BeginInit();
            ((ISupportInitialize)(this.dspMagmahLogo)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            //progress gauge
            this.dspProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dspProgress.ForeColor = Color.FromArgb(0, 192, 0);
            this.dspProgress.Location = new Point(16, 176);
            this.dspProgress.Name = "dspProgress";
            this.dspProgress.Size = new Size(399, 23);
            this.dspProgress.TabIndex = 2;

            //company logo
            this.dspTorvomexLogo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dspTorvomexLogo.Image = Resources.torvomex;
            this.dspTorvomexLogo.Location = new Point(3, 4);
            this.dspTorvomexLogo.Name = "dspTorvomexLogo";
            this.dspTorvomexLogo.Size = new Size(194, 43);
            this.dspTorvomexLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.dspTorvomexLogo.TabIndex = 1;
            this.dspTorvomexLogo.TabStop = false;

            //product logo
            this.dspMagmahLogo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dspMagmahLogo.Image = (Image)resources.GetObject("dspMagmahLogo.Image");
            this.dspMagmahLogo.Location = new Point(16, 30);
            this.dspMagmahLogo.Name = "dspMagmahLogo";
            this.dspMagmahLogo.Size = new Size(399, 149);
            this.dspMagmahLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.dspMagmahLogo.TabIndex = 0;
            this.dspMagmahLogo.TabStop = false;

            //copyright text
            this.dspCopyright.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dspCopyright.AutoSize = true;
            this.dspCopyright.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dspCopyright.Location = new Point(55, 206);
            this.dspCopyright.Name = "dspCopyright";
            this.dspCopyright.Size = new Size(309, 15);
            this.dspCopyright.TabIndex = 3;
            this.dspCopyright.Text = "(c) Copyright 2016 Torvomex Ltd.  All Rights Reserved.";

            //frame
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.dspProgress);
            this.panel1.Controls.Add(this.dspTorvomexLogo);
            this.panel1.Controls.Add(this.dspMagmahLogo);
            this.panel1.Controls.Add(this.dspCopyright);
            this.panel1.Location = new Point(5, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(435, 237);
            this.panel1.TabIndex = 4;

            //form
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(148, 176, 190);
            this.CausesValidation = false;
            this.ClientSize = new Size(443, 247);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashPanel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "(c) Copyright Torvomex Ltd. ";
            this.TopMost = true;
            this.Load += new EventHandler(this.SplashPanel_Load);
            ((ISupportInitialize)(this.dspTorvomexLogo)).EndInit();
            ((ISupportInitialize)(this.dspMagmahLogo)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }


        //data
        #region Local attributes

        private const long c_defaultDisplayTime = 4000;//milliseconds
        /// <summary>
        /// Mirrors the gauge Maximum; DrawProgress clamps the gauge value to 0 through this total.
        /// </summary>
        private Int32 m_TotalStages;
        private Int32 m_StageNow;
        /// <summary>
        /// Created only in Load, so StartDurationTimer skips while it is null.
        /// </summary>
        private System.Timers.Timer m_VisualTimer;
        /// <summary>
        /// Milliseconds; 0 means unset and Load swaps it for the default.
        /// </summary>
        private Int64 m_MaxDuration;
        /// <summary>
        /// 0 means use the current year when the text is built.
        /// </summary>
        private UInt32 m_copyrightYear;

        #endregion

        #region Controls

        private IContainer components;
        private PictureBox dspMagmahLogo;
        private PictureBox dspTorvomexLogo;
        private ProgressBar dspProgress;
        private Label dspCopyright;
        private Panel panel1;

        #endregion
    }
}
