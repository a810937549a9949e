using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    public partial class RangeViewBox : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel rngLayout;
        private Label dspTitle;
        private Label dspLowLimit;
        private Label dspHighLimit;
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
            this.dspTitle = new Label();
            this.dspLowLimit = new Label();
            this.dspHighLimit = new Label();
            this.dspValue = new TextBox();
            this.dspUnits = new Label();
            this.rngLayout.SuspendLayout();
            this.SuspendLayout();
            // rngLayout
            this.rngLayout.AutoSize = true;
            this.rngLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.rngLayout.ColumnCount = 3;
            this.rngLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.rngLayout.ColumnStyles.Add(new ColumnStyle());
            this.rngLayout.ColumnStyles.Add(new ColumnStyle());
            this.rngLayout.Controls.Add(this.dspTitle, 0, 0);
            this.rngLayout.Controls.Add(this.dspLowLimit, 1, 2);
            this.rngLayout.Controls.Add(this.dspHighLimit, 1, 1);
            this.rngLayout.Controls.Add(this.dspValue, 0, 1);
            this.rngLayout.Controls.Add(this.dspUnits, 2, 1);
            this.rngLayout.Dock = DockStyle.Fill;
            this.rngLayout.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rngLayout.Location = new Point(0, 0);
            this.rngLayout.Margin = new Padding(0);
            this.rngLayout.Name = "rngLayout";
            this.rngLayout.RowCount = 3;
            this.rngLayout.RowStyles.Add(new RowStyle());
            this.rngLayout.RowStyles.Add(new RowStyle());
            this.rngLayout.RowStyles.Add(new RowStyle());
            this.rngLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.rngLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.rngLayout.Size = new Size(182, 77);
            this.rngLayout.TabIndex = 3;
            // dspTitle
            this.dspTitle.AutoSize = true;
            this.rngLayout.SetColumnSpan(this.dspTitle, 3);
            this.dspTitle.Dock = DockStyle.Fill;
            this.dspTitle.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dspTitle.Location = new Point(3, 3);
            this.dspTitle.Margin = new Padding(3, 3, 3, 1);
            this.dspTitle.Name = "dspTitle";
            this.dspTitle.Size = new Size(176, 14);
            this.dspTitle.TabIndex = 6;
            this.dspTitle.Text = "title";
            this.dspTitle.TextAlign = ContentAlignment.BottomLeft;
            // dspLowLimit
            this.dspLowLimit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dspLowLimit.AutoSize = true;
            this.dspLowLimit.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dspLowLimit.Location = new Point(148, 34);
            this.dspLowLimit.Margin = new Padding(0, 0, 0, 1);
            this.dspLowLimit.Name = "dspLowLimit";
            this.dspLowLimit.Size = new Size(13, 14);
            this.dspLowLimit.TabIndex = 5;
            this.dspLowLimit.Text = "0";
            this.dspLowLimit.TextAlign = ContentAlignment.MiddleRight;
            // dspHighLimit
            this.dspHighLimit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dspHighLimit.AutoSize = true;
            this.dspHighLimit.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dspHighLimit.Location = new Point(148, 19);
            this.dspHighLimit.Margin = new Padding(0, 1, 0, 1);
            this.dspHighLimit.Name = "dspHighLimit";
            this.dspHighLimit.Size = new Size(13, 14);
            this.dspHighLimit.TabIndex = 4;
            this.dspHighLimit.Text = "0";
            this.dspHighLimit.TextAlign = ContentAlignment.MiddleRight;
            // dspValue
            this.dspValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dspValue.BackColor = SystemColors.ControlLight;
            this.dspValue.BorderStyle = BorderStyle.None;
            this.dspValue.Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dspValue.Location = new Point(3, 20);
            this.dspValue.Margin = new Padding(3, 2, 4, 2);
            this.dspValue.Name = "dspValue";
            this.rngLayout.SetRowSpan(this.dspValue, 2);
            this.dspValue.Size = new Size(141, 25);
            this.dspValue.TabIndex = 7;
            this.dspValue.TabStop = false;
            this.dspValue.Text = "0";
            this.dspValue.TextAlign = HorizontalAlignment.Right;
            this.dspValue.MouseMove += new MouseEventHandler(this.dspValue_MouseMove);
            this.dspValue.KeyPress += new KeyPressEventHandler(this.Me_KeyPress);
            // dspUnits
            this.dspUnits.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dspUnits.AutoSize = true;
            this.dspUnits.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dspUnits.Location = new Point(161, 19);
            this.dspUnits.Margin = new Padding(0, 1, 0, 3);
            this.dspUnits.Name = "dspUnits";
            this.rngLayout.SetRowSpan(this.dspUnits, 2);
            this.dspUnits.Size = new Size(21, 19);
            this.dspUnits.TabIndex = 8;
            this.dspUnits.Text = "U";
            this.dspUnits.TextAlign = ContentAlignment.MiddleLeft;
            // RangeViewBox
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.rngLayout);
            this.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RangeViewBox";
            this.Size = new Size(182, 77);
            this.FontChanged += new System.EventHandler(this.Me_FontChanged);
            this.rngLayout.ResumeLayout(false);
            this.rngLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
