namespace HEUI180
{
    partial class OptionsPage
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
            this.dspSettings = new System.Windows.Forms.DataGridView();
            this.SettingName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SettingValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dspSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // dspSettings
            // 
            this.dspSettings.AllowUserToAddRows = false;
            this.dspSettings.AllowUserToDeleteRows = false;
            this.dspSettings.BackgroundColor = System.Drawing.Color.White;
            this.dspSettings.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dspSettings.ColumnHeadersVisible = false;
            this.dspSettings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SettingName,
            this.SettingValue});
            this.dspSettings.DefaultCellStyle.Font = new System.Drawing.Font("Arial", 14F);
            this.dspSettings.DefaultCellStyle.ForeColor = System.Drawing.Color.SteelBlue;
            this.dspSettings.GridColor = System.Drawing.Color.AliceBlue;
            this.dspSettings.Location = new System.Drawing.Point(75, 20);
            this.dspSettings.Name = "dspSettings";
            this.dspSettings.RowHeadersVisible = false;
            this.dspSettings.RowTemplate.Height = 32;
            this.dspSettings.Size = new System.Drawing.Size(1130, 505);
            this.dspSettings.TabIndex = 0;
            this.dspSettings.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dspSettings_CellValueChanged);
            // 
            // SettingName
            // 
            this.SettingName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SettingName.Name = "SettingName";
            this.SettingName.ReadOnly = true;
            this.SettingName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SettingValue
            // 
            this.SettingValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SettingValue.Name = "SettingValue";
            this.SettingValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OptionsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dspSettings);
            this.Name = "OptionsPage";
            this.Size = new System.Drawing.Size(1280, 545);
            ((System.ComponentModel.ISupportInitialize)(this.dspSettings)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dspSettings;
        private System.Windows.Forms.DataGridViewTextBoxColumn SettingName;
        private System.Windows.Forms.DataGridViewTextBoxColumn SettingValue;
    }
}
