/*
 * Calls an ExpiryFn once after a delay, using a System.Timers timer that does not repeat. Duration
 * goes straight into Interval, so it is in milliseconds. Start clears Expired and arms the timer.
 * The tick handler sets Expired and runs the callback on a timer thread.
 */
using System.Timers;

namespace Torvomex.Library
{
    public delegate void ExpiryFn();

    public class TimedEvent
    {
        private Timer   _EventTimer;
        private ExpiryFn _OnExpiryAction;
        private uint    _Duration;
        private bool    _isExpired;
        
        public TimedEvent(uint duration, ExpiryFn onExpiry)
        {
            _Duration = duration;
            _OnExpiryAction = onExpiry;
            _isExpired = false;

            _EventTimer = new Timer();
            _EventTimer.Enabled = false;
            _EventTimer.AutoReset = false;
            _EventTimer.Elapsed += new ElapsedEventHandler(OnCountEvent);
        }

        public uint Duration
        {
            get {return _Duration;}
            set {_Duration = value;}
        }

        public bool Expired
        {
            get { return _isExpired; }
        }

        public void Start()
        {
            _isExpired = false;
            // Interval must be positive, so a Duration of 0 makes this throw.
            _EventTimer.Interval = _Duration;
            _EventTimer.Enabled = true;
        }
        public void Start(uint duration)
        {
            _Duration = duration;
            Start();
        }

        public void Stop()
        {
            _EventTimer.Enabled = false;
        }

        private void OnCountEvent(object source, ElapsedEventArgs e)
        {
            // time has expired
            _isExpired = true;
            // Stop only turns the timer off. Expired stays true until the next Start.
            this.Stop();
            if (_OnExpiryAction != null)
                _OnExpiryAction();
        }
    }
}
