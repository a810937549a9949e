using System;
using Torvomex.ACB3A259;
using Torvomex.Library;

namespace HEUI180
{
    /// <summary>
    /// Class to sequence calibration operations of the A2B3 ACB
    /// </summary>
    public class CalibrationSeq
    {
        //Calibration process states
        public enum CalState
        {
            /// <summary>
            /// Each CalSequencer call runs at most one state's step. States normally run in the
            /// order listed, from Start through CleanUp and back to Idle. Abort goes straight to
            /// CleanUp.
            /// </summary>
            Idle,           //Not performing calibration

            Start,

            SetLower,               //Setting condition for lower calibration point
            EnterLower,             //Request new cal value from calling form
            SendLower,              //Send cal value

            SetUpper,               //Setting condition for upper calibration point
            EnterUpper,             //Request new cal value from calling form
            SendUpper,              //Send cal value

            Store,          //Await over-write calibration block command
            OverWrite,      //Issue store to flash command

            Abort,          //Cal aborted by user

            CleanUp,        //Restore drive condition after cal

            /// <summary>
            /// This is a count of the values above, not a state. CalSequencer sends it to the
            /// default branch and does nothing.
            /// </summary>
            MaxNumOperations
        }

        /// <summary>
        /// Message passed to the calling form
        /// </summary>
        public class MessageArgs : EventArgs
        {
            private string message;

            public MessageArgs(string message)
            {
                this.message = message;
            }

            public string Message
            {
                get { return message; }
                set { message = value; }
            }
        }

        //Calibration form interaction
        public delegate void SendMessageeEventHandler(object sender, MessageArgs e);
        public event SendMessageeEventHandler SendMesssageEvent;

        public delegate void GetLowerEventHandler(object sender, EventArgs e);
        public event GetLowerEventHandler GetLowerEvent;

        public delegate void GetUpperEventHandler(object sender, EventArgs e);
        public event GetUpperEventHandler GetUpperEvent;

        public delegate void CleanUpEventHandler(object sender, EventArgs e);
        public event CleanUpEventHandler CleanUpEvent;

        private const int m_ImageFeedbackPeriod = 2;

        //Single instance of this class and client reference
        private static volatile CalibrationSeq instance;
        private static object syncRoot = new Object();
        private DAQ m_DAQ = DAQ.Instance();
        /// <summary>
        /// A step runs only while this is true. PostMessageWithOK clears it, so the sequence waits
        /// until the form sets NextState. PostMessage leaves it set, so the next call moves on
        /// without waiting.
        /// </summary>
        private bool m_NextState = false;

        /// <summary>
        /// StartCal writes this offset and slope to the controller before either rail pressure
        /// point is taken.
        /// </summary>
        private Pressure m_DefaultRailPressureOffset = new Pressure(0.328299, Pressure.Units.bar);
        private double m_DefaultRailPressureSlope = 133.26;

        /// <summary>
        /// The form fills these in when answering GetLowerEvent and GetUpperEvent. Both start at
        /// 0.0. SendUpperCal needs UpperValue to be at least LowerValue, so equal values pass.
        /// </summary>
        public double LowerValue { get; set; }
        public double UpperValue { get; set; }
        /// <summary>
        /// Holds the last channel chosen. ChanNum leaves it unchanged for None, so it stays 0 until
        /// a device is mapped.
        /// </summary>
        private uint m_AnChan = 0;

        public enum CalDevice
        {
            None,
            Tank,
            RailPressure,
            BKLeakPressure
        }
        /// <summary>
        /// Setting a device other than None while Idle starts a calibration on the next
        /// CalSequencer call. CleanUpCal sets it back to None.
        /// </summary>
        public CalDevice CalibrationDevice { get; set; }
        /// <summary>
        /// CalSequencer checks this first, so it overrides the current state even while waiting for
        /// OK. It is reset once taken.
        /// </summary>
        public bool AbortCal { get; set; }
        public bool NextState { set { m_NextState = value; } }
        protected CalState m_State = CalState.Idle;

        /// <summary>
        /// Private constructor specified to avoid creation
        /// </summary>
        private CalibrationSeq()
        {

        }

        /// <summary>
        /// Public method to establish singleton instance
        /// </summary>
        /// <returns></returns>
        public static CalibrationSeq Instance()
        {
            // Double-checked locking. The volatile field lets the unlocked test see an instance
            // published by another thread. The second test inside the lock stops two threads from
            // both creating one.
            if (instance == null)                                       //No current instance running
            {
                lock (syncRoot)                                         //Ensure synchronous access
                {
                    if (instance == null)                               //Still no instance?
                    {
                        instance = new CalibrationSeq();                //Create new instance then
                        instance.InitTestFields();                      //Create new field values
                    }
                }
            }
            return instance;                                            //Return instance reference
        }

