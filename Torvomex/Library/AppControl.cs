using System;

namespace Torvomex.Library
{
    /// <summary>
    /// AppControl is a singleton class which maintains member lists for 
    /// the events which it generates. This allows a "simple" method for
    /// disparate events to occur coherently in response to an application
    /// shutdown or displaying requirement to update the user interface e.g.
    /// when a delay loop has occurred or when it is desired to sound an
    /// "alarm" indication to interrupt the user.
    /// 
    /// It also has a timer event which occurs each second and is used to
    /// update countdown timers on-screen.
    /// </summary>
    public class AppControl
    {
        public delegate void OnShutdown();
        public delegate void OnUIrefresh();
        public delegate void OnOneSecond();


        private static volatile AppControl instance;
        private static object syncRoot = new Object();

        private AppControl.OnShutdown Shutdown;
        private AppControl.OnUIrefresh UIRefresh;
        private AppControl.OnOneSecond OneSecondTick;

        private System.Timers.Timer m_perSecond;


        private AppControl()
        {
            // The one-second timer starts when the instance is first created, so calling any
            // static At or Not method also starts it.
            MakeTimeEvent();
        }


        public static AppControl Instance
        {
            get
            {
                // Double-checked locking: the outer test avoids taking the lock once the instance
                // exists, and the inner test stops two threads that both saw null from each
                // creating an instance. The field is volatile so a fully constructed object is
                // seen.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new AppControl();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Subscribes at most once: a delegate already in the invocation list, compared by target
        /// and method, is not added again, so a handler is called once per signal.
        /// </summary>
        public static void AtShutdown(AppControl.OnShutdown source)
        {
            AppControl ctrl = AppControl.Instance;
            bool found = false;
            if (ctrl.Shutdown != null)
            {
                foreach (Delegate dels in ctrl.Shutdown.GetInvocationList())
                {
                    if (source == dels)
                    {
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                ctrl.Shutdown += source;
            }
        }


        public static void NotShutdown(AppControl.OnShutdown source)
        {
            AppControl ctrl = AppControl.Instance;
            // Removing a delegate that was never added leaves the list unchanged and does not
            // throw.
            ctrl.Shutdown -= source;
        }


        public bool SignalShutdown()
        {
            bool ok = false;
            try
            {
                if (Shutdown != null)
                {
                    // Handlers run in subscription order; if one throws, the remaining ones are
                    // not called.
                    Shutdown();
                }
                ok = true;
            }
            catch (Exception eThrown)
            {
                NotifyError("Shutdown", eThrown);
            }
            return ok;
        }



        public static void AtRefreshUI(AppControl.OnUIrefresh source)
        {
            AppControl ctrl = AppControl.Instance;
            bool found = false;
            if (ctrl.UIRefresh != null)
            {
                foreach (Delegate dels in ctrl.UIRefresh.GetInvocationList())
                {
                    if (source == dels)
                    {
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                ctrl.UIRefresh += source;
            }
        }

        public static void NotRefreshUI(AppControl.OnUIrefresh source)
        {
            AppControl ctrl = AppControl.Instance;
            ctrl.UIRefresh -= source;
        }


        public bool SignalRefreshUI()
        {
            bool ok = false;
            try
            {
                if (UIRefresh != null)
                {
                    UIRefresh();
                }
                ok = true;
            }
            catch (Exception eThrown)
            {
                NotifyError("RefreshUI", eThrown);
            }
            return ok;
        }




        public static void AtOneSecond(AppControl.OnOneSecond source)
        {
            AppControl ctrl = AppControl.Instance;
            bool found = false;
            if (ctrl.OneSecondTick != null)
            {
                foreach (Delegate dels in ctrl.OneSecondTick.GetInvocationList())
                {
                    if (source == dels)
                    {
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                ctrl.OneSecondTick += source;
            }
        }


        public static void NotOneSecond(AppControl.OnOneSecond source)
        {
            AppControl ctrl = AppControl.Instance;
            ctrl.OneSecondTick -= source;
        }




        private void MakeTimeEvent()
        {
            m_perSecond = new System.Timers.Timer(1000.0);
            // AutoReset keeps the event repeating every 1000 ms instead of firing only once.
            m_perSecond.AutoReset = true;
            m_perSecond.Elapsed += new System.Timers.ElapsedEventHandler(SignalOneSecond);
            m_perSecond.Enabled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread each second, so handlers that touch the user interface must
        /// marshal to its thread. An exception thrown here from NotifyError escapes the timer
        /// callback.
        /// </summary>
        private void SignalOneSecond(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (OneSecondTick != null)
                {
                    OneSecondTick();
                }
            }
            catch (Exception eThrown)
            {
                NotifyError("OneSecond", eThrown);
            }
        }

        /// <summary>
        /// Allow the best we can do is provide a message with details of error,
        /// it will then be up to the layers above to handle the presentation
        /// of that error.
        /// </summary>
        private void NotifyError(string source, Exception e)
        {
            string msg = source + " failure:\n" + e.Message;
            if (e.InnerException != null)
            {
                msg += "\n" + e.InnerException.Message;
            }
            // Rethrows as a new exception carrying only the messages, so each Signal method never
            // returns false; the failure reaches the caller instead. Only one level of
            // InnerException is included.
            throw new Exception(msg);
        }
    }
}
