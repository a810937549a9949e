/*
 * Counts down a whole number of seconds on a System.Timers timer that ticks once a second, and
 * calls an optional ExpiryFn when the count reaches zero. Both constructors share ConstructionFn,
 * which saves the starting count for Restart and hooks up the tick handler. Nothing ticks until
 * Start or Resume turns the timer on. The tick handler runs on a thread pool thread, so the expiry
 * callback runs there too.
 */
using System.Timers;

namespace Torvomex.Library
{
    public class CountDown
    {
        /// <summary>
        /// Count that Restart goes back to; it is set at construction and by Start(uint).
        /// </summary>
        private uint    m_FullCount;
        private uint    m_Count;
        private Timer   m_CountTimer;
        private ExpiryFn  OnExpiryAction;

        public CountDown(uint Count)
        {
            m_Count = Count;
            OnExpiryAction = null;
            ConstructionFn();
        }

        public CountDown(uint Count, ExpiryFn OnExpiry)
        {
            m_Count = Count;
            OnExpiryAction = OnExpiry;
            ConstructionFn();
        }

        ~CountDown()
        {
            this.Stop();
            m_CountTimer.Dispose();
        }

        private void ConstructionFn()
        {
            m_FullCount = m_Count;

            m_CountTimer = new Timer();
            m_CountTimer.Interval = 1000; // 1 second
            m_CountTimer.Enabled = false;
            m_CountTimer.AutoReset = true;

            m_CountTimer.Elapsed += new ElapsedEventHandler(OnCountEvent);
          
        }

        private void OnCountEvent(object source, ElapsedEventArgs e)
        {
            if (m_Count > 0)
            {
                m_Count--;
                // Example: starting from 3, the ticks leave 2, 1 and then 0. Only the tick that
                // reaches zero turns the timer off and calls the callback, so the callback runs
                // once.
                if (m_Count == 0) // time has just expired
                {
                    m_CountTimer.Enabled = false;
                    if (OnExpiryAction != null)
                        OnExpiryAction();
                }
            }
        }

        public bool Expired
        {
            // Also true while paused or before Start, because the timer is off then.
            get { return ((m_Count == 0) || (!m_CountTimer.Enabled)); }
        }

        public uint CountValue
        {
            get { return m_Count; }
        }

        public void Start()
        {
            m_CountTimer.Enabled = true;
        }
        
        public void Start(uint Count)
        {
            m_Count = Count;
            m_FullCount = Count;
            m_CountTimer.Enabled = true;
        }

        public void Stop()
        {
            m_CountTimer.Enabled = false;
            m_Count = 0;
        }

        public void Pause()
        {
            m_CountTimer.Enabled = false;
        }

        public void Resume()
        {
            m_CountTimer.Enabled = true;
        }

        public void Restart()
        {
            m_CountTimer.Enabled = false;
            
            // Example: a CountDown(5) at 2 after three ticks goes back to 5.
            m_Count = m_FullCount;
            m_CountTimer.Enabled = true;
        }
    }
}
