using System;

namespace Torvomex.Library
{
    partial class InjectorCtrlBox
    {
        private System.ComponentModel.IContainer components = null;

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
            this.rngLayout = new System.Windows.Forms.TableLayoutPanel();
            this.Inj2 = new System.Windows.Forms.CheckBox();
            this.Inj1 = new System.Windows.Forms.CheckBox();
            this.Inj3 = new System.Windows.Forms.CheckBox();
            this.Inj12 = new System.Windows.Forms.CheckBox();
            this.Inj11 = new System.Windows.Forms.CheckBox();
            this.Inj10 = new System.Windows.Forms.CheckBox();
            this.Inj9 = new System.Windows.Forms.CheckBox();
            this.Inj8 = new System.Windows.Forms.CheckBox();
            this.Inj7 = new System.Windows.Forms.CheckBox();
            this.Inj6 = new System.Windows.Forms.CheckBox();
            this.Inj5 = new System.Windows.Forms.CheckBox();
            this.Inj4 = new System.Windows.Forms.CheckBox();
            this.rngLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // rngLayout
            // 
            this.rngLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rngLayout.ColumnCount = InjectorCtrlBox.m_MaxInj;
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.333333F));
            this.rngLayout.Controls.Add(this.Inj2, 1, 0);
            this.rngLayout.Controls.Add(this.Inj1, 0, 0);
            this.rngLayout.Controls.Add(this.Inj3, 2, 0);
            this.rngLayout.Controls.Add(this.Inj12, 11, 0);
            this.rngLayout.Controls.Add(this.Inj11, 10, 0);
            this.rngLayout.Controls.Add(this.Inj10, 9, 0);
            this.rngLayout.Controls.Add(this.Inj9, 8, 0);
            this.rngLayout.Controls.Add(this.Inj8, 7, 0);
            this.rngLayout.Controls.Add(this.Inj7, 6, 0);
            this.rngLayout.Controls.Add(this.Inj6, 5, 0);
            this.rngLayout.Controls.Add(this.Inj5, 4, 0);
            this.rngLayout.Controls.Add(this.Inj4, 3, 0);
            this.rngLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rngLayout.Location = new System.Drawing.Point(0, 0);
            this.rngLayout.Name = "rngLayout";
            this.rngLayout.RowCount = 1;
            this.rngLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.rngLayout.Size = new System.Drawing.Size(597, 43);
            this.rngLayout.TabIndex = 0;
            // 
            // Inj2
            // 
            this.Inj2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj2.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj2.BackColor = System.Drawing.SystemColors.Control;
            this.Inj2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj2.Location = new System.Drawing.Point(51, 2);
            this.Inj2.Margin = new System.Windows.Forms.Padding(2);
            this.Inj2.Name = "Inj2";
            this.Inj2.Size = new System.Drawing.Size(45, 39);
            this.Inj2.TabIndex = 1;
            this.Inj2.Text = "2";
            this.Inj2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj2.UseVisualStyleBackColor = false;
            this.Inj2.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj1
            // 
            this.Inj1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj1.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj1.BackColor = System.Drawing.SystemColors.Control;
            this.Inj1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj1.Location = new System.Drawing.Point(2, 2);
            this.Inj1.Margin = new System.Windows.Forms.Padding(2);
            this.Inj1.Name = "Inj1";
            this.Inj1.Size = new System.Drawing.Size(45, 39);
            this.Inj1.TabIndex = 0;
            this.Inj1.Text = "1";
            this.Inj1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj1.UseVisualStyleBackColor = false;
            this.Inj1.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj3
            // 
            this.Inj3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj3.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj3.BackColor = System.Drawing.SystemColors.Control;
            this.Inj3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj3.Location = new System.Drawing.Point(100, 2);
            this.Inj3.Margin = new System.Windows.Forms.Padding(2);
            this.Inj3.Name = "Inj3";
            this.Inj3.Size = new System.Drawing.Size(45, 39);
            this.Inj3.TabIndex = 2;
            this.Inj3.Text = "3";
            this.Inj3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj3.UseVisualStyleBackColor = false;
            this.Inj3.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj12
            // 
            this.Inj12.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj12.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj12.BackColor = System.Drawing.SystemColors.Control;
            this.Inj12.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj12.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj12.Location = new System.Drawing.Point(541, 2);
            this.Inj12.Margin = new System.Windows.Forms.Padding(2);
            this.Inj12.Name = "Inj12";
            this.Inj12.Size = new System.Drawing.Size(54, 39);
            this.Inj12.TabIndex = 11;
            this.Inj12.Text = "12";
            this.Inj12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj12.UseVisualStyleBackColor = false;
            this.Inj12.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj11
            // 
            this.Inj11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj11.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj11.BackColor = System.Drawing.SystemColors.Control;
            this.Inj11.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj11.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj11.Location = new System.Drawing.Point(492, 2);
            this.Inj11.Margin = new System.Windows.Forms.Padding(2);
            this.Inj11.Name = "Inj11";
            this.Inj11.Size = new System.Drawing.Size(45, 39);
            this.Inj11.TabIndex = 10;
            this.Inj11.Text = "11";
            this.Inj11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj11.UseVisualStyleBackColor = false;
            this.Inj11.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj10
            // 
            this.Inj10.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj10.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj10.BackColor = System.Drawing.SystemColors.Control;
            this.Inj10.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj10.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj10.Location = new System.Drawing.Point(443, 2);
            this.Inj10.Margin = new System.Windows.Forms.Padding(2);
            this.Inj10.Name = "Inj10";
            this.Inj10.Size = new System.Drawing.Size(45, 39);
            this.Inj10.TabIndex = 9;
            this.Inj10.Text = "10";
            this.Inj10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj10.UseVisualStyleBackColor = false;
            this.Inj10.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj9
            // 
            this.Inj9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj9.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj9.BackColor = System.Drawing.SystemColors.Control;
            this.Inj9.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj9.Location = new System.Drawing.Point(394, 2);
            this.Inj9.Margin = new System.Windows.Forms.Padding(2);
            this.Inj9.Name = "Inj9";
            this.Inj9.Size = new System.Drawing.Size(45, 39);
            this.Inj9.TabIndex = 8;
            this.Inj9.Text = "9";
            this.Inj9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj9.UseVisualStyleBackColor = false;
            this.Inj9.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj8
            // 
            this.Inj8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj8.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj8.BackColor = System.Drawing.SystemColors.Control;
            this.Inj8.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj8.Location = new System.Drawing.Point(345, 2);
            this.Inj8.Margin = new System.Windows.Forms.Padding(2);
            this.Inj8.Name = "Inj8";
            this.Inj8.Size = new System.Drawing.Size(45, 39);
            this.Inj8.TabIndex = 7;
            this.Inj8.Text = "8";
            this.Inj8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj8.UseVisualStyleBackColor = false;
            this.Inj8.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj7
            // 
            this.Inj7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj7.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj7.BackColor = System.Drawing.SystemColors.Control;
            this.Inj7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj7.Location = new System.Drawing.Point(296, 2);
            this.Inj7.Margin = new System.Windows.Forms.Padding(2);
            this.Inj7.Name = "Inj7";
            this.Inj7.Size = new System.Drawing.Size(45, 39);
            this.Inj7.TabIndex = 6;
            this.Inj7.Text = "7";
            this.Inj7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj7.UseVisualStyleBackColor = false;
            this.Inj7.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj6
            // 
            this.Inj6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj6.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj6.BackColor = System.Drawing.SystemColors.Control;
            this.Inj6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj6.Location = new System.Drawing.Point(247, 2);
            this.Inj6.Margin = new System.Windows.Forms.Padding(2);
            this.Inj6.Name = "Inj6";
            this.Inj6.Size = new System.Drawing.Size(45, 39);
            this.Inj6.TabIndex = 5;
            this.Inj6.Text = "6";
            this.Inj6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj6.UseVisualStyleBackColor = false;
            this.Inj6.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj5
            // 
            this.Inj5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj5.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj5.BackColor = System.Drawing.SystemColors.Control;
            this.Inj5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj5.Location = new System.Drawing.Point(198, 2);
            this.Inj5.Margin = new System.Windows.Forms.Padding(2);
            this.Inj5.Name = "Inj5";
            this.Inj5.Size = new System.Drawing.Size(45, 39);
            this.Inj5.TabIndex = 4;
            this.Inj5.Text = "5";
            this.Inj5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj5.UseVisualStyleBackColor = false;
            this.Inj5.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // Inj4
            // 
            this.Inj4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Inj4.Appearance = System.Windows.Forms.Appearance.Button;
            this.Inj4.BackColor = System.Drawing.SystemColors.Control;
            this.Inj4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Inj4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Inj4.Location = new System.Drawing.Point(149, 2);
            this.Inj4.Margin = new System.Windows.Forms.Padding(2);
            this.Inj4.Name = "Inj4";
            this.Inj4.Size = new System.Drawing.Size(45, 39);
            this.Inj4.TabIndex = 3;
            this.Inj4.Text = "4";
            this.Inj4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Inj4.UseVisualStyleBackColor = false;
            this.Inj4.CheckedChanged += new System.EventHandler(this.Inj_CheckChanged);
            // 
            // InjectorCtrlBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.rngLayout);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "InjectorCtrlBox";
            this.Size = new System.Drawing.Size(597, 43);
            this.rngLayout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel rngLayout;
        private System.Windows.Forms.CheckBox Inj12;
        private System.Windows.Forms.CheckBox Inj2;
        private System.Windows.Forms.CheckBox Inj1;
        private System.Windows.Forms.CheckBox Inj3;
        private System.Windows.Forms.CheckBox Inj11;
        private System.Windows.Forms.CheckBox Inj10;
        private System.Windows.Forms.CheckBox Inj9;
        private System.Windows.Forms.CheckBox Inj8;
        private System.Windows.Forms.CheckBox Inj7;
        private System.Windows.Forms.CheckBox Inj6;
        private System.Windows.Forms.CheckBox Inj5;
        private System.Windows.Forms.CheckBox Inj4;
    }
}
