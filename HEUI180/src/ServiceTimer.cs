using System;
using System.Windows.Forms;
using Torvomex.Library;

namespace HEUI180
{
    /// <summary>
    /// The service-hours meter. It counts the running time while the hydraulics are ready (COMs
    /// sets Enable from each feedback image) and keeps the total in ProgEnviron.ServicePeriod's
    /// file, so the count carries on across restarts. Alarm is raised once the total passes
    /// Machineinfo.ServicePeriod.
    /// </summary>
    public class ServiceTimer
    {
        private const string N_RunTime = "RunTime";
        /// <summary>
        /// Seconds of counting between saves of the total; the rest is saved at exit.
        /// </summary>
        private const int C_StoreInterval = 60;

        private static volatile ServiceTimer instance;
        private static object syncRoot = new Object();

        private TimeLoggerSet m_LoggerSet;
        private TimeLogItem m_RunTime;

        private ServiceTimer()
        {
            m_LoggerSet = new TimeLoggerSet(ProgEnviron.ServicePeriod);
            m_RunTime = new TimeLogItem(N_RunTime);
            m_LoggerSet.Add(m_RunTime, C_StoreInterval);
            Application.ApplicationExit += new EventHandler(SaveOnApplicationExit);
        }

        public static ServiceTimer Instance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                        instance = new ServiceTimer();
                }
            }
            return instance;
        }

        public bool Enable
        {
            get { return m_RunTime.Enabled; }
            set { m_RunTime.Enabled = value; }
        }

        public bool Alarm
        {
            get { return m_RunTime.Total.TotalHours > Machineinfo.ServicePeriod.GetValueAs(Time.Units.Hours); }
        }

        private void SaveOnApplicationExit(object sender, EventArgs e)
        {
            m_LoggerSet.StopAll();
        }
    }
}
