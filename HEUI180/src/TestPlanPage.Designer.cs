using Torvomex.Library;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
    partial class TestPlanPage
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestPlanPage));
            this.label5 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.TestInfo = new System.Windows.Forms.TextBox();
            this.dspTankTemp = new Torvomex.Library.ThunderUI.ThDemand();
            this.dspPressure = new Torvomex.Library.ThunderUI.ThDemand();
            this.dspPressureDmnd = new Torvomex.Library.ThunderUI.ThDemand();
            this.dspPulseWidthDmnd = new Torvomex.Library.ThunderUI.ThDemand();
            this.dspSpeedDmnd = new Torvomex.Library.ThunderUI.ThDemand();
            this.dspDurationDmnd = new Torvomex.Library.ThunderUI.ThDemand();
            this.dspDAQCount = new Torvomex.Library.ThunderUI.ThDemand();
            this.DataPanel = new System.Windows.Forms.Panel();
            this.PBStepList = new Torvomex.Library.ThunderUI.ThButtonList(this.components);
            this.dspGuardState = new Torvomex.Library.ThunderUI.ThStateLED();
            this.dspMotorState = new Torvomex.Library.ThunderUI.ThStateLED();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(1181, 459);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(30, 16);
            this.label5.TabIndex = 20;
            this.label5.Text = "Test";
            this.label5.Visible = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Location = new System.Drawing.Point(167, 26);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(0, 20);
            this.label10.TabIndex = 33;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(188, 91);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 18);
            this.label9.TabIndex = 198;
            this.label9.Text = "(bar)";
            // 
            // TestInfo
            // 
            this.TestInfo.BackColor = System.Drawing.Color.White;
            this.TestInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TestInfo.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TestInfo.Location = new System.Drawing.Point(12, 24);
            this.TestInfo.Margin = new System.Windows.Forms.Padding(0);
            this.TestInfo.MinimumSize = new System.Drawing.Size(0, 32);
            this.TestInfo.Name = "TestInfo";
            this.TestInfo.ReadOnly = true;
            this.TestInfo.Size = new System.Drawing.Size(700, 22);
            this.TestInfo.TabIndex = 214;
            this.TestInfo.WordWrap = false;
            // 
            // dspTankTemp
            // 
            this.dspTankTemp.AllowZero = false;
            this.dspTankTemp.BackColor = System.Drawing.Color.Gainsboro;
            this.dspTankTemp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dspTankTemp.DecimalPlaces = 2;
            this.dspTankTemp.DisabledColour = System.Drawing.Color.LightGray;
            this.dspTankTemp.Font = new System.Drawing.Font("Arial", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspTankTemp.Location = new System.Drawing.Point(729, 3);
            this.dspTankTemp.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            this.dspTankTemp.Name = "dspTankTemp";
            this.dspTankTemp.NumPadScale = 1.5D;
            this.dspTankTemp.PresentState = Torvomex.Library.ThunderUI.ThDemand.ControlState.Active;
            this.dspTankTemp.ReadOnlyValue = true;
            this.dspTankTemp.Size = new System.Drawing.Size(270, 70);
            this.dspTankTemp.TabIndex = 265;
            this.dspTankTemp.TypeIcon = new System.Drawing.Image[] {
        ((System.Drawing.Image)(resources.GetObject("dspTankTemp.TypeIcon"))),
        ((System.Drawing.Image)(resources.GetObject("dspTankTemp.TypeIcon1"))),
        ((System.Drawing.Image)(resources.GetObject("dspTankTemp.TypeIcon2"))),
        ((System.Drawing.Image)(resources.GetObject("dspTankTemp.TypeIcon3")))};
            this.dspTankTemp.units = "new units";
            this.dspTankTemp.UnitsColour = System.Drawing.Color.SteelBlue;
            this.dspTankTemp.UseNumericPad = false;
            this.dspTankTemp.Value = 99.9D;
            this.dspTankTemp.ValueAndUnits = "99.90 new units";
            // 
            // dspPressure
            // 
            this.dspPressure.AllowZero = false;
            this.dspPressure.BackColor = System.Drawing.Color.Gainsboro;
            this.dspPressure.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dspPressure.DecimalPlaces = 2;
            this.dspPressure.DisabledColour = System.Drawing.Color.LightGray;
            this.dspPressure.Font = new System.Drawing.Font("Arial", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspPressure.Location = new System.Drawing.Point(1002, 3);
            this.dspPressure.Margin = new System.Windows.Forms.Padding(11, 10, 11, 10);
            this.dspPressure.Name = "dspPressure";
            this.dspPressure.NumPadScale = 1.5D;
            this.dspPressure.PresentState = Torvomex.Library.ThunderUI.ThDemand.ControlState.Active;
            this.dspPressure.ReadOnlyValue = true;
            this.dspPressure.Size = new System.Drawing.Size(270, 70);
            this.dspPressure.TabIndex = 266;
            this.dspPressure.TypeIcon = new System.Drawing.Image[] {
        ((System.Drawing.Image)(resources.GetObject("dspPressure.TypeIcon"))),
        ((System.Drawing.Image)(resources.GetObject("dspPressure.TypeIcon1"))),
        ((System.Drawing.Image)(resources.GetObject("dspPressure.TypeIcon2"))),
        ((System.Drawing.Image)(resources.GetObject("dspPressure.TypeIcon3")))};
            this.dspPressure.units = "new units";
            this.dspPressure.UnitsColour = System.Drawing.Color.SteelBlue;
            this.dspPressure.UseNumericPad = false;
            this.dspPressure.Value = 9999D;
            this.dspPressure.ValueAndUnits = "9999.00 new units";
            // 
            // dspPressureDmnd
            // 
            this.dspPressureDmnd.AllowZero = false;
            this.dspPressureDmnd.BackColor = System.Drawing.Color.Gainsboro;
            this.dspPressureDmnd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dspPressureDmnd.DecimalPlaces = 2;
            this.dspPressureDmnd.DisabledColour = System.Drawing.Color.LightGray;
            this.dspPressureDmnd.Location = new System.Drawing.Point(0, 74);
            this.dspPressureDmnd.Name = "dspPressureDmnd";
            this.dspPressureDmnd.NumPadScale = 1.5D;
            this.dspPressureDmnd.PresentState = Torvomex.Library.ThunderUI.ThDemand.ControlState.Active;
            this.dspPressureDmnd.ReadOnlyValue = false;
            this.dspPressureDmnd.Size = new System.Drawing.Size(235, 60);
            this.dspPressureDmnd.TabIndex = 269;
            this.dspPressureDmnd.TypeIcon = new System.Drawing.Image[] {
        ((System.Drawing.Image)(resources.GetObject("dspPressureDmnd.TypeIcon"))),
        ((System.Drawing.Image)(resources.GetObject("dspPressureDmnd.TypeIcon1"))),
        ((System.Drawing.Image)(resources.GetObject("dspPressureDmnd.TypeIcon2"))),
        ((System.Drawing.Image)(resources.GetObject("dspPressureDmnd.TypeIcon3")))};
            this.dspPressureDmnd.units = "new units";
            this.dspPressureDmnd.UnitsColour = System.Drawing.Color.SteelBlue;
            this.dspPressureDmnd.UseNumericPad = false;
            this.dspPressureDmnd.Value = 999.99D;
            this.dspPressureDmnd.ValueAndUnits = "999.99 new units";
            // 
            // dspPulseWidthDmnd
            // 
            this.dspPulseWidthDmnd.AllowZero = false;
            this.dspPulseWidthDmnd.BackColor = System.Drawing.Color.Gainsboro;
            this.dspPulseWidthDmnd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dspPulseWidthDmnd.DecimalPlaces = 2;
            this.dspPulseWidthDmnd.DisabledColour = System.Drawing.Color.LightGray;
            this.dspPulseWidthDmnd.Location = new System.Drawing.Point(482, 74);
            this.dspPulseWidthDmnd.Name = "dspPulseWidthDmnd";
            this.dspPulseWidthDmnd.NumPadScale = 1.5D;
            this.dspPulseWidthDmnd.PresentState = Torvomex.Library.ThunderUI.ThDemand.ControlState.Active;
            this.dspPulseWidthDmnd.ReadOnlyValue = false;
            this.dspPulseWidthDmnd.Size = new System.Drawing.Size(235, 60);
            this.dspPulseWidthDmnd.TabIndex = 270;
            this.dspPulseWidthDmnd.TypeIcon = new System.Drawing.Image[] {
        ((System.Drawing.Image)(resources.GetObject("dspPulseWidthDmnd.TypeIcon"))),
        ((System.Drawing.Image)(resources.GetObject("dspPulseWidthDmnd.TypeIcon1"))),
        ((System.Drawing.Image)(resources.GetObject("dspPulseWidthDmnd.TypeIcon2"))),
        ((System.Drawing.Image)(resources.GetObject("dspPulseWidthDmnd.TypeIcon3")))};
            this.dspPulseWidthDmnd.units = "new units";
            this.dspPulseWidthDmnd.UnitsColour = System.Drawing.Color.SteelBlue;
            this.dspPulseWidthDmnd.UseNumericPad = false;
            this.dspPulseWidthDmnd.Value = 999.99D;
            this.dspPulseWidthDmnd.ValueAndUnits = "999.99 new units";
            // 
            // dspSpeedDmnd
            // 
            this.dspSpeedDmnd.AllowZero = false;
            this.dspSpeedDmnd.BackColor = System.Drawing.Color.Gainsboro;
            this.dspSpeedDmnd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dspSpeedDmnd.DecimalPlaces = 2;
            this.dspSpeedDmnd.DisabledColour = System.Drawing.Color.LightGray;
            this.dspSpeedDmnd.Location = new System.Drawing.Point(241, 74);
            this.dspSpeedDmnd.Name = "dspSpeedDmnd";
            this.dspSpeedDmnd.NumPadScale = 1.5D;
            this.dspSpeedDmnd.PresentState = Torvomex.Library.ThunderUI.ThDemand.ControlState.Active;
            this.dspSpeedDmnd.ReadOnlyValue = false;
            this.dspSpeedDmnd.Size = new System.Drawing.Size(235, 60);
            this.dspSpeedDmnd.TabIndex = 271;
            this.dspSpeedDmnd.TypeIcon = new System.Drawing.Image[] {
        ((System.Drawing.Image)(resources.GetObject("dspSpeedDmnd.TypeIcon"))),
        ((System.Drawing.Image)(resources.GetObject("dspSpeedDmnd.TypeIcon1"))),
        ((System.Drawing.Image)(resources.GetObject("dspSpeedDmnd.TypeIcon2"))),
        ((System.Drawing.Image)(resources.GetObject("dspSpeedDmnd.TypeIcon3")))};
            this.dspSpeedDmnd.units = "new units";
            this.dspSpeedDmnd.UnitsColour = System.Drawing.Color.SteelBlue;
            this.dspSpeedDmnd.UseNumericPad = false;
            this.dspSpeedDmnd.Value = 999.99D;
            this.dspSpeedDmnd.ValueAndUnits = "999.99 new units";
            // 
            // dspDurationDmnd
            // 
            this.dspDurationDmnd.AllowZero = false;
            this.dspDurationDmnd.BackColor = System.Drawing.Color.Gainsboro;
            this.dspDurationDmnd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dspDurationDmnd.DecimalPlaces = 2;
            this.dspDurationDmnd.DisabledColour = System.Drawing.Color.LightGray;
            this.dspDurationDmnd.Location = new System.Drawing.Point(241, 134);
            this.dspDurationDmnd.Name = "dspDurationDmnd";
            this.dspDurationDmnd.NumPadScale = 1.5D;
            this.dspDurationDmnd.PresentState = Torvomex.Library.ThunderUI.ThDemand.ControlState.Active;
            this.dspDurationDmnd.ReadOnlyValue = false;
            this.dspDurationDmnd.Size = new System.Drawing.Size(235, 60);
            this.dspDurationDmnd.TabIndex = 272;
            this.dspDurationDmnd.TypeIcon = new System.Drawing.Image[] {
        ((System.Drawing.Image)(resources.GetObject("dspDurationDmnd.TypeIcon"))),
        ((System.Drawing.Image)(resources.GetObject("dspDurationDmnd.TypeIcon1"))),
        ((System.Drawing.Image)(resources.GetObject("dspDurationDmnd.TypeIcon2"))),
        ((System.Drawing.Image)(resources.GetObject("dspDurationDmnd.TypeIcon3")))};
            this.dspDurationDmnd.units = "new units";
            this.dspDurationDmnd.UnitsColour = System.Drawing.Color.SteelBlue;
            this.dspDurationDmnd.UseNumericPad = false;
            this.dspDurationDmnd.Value = 999.99D;
            this.dspDurationDmnd.ValueAndUnits = "999.99 new units";
            // 
            // dspDAQCount
            // 
            this.dspDAQCount.AllowZero = false;
            this.dspDAQCount.BackColor = System.Drawing.Color.Gainsboro;
            this.dspDAQCount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.dspDAQCount.DecimalPlaces = 2;
            this.dspDAQCount.DisabledColour = System.Drawing.Color.LightGray;
            this.dspDAQCount.Location = new System.Drawing.Point(482, 134);
            this.dspDAQCount.Name = "dspDAQCount";
            this.dspDAQCount.NumPadScale = 1.5D;
            this.dspDAQCount.PresentState = Torvomex.Library.ThunderUI.ThDemand.ControlState.Active;
            this.dspDAQCount.ReadOnlyValue = false;
            this.dspDAQCount.Size = new System.Drawing.Size(235, 60);
            this.dspDAQCount.TabIndex = 273;
            this.dspDAQCount.TypeIcon = new System.Drawing.Image[] {
        ((System.Drawing.Image)(resources.GetObject("dspDAQCount.TypeIcon"))),
        ((System.Drawing.Image)(resources.GetObject("dspDAQCount.TypeIcon1"))),
        ((System.Drawing.Image)(resources.GetObject("dspDAQCount.TypeIcon2"))),
        ((System.Drawing.Image)(resources.GetObject("dspDAQCount.TypeIcon3")))};
            this.dspDAQCount.units = "new units";
            this.dspDAQCount.UnitsColour = System.Drawing.Color.SteelBlue;
            this.dspDAQCount.UseNumericPad = false;
            this.dspDAQCount.Value = 999.99D;
            this.dspDAQCount.ValueAndUnits = "999.99 new units";
            // 
            // DataPanel
            // 
            this.DataPanel.Location = new System.Drawing.Point(290, 205);
            this.DataPanel.Margin = new System.Windows.Forms.Padding(0);
            this.DataPanel.Name = "DataPanel";
            this.DataPanel.Size = new System.Drawing.Size(980, 340);
            this.DataPanel.TabIndex = 274;
            // 
            // PBStepList
            // 
            this.PBStepList.AutoScroll = true;
            this.PBStepList.ButtonHeight = 47;
            this.PBStepList.Location = new System.Drawing.Point(4, 200);
            this.PBStepList.Name = "PBStepList";
            this.PBStepList.ScrollVisible = true;
            this.PBStepList.SelectedIndex = -1;
            this.PBStepList.SelectedText = null;
            this.PBStepList.Size = new System.Drawing.Size(225, 329);
            this.PBStepList.TabIndex = 275;
            this.PBStepList.Click += new System.EventHandler(this.PBStepList_Click);
            // 
            // dspGuardState
            // 
            this.dspGuardState.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dspGuardState.BackgroundImage")));
            this.dspGuardState.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dspGuardState.ItemImage = null;
            this.dspGuardState.Location = new System.Drawing.Point(894, 80);
            this.dspGuardState.Name = "dspGuardState";
            this.dspGuardState.Size = new System.Drawing.Size(180, 110);
            this.dspGuardState.State = Torvomex.Library.ActivityState.NotValid;
            this.dspGuardState.TabIndex = 268;
            this.dspGuardState.Text = "Guard state";
            // 
            // dspMotorState
            // 
            this.dspMotorState.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dspMotorState.BackgroundImage")));
            this.dspMotorState.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dspMotorState.ItemImage = null;
            this.dspMotorState.Location = new System.Drawing.Point(1091, 79);
            this.dspMotorState.Name = "dspMotorState";
            this.dspMotorState.Size = new System.Drawing.Size(180, 110);
            this.dspMotorState.State = Torvomex.Library.ActivityState.NotValid;
            this.dspMotorState.TabIndex = 267;
            this.dspMotorState.Text = "Drive State";
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackgroundImage = Torvomex.Library.ThunderUI.IconSets.BackgroundIcon.BlankBox_Active_1050x58;
            this.pictureBox3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox3.Location = new System.Drawing.Point(4, 12);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(715, 54);
            this.pictureBox3.TabIndex = 258;
            this.pictureBox3.TabStop = false;
            // 
            // TestPlanPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.DataPanel);
            this.Controls.Add(this.PBStepList);
            this.Controls.Add(this.dspDAQCount);
            this.Controls.Add(this.dspDurationDmnd);
            this.Controls.Add(this.dspSpeedDmnd);
            this.Controls.Add(this.dspPulseWidthDmnd);
            this.Controls.Add(this.dspPressureDmnd);
            this.Controls.Add(this.dspGuardState);
            this.Controls.Add(this.dspMotorState);
            this.Controls.Add(this.dspPressure);
            this.Controls.Add(this.dspTankTemp);
            this.Controls.Add(this.TestInfo);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label5);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TestPlanPage";
            this.Size = new System.Drawing.Size(1280, 550);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox TestInfo;
        private System.Windows.Forms.PictureBox pictureBox3;
        private Torvomex.Library.ThunderUI.ThDemand dspTankTemp;
        private Torvomex.Library.ThunderUI.ThDemand dspPressure;
        private Torvomex.Library.ThunderUI.ThStateLED dspMotorState;
        private Torvomex.Library.ThunderUI.ThStateLED dspGuardState;
        private Torvomex.Library.ThunderUI.ThDemand dspPressureDmnd;
        private Torvomex.Library.ThunderUI.ThDemand dspPulseWidthDmnd;
        private Torvomex.Library.ThunderUI.ThDemand dspSpeedDmnd;
        private Torvomex.Library.ThunderUI.ThDemand dspDurationDmnd;
        private Torvomex.Library.ThunderUI.ThDemand dspDAQCount;
        private System.Windows.Forms.Panel DataPanel;
        private Torvomex.Library.ThunderUI.ThButtonList PBStepList;
    }
}
