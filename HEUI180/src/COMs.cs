/*
 * Keeps the TCP link to the board alive through a small state machine that advances one step each
 * time MaintainComms is called from a timer tick. The Connecting state opens a new link and board
 * object, raises OnCommsOpen and initialises the board through the DAQ instance. If that succeeds
 * the state becomes Connected; three failed attempts drop to Idle, which waits a few ticks before
 * trying again. The error and timeout handlers only mark the link Lost, and the next tick closes
 * it, raises OnCommsClosed and returns to Idle. ACBImageFeedback reads the board only while the
 * link is flagged open, and sets ImageUpdate for pages to consume.
 */
using System;
using Torvomex.ACB3A259;
using Torvomex.Library;
using System.Diagnostics;
using Torvomex.Library.ThunderUI;
using System.Windows.Forms;
namespace HEUI180
{
    /// <summary>
    /// Title       : COMs.cs
    /// 
    /// Description : Maintains the communications link to the ACB3 board.
    /// 
    /// </summary>
    static class COMs
    {
        public static ACB3_A259 ACB
        {
            get
            {
                return m_acb;
            }
        }
        public static DevAPI commsLink
        {
            get
            {
                return m_link;
            }
        }
        public static bool Connected
        {
            get
            {
                return m_linkOpen;
            }
        }

        public static bool ImageUpdate { get; set; }

        //---------------------------------------------------------------------------
        public delegate void CommsOpenEvent();
        public delegate void CommsClosedEvent();
        public static event CommsOpenEvent OnCommsOpen;
        public static event CommsClosedEvent OnCommsClosed;

        //---------------------------------------------------------------------------
        private static ACB3_A259 m_acb = null;
        private static DevAPI m_link = null;
        private static bool m_linkOpen = false;
        private static ACB3_Parameters_101 m_boardParams;

        //---------------------------------------------------------------------------
        private enum CommsState { Idle, Connecting, Connected, Lost };
        /// <summary>
        /// Starting in Connecting makes the first tick try to connect at once instead of waiting
        /// out the Idle delay.
        /// </summary>
        private static CommsState m_linkState = CommsState.Connecting;
        /// <summary>
        /// Set for the whole of a connection attempt, so a tick that arrives before the attempt
        /// finishes returns at once instead of starting a second Open.
        /// </summary>
        private static bool m_connectStarted = false;
        /// <summary>
        /// Counts failed tries within one round of Connecting; a round ends after three failures.
        /// </summary>
        private static int m_retryCounter = 0;
        private static int m_delayCounter = 0;
        /// <summary>
        /// Counts rounds that ended without connecting; it is cleared once the Connected state is
        /// reached.
        /// </summary>
        private static int m_connectAttempts = 0;
        private static HEUI180.ServiceTimer m_ServiceTimer = ServiceTimer.Instance();
        private static DAQ m_Daq = DAQ.Instance();

        private static string m_resetMsg = Localise.Translate("@BoardResetReceived");

        //---------------------------------------------------------------------------
        /// <summary>
        /// Called in the COMs timer tick
        /// </summary>
        public static void MaintainComms()
        {
            if (m_connectStarted)
            {
                Trace.WriteLine("COMs: Timertick ignored (busy)", typeof(COMs).ToString());
                return;
            }
            switch (m_linkState)
            {
                case CommsState.Idle:
                    Trace.WriteLine("COMs: Idle State - DelayCounter: " + m_delayCounter.ToString(), typeof(COMs).ToString());
                    // Post-increment compares the old value, so Idle passes on counts 0, 1 and 2
                    // and switches on the tick where the count is 3, giving four idle ticks before
                    // the next connect attempt.
                    if (m_delayCounter++ >= 3)
                    {
                        m_linkState = CommsState.Connecting;
                        m_delayCounter = 0;
                    }
                    break;

                case CommsState.Connecting:
                    m_connectStarted = true;
                    Narrative.Message(Localise.Translate("@AttemptConnect"));
                    // Open always builds a new link, so any earlier link is closed first rather
                    // than left open behind the new one.
                    if (m_link != null)
                    {
                        Close();
                    }
                    Trace.WriteLine("COMs: Opening link - Attempt: " + m_retryCounter.ToString(), typeof(COMs).ToString());
                    if (Open() == true)
                    {
                        // OnCommsOpen runs before the board is initialised, and the "connected"
                        // message only appears when something has subscribed.
                        if (OnCommsOpen != null)
                        {
                            Narrative.Message(Localise.Translate("@Connected"));
                            OnCommsOpen.Invoke();
                        }
                        // A false result leaves the state at Connecting, so the failed
                        // initialisation counts as a retry just like a failed Open.
                        if (ResetACB3() == true)
                        {
                            m_linkState = CommsState.Connected;
                            Narrative.Message("  ");
                            Trace.WriteLine("COMs: Link connected", typeof(COMs).ToString());
                        }
                    }
                    // With the pre-increment, tries are made at counts 0, 1 and 2; the third
                    // failure makes the count 3, which exceeds 2 and sends the machine to Idle.
                    if (m_linkState != CommsState.Connected && ++m_retryCounter > 2)
                    {
                        m_linkState = CommsState.Idle;
                        m_retryCounter = 0;
                        m_connectAttempts++;
                    }
                    m_connectStarted = false;
                    break;

                case CommsState.Connected:
                    m_retryCounter = 0;
                    m_connectAttempts = 0;
                    // The open flag is only set on the tick after the state becomes Connected, so
                    // Connected and ACBImageFeedback lag the connection by one tick.
                    m_linkOpen = true;
                    break;

                case CommsState.Lost:
                    Trace.WriteLine("COMs: Link Lost", typeof(COMs).ToString());
                    m_retryCounter = 0;
                    // Close runs here only if the open flag was set; a link lost before that is
                    // closed by the next Connecting step instead.
                    if (m_linkOpen)
                    {
                        Close();
                        if (OnCommsClosed != null)
                        {
                            OnCommsClosed.Invoke();
                        }
                    }
                    m_linkState = CommsState.Idle;
                    break;
            }
        }

