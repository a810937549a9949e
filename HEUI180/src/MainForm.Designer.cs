namespace HEUI180
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.IdentView = new System.Windows.Forms.Panel();
            this.SoftwareVersion = new System.Windows.Forms.Label();
            this.ShutDown = new System.Windows.Forms.Label();
            this.dspPageTitle = new System.Windows.Forms.Label();
            this.Diagnostics = new System.Windows.Forms.Label();
            this.Header = new System.Windows.Forms.PictureBox();
            this.FnKeyView = new System.Windows.Forms.Panel();
            this.lMessageBox = new System.Windows.Forms.Label();
            this.CmdBtn10 = new System.Windows.Forms.Button();
            this.CmdBtn9 = new System.Windows.Forms.Button();
            this.CmdBtn8 = new System.Windows.Forms.Button();
            this.CmdBtn7 = new System.Windows.Forms.Button();
            this.dspOperatorMsg = new System.Windows.Forms.Label();
            this.CmdBtn6 = new System.Windows.Forms.Button();
            this.CmdBtn5 = new System.Windows.Forms.Button();
            this.CmdBtn4 = new System.Windows.Forms.Button();
            this.CmdBtn3 = new System.Windows.Forms.Button();
            this.CmdBtn2 = new System.Windows.Forms.Button();
            this.CmdBtn1 = new System.Windows.Forms.Button();
            this.Footer = new System.Windows.Forms.PictureBox();
            this.PageView = new System.Windows.Forms.Panel();
            this.tmrDataRefresh = new System.Windows.Forms.Timer(this.components);
            this.dspDateTime = new System.Windows.Forms.Label();
            this.IdentView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Header)).BeginInit();
            this.FnKeyView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Footer)).BeginInit();
            this.SuspendLayout();
            // 
            // IdentView
            // 
            this.IdentView.BackColor = System.Drawing.Color.Transparent;
            this.IdentView.Controls.Add(this.SoftwareVersion);
            this.IdentView.Controls.Add(this.ShutDown);
            this.IdentView.Controls.Add(this.dspPageTitle);
            this.IdentView.Controls.Add(this.Diagnostics);
            this.IdentView.Controls.Add(this.Header);
            this.IdentView.Location = new System.Drawing.Point(0, 0);
            this.IdentView.Margin = new System.Windows.Forms.Padding(0);
            this.IdentView.Name = "IdentView";
            this.IdentView.Size = new System.Drawing.Size(1280, 100);
            this.IdentView.TabIndex = 0;
            // 
            // SoftwareVersion
            // 
            this.SoftwareVersion.AutoSize = true;
            this.SoftwareVersion.BackColor = System.Drawing.Color.Black;
            this.SoftwareVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SoftwareVersion.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SoftwareVersion.ForeColor = System.Drawing.Color.White;
            this.SoftwareVersion.Location = new System.Drawing.Point(10, 8);
            this.SoftwareVersion.MaximumSize = new System.Drawing.Size(100, 20);
            this.SoftwareVersion.MinimumSize = new System.Drawing.Size(100, 20);
            this.SoftwareVersion.Name = "SoftwareVersion";
            this.SoftwareVersion.Size = new System.Drawing.Size(100, 20);
            this.SoftwareVersion.TabIndex = 11;
            this.SoftwareVersion.Text = "version";
            // 
            // ShutDown
            // 
            this.ShutDown.AutoSize = true;
            this.ShutDown.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ShutDown.ForeColor = System.Drawing.Color.Transparent;
            this.ShutDown.Location = new System.Drawing.Point(1160, 9);
            this.ShutDown.MaximumSize = new System.Drawing.Size(100, 80);
            this.ShutDown.MinimumSize = new System.Drawing.Size(100, 80);
            this.ShutDown.Name = "ShutDown";
            this.ShutDown.Size = new System.Drawing.Size(100, 80);
            this.ShutDown.TabIndex = 10;
            this.ShutDown.Click += new System.EventHandler(this.ShutDown_Click);
            // 
            // dspPageTitle
            // 
            this.dspPageTitle.BackColor = System.Drawing.SystemColors.Window;
            this.dspPageTitle.Font = new System.Drawing.Font("Arial", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspPageTitle.Location = new System.Drawing.Point(0, 59);
            this.dspPageTitle.Margin = new System.Windows.Forms.Padding(0);
            this.dspPageTitle.Name = "dspPageTitle";
            this.dspPageTitle.Size = new System.Drawing.Size(367, 24);
            this.dspPageTitle.TabIndex = 1;
            this.dspPageTitle.Text = "page title";
            // 
            // Diagnostics
            // 
            this.Diagnostics.AutoSize = true;
            this.Diagnostics.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Diagnostics.Location = new System.Drawing.Point(1054, 9);
            this.Diagnostics.MaximumSize = new System.Drawing.Size(100, 80);
            this.Diagnostics.MinimumSize = new System.Drawing.Size(100, 80);
            this.Diagnostics.Name = "Diagnostics";
            this.Diagnostics.Size = new System.Drawing.Size(100, 80);
            this.Diagnostics.TabIndex = 9;
            this.Diagnostics.Text = "    ";
            this.Diagnostics.Click += new System.EventHandler(this.Diagnostics_Click);
            // 
            // Header
            // 
            this.Header.BackColor = System.Drawing.Color.Transparent;
            this.Header.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Header.BackgroundImage")));
            this.Header.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Header.Location = new System.Drawing.Point(0, 0);
            this.Header.Margin = new System.Windows.Forms.Padding(0);
            this.Header.Name = "Header";
            this.Header.Size = new System.Drawing.Size(1280, 100);
            this.Header.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Header.TabIndex = 8;
            this.Header.TabStop = false;
            // 
            // FnKeyView
            // 
            this.FnKeyView.BackColor = System.Drawing.SystemColors.Window;
            this.FnKeyView.Controls.Add(this.lMessageBox);
            this.FnKeyView.Controls.Add(this.CmdBtn10);
            this.FnKeyView.Controls.Add(this.CmdBtn9);
            this.FnKeyView.Controls.Add(this.CmdBtn8);
            this.FnKeyView.Controls.Add(this.CmdBtn7);
            this.FnKeyView.Controls.Add(this.dspOperatorMsg);
            this.FnKeyView.Controls.Add(this.CmdBtn6);
            this.FnKeyView.Controls.Add(this.CmdBtn5);
            this.FnKeyView.Controls.Add(this.CmdBtn4);
            this.FnKeyView.Controls.Add(this.CmdBtn3);
            this.FnKeyView.Controls.Add(this.CmdBtn2);
            this.FnKeyView.Controls.Add(this.CmdBtn1);
            this.FnKeyView.Location = new System.Drawing.Point(0, 650);
            this.FnKeyView.Margin = new System.Windows.Forms.Padding(0);
            this.FnKeyView.Name = "FnKeyView";
            this.FnKeyView.Size = new System.Drawing.Size(1280, 95);
            this.FnKeyView.TabIndex = 1;
            // 
            // lMessageBox
            // 
            this.lMessageBox.AutoSize = true;
            this.lMessageBox.BackColor = System.Drawing.Color.White;
            this.lMessageBox.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lMessageBox.ForeColor = System.Drawing.Color.SteelBlue;
            this.lMessageBox.Location = new System.Drawing.Point(3, 93);
            this.lMessageBox.MinimumSize = new System.Drawing.Size(790, 14);
            this.lMessageBox.Name = "lMessageBox";
            this.lMessageBox.Size = new System.Drawing.Size(790, 24);
            this.lMessageBox.TabIndex = 13;
            // 
            // CmdBtn10
            // 
            this.CmdBtn10.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn10.Enabled = false;
            this.CmdBtn10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdBtn10.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn10.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn10.Location = new System.Drawing.Point(1147, 12);
            this.CmdBtn10.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn10.Name = "CmdBtn10";
            this.CmdBtn10.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn10.TabIndex = 12;
            this.CmdBtn10.TabStop = false;
            this.CmdBtn10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn10.UseVisualStyleBackColor = false;
            // 
            // CmdBtn9
            // 
            this.CmdBtn9.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn9.Enabled = false;
            this.CmdBtn9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdBtn9.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn9.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn9.Location = new System.Drawing.Point(1026, 12);
            this.CmdBtn9.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn9.Name = "CmdBtn9";
            this.CmdBtn9.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn9.TabIndex = 11;
            this.CmdBtn9.TabStop = false;
            this.CmdBtn9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn9.UseVisualStyleBackColor = false;
            // 
            // CmdBtn8
            // 
            this.CmdBtn8.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn8.Enabled = false;
            this.CmdBtn8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdBtn8.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn8.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn8.Location = new System.Drawing.Point(905, 12);
            this.CmdBtn8.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn8.Name = "CmdBtn8";
            this.CmdBtn8.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn8.TabIndex = 10;
            this.CmdBtn8.TabStop = false;
            this.CmdBtn8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn8.UseVisualStyleBackColor = false;
            // 
            // CmdBtn7
            // 
            this.CmdBtn7.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn7.Enabled = false;
            this.CmdBtn7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdBtn7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn7.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn7.Location = new System.Drawing.Point(784, 12);
            this.CmdBtn7.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn7.Name = "CmdBtn7";
            this.CmdBtn7.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn7.TabIndex = 9;
            this.CmdBtn7.TabStop = false;
            this.CmdBtn7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn7.UseVisualStyleBackColor = false;
            this.CmdBtn7.Click += new System.EventHandler(this.CmdBtn7_Click);
            // 
            // dspOperatorMsg
            // 
            this.dspOperatorMsg.BackColor = System.Drawing.SystemColors.Window;
            this.dspOperatorMsg.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspOperatorMsg.Location = new System.Drawing.Point(5, 116);
            this.dspOperatorMsg.Margin = new System.Windows.Forms.Padding(3);
            this.dspOperatorMsg.Name = "dspOperatorMsg";
            this.dspOperatorMsg.Size = new System.Drawing.Size(628, 15);
            this.dspOperatorMsg.TabIndex = 3;
            // 
            // CmdBtn6
            // 
            this.CmdBtn6.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn6.Enabled = false;
            this.CmdBtn6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdBtn6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn6.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn6.Location = new System.Drawing.Point(663, 12);
            this.CmdBtn6.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn6.Name = "CmdBtn6";
            this.CmdBtn6.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn6.TabIndex = 5;
            this.CmdBtn6.TabStop = false;
            this.CmdBtn6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn6.UseVisualStyleBackColor = false;
            this.CmdBtn6.Click += new System.EventHandler(this.CmdBtn6_Click);
            // 
            // CmdBtn5
            // 
            this.CmdBtn5.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn5.Enabled = false;
            this.CmdBtn5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CmdBtn5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn5.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn5.Location = new System.Drawing.Point(542, 12);
            this.CmdBtn5.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn5.Name = "CmdBtn5";
            this.CmdBtn5.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn5.TabIndex = 4;
            this.CmdBtn5.TabStop = false;
            this.CmdBtn5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn5.UseVisualStyleBackColor = false;
            this.CmdBtn5.Click += new System.EventHandler(this.CmdBtn5_Click);
            // 
            // CmdBtn4
            // 
            this.CmdBtn4.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn4.Enabled = false;
            this.CmdBtn4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CmdBtn4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn4.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn4.Location = new System.Drawing.Point(421, 12);
            this.CmdBtn4.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn4.Name = "CmdBtn4";
            this.CmdBtn4.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn4.TabIndex = 3;
            this.CmdBtn4.TabStop = false;
            this.CmdBtn4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn4.UseVisualStyleBackColor = false;
            this.CmdBtn4.Click += new System.EventHandler(this.CmdBtn4_Click);
            // 
            // CmdBtn3
            // 
            this.CmdBtn3.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn3.Enabled = false;
            this.CmdBtn3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CmdBtn3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn3.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn3.Location = new System.Drawing.Point(300, 12);
            this.CmdBtn3.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn3.Name = "CmdBtn3";
            this.CmdBtn3.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn3.TabIndex = 2;
            this.CmdBtn3.TabStop = false;
            this.CmdBtn3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn3.UseVisualStyleBackColor = false;
            this.CmdBtn3.Click += new System.EventHandler(this.CmdBtn3_Click);
            // 
            // CmdBtn2
            // 
            this.CmdBtn2.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn2.Enabled = false;
            this.CmdBtn2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CmdBtn2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn2.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn2.Location = new System.Drawing.Point(179, 12);
            this.CmdBtn2.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn2.Name = "CmdBtn2";
            this.CmdBtn2.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn2.TabIndex = 1;
            this.CmdBtn2.TabStop = false;
            this.CmdBtn2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn2.UseVisualStyleBackColor = false;
            this.CmdBtn2.Click += new System.EventHandler(this.CmdBtn2_Click);
            // 
            // CmdBtn1
            // 
            this.CmdBtn1.BackColor = System.Drawing.Color.Transparent;
            this.CmdBtn1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CmdBtn1.Enabled = false;
            this.CmdBtn1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CmdBtn1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CmdBtn1.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.CmdBtn1.Location = new System.Drawing.Point(55, 10);
            this.CmdBtn1.Margin = new System.Windows.Forms.Padding(1);
            this.CmdBtn1.Name = "CmdBtn1";
            this.CmdBtn1.Size = new System.Drawing.Size(75, 75);
            this.CmdBtn1.TabIndex = 0;
            this.CmdBtn1.TabStop = false;
            this.CmdBtn1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.CmdBtn1.UseVisualStyleBackColor = false;
            // 
            // Footer
            // 
            this.Footer.BackColor = System.Drawing.SystemColors.Window;
            this.Footer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Footer.BackgroundImage")));
            this.Footer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Footer.Location = new System.Drawing.Point(0, 744);
            this.Footer.Margin = new System.Windows.Forms.Padding(0);
            this.Footer.Name = "Footer";
            this.Footer.Size = new System.Drawing.Size(1280, 55);
            this.Footer.TabIndex = 6;
            this.Footer.TabStop = false;
            this.Footer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Footer_MouseDown);
            // 
            // PageView
            // 
            this.PageView.BackColor = System.Drawing.SystemColors.Window;
            this.PageView.Location = new System.Drawing.Point(0, 100);
            this.PageView.Margin = new System.Windows.Forms.Padding(0);
            this.PageView.Name = "PageView";
            this.PageView.Size = new System.Drawing.Size(1280, 550);
            this.PageView.TabIndex = 0;
            // 
            // tmrDataRefresh
            // 
            this.tmrDataRefresh.Interval = 500;
            this.tmrDataRefresh.Tick += new System.EventHandler(this.tmrDataRefresh_Tick);
            // 
            // dspDateTime
            // 
            this.dspDateTime.AutoSize = true;
            this.dspDateTime.BackColor = System.Drawing.Color.Black;
            this.dspDateTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dspDateTime.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspDateTime.ForeColor = System.Drawing.Color.White;
            this.dspDateTime.Location = new System.Drawing.Point(968, 771);
            this.dspDateTime.MaximumSize = new System.Drawing.Size(300, 20);
            this.dspDateTime.MinimumSize = new System.Drawing.Size(300, 20);
            this.dspDateTime.Name = "dspDateTime";
            this.dspDateTime.Size = new System.Drawing.Size(300, 20);
            this.dspDateTime.TabIndex = 13;
            this.dspDateTime.Text = "version";
            this.dspDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.dspDateTime);
            this.Controls.Add(this.PageView);
            this.Controls.Add(this.IdentView);
            this.Controls.Add(this.FnKeyView);
            this.Controls.Add(this.Footer);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 480);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "@AppName";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.IdentView.ResumeLayout(false);
            this.IdentView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Header)).EndInit();
            this.FnKeyView.ResumeLayout(false);
            this.FnKeyView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Footer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel IdentView;
        private System.Windows.Forms.Panel FnKeyView;
        private System.Windows.Forms.Button CmdBtn1;
        private System.Windows.Forms.Button CmdBtn6;
        private System.Windows.Forms.Button CmdBtn5;
        private System.Windows.Forms.Button CmdBtn4;
        private System.Windows.Forms.Button CmdBtn3;
        private System.Windows.Forms.Button CmdBtn2;
        private System.Windows.Forms.Label dspOperatorMsg;
        private System.Windows.Forms.Panel PageView;
        private System.Windows.Forms.Label dspPageTitle;
        private System.Windows.Forms.Timer tmrDataRefresh;
        private System.Windows.Forms.PictureBox Footer;
        private System.Windows.Forms.PictureBox Header;
        private System.Windows.Forms.Button CmdBtn8;
        private System.Windows.Forms.Button CmdBtn7;
        private System.Windows.Forms.Label Diagnostics;
        private System.Windows.Forms.Label ShutDown;
        private System.Windows.Forms.Button CmdBtn10;
        private System.Windows.Forms.Button CmdBtn9;
        private System.Windows.Forms.Label SoftwareVersion;
        private System.Windows.Forms.Label lMessageBox;
        private System.Windows.Forms.Label dspDateTime;
    }
}
