/*
 * Mirrors the board's link traffic into a list box and a time-stamped log. The constructor hooks
 * the comms link's frame events, when a link exists, and the board's error and timeout events.
 * Each handler tags its text and passes it to LogLine, which writes it to the log under a lock and
 * queues it to the form's thread for display. The log opens on Load and is closed when the form
 * closes, along with removing the handlers, so lines raised before Load or after closing are not
 * logged. ClearOldLogs is static and can run before any monitor exists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Torvomex.ACB3A259;
using Torvomex.Library;

namespace HEUI180
{
    /// <summary>
    /// Shows the frames sent to and received from the ACB3 board over the COMs link, with the
    /// board's comms errors, and writes them to the ACB3 log. Its settings are in the comms
    /// monitor file (Config\CommsMon.dat).
    /// </summary>
    public class CommsMonitor : Form
    {
        private const string N_SoftwarePartNumber = "A259A600";
        private const string N_FileTypeID = "Comms Monitor File";
        private const string N_KeepDays = "KeepDays";
        /// <summary>
        /// Once the list holds more than this many lines, each new line drops the oldest, so at
        /// most 500 are shown.
        /// </summary>
        private const int C_MaxLines = 500;

        private ACB3_A259 m_acb;
        private DevAPI m_link;
        private string m_logFile;
        private TimeStampLog m_log = null;
        /// <summary>
        /// Guards m_log, which comms threads write through while the form's thread opens and closes
        /// it.
        /// </summary>
        private object m_logLock = new Object();
        private ListBox lstTraffic;

        private delegate void _showLineDelegate(string line);

        public CommsMonitor(ACB3_A259 acb, string logFile, string monFile)
        {
            InitializeComponent();

            m_acb = acb;
            m_link = COMs.commsLink;
            m_logFile = logFile;

            // The log opens when the form is first shown, so ClearOldLogs can run before then.
            this.Load += new EventHandler(CommsMonitor_Load);
            this.FormClosed += new FormClosedEventHandler(CommsMonitor_FormClosed);

            if (m_link != null)
            {
                m_link.OnFrameTransmit += new DevAPI.FrameTxFn(AtFrameTransmit);
                m_link.OnFrameArrival += new DevAPI.FrameRxFn(AtFrameArrival);
            }
            m_acb.OnComError += new ACB3_A259.ComErrorFn(AtComError);
            m_acb.OnComTimeout += new ACB3_A259.ComTimeoutFn(AtComTimeout);
        }

        /// <summary>
        /// Deletes the log when it was last written more than the KeepDays of the monitor file ago.
        /// </summary>
        public static void ClearOldLogs(string logFile, string monFile)
        {
            // Seven days applies when the monitor file's header does not load or its signature
            // does not match, and is passed to GetValue as its fallback.
            int keepDays = 7;
            XmlCfgFile doc = new XmlCfgFile(monFile);
            XmlHeader fileDetails = new XmlHeader();
            if (fileDetails.Load(doc) && fileDetails.SignatureOK(N_SoftwarePartNumber, N_FileTypeID))
            {
                keepDays = doc.GetValue<int>(N_KeepDays, keepDays);
            }

            // Age is measured from the last write. Example: with KeepDays 7, a log last written 8
            // days ago is deleted; one written 6 days ago is kept.
            if (File.Exists(logFile) && File.GetLastWriteTime(logFile) < DateTime.Now.AddDays(-keepDays))
            {
                File.Delete(logFile);
            }
        }

        #region Traffic

        private void AtFrameTransmit(object sender, string StrData)
        {
            LogLine("TX," + StrData);
        }

        private void AtFrameArrival(object sender, string StrData)
        {
            LogLine("RX," + StrData);
        }

        private void AtComError(object sender, DevAPI.CommError err)
        {
            LogLine("ERROR," + err.ToString());
        }

        private void AtComTimeout(object sender)
        {
            LogLine("TIMEOUT,");
        }

        /// <summary>
        /// Frames arrive on the comms threads: the line is written to the log here and shown on
        /// the form's own thread.
        /// </summary>
        private void LogLine(string line)
        {
            lock (m_logLock)
            {
                if (m_log != null)
                    m_log.Write(line);
            }
            // BeginInvoke needs a window handle, so without one the line is only logged.
            if (IsHandleCreated)
                BeginInvoke(new _showLineDelegate(ShowLine), line);
        }

        private void ShowLine(string line)
        {
            // The time stamp is taken when the line is shown on the form's thread, which can be
            // later than the frame's arrival.
            lstTraffic.Items.Add(DateTime.Now.ToString("HH:mm:ss.fff") + "  " + line);
            if (lstTraffic.Items.Count > C_MaxLines)
                lstTraffic.Items.RemoveAt(0);
            // Scrolls so the newest line stays in view.
            lstTraffic.TopIndex = lstTraffic.Items.Count - 1;
        }

        #endregion

        private void CommsMonitor_Load(object sender, EventArgs e)
        {
            lock (m_logLock)
            {
                m_log = new TimeStampLog(m_logFile);
            }
        }

        private void CommsMonitor_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_link != null)
            {
                // Removing a new delegate for the same target and method detaches the handler
                // added in the constructor.
                m_link.OnFrameTransmit -= new DevAPI.FrameTxFn(AtFrameTransmit);
                m_link.OnFrameArrival -= new DevAPI.FrameRxFn(AtFrameArrival);
            }
            m_acb.OnComError -= new ACB3_A259.ComErrorFn(AtComError);
            m_acb.OnComTimeout -= new ACB3_A259.ComTimeoutFn(AtComTimeout);

            lock (m_logLock)
            {
                if (m_log != null)
                    m_log.Close();
                // Clearing the log under the lock makes lines that arrive late skip the write
                // instead of reaching a closed log.
                m_log = null;
            }
        }

        private void InitializeComponent()
        {
            this.lstTraffic = new ListBox();
            this.SuspendLayout();
            // 
            // lstTraffic
            // 
            this.lstTraffic.Dock = DockStyle.Fill;
            this.lstTraffic.Font = new System.Drawing.Font("Courier New", 9F);
            this.lstTraffic.IntegralHeight = false;
            this.lstTraffic.Name = "lstTraffic";
            // 
            // CommsMonitor
            // 
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.lstTraffic);
            this.Name = "CommsMonitor";
            this.ShowInTaskbar = false;
            this.Text = "ACB3 Comms Monitor";
            this.ResumeLayout(false);
        }
    }
}
