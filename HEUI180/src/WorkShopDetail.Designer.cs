namespace HEUI180
{
    partial class WorkShopDetail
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
            this.label10 = new System.Windows.Forms.Label();
            this.dspDelivery3Min = new System.Windows.Forms.Label();
            this.WSDetails = new System.Windows.Forms.DataGridView();
            this.OwnerCol1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OwnerCol2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OwnerCol3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OwnerCol4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.LanguageText = new System.Windows.Forms.Label();
            this.dspLanguage = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.WSDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.White;
            this.label10.Location = new System.Drawing.Point(177, 47);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(0, 20);
            this.label10.TabIndex = 110;
            // 
            // dspDelivery3Min
            // 
            this.dspDelivery3Min.AutoSize = true;
            this.dspDelivery3Min.BackColor = System.Drawing.Color.Transparent;
            this.dspDelivery3Min.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dspDelivery3Min.ForeColor = System.Drawing.Color.White;
            this.dspDelivery3Min.Location = new System.Drawing.Point(523, 620);
            this.dspDelivery3Min.Name = "dspDelivery3Min";
            this.dspDelivery3Min.Size = new System.Drawing.Size(19, 23);
            this.dspDelivery3Min.TabIndex = 166;
            this.dspDelivery3Min.Text = "0";
            // 
            // WSDetails
            // 
            this.WSDetails.AllowUserToAddRows = false;
            this.WSDetails.AllowUserToDeleteRows = false;
            this.WSDetails.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.WSDetails.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.WSDetails.BackgroundColor = System.Drawing.Color.White;
            this.WSDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.WSDetails.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.WSDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.WSDetails.ColumnHeadersVisible = false;
            this.WSDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.OwnerCol1,
            this.OwnerCol2,
            this.OwnerCol3,
            this.OwnerCol4});
            this.WSDetails.GridColor = System.Drawing.Color.White;
            this.WSDetails.Location = new System.Drawing.Point(75, 26);
            this.WSDetails.MaximumSize = new System.Drawing.Size(1200, 500);
            this.WSDetails.MinimumSize = new System.Drawing.Size(800, 50);
            this.WSDetails.Name = "WSDetails";
            this.WSDetails.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.WSDetails.RowHeadersVisible = false;
            this.WSDetails.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.WSDetails.Size = new System.Drawing.Size(1139, 364);
            this.WSDetails.TabIndex = 167;
            this.WSDetails.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.WSDetails_CellContentClick);
            // 
            // OwnerCol1
            // 
            this.OwnerCol1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OwnerCol1.HeaderText = "";
            this.OwnerCol1.MinimumWidth = 200;
            this.OwnerCol1.Name = "OwnerCol1";
            this.OwnerCol1.ReadOnly = true;
            this.OwnerCol1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OwnerCol2
            // 
            this.OwnerCol2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OwnerCol2.HeaderText = "";
            this.OwnerCol2.MinimumWidth = 200;
            this.OwnerCol2.Name = "OwnerCol2";
            this.OwnerCol2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OwnerCol3
            // 
            this.OwnerCol3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OwnerCol3.HeaderText = "";
            this.OwnerCol3.MinimumWidth = 200;
            this.OwnerCol3.Name = "OwnerCol3";
            this.OwnerCol3.ReadOnly = true;
            this.OwnerCol3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OwnerCol4
            // 
            this.OwnerCol4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.OwnerCol4.HeaderText = "";
            this.OwnerCol4.MinimumWidth = 200;
            this.OwnerCol4.Name = "OwnerCol4";
            this.OwnerCol4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImage = global::HEUI180.Properties.Resources.Panel_box_blank;
            this.pictureBox4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox4.Location = new System.Drawing.Point(47, 13);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(1192, 455);
            this.pictureBox4.TabIndex = 260;
            this.pictureBox4.TabStop = false;
            // 
            // LanguageText
            // 
            this.LanguageText.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LanguageText.ForeColor = System.Drawing.Color.SteelBlue;
            this.LanguageText.Location = new System.Drawing.Point(390, 24);
            this.LanguageText.Name = "LanguageText";
            this.LanguageText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.LanguageText.Size = new System.Drawing.Size(392, 37);
            this.LanguageText.TabIndex = 37;
            this.LanguageText.Text = "Language";
            this.LanguageText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dspLanguage
            // 
            this.dspLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dspLanguage.Font = new System.Drawing.Font("Arial", 22F);
            this.dspLanguage.FormattingEnabled = true;
            this.dspLanguage.Location = new System.Drawing.Point(788, 20);
            this.dspLanguage.Name = "dspLanguage";
            this.dspLanguage.Size = new System.Drawing.Size(379, 41);
            this.dspLanguage.TabIndex = 59;
            this.dspLanguage.SelectedIndexChanged += new System.EventHandler(this.dspLanguage_SelectedIndexChanged_1);
            this.dspLanguage.DropDown += new System.EventHandler(this.dspLanguage_DropDown);
            // 
            // groupBox2
            // 
            this.groupBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.groupBox2.Controls.Add(this.dspLanguage);
            this.groupBox2.Controls.Add(this.LanguageText);
            this.groupBox2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.ForeColor = System.Drawing.Color.SteelBlue;
            this.groupBox2.Location = new System.Drawing.Point(47, 469);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(1192, 73);
            this.groupBox2.TabIndex = 261;
            this.groupBox2.TabStop = false;
            // 
            // WorkShopDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.WSDetails);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.dspDelivery3Min);
            this.Controls.Add(this.label10);
            this.Name = "WorkShopDetail";
            this.Size = new System.Drawing.Size(1280, 545);
            ((System.ComponentModel.ISupportInitialize)(this.WSDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label dspDelivery3Min;
        private System.Windows.Forms.DataGridView WSDetails;
        private System.Windows.Forms.DataGridViewTextBoxColumn OwnerCol1;
        private System.Windows.Forms.DataGridViewTextBoxColumn OwnerCol2;
        private System.Windows.Forms.DataGridViewTextBoxColumn OwnerCol3;
        private System.Windows.Forms.DataGridViewTextBoxColumn OwnerCol4;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label LanguageText;
        private System.Windows.Forms.ComboBox dspLanguage;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