        /// <summary>
        /// Event for client form to get lower cal value
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGetLowerValue(EventArgs e)
        {
            // The handler is copied to a local so one removed between the null test and the call
            // cannot throw. The other On methods follow the same pattern.
            GetLowerEventHandler handler = GetLowerEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Event for client to display messages
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSendMessage(MessageArgs e)
        {
            SendMessageeEventHandler handler = SendMesssageEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Event for client form to get upper cal value
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnGetUpperValue(EventArgs e)
        {
            GetUpperEventHandler handler = GetUpperEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Event to allow screen update and UI close after cleanup
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCleanUp(EventArgs e)
        {
            CleanUpEventHandler handler = CleanUpEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Set calibration device. Return parameter not used as Binding doesn't support it!
        /// </summary>
        /// <param name="device"></param>
        private uint ChanNum(CalDevice device)
        {
            // Every send and the flash save call this again, so both points and the saved block
            // use the same channel.
            switch (device)                                         //Check calibration device type
            {
                case CalDevice.Tank:
                    m_AnChan = 22u;                                  //Inj temperature channel (this is checked HW supports cop decisions)
                    break;
                case CalDevice.RailPressure:
                    m_AnChan = 4u;                                   //Rail pressure channel
                    break;
                case CalDevice.BKLeakPressure:
                    m_AnChan = 24u;                                  //BK Leak Pressure channel
                    break;
                default:
                    break;
            }
            return m_AnChan;                                        //Return the type
        }
        /// <summary>
        /// Fire event to display message on calling form.
        /// </summary>
        /// <param name="Message"></param>
        private void PostMessage(string Message)
        {
            MessageArgs CalEvent = new MessageArgs(Message);
            OnSendMessage(CalEvent);
        }
        /// <summary>
        /// Fire event to display message on calling form using OK button and no calling event trigger.
        /// Use this where message precedes reset of calibration process to avoid event triggering
        /// intended for alternative event sources.
        /// </summary>
        /// <param name="Message"></param>
        private void PostMessageWithOK(string Message)
        {
            // Clearing the gate stops CalSequencer here until the operator acknowledges and the
            // form sets NextState again.
            m_NextState = false;
            MessageArgs CalEvent = new MessageArgs(Message + Environment.NewLine + Localise.Translate("@PressOKToContinue") +
            " " + Localise.Translate("@CancelExitsCalibration"));
            OnSendMessage(CalEvent);
        }
        /// <summary>
        /// Initialise test fields on instantiation
        /// </summary>
        private void InitTestFields()
        {
            LowerValue = 0.0;
            UpperValue = 0.0;
        }
        /// <summary>
        /// Start calibration process
        /// </summary>
        private void StartCal()
        {
            // Set first for the normal path. A readiness failure below puts it back to Start, and
            // the check repeats after OK.
            m_State = CalState.SetLower;
            PostMessage("");
            // Only rail pressure needs the system ready and compatible firmware before it goes on.
            if (CalibrationDevice == CalDevice.RailPressure)
            {
                if (!m_DAQ.SystemReady(false) || !m_DAQ.CompatibleFirmware())
                {
                    PostMessageWithOK(Localise.Translate("@ClearTheMachineErrors"));
                    m_State = CalState.Start;
                    return;
                }
                // This runs only when both checks pass, so the defaults are written before the
                // lower point.
                m_DAQ.WrtRailPressureCal(m_DefaultRailPressureOffset, m_DefaultRailPressureSlope);
            }
        }
        /// <summary>
        /// Set lower calibration condition
        /// Issue advisory message, and trigger event to request next state.
        /// Make this virtual so can override it in test derived classes (e.g CamRigAPI)
        /// </summary>
        /// 
        protected virtual void SetLowerCal()
        {
            // The back-leak lower point is taken with the SPM drain on and the upper point with it
            // off. CleanUpCal returns the drain to automatic control.
            if (CalibrationDevice == CalDevice.BKLeakPressure)
            {
                m_DAQ.SPMDrain = true;
            }
            // Rail pressure is commanded to the lower calibration limit for the first point.
            if (CalibrationDevice == CalDevice.RailPressure)
            {
                m_DAQ.SetRailPressure(MachineLimits.RailPressureCalLimits.Lower);
            }
            // Only the tank waits for OK here. The other devices keep the gate set and reach
            // EnterLower on the next call.
            if (CalibrationDevice == CalDevice.Tank)                            //Check calibration device
            {
                PostMessageWithOK(Localise.Translate("@SetToLowerCal") + " (" + MachineLimits.TankLimits.Lower.ToString(2) + ")");       //Advise user of procedure step
            }
            m_State = CalState.EnterLower;                                      //Pending for enter lower cal item
        }
        /// <summary>
        /// Awaiting calling form event for value entered for lower calibration
        /// </summary>
        private void EnterLowerCal()
        {
            PostMessageWithOK(Localise.Translate("@EnterLowerCal"));            //Advise use to enter value
            // The form answers by collecting LowerValue. The prompt above cleared the gate, so
            // SendLower runs only once NextState is set.
            OnGetLowerValue(new EventArgs());                       //Send event to request value
            m_State = CalState.SendLower;                                       //Initiate packet to Meerkat
        }
        /// <summary>
        /// Send lower cal command to Injector Drive
        /// </summary>
        private void SendLowerCal()
        {
            // With no controller connection the state stays SendLower, and the send is tried again
            // on the next call.
            ACB3_A259 localSerial = COMs.ACB;
            if (localSerial != null)
            {
                PostMessage("");
                localSerial.IO.AnalogueChannel = ChanNum(CalibrationDevice);       //Set analogue channel received from Meerkat
                // Point 1 is the lower point. SendUpperCal uses 2 for the upper point on the same
                // channel.
                localSerial.IO.AnalogueCalibation(1u, LowerValue);       //Perform lower point calibration according to driver
                m_State = CalState.SetUpper;                                    //Move to set upper calibration condition
            }
        }
        /// <summary>
        /// Set upper calibration condition
        /// Issue advisory message, and trigger event to request next state.
        /// </summary>
        protected virtual void SetUpperCal()
        {
            if (CalibrationDevice == CalDevice.BKLeakPressure)
            {
                m_DAQ.SPMDrain = false;
            }
            if (CalibrationDevice == CalDevice.RailPressure)
            {
                m_DAQ.SetRailPressure(MachineLimits.RailPressureCalLimits.Upper);
            }
            if (CalibrationDevice == CalDevice.Tank)                                    //Check calibration device
            {
                PostMessageWithOK(Localise.Translate("@SetToUpperCal") + " (" + MachineLimits.TankLimits.Upper.ToString(2) + ")");       //Advise user of procedure step
            }
            m_State = CalState.EnterUpper;                                //Pending for enter upper cal item
        }
        /// <summary>
        /// Awaiting calling form event for value entered for upper calibration
        /// </summary>
        private void EnterUpperrCal()
        {
            PostMessageWithOK(Localise.Translate("@EnterUpperCal"));                    //Advise use to enter value
            OnGetUpperValue(new EventArgs());                               //Send event to request value
            m_State = CalState.SendUpper;                                   //Initiate packet to Meerkat
        }
        /// <summary>
        /// Send upper cal command to Drive
        /// </summary>
        private void SendUpperCal()
        {
            // A smaller upper value sends the state back to EnterUpper and keeps LowerValue. For
            // example, lower 10.0 and upper 8.0 asks again for the upper value only.
            if (UpperValue < LowerValue)
            {
                PostMessageWithOK(Localise.Translate("@UpperLessThanLowerCal"));
                m_State = CalState.EnterUpper;
                return;
            }
            ACB3_A259 localSerial = COMs.ACB;
            if (localSerial != null)
            {
                PostMessage("");
                localSerial.IO.AnalogueChannel = ChanNum(CalibrationDevice);       //Set analogue channel received from Meerkat
                localSerial.IO.AnalogueCalibation(2u, UpperValue);       //Perform upper point calibration according to driver
                // Both points are sent, but only OverWriteCal saves them to flash.
                m_State = CalState.Store;                                   //Park process
            }
        }
        /// <summary>
        /// Display warning to overwrite is needed, or let power cycle reset values and retry.
        /// </summary>
        private void StoreCal()
        {
            // Warns that the stored calibration will be replaced. OK moves on to the save.
            PostMessageWithOK(Localise.Translate("@CalResultsOverwritten"));
            m_State = CalState.OverWrite;                                       //Move to overwrite flash command state
        }
        /// <summary>
        /// Overwrite calibration block in flash memory with new lower and upper calibration values
        /// After overwritting
        /// </summary>
        private void OverWriteCal()
        {
            ACB3_A259 localSerial = COMs.ACB;
            if (localSerial != null)
            {
                localSerial.IO.AnalogueChannel = ChanNum(CalibrationDevice);   //Set analogue channel received from Meerkat
                // The channel is selected again so the saved block belongs to the device being
                // calibrated.
                if (localSerial.IO.AnalogueCalSave())                               //Save cal settings in flash memory
                {
                    PostMessageWithOK(Localise.Translate("@CalComplete"));          //Cal completed after storing cal block successfully
                    m_State = CalState.CleanUp;                                 //Move to post-cal cleanup state
                }
                else
                {
                    PostMessageWithOK(Localise.Translate("@CalStoreFailed"));       //Cal failed to store, but can retry with store or reset from drive
                    // After a failed save, Store repeats the warning before another attempt.
                    m_State = CalState.Store;                                   //Return to wait for overwrite message
                }
            }
        }
        /// <summary>
        /// Abort calibration at user request
        /// </summary>
        private void AbortCalState()
        {
            // Uses PostMessage, not PostMessageWithOK, so the gate stays set and CleanUp runs on
            // the next call.
            PostMessage(Localise.Translate("@CalAborted"));                     //Advise user of operation
            m_State = CalState.CleanUp;                                         //Do cleanup following abort operation
        }
        /// <summary>
        /// Restore test drive to prevous state following cal, or any other reason
        /// </summary>
        private void CleanUpCal()
        {
            // Runs after both completion and abort.
            if (CalibrationDevice == CalDevice.BKLeakPressure)
            {
                m_DAQ.SPMDrainAutoControl = true;
            }
            // Reads the values back so the DAQ uses the offset and slope now held by the
            // controller.
            if (CalibrationDevice == CalDevice.RailPressure)
            {
                m_DAQ.RdPressureOffsetSlope();
            }
            if (CalibrationDevice == CalDevice.Tank)
            {
                m_DAQ.RdTankOffsetSlope();
            }
            // Rail pressure is set to 0 bar for every device, including those that never raised
            // it.
            m_DAQ.SetRailPressure(new Pressure(0.0, Pressure.Units.bar));
            // Cleared before Idle so the start test in CalSequencer does not begin another
            // calibration.
            CalibrationDevice = CalDevice.None;                                 //Clear cal device
            m_State = CalState.Idle;                                            //Restore cal to idle state
            // Raised last, after the state is Idle, so a form closing on this event sees the
            // sequence finished.
            OnCleanUp(new EventArgs());                                         //Tell UI it can continue with close if it was waiting
        }
        /// <summary>
        /// Control the sequence of action to perform a calibration.
        /// </summary>
        public void CalSequencer()
        {
            // Abort is checked before the start test and sets the gate itself, so it runs even
            // while the sequence waits for OK.
            if (AbortCal)
            {
                m_State = CalState.Abort;
                AbortCal = false;
                m_NextState = true;
            }
            // A new device starts without waiting for the form.
            if ((CalibrationDevice != CalDevice.None) && (m_State == CalState.Idle))
            {             //New cal device but cal not started, invoke start
                m_State = CalState.Start;
                m_NextState = true;
            }
            if (m_NextState)                                                    //Only run if client form has advised to continue
            {
                switch (m_State)                                                //Sequence of operations
                {
                    case CalState.Idle:                                         //Not performing calibration
                        break;
                    case CalState.Start:
                        StartCal();
                        break;
                    case CalState.SetLower:
                        SetLowerCal();                                          //Prompt user to set conditions for lower cal access
                        m_State = CalState.EnterLower;                          //Move to request for lower cal value
                        break;
                    case CalState.EnterLower:
                        EnterLowerCal();                                        //Request user to enter lower value
                        break;
                    case CalState.SendLower:
                        SendLowerCal();                                         //Send new value to drive
                        break;
                    case CalState.SetUpper:
                        SetUpperCal();                                          //Prompt user to set conditions for upper cal access
                        m_State = CalState.EnterUpper;                          //Move to request for upper cal value
                        break;
                    case CalState.EnterUpper:
                        EnterUpperrCal();                                       //Request user to enter upper value
                        break;
                    case CalState.SendUpper:
                        SendUpperCal();                                         //Send new value to drive
                        break;
                    case CalState.Store:
                        StoreCal();                                             //Wait for store flash command to overwrite cal block from drive
                        break;
                    case CalState.OverWrite:
                        OverWriteCal();
                        break;
                    case CalState.Abort:
                        AbortCalState();
                        break;
                    case CalState.CleanUp:
                        CleanUpCal();
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