        //---------------------------------------------------------------------------
        private static bool Open()
        {
            bool success = false;
            try
            {
                string pIPAddr = Machineinfo.IPAddress;
                long pPort = Machineinfo.NetPort;
                if (pIPAddr == "0.0.0.0") pIPAddr = "localhost"; //For compatibility with old I/O settings file

                m_link = new NetTcpDev();

                // The board object is created before the link is opened, so m_acb refers to the
                // new link even when the open fails.
                m_acb = new ACB3_A259(m_link);
                // If Open throws, the parameters and error handlers below are not attached and the
                // method returns false.
                success = m_link.Open(pPort, pIPAddr); // open the link to the ICM host

                m_boardParams = new ACB3_Parameters_101();
                m_acb.Parameters = m_boardParams;

                m_acb.OnComError += AtComError;
                m_acb.OnComTimeout += AtComTimeout;
            }
            catch (Exception)
            {
            }

            return success;
        }
        //---------------------------------------------------------------------------
        public static void Close()
        {
            try
            {
                if (m_link != null)
                {
                    m_link.Close();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Clearing the references in finally means the static state is reset even if
                // closing the link throws; the state machine itself is not changed here.
                m_acb = null;
                m_linkOpen = false;
                m_link = null;
            }
        }
        //---------------------------------------------------------------------------
        /// <summary>
        /// Looks for updates to the feedback image.
        /// </summary>
        public static void ACBImageFeedback()
        {
                // m_acb is null after Close, so the open flag also keeps this read from running on
                // a closed link.
                if (m_linkOpen)
                {
                    if (m_acb.ReadFeedbackImage())
                    {
                        ImageUpdate = true;    // use to trigger UI updates only if there are new readings
                        // Only a read that returns true sets ImageUpdate; the service timer is
                        // enabled exactly while the board reports the hydraulic system ready.
                        m_ServiceTimer.Enable = m_acb.Status.HydraulicSysReady;
                    }
                }
        }
        //---------------------------------------------------------------------------
        static void resetAlertCallBack(ThAlertMessage box, DialogResult result)
        {
            // Whatever button was pressed, the next tick starts a fresh connection attempt.
            m_linkState = CommsState.Connecting;
        }

        //---------------------------------------------------------------------------
        static public bool ResetACB3()
        {
            // The board is initialised by the DAQ singleton, and its result decides whether
            // MaintainComms moves to Connected.
            return m_Daq.InitialiseACB3(m_acb);
        }
        //---------------------------------------------------------------------------
        static void AtComTimeout(object sender)
        {
            Narrative.AddMessage(Localise.Translate("@CommsTimeout"));
            // This only flags the link; the actual close and OnCommsClosed happen on the next
            // MaintainComms tick.
            m_linkState = CommsState.Lost;
        }
        //---------------------------------------------------------------------------
        static void AtComError(object sender, DevAPI.CommError err)
        {
            // The error's enum name, prefixed with "@", is used as its translation key.
            string ID = "@" + err.ToString();
            Narrative.AddMessage(Localise.Translate("@CommsError:") + " [ " + Localise.Translate(ID) + " ]");
            m_linkState = CommsState.Lost;
        }
    }
}
