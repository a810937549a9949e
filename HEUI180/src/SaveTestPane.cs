using System;
using System.Drawing;
using System.Windows.Forms;

using Torvomex.Library;

namespace HEUI180
{
    /// <summary>
    /// Saves the edited plan by handing over to the SaveTestPlan page, which returns to the
    /// TestPlan page when it is done.
    /// </summary>
    public class SaveTestPane : UserControl
    {
        public SaveTestPane()
        {
            InitializeComponent();
        }

        /// <summary>Regular update, while the pane is shown</summary>
        public void RefreshData()
        {
            // Back on the TestPlan page the step's own pane is shown again.
            ((TestPlanPage)Parent.Parent).AllowChangePane = true;
            // Once the TestPlan page's refresh, which still sets its keys, is done
            BeginInvoke((MethodInvoker)delegate { BasePage.SetActivePage("SaveTestPlan"); });
        }

        #region Designer

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SaveTestPane
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Name = "SaveTestPane";
            this.Size = new Size(980, 340);
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
