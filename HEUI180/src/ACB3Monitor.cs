/*
 * Keeps one process-wide monitor that opens and closes a CommsMonitor window logging traffic on
 * COMs.ACB. startLogging and stopLogging go through newLoggingForm and closeLoggingForm, which
 * re-post themselves with BeginInvoke when called off the UI thread, so CommsLogging only touches
 * the window on its owning thread. The shared state is m_frmCommsMon, which is set when a window
 * is created and cleared when that window closes. When comms reopen while a window exists, that
 * window is closed and a new one is created.
 */
using Torvomex.Library;
using System;
using System.Windows.Forms;

namespace HEUI180
{
    public class ACB3Monitor
    {
        private static volatile ACB3Monitor instance;
        private static object syncRoot = new Object();
        private CommsMonitor m_frmCommsMon = null;
        private Control CallingForm;

        //ACB3 logging
        public bool ACB3Logging()
        {
            if (m_frmCommsMon == null)
            {
                return false;
            }
            return true;
        }
        private ACB3Monitor(Control SendForm) //Constructor 
        {
            COMs.OnCommsOpen += new COMs.CommsOpenEvent(COMs_OnCommsOpen);
            CallingForm = SendForm;
        }
        /// <summary>
        /// Only the first caller's SendForm is stored; later calls return the existing instance and
        /// ignore their argument. The volatile field and the second null check inside the lock stop
        /// two threads from both constructing an instance.
        /// </summary>
        public static ACB3Monitor Instance(Control SendForm)
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new ACB3Monitor(SendForm);
                }
            }
            return instance;
        }

        public void startLogging()
        {
            newLoggingForm();
        }
        public void stopLogging()
        {
            closeLoggingForm();
        }

        private delegate void _logFormDelegate();

        private void CommsLogging(bool Enable)
        {
            if (Enable == true)
            {
                if (m_frmCommsMon == null)
                {
                    m_frmCommsMon = new CommsMonitor(COMs.ACB, ProgEnviron.ACB3LogFile, ProgEnviron.CommsMonFile);
                    m_frmCommsMon.FormClosing += new FormClosingEventHandler(commsMon_FormClosing);


                    CommsMonitor.ClearOldLogs(ProgEnviron.ACB3LogFile, ProgEnviron.CommsMonFile);
                    m_frmCommsMon.Show();
                }
            }
            else
            {
                if (m_frmCommsMon != null)
                {
                    m_frmCommsMon.Close();
                }
            }
        }

        /// <summary>
        /// Clearing the reference on close makes ACB3Logging report false and lets the next start
        /// create a fresh window instead of being skipped by the null check in CommsLogging.
        /// </summary>
        private void commsMon_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_frmCommsMon = null;
        }

        private void COMs_OnCommsOpen()
        {
            if (m_frmCommsMon != null)
            {
                closeLoggingForm();
                newLoggingForm();
            }
        }

        private void newLoggingForm()
        {
           

            // Off the UI thread the method re-posts itself to CallingForm and returns at once, so
            // the window exists only after the posted call has run.
            if (CallingForm.InvokeRequired)
            {

                {
                    CallingForm.BeginInvoke(new _logFormDelegate(newLoggingForm));
                    return;
                }
            }
            CommsLogging(true);
        }
        

        private void closeLoggingForm()
        {
            if (m_frmCommsMon != null)
            {
                if (m_frmCommsMon.InvokeRequired)
                {
                    m_frmCommsMon.BeginInvoke(new _logFormDelegate(closeLoggingForm));
                    return;
                }
                m_frmCommsMon.Close();
            }
        }

    }
}
