namespace HEUI180
{
    partial class Calibration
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dspCalType = new System.Windows.Forms.ComboBox();
            this.CalValueLabel = new System.Windows.Forms.Label();
            this.txtCalValue = new System.Windows.Forms.TextBox();
            this.dspMessage = new System.Windows.Forms.Label();
            this.CableOffset0Label = new System.Windows.Forms.Label();
            this.txtCableOffset0 = new System.Windows.Forms.TextBox();
            this.CableOffset1Label = new System.Windows.Forms.Label();
            this.txtCableOffset1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // dspCalType
            // 
            this.dspCalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dspCalType.Font = new System.Drawing.Font("Arial", 20.25F);
            this.dspCalType.FormattingEnabled = true;
            this.dspCalType.Location = new System.Drawing.Point(75, 20);
            this.dspCalType.Name = "dspCalType";
            this.dspCalType.Size = new System.Drawing.Size(500, 40);
            this.dspCalType.TabIndex = 0;
            // 
            // CalValueLabel
            // 
            this.CalValueLabel.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CalValueLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.CalValueLabel.Location = new System.Drawing.Point(590, 20);
            this.CalValueLabel.Name = "CalValueLabel";
            this.CalValueLabel.Size = new System.Drawing.Size(270, 40);
            this.CalValueLabel.TabIndex = 1;
            this.CalValueLabel.Text = "@CalValue";
            this.CalValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCalValue
            // 
            this.txtCalValue.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCalValue.Location = new System.Drawing.Point(875, 24);
            this.txtCalValue.Name = "txtCalValue";
            this.txtCalValue.Size = new System.Drawing.Size(330, 32);
            this.txtCalValue.TabIndex = 2;
            // 
            // dspMessage
            // 
            this.dspMessage.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspMessage.ForeColor = System.Drawing.Color.SteelBlue;
            this.dspMessage.Location = new System.Drawing.Point(75, 90);
            this.dspMessage.Name = "dspMessage";
            this.dspMessage.Size = new System.Drawing.Size(1130, 250);
            this.dspMessage.TabIndex = 3;
            this.dspMessage.Text = "";
            this.dspMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.dspMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // CableOffset0Label
            // 
            this.CableOffset0Label.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CableOffset0Label.ForeColor = System.Drawing.Color.SteelBlue;
            this.CableOffset0Label.Location = new System.Drawing.Point(75, 380);
            this.CableOffset0Label.Name = "CableOffset0Label";
            this.CableOffset0Label.Size = new System.Drawing.Size(500, 40);
            this.CableOffset0Label.TabIndex = 4;
            this.CableOffset0Label.Text = "@CableOffsetA";
            this.CableOffset0Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCableOffset0
            // 
            this.txtCableOffset0.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCableOffset0.Location = new System.Drawing.Point(600, 384);
            this.txtCableOffset0.Name = "txtCableOffset0";
            this.txtCableOffset0.Size = new System.Drawing.Size(330, 32);
            this.txtCableOffset0.TabIndex = 5;
            // 
            // CableOffset1Label
            // 
            this.CableOffset1Label.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CableOffset1Label.ForeColor = System.Drawing.Color.SteelBlue;
            this.CableOffset1Label.Location = new System.Drawing.Point(75, 440);
            this.CableOffset1Label.Name = "CableOffset1Label";
            this.CableOffset1Label.Size = new System.Drawing.Size(500, 40);
            this.CableOffset1Label.TabIndex = 6;
            this.CableOffset1Label.Text = "@CableOffsetB";
            this.CableOffset1Label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCableOffset1
            // 
            this.txtCableOffset1.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCableOffset1.Location = new System.Drawing.Point(600, 444);
            this.txtCableOffset1.Name = "txtCableOffset1";
            this.txtCableOffset1.Size = new System.Drawing.Size(330, 32);
            this.txtCableOffset1.TabIndex = 7;
            // 
            // Calibration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dspCalType);
            this.Controls.Add(this.CalValueLabel);
            this.Controls.Add(this.txtCalValue);
            this.Controls.Add(this.dspMessage);
            this.Controls.Add(this.CableOffset0Label);
            this.Controls.Add(this.txtCableOffset0);
            this.Controls.Add(this.CableOffset1Label);
            this.Controls.Add(this.txtCableOffset1);
            this.Name = "Calibration";
            this.Size = new System.Drawing.Size(1280, 545);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox dspCalType;
        private System.Windows.Forms.Label CalValueLabel;
        private System.Windows.Forms.TextBox txtCalValue;
        private System.Windows.Forms.Label dspMessage;
        private System.Windows.Forms.Label CableOffset0Label;
        private System.Windows.Forms.TextBox txtCableOffset0;
        private System.Windows.Forms.Label CableOffset1Label;
        private System.Windows.Forms.TextBox txtCableOffset1;
    }
}
