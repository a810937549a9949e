namespace HEUI180
{
    partial class DiagnosticsPage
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
            this.dspValues = new System.Windows.Forms.DataGridView();
            this.ValueName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValueData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dspInputs = new System.Windows.Forms.DataGridView();
            this.InputName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InputState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dspValues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dspInputs)).BeginInit();
            this.SuspendLayout();
            // 
            // dspValues
            // 
            this.dspValues.AllowUserToAddRows = false;
            this.dspValues.AllowUserToDeleteRows = false;
            this.dspValues.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dspValues.BackgroundColor = System.Drawing.Color.White;
            this.dspValues.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dspValues.ColumnHeadersVisible = false;
            this.dspValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ValueName,
            this.ValueData});
            this.dspValues.DefaultCellStyle.Font = new System.Drawing.Font("Arial", 11F);
            this.dspValues.DefaultCellStyle.ForeColor = System.Drawing.Color.SteelBlue;
            this.dspValues.GridColor = System.Drawing.Color.AliceBlue;
            this.dspValues.Location = new System.Drawing.Point(40, 20);
            this.dspValues.Name = "dspValues";
            this.dspValues.ReadOnly = true;
            this.dspValues.RowHeadersVisible = false;
            this.dspValues.Size = new System.Drawing.Size(560, 505);
            this.dspValues.TabIndex = 0;
            // 
            // ValueName
            // 
            this.ValueName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ValueName.Name = "ValueName";
            this.ValueName.ReadOnly = true;
            this.ValueName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ValueData
            // 
            this.ValueData.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ValueData.Name = "ValueData";
            this.ValueData.ReadOnly = true;
            this.ValueData.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dspInputs
            // 
            this.dspInputs.AllowUserToAddRows = false;
            this.dspInputs.AllowUserToDeleteRows = false;
            this.dspInputs.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dspInputs.BackgroundColor = System.Drawing.Color.White;
            this.dspInputs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dspInputs.ColumnHeadersVisible = false;
            this.dspInputs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.InputName,
            this.InputState});
            this.dspInputs.DefaultCellStyle.Font = new System.Drawing.Font("Arial", 11F);
            this.dspInputs.DefaultCellStyle.ForeColor = System.Drawing.Color.SteelBlue;
            this.dspInputs.GridColor = System.Drawing.Color.AliceBlue;
            this.dspInputs.Location = new System.Drawing.Point(660, 20);
            this.dspInputs.Name = "dspInputs";
            this.dspInputs.ReadOnly = true;
            this.dspInputs.RowHeadersVisible = false;
            this.dspInputs.Size = new System.Drawing.Size(580, 505);
            this.dspInputs.TabIndex = 1;
            // 
            // InputName
            // 
            this.InputName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.InputName.Name = "InputName";
            this.InputName.ReadOnly = true;
            this.InputName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // InputState
            // 
            this.InputState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.InputState.Name = "InputState";
            this.InputState.ReadOnly = true;
            this.InputState.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DiagnosticsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dspInputs);
            this.Controls.Add(this.dspValues);
            this.Name = "DiagnosticsPage";
            this.Size = new System.Drawing.Size(1280, 545);
            ((System.ComponentModel.ISupportInitialize)(this.dspValues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dspInputs)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dspValues;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValueName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValueData;
        private System.Windows.Forms.DataGridView dspInputs;
        private System.Windows.Forms.DataGridViewTextBoxColumn InputName;
        private System.Windows.Forms.DataGridViewTextBoxColumn InputState;
    }
}
