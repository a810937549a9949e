using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    public partial class ValueViewBox : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel rngLayout;
        private TextBox dspValue;
        private Label dspUnits;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rngLayout = new TableLayoutPanel();
            this.dspValue = new TextBox();
            this.dspUnits = new Label();
            this.rngLayout.SuspendLayout();
            this.SuspendLayout();
            // rngLayout
            this.rngLayout.AutoSize = true;
            this.rngLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.rngLayout.ColumnCount = 2;
            this.rngLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.rngLayout.ColumnStyles.Add(new ColumnStyle());
            this.rngLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.rngLayout.Controls.Add(this.dspValue, 0, 0);
            this.rngLayout.Controls.Add(this.dspUnits, 1, 0);
            this.rngLayout.Dock = DockStyle.Fill;
            this.rngLayout.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rngLayout.Location = new Point(0, 0);
            this.rngLayout.Margin = new Padding(0);
            this.rngLayout.Name = "rngLayout";
            this.rngLayout.RowCount = 1;
            this.rngLayout.RowStyles.Add(new RowStyle());
            this.rngLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            this.rngLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            this.rngLayout.Size = new Size(140, 44);
            this.rngLayout.TabIndex = 4;
            // dspValue
            this.dspValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dspValue.BorderStyle = BorderStyle.None;
            this.dspValue.Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dspValue.Location = new Point(2, 2);
            this.dspValue.Margin = new Padding(2, 2, 4, 3);
            this.dspValue.Name = "dspValue";
            this.dspValue.ReadOnly = true;
            this.dspValue.Size = new Size(111, 25);
            this.dspValue.TabIndex = 7;
            this.dspValue.TabStop = false;
            this.dspValue.Text = "0";
            this.dspValue.TextAlign = HorizontalAlignment.Right;
            this.dspValue.MouseMove += new MouseEventHandler(this.dspValue_MouseMove);
            // dspUnits
            this.dspUnits.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dspUnits.AutoSize = true;
            this.dspUnits.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dspUnits.Location = new Point(118, 1);
            this.dspUnits.Margin = new Padding(1, 1, 1, 3);
            this.dspUnits.Name = "dspUnits";
            this.dspUnits.Size = new Size(21, 19);
            this.dspUnits.TabIndex = 8;
            this.dspUnits.Text = "U";
            this.dspUnits.TextAlign = ContentAlignment.MiddleLeft;
            // ValueViewBox
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.rngLayout);
            this.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ValueViewBox";
            this.Size = new Size(140, 44);
            this.FontChanged += new System.EventHandler(this.Me_FontChanged);
            this.rngLayout.ResumeLayout(false);
            this.rngLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
