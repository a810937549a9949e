namespace HEUI180
{
    partial class StoreResults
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
            this.ResultsSelect = new System.Windows.Forms.CheckedListBox();
            this.DestinationLabel = new System.Windows.Forms.Label();
            this.dspDestination = new System.Windows.Forms.ComboBox();
            this.dspReport = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ResultsSelect
            // 
            this.ResultsSelect.CheckOnClick = true;
            this.ResultsSelect.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ResultsSelect.FormattingEnabled = true;
            this.ResultsSelect.IntegralHeight = false;
            this.ResultsSelect.Location = new System.Drawing.Point(32, 20);
            this.ResultsSelect.Name = "ResultsSelect";
            this.ResultsSelect.Size = new System.Drawing.Size(700, 505);
            this.ResultsSelect.TabIndex = 0;
            // 
            // DestinationLabel
            // 
            this.DestinationLabel.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DestinationLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.DestinationLabel.Location = new System.Drawing.Point(760, 20);
            this.DestinationLabel.Name = "DestinationLabel";
            this.DestinationLabel.Size = new System.Drawing.Size(490, 40);
            this.DestinationLabel.TabIndex = 1;
            this.DestinationLabel.Text = "@StoreTo";
            this.DestinationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dspDestination
            // 
            this.dspDestination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.dspDestination.Font = new System.Drawing.Font("Arial", 20.25F);
            this.dspDestination.FormattingEnabled = true;
            this.dspDestination.Location = new System.Drawing.Point(760, 70);
            this.dspDestination.Name = "dspDestination";
            this.dspDestination.Size = new System.Drawing.Size(490, 40);
            this.dspDestination.TabIndex = 2;
            // 
            // dspReport
            // 
            this.dspReport.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspReport.ForeColor = System.Drawing.Color.SteelBlue;
            this.dspReport.Location = new System.Drawing.Point(760, 130);
            this.dspReport.Name = "dspReport";
            this.dspReport.Size = new System.Drawing.Size(490, 395);
            this.dspReport.TabIndex = 3;
            this.dspReport.Text = "";
            this.dspReport.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.dspReport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // StoreResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ResultsSelect);
            this.Controls.Add(this.DestinationLabel);
            this.Controls.Add(this.dspDestination);
            this.Controls.Add(this.dspReport);
            this.Name = "StoreResults";
            this.Size = new System.Drawing.Size(1280, 545);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckedListBox ResultsSelect;
        private System.Windows.Forms.Label DestinationLabel;
        private System.Windows.Forms.ComboBox dspDestination;
        private System.Windows.Forms.Label dspReport;
    }
}
