using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    public partial class ResultsView : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel viewLayout;
        private TextBox dspFilename;
        private WebBrowser dspWebBrowser;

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
            this.viewLayout = new TableLayoutPanel();
            this.dspWebBrowser = new WebBrowser();
            this.dspFilename = new TextBox();
            this.viewLayout.SuspendLayout();
            this.SuspendLayout();
            // viewLayout
            this.viewLayout.ColumnCount = 1;
            this.viewLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.viewLayout.Controls.Add(this.dspWebBrowser, 0, 1);
            this.viewLayout.Controls.Add(this.dspFilename, 0, 0);
            this.viewLayout.Dock = DockStyle.Fill;
            this.viewLayout.Location = new Point(0, 0);
            this.viewLayout.Name = "viewLayout";
            this.viewLayout.RowCount = 2;
            this.viewLayout.RowStyles.Add(new RowStyle());
            this.viewLayout.RowStyles.Add(new RowStyle());
            this.viewLayout.Size = new Size(500, 300);
            this.viewLayout.TabIndex = 0;
            // dspWebBrowser
            this.dspWebBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dspWebBrowser.Location = new Point(3, 29);
            this.dspWebBrowser.MinimumSize = new Size(20, 22);
            this.dspWebBrowser.Name = "dspWebBrowser";
            this.dspWebBrowser.Size = new Size(494, 268);
            this.dspWebBrowser.TabIndex = 3;
            this.dspWebBrowser.TabStop = false;
            this.dspWebBrowser.WebBrowserShortcutsEnabled = false;
            // dspFilename
            this.dspFilename.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dspFilename.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dspFilename.Location = new Point(3, 3);
            this.dspFilename.Name = "dspFilename";
            this.dspFilename.ReadOnly = true;
            this.dspFilename.Size = new Size(494, 20);
            this.dspFilename.TabIndex = 2;
            this.dspFilename.TabStop = false;
            // ResultsView
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.viewLayout);
            this.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ResultsView";
            this.Size = new Size(500, 300);
            this.viewLayout.ResumeLayout(false);
            this.viewLayout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
