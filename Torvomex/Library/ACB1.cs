using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Implements the ASi Interface device API
/// </summary>
namespace Torvomex.Library
{
    /// <summary>
    /// ACB1 controller class
    /// </summary>
    public class ACB1
    {
        /// <summary>
        /// Event triggered by a Communications transmittion error
        /// </summary>
        /// <param name="sender">Interface object</param>
        /// <param name="err">Reported error value (IOException)</param>
        public delegate void ComErrorFn(System.Object sender, DevAPI.CommError err);
        public event ComErrorFn OnComError;

        /// <summary>
        /// Event triggered by a failure to complete a serial IO task within the time limit
        /// </summary>
        /// <param name="sender">Interface object</param>
        public delegate void ComTimeoutFn(System.Object sender);
        public event ComTimeoutFn OnComTimeout;

        private const byte m_RxStartFrameChar = (byte)'\\';     // Rx deteriminator of frame start character
        private const byte m_TxStartFrameChar = (byte)'\\';     // Tx determinator of frame start character
        private const byte m_RxEndFrameChar = (byte)'\r';       // Rx determinator of frame end character
        private const byte m_TxEndFrameChar = (byte)'\r';       // Tx determinator of frame end character
        private const byte m_TxTimeOut = 2;                     // the tx timeout period in seconds
        private const byte m_RxTimeOut = 2;                     // the rx timeout period in seconds

        private const byte m_CmdIdx = 0;                        // Frame index to the start of Command Information
        private const byte m_PayloadIdx = 2;                    // Frame index to the start of payload (if any exists)
        /// <summary>
        /// The five wrap bytes are counted beside the command and payload bytes.
        /// </summary>
        private const int m_FrameWrapSize = 5;                  // number of non command/payload bytes ('<',2 x Command,'\r',2 x CRC)

        private const byte _FrameBegin = 92;                    // ASCII character = '\'
        private const byte _FrameEnd = 13;                      // ASCII character = '\r'
        private const byte _CommentStart = 63;                  // ASCII character = '?'
        private const byte _CommentEnd = 59;                    // ASCII character = ';'
        private const byte _ValueDelim = 44;                    // ASCII character = ','
        /// <summary>
        /// The value 2 matches the two CRC bytes that ConstructFrame appends and VerifyCheckSum
        /// reads.
        /// </summary>
        private const int _PostAmbleSize = 2;                   // number of byte after the end frame byte of tx=0, rx=2

        /// <summary>
        /// Command numbers are sent as exactly two ASCII digits.
        /// </summary>
        private const int _CmdIdSize = 2;                       // Maximum CommandID ASCII size
        private const string OKresponse = "OK";
        private const string BADresponse = "Error: Invalid";
        private byte[] m_CommentBlock;                          // ASCII string preceeded by the comment character

        private ACB1_Board m_Board;
        private ACB1_Cable m_Cable;
        private ACB1_Coil m_Coil;
        private ACB1_Injector m_Injector;
        private ACB1_IO m_IO;
        private ACB1_PCV m_PCV;
        private ACB1_Piezo m_Piezo;
        private ACB1_Rail m_Rail;
        private ACB1_Status m_Status;
        private ACB1_VCV m_VCV;
        private ACB1_Motor m_Motor;
        private ACB1_Tank m_Tank;
        private DevAPI m_IOport;                                // low level communications interface
        private ACB1_Defaults m_Defaults;
        private ACB1_Limits m_Limits;

        /// <summary>
        /// Gets the frame post amble size
        /// </summary>
        public static int PostAmbleSize { get { return _PostAmbleSize; } }

        /// <summary>
        /// Board object
        /// </summary>
        public ACB1_Board Board { get { return m_Board; } }

        /// <summary>
        /// Cable object
        /// </summary>
        public ACB1_Cable Cable { get { return m_Cable; } }

        /// <summary>
        /// Coil solenoid object
        /// </summary>
        public ACB1_Coil Coil { get { return m_Coil; } }

        /// <summary>
        /// Injector object
        /// </summary>
        public ACB1_Injector Injector { get { return m_Injector; } }

        /// <summary>
        /// Digital IO object
        /// </summary>
        public ACB1_IO IO { get { return m_IO; } }

        /// <summary>
        /// PCV object
        /// </summary>
        public ACB1_PCV PCV { get { return m_PCV; } }

        /// <summary>
        /// Piezo object
        /// </summary>
        public ACB1_Piezo Piezo { get { return m_Piezo; } }

        /// <summary>
        /// Rail object
        /// </summary>
        public ACB1_Rail Rail { get { return m_Rail; } }

        /// <summary>
        /// Status object
        /// </summary>
        public ACB1_Status Status { get { return m_Status; } }

        /// <summary>
        /// VCV object
        /// </summary>
        public ACB1_VCV VCV { get { return m_VCV; } }

        /// <summary>
        /// Stepper motor object
        /// </summary>
        public ACB1_Motor Motor { get { return m_Motor; } }

        /// <summary>
        /// Tank object
        /// </summary>
        public ACB1_Tank Tank { get { return m_Tank; } }

        /// <summary>
        /// Hi-level ACB device class. Constructor
        /// </summary>
        /// <param name="device">Low level communications interface</param>
        public ACB1(DevAPI device)
        {
            m_IOport = device;
            // The port's events are routed through the handlers below, so subscribers see this
            // ACB1 as the sender, not the port.
            m_IOport.OnTimeout += LinkTimeout;  // bind to the device timeout event
            m_IOport.OnDeviceError += DeviceError;

            m_IOport.RxTimeout = m_RxTimeOut * 1000;                    // the port counts milliseconds
            m_IOport.TxTimeout = m_TxTimeOut * 1000;

            m_IOport.RxFrameStart = m_RxStartFrameChar;
            m_IOport.TxFrameStart = m_TxStartFrameChar;
            m_IOport.RxFrameEnd = m_RxEndFrameChar;
            // The transmit end char is given as 0 because ConstructFrame writes '\r' and the CRC
            // into the frame itself.
            m_IOport.TxFrameEnd = 0;
            // Two CRC bytes follow the end char on receive. VerifyCheckSum and GetPayload both
            // rely on this size.
            m_IOport.PostAmbleSize = _PostAmbleSize;

            m_Board = new ACB1_Board(this);                             // Board object
            m_Cable = new ACB1_Cable(this);                             // Cable object
            m_Coil = new ACB1_Coil(this);                               // Coil solenoid object
            m_Injector = new ACB1_Injector(this);                       // Injector object
            m_IO = new ACB1_IO(this);                                   // Ditial IO object
            m_PCV = new ACB1_PCV(this);                                 // PCV object
            m_Piezo = new ACB1_Piezo(this);                             // Piezo object
            m_Rail = new ACB1_Rail(this);                               // Rail object
            m_Status = new ACB1_Status(this);                           // Status object
            m_VCV = new ACB1_VCV(this);                                 // VCV object
            m_Motor = new ACB1_Motor(this);                             // Stepper motor object
            m_Tank = new ACB1_Tank(this);                               // Tank object
        }

        /// <summary>
        /// Set the number of retries after a tmeout event
        /// </summary>
        public int LinkTries
        {
            // This sets the try count for later exchanges. A value of 0 or less makes every
            // exchange return false without sending.
            set { m_RetryLimit = value; }
            get { return m_RetryLimit; }
        }

        /// <summary>
        /// Write Only device parameters
        /// </summary>
        public ACB1_Parameters Parameters
        {
            set
            {
                // Both sets are taken from the same parameters object. Limits go to every part
                // first, then PowerReset loads the defaults.
                m_Defaults = value.DefaultSet;
                m_Limits = value.LimitsSet;

                m_Board.Limits = m_Limits;
                m_Cable.Limits = m_Limits;
                m_Coil.Limits = m_Limits;
                m_Injector.Limits = m_Limits;
                m_IO.Limits = m_Limits;
                m_Motor.Limits = m_Limits;
                m_PCV.Limits = m_Limits;
                m_Piezo.Limits = m_Limits;
                m_Rail.Limits = m_Limits;
                m_Status.Limits = m_Limits;
                m_Tank.Limits = m_Limits;
                m_VCV.Limits = m_Limits;

                // The defaults are loaded into the parts immediately, so a new parameter set takes
                // effect without a separate reset call.
                PowerReset();
            }
        }

        /// <summary>
        /// loads default values after a power on reset
        /// </summary>
        public void PowerReset()
        {
            // m_Defaults is set only by Parameters, so Parameters must be assigned before this is
            // called.
            m_Board.Defaults = m_Defaults;
            m_Cable.Defaults = m_Defaults;
            m_Coil.Defaults = m_Defaults;
            m_Injector.Defaults = m_Defaults;
            m_IO.Defaults = m_Defaults;
            m_Motor.Defaults = m_Defaults;
            m_PCV.Defaults = m_Defaults;
            m_Piezo.Defaults = m_Defaults;
            m_Rail.Defaults = m_Defaults;
            m_Tank.Defaults = m_Defaults;
            m_VCV.Defaults = m_Defaults;
            m_Status.Defaults = m_Defaults;
        }

        /// <summary>
        /// Reads state of all relevent data items
        /// </summary>
        /// <returns>true if valid data items are returned</returns>
        public bool ReadFeedbackImage()
        {
            byte[] RxFrame = null;
            double Amps = (double)0;
            uint Idx = (uint)0;
            uint RxIdx = 0;
            if (TalkToDevice(1, "Read Feedback Image", "", out RxFrame))
            {
                string RxPayload = Encoding.ASCII.GetString(RxFrame);                       // get the controller response
                // Trailing commas are removed before splitting, so a closing ',' does not create
                // an extra empty element. The image must have exactly 31 elements.
                string RxPayloadString = RxPayload.TrimEnd(new char[] { ',' });             // remove any extra comma delimiter
                string[] strElements = RxPayloadString.Split(new char[] { ',' });           // split out the text string values
                // Exactly 31 fields are expected in a fixed order. 0 is the firmware ID, 1 the
                // version, 2 the status, 3 the message, 4-13 the digital inputs, 14-22 the
                // analogue values, 23 the cable ID, 24-27 the resistances, 28 the response time,
                // 29 the cycle count and 30 the current gain.
                if((strElements.Length == 31) && (strElements[0] != null) && (strElements[1] != null))   // each output value is seperated by a comma
                {
                    m_Board.FirmwareID = strElements[0];                                    // current firmware ID
                    m_Board.FirmwareVersion = strElements[1];                               // Current firmware Version
                    // The message index only moves to 3 when the status field decodes. If it does
                    // not decode, RxIdx starts at 0, every later field is read from the wrong
                    // position, and RxIdx ends at 28, so the method returns false.
                    if(Status.SetStatus(strElements[2]))                                    // device status
                    {
                        RxIdx = 3;
                    }
                    Status.message = strElements[RxIdx];                                    // convert text message back to text and copy to object
                    RxIdx += 1;
                    // This uses the 10 digital inputs from ACB1_IO. Any field other than "1"
                    // counts as false here, unlike SetDigitalIn(string), which rejects it.
                    for (Idx = 0; Idx < IO.DigInLength; Idx++)                              // read all digital input values from device
                    {
                        IO.SetDigitalIn(Idx, strElements[RxIdx++] == "1" ? true : false);   // convert to boolean
                    }

                    // A field that does not parse leaves the existing property as it was, but
                    // RxIdx still advances, so the fields after it stay aligned.
                    if(double.TryParse(strElements[RxIdx++], out Amps))                    // actual injector power supply value
                    {
                        Voltage x = new Voltage();
                        x.SetValueTo(Amps, Voltage.Units.Volts);
                        Injector.Supply = x;                                               // load the value into the associated object property
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual injector current value
                    {
                        Current y = new Current();
                        y.SetValueTo(Amps, Current.Units.Amps);
                        Injector.current = y;                                              // load the value into the associated object property
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual injector voltage value
                    {
                        Voltage y = new Voltage();
                        y.SetValueTo(Amps, Voltage.Units.Volts);
                        Injector.voltage = y;                                              // load the value into the associated object property
                    }

                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual Motor current
                    {
                        Current x = new Current();
                        x.SetValueTo(Amps, Current.Units.Amps);
                        Motor.Current = x;                                                 // load the value into the associated object property
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual tank fuel temperature value
                    {
                        Temperature x = new Temperature();
                        x.SetValueTo(Amps, Temperature.Units.degC);
                        Tank.FuelTemp = x;                                                 // load the value into the associated object property
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual rail pressure value
                    {
                        Pressure x = new Pressure();
                        x.SetValueTo(Amps, Pressure.Units.bar);
                        Rail.RailPress = x;                                                 // load the value into the associated object property
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual cable voltage value
                    {
                        Voltage x = new Voltage();
                        x.SetValueTo(Amps, Voltage.Units.Volts);
                        Cable.Volts = x;                                                    // load the value into the associated object property
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual VCV current value
                    {
                        Current x = new Current();
                        x.SetValueTo(Amps, Current.Units.Amps);
                        VCV.current = x;                                                    // load the value into the associated object property
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual PCV current value
                    {
                        Current x = new Current();
                        x.SetValueTo(Amps, Current.Units.Amps);
                        PCV.current = x;                                                    // load the value into the associated object property
                    }
                    uint ID = 0;
                    if (uint.TryParse(strElements[RxIdx++], out ID))                        // Actual cable ID
                    {
                        Cable.ID = ID;                                                      // load the value into the associated object property
                    }
                    Resistance r= new Resistance();
                    // There are four resistance fields, stored at injector index 0..3.
                    for (Idx = 0; Idx < 4; Idx++)                                           // Actual injector resistance value (x4)
                    {
                        if (double.TryParse(strElements[RxIdx++], out Amps))
                        {
                            Resistance y = new Resistance(); y.SetValueTo(Amps, Resistance.Units.ohms);
                            r = y;
                            Injector.SetResistance(Idx, r);                                 // load the value into the associated object
                        }
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual Solenoid response time
                    {
                        Time x = new Time();
                        x.SetValueTo(Amps, Time.Units.MicroSeconds);
                        Injector.Response = x;
                        Injector.Response.SetValueTo(Amps, Time.Units.MicroSeconds);              // load the value into the associated object property
                    }
                    // Idx is reused here as the parse target, after the resistance loop no longer
                    // needs it.
                    if (uint.TryParse(strElements[RxIdx++], out Idx))                       // Actual used injector cycle count
                    {
                        Injector.CycleCount = Idx;
                    }
                    if (double.TryParse(strElements[RxIdx++], out Amps))                    // Actual Injector current gain
                    {
                        Injector.CurrentGain = Amps;
                    }

                    // RxIdx reaches 31 only when the status decoded and every field was consumed
                    // in order. Values already loaded stay loaded even if the method returns
                    // false.
                    if (RxIdx == (uint)31)                                                  // check that we have covered all frame elements
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// unmplemented
        /// </summary>
        public void WriteSetPointImage()
        {
            throw new NotImplementedException("WriteSetPointImage");
        }

        /// <summary>
        /// read back actual demands for all channels
        /// </summary>
        public void ReadSetPointImage()
        {
            throw new NotImplementedException("ReadSetPointImage");
        }

        /// <summary>
        /// re-try limit of the device re-starting the data exchange with the controller
        /// (over-rides the base class definition).
        /// </summary>
        private int m_RetryLimit = 5;

        /// <summary>
        /// Generate an ASCII string message block and uses the virtual Tx/Rx block protocol
        /// (inherited from the base class).
        /// Each block of Tx and Rx data may be individually re-tried for an exchange upto the virual 
        /// re-try limit. Then overall retry limit set on the prior call to LinkTries.
        /// Throws exceptions if the Tx echo is different from the sent values (CAN bus itegrity)
        /// or command character response is different to the sent value (communications sync. fail).
        /// </summary>
        /// <param name="Command">The device function command</param>
        /// <param name="CommentText">A coment string that is displayed on the device peripheral display</param>
        /// <param name="TxPayload">The Tx data </param>
        /// <param name="RxPayload">The device response</param>
        /// <returns></returns>
        private bool TalkToDevice(byte Command, string CommentText, string TxPayload, out byte[] RxPayload)
        {
            bool bExitToken = false;
            // Each pass of the loop below uses one try from a copy of LinkTries, read at call
            // time. Changing LinkTries mid-exchange does not affect a running call.
            int CommsRetryLimit = m_RetryLimit;             // the final count down value
            int CommsRetryCount = 0;                        // the returned command identifier

            bool Success = false;
            // The comment must be set before ConstructFrame, because the frame size and content
            // are built from m_CommentBlock.
            Comment = CommentText;                          // create the comment header, comma delimited, maximum length is 80 chars
            RxPayload = null;

            // A null TxPayload makes no exchange and returns false. An empty string sends a frame
            // with no payload bytes.
            if (TxPayload != null)
            {
                byte[] TxFrame = ConstructFrame(Command, Encoding.ASCII.GetBytes(TxPayload)); // construct the tx frame to send, and get the device response Rx frame
                // The loop ends either when the echoed command matches, or when the tries run out.
                // If every Exchange call fails, it ends with false and no exception.
                while ((CommsRetryLimit-- > 0) && (bExitToken == false))
                {
                    byte[] RxFrame;
                    // A failed Exchange raises no exception here and simply uses up one try. The
                    // port reports timeouts and errors through its own events.
                    Success = m_IOport.Exchange(TxFrame, TxFrame.Length, out RxFrame);
                    if (Success == true)
                    {
                        // The payload is cleared before each check, so a reply that fails
                        // verification does not leave an earlier payload in the out value.
                        RxPayload = null;
                        if (VerifyCheckSum(RxFrame) == true)
                        {
                            CommsRetryCount = GetCmdID(RxFrame);         // extract command identifier
                            RxPayload = GetPayload(RxFrame) ?? new byte[0]; // extract the response payload data (if any)
                            // The device echoes the command number. A different echo means the
                            // reply belongs to another request, so the exchange is retried.
                            if (Command == CommsRetryCount)   // if command IDs are different cause an exception
                            {
                                bExitToken = true;
                                break;
                            }
                            else
                            {
                                // A mismatch throws only on the last try. Earlier mismatches retry
                                // silently.
                                if(CommsRetryLimit > 0)
                                {
                                    continue;
                                }
                                throw new ArgumentOutOfRangeException("Command", Command, "Error Command Synch mismatch Command sent = " + Command.ToString() + " Command returned = " + Encoding.ASCII.GetString(RxFrame, 0, _CmdIdSize));
                            }
                        }
                        else
                        {
                            // A bad CRC likewise throws only when no tries are left. Otherwise the
                            // same frame is sent again.
                            if (CommsRetryLimit > 0)
                            {
                                continue;
                            }
                            throw new ArgumentOutOfRangeException("Command", Command, "Error checksum mismatch");
                        }
                    }
                }
            }
            // This is true only when a reply with a valid CRC and a matching command number was
            // received.
            return bExitToken;
        }
        /// <summary>
        /// Overloaded device command without a received payload
        /// </summary>
        /// <param name="Command">Device function</param>
        /// <param name="CommentText">Comment string</param>
        /// <param name="TxPayload">Tx payload</param>
        /// <returns>true on sucess / false on fail</returns>
        private bool TalkToDevice(byte Command, string CommentText, string TxPayload)
        {
            byte[] RxPayload = null;
            return TalkToDevice(Command, CommentText, TxPayload, out RxPayload);
        }
        /// <summary>
        /// Overloaded meastring 'get' command expecting a double return value
        /// </summary>
        /// <param name="Command">Device function</param>
        /// <param name="CommentText">Comment string</param>
        /// <param name="value">Measurement value</param>
        /// <returns>true on sucess / false on fail</returns>
        private bool TalkToDevice(byte Command, string CommentText, out double value)
        {
            value = 0;
            byte[] RxPayload;
            if (TalkToDevice(Command, CommentText, "", out RxPayload) == true)
            {
                string RxCharValue = Encoding.ASCII.GetString(RxPayload);                   // get the controller response
                // A trailing ',' from the device is stripped first, so "12.5," parses as 12.5.
                string rxCharString = RxCharValue.TrimEnd(new char[] { ',' });              // remove any extra comma delimiter
                // Parsing uses the current culture of the thread. A parse failure returns false
                // with value 0, even though the exchange itself succeeded.
                if (double.TryParse(rxCharString, out value) == false)
                {
                    value = 0; return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Overladed meastring 'get' command expecting a uint 
        /// </summary>
        /// <param name="Command">Device function</param>
        /// <param name="CommentText">Comment string</param>
        /// <param name="value">Measurement value</param>
        /// <returns>true on sucess / false on fail</returns>
        private bool TalkToDevice(byte Command, string CommentText, out uint value)
        {
            value = 0;
            byte[] RxPayload;
            if (TalkToDevice(Command, CommentText, "", out RxPayload) == true)
            {
                string RxCharValue = Encoding.ASCII.GetString(RxPayload);                   // get the controller response
                string rxCharString = RxCharValue.TrimEnd(new char[] { ',' });              // remove any extra comma delimiter
                // The same trimming applies, and a negative or non-numeric reply gives false with
                // value 0.
                if (uint.TryParse(rxCharString, out value) == false)
                {
                    value = 0; return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Communications time-out event handler
        /// </summary>
        /// <param name="sender">Callback for the activating IO link</param>
        private void LinkTimeout(System.Object sender)
        {
            // A subscriber list read as null means no handler is attached, and the event is
            // dropped.
            if(OnComTimeout != null)
            {
                OnComTimeout(this);
            }
        }

        /// <summary>
        /// Communications error event handler
        /// </summary>
        /// <param name="sender">Callback for the activating IO link</param>
        /// <param name="err">Supplied IO exception error</param>
        private void DeviceError(System.Object sender, DevAPI.CommError err)
        {
            // Errors are forwarded only when a handler is attached. Nothing is logged otherwise.
            if(OnComError != null)
            {
                OnComError(this, err);
            }
        }

        /// <summary>
        /// Defines the Tx/Rx frame internal data structure
        /// 0  : <92>  : 
        /// 1  : <CmdID>  : 
        /// 2  : <CmdID>  : 
        /// 3  : <PayLoad ,>  :   ( zero to multiple payload values each delimited by ',' 
        /// n-5: <13>  : 
        /// n-4: <FrameCRC high order byte>  : 
        /// n-3: <FrameCRC low order byte>  : 
        /// n-2: <DeviceCRC high order byte>  : 
        /// n-1: <DeviceCRC low order byte>  : 
        /// </summary>
        public string Comment
        {
            set
            {
                m_CommentBlock = new byte[value.Length + 1];
                // The block is "," plus the text, so a comment "Cable ID" becomes 9 bytes. The
                // array allocated on the line above is replaced by GetBytes.
                m_CommentBlock = Encoding.ASCII.GetBytes("," + value); // a comment header needs a leading comma delimiter
            }
        }

        /// <summary>
        /// The payload check sum is the double byte
        /// frame is the complete frame block
        /// the device check sum is always of the form '\\......\r' irrespective of the command information
        /// </summary>
        /// <param name="Frame">The complete data frame including the payload and the checksum</param>
        /// <returns>CRC16 of the data space '\\......\r'</returns>
        private bool VerifyCheckSum(byte[] Frame)
        {
            // ChSumCount is Frame.Length - 1. It holds one start char that is put back in, plus
            // every received byte except the two CRC bytes. A 10-byte frame gives 9 bytes: '\\'
            // plus bytes 0..7, with the CRC taken from bytes 8 and 9.
            int ChSumCount = (Frame.Length + 1) - 2;
            bool Result = false;

            // A frame of length 0 gives ChSumCount 0, so no CRC is checked and false is returned.
            // TalkToDevice treats that as a checksum failure.
            if(ChSumCount > 0)
            {
                byte[] ChSumData = new byte[ChSumCount];                    // the internal 'torvomex' device 16 bit CRC message data block
                // The received frame starts at the command digits, with no start char. The
                // device's CRC includes '\\', so the char is put back in front before the check.
                ChSumData[0] = m_RxStartFrameChar;                          // replace the first char to mimic the device processor behaviour
                // This copies Frame.Length - 2 bytes, so the two trailing CRC bytes are left out
                // of the checked data.
                Buffer.BlockCopy(Frame, 0, ChSumData, 1, ChSumCount - 1);   // copy the
                byte[] CheckSum = new byte[_PostAmbleSize];                 // create a post ambule byte block comprising the LSB, and the MSB CRC bytes
                // The last two bytes are the received CRC, high byte first, matching ToBytePair
                // and FromBytePair.
                Buffer.BlockCopy(Frame, Frame.Length - _PostAmbleSize, CheckSum, 0, _PostAmbleSize);    // last two bytes of the frame are the post ambule, the device the inherited 16 bit CRC value
                ushort CRC = FromBytePair(CheckSum);        // convert the byte array into a single 16 bit word variable
                Result = CRC16.Verify(CRC, ChSumData, ChSumCount);
            }
            return Result;
        }

        /// <summary>
        /// Creates a data frame in the correct format
        /// circa: GX_GE_ComDrv::SerialComms_EncodeFrame
        /// </summary>
        /// <param name="CmdID"></param>
        /// <param name="Payload"></param>
        /// <returns></returns>
        private byte[] ConstructFrame(int CmdID, byte[] Payload)
        {
            byte[] Frame;
            ushort CRC;                                                 // 16-bit CRC calcution
            // Frame size is the start char, two command digits, the comment block, the ';'
            // terminator, the payload, a trailing ',', the '\r' end char and two CRC bytes. For
            // command 15 with comment ",Cable ID" (9 bytes) and an empty payload: 1 + 2 + 9 + 1 +
            // 0 + 1 + 1 + 2 = 17 bytes.
            int FrameSize = 1 + _CmdIdSize + m_CommentBlock.Length + 1 + Payload.Length + 1 + 1 + _PostAmbleSize;
            Frame = new byte[FrameSize];

            int Idx = 0;                                                // Offset byte index for all fixed data
            Frame[Idx] = m_RxStartFrameChar;                            // Char 0 the Tx start of frame character (unique to the device TX channel)   
            Idx += 1;

            // The command number becomes two decimal ASCII digits. Only 0..99 fit in two digits,
            // and every command number used in this file falls in that range.
            Buffer.BlockCopy(ToAsciiPair((UInt16)CmdID), 0, Frame, Idx, _CmdIdSize);    // convert to an ASCII pair of bytes, and output two chars, Char 1 & Char 2
            Idx += 2;

            if(m_CommentBlock != null)
            {
                Buffer.BlockCopy(m_CommentBlock, 0, Frame, Idx, m_CommentBlock.Length);
                Idx += m_CommentBlock.Length;
            }
            // The ';' is written even when no comment block exists, so the device can always find
            // where the payload starts.
            Frame[Idx] = _CommentEnd;                                   // Char 3 ';' comment terminator
            Idx += 1;

            Buffer.BlockCopy(Payload, 0, Frame, Idx, Payload.Length);   // just copy the payload array to the output frame
            Idx += Payload.Length;

            // A ',' always follows the payload, even an empty one, so the device always sees a
            // delimiter before the end char.
            Frame[Idx] = _ValueDelim;                                   // append a comma ',' to still processor speaks true but not used
            Idx += 1;
            Frame[Idx] = m_RxEndFrameChar;                              // Char 3+N the end character of the frame (Axxxxxx<CR>)
            Idx += 1;
            // The CRC covers bytes 0 to Idx-1, from the start char through '\r'. In the 17-byte
            // example, Idx is 15 here, so the CRC covers 15 bytes and goes into bytes 15 and 16.
            CRC = CRC16.Calculate(Frame, Idx);                          // get 16-bit CRC of the frame up to and including the frame end
            // The CRC is written high byte first, so it must be read back with FromBytePair, which
            // uses the same order.
            Buffer.BlockCopy(ToBytePair(CRC), 0, Frame, Idx, _PostAmbleSize);       // Last two chars. 16-bit CRC

            return Frame;
        }

        /// <summary>
        /// Extracts the device command identifier code from the Rx frame
        /// </summary>
        /// <param name="Frame">The returned Frame</param>
        /// <returns>The command identifier</returns>
        private int GetCmdID(byte[] Frame)
        {
            // The Rx frame starts with the two command digits, so the ID is read from bytes 0 and
            // 1.
            return FromAsciiPair(Frame);
        }

        /// <summary>
        /// Converts a uint value into two consecutive byte values that represent the ASCII data.
        /// </summary>
        /// <param name="N"></param>
        /// <returns></returns>
        private byte[] ToAsciiPair(UInt16 N)
        {
            byte[] OutPut = new byte[2];
            // Tens digit first, then units. For example, 84 gives '8','4' and 7 gives '0','7'.
            OutPut[0] = (byte)((N / 10) + '0');
            OutPut[1] = (byte)((N % 10) + '0');
            return OutPut;
        }
        /// <summary>
        /// Converts a byte array containing t.w.o sequential characters into a uint value
        /// @Remark: no check is made on illegal characters causing a cast cannot be converted into a valid uint
        ///          this assumes that the ASCI data always comes from a valid source has values 0..9,A..Z
        /// </summary>
        /// <param name="Pair">A uint value</param>
        /// <returns></returns>
        private UInt16 FromAsciiPair(byte[] Pair)
        {
            // This is the inverse of ToAsciiPair: '8','4' gives 8*10 + 4 = 84. Only bytes 0 and 1
            // are read, and the rest of the array is ignored.
            UInt16 Output = (UInt16)(((uint)(Pair[0] - '0') * 10) + ((uint)Pair[1] - '0'));   // Inverse funtion of ToAsciiPair
            return Output;
        }

        /// <summary>
        /// Converts a word value into two sequential bytes (used for CRC16 conversion)
        /// </summary>
        /// <param name="N">The 16 bit value</param>
        /// <returns>Two byte values</returns>
        private byte[] ToBytePair(UInt16 N)
        {
            byte[] OutPut = new byte[2];
            // Big-endian order: 0x1234 gives {0x12, 0x34}.
            OutPut[0] = (byte)((N >> 8) & 0xFF);        // shift high order 8 bits to low order position
            OutPut[1] = (byte)(N & 0xFF);
            return OutPut;
        }

        /// <summary>
        /// Converts two sequential bytes into a single word value (used for CRC16 conversion)
        /// </summary>
        /// <param name="Pair">Array of two bytes</param>
        /// <returns>A 16 bit word representing the two byte values</returns>
        private UInt16 FromBytePair(byte[] Pair)
        {
            // The inverse of ToBytePair: {0x12, 0x34} gives 0x1234.
            UInt16 Output = (UInt16)((Pair[0] << 8) + Pair[1]);     // inverse function of ToBytePair
            return Output;
        }

        /// <summary>
        /// Extracts the payload bytes from the data frame
        /// Works through the frame bytes
        /// * <0x5C>
        /// * <2xID>
        /// * [,<Pn>[,...,]<,>]
        /// * <;>[comment text]
        /// * <CR>
        /// 
        /// where is a comment block exists the Rx frame does not return payload data
        /// </summary>
        /// <param name="Frame">The receiver frame</param>
        /// <returns>The payload as a byte array</returns>
        private byte[] GetPayload(byte[] Frame)
        {
            int CmdPayStartIdx = _CmdIdSize;
            int CmdEndOfPayLoad;
            int CmdPayLength;
            byte[] Payload = null;
            // Any comment block from the last transmit is dropped here. The next exchange rebuilds
            // it through the Comment setter before framing.
            m_CommentBlock = null;
            
            // The payload ends before the '\r' end char and the two CRC bytes, so these three
            // bytes are excluded. For a 12-byte frame the payload region ends at index 9.
            CmdEndOfPayLoad = Frame.Length - _PostAmbleSize - 1; //ignore the 'ff ff'
            // The scan starts after the two command digits. Only the first ';' counts, so a ';'
            // inside the payload after it stays payload.
            for (int FrameIdx = _CmdIdSize; FrameIdx < CmdEndOfPayLoad; FrameIdx++)
            {
                if (Frame[FrameIdx] == ';')
                {
                    // The comment block keeps everything from the command digits through the ';',
                    // including the ';'. The payload then starts right after it.
                    m_CommentBlock = new byte[FrameIdx - CmdPayStartIdx + 1];       // comment block is always 1+61 chars)
                    Buffer.BlockCopy(Frame, CmdPayStartIdx, m_CommentBlock, 0, (FrameIdx - CmdPayStartIdx + 1));
                    CmdPayStartIdx = FrameIdx + 1;
                    break;
                }
            }
            CmdPayLength = CmdEndOfPayLoad - CmdPayStartIdx;
            // If nothing lies between the comment terminator and the end char, null is returned
            // rather than an empty array.
            if ((CmdPayLength) > 0)
            {
                Payload = new byte[CmdPayLength];
                Buffer.BlockCopy(Frame, CmdPayStartIdx, Payload, 0, CmdPayLength);
            }

            return Payload;
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Motor
        {
            private ACB1 m_acb1;
            // local object holder for the supply connection
            private ACB1.ACB1_Motor.LimitsSet m_Limits;
            /// <summary>
            /// ACB1 Stepper Motor management class. Constructor
            /// </summary>
            /// <param name="portnum">DevAPI virtual device channel handle</param>
            public ACB1_Motor(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Motor() { throw new NotSupportedException("Do not use ACB1_Motor directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    // Defaults replaces the stored Current with a new zero object, so references
                    // taken earlier no longer follow RdCurrent.
                    m_Current = new Current(0, Current.Units.Amps);             // locally held object for the supply connection
                    m_MaxCurrent = value.MaxMotorCurrent;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.MaxCurrent = value.MaxMotorCurrent;
                }
            }

            /// <summary>
            /// These bounds are stored for callers to read through the limit properties. No setter
            /// in this class compares against them.
            /// </summary>
            private struct LimitsSet
            {
                public SIBounds<Current> MaxCurrent;
            }

            /// <summary>
            /// Get the limits for the connection current
            /// </summary>
            public SIBounds<Current> MaxCurrentLimit
            {
                get
                {
                    return m_Limits.MaxCurrent;
                }
            }

            /// <summary>
            /// the stepper Motor current state
            /// This is a read only value
            /// </summary>
            private Current m_Current;
            private Current m_MaxCurrent;

            /// <summary>
            /// Max motor current value
            /// </summary>
            public Current MaxCurrent
            {
                get
                {
                    return m_MaxCurrent;
                }
                set
                {
                    double SendValue = value.GetValueAs(Current.Units.Amps);
                    // "##.#" sends one decimal, so 2.35 A becomes "2.4". The stored Current is the
                    // value passed in, not the rounded one.
                    if (m_acb1.TalkToDevice(76, "Maximum motor current", SendValue.ToString("##.#")) == true)
                    {
                        m_MaxCurrent = value;
                    }
                }
            }

            /// <summary>
            /// get the current value
            /// </summary>
            /// <returns>true if retrieved</returns>
            public bool RdCurrent()
            {
                double value = 0;
                if (m_acb1.TalkToDevice(9, "Motor current", out value) == true)
                {
                    // RdCurrent writes into the existing object, so anyone holding the Current
                    // reference sees the new value.
                    m_Current.SetValueTo(value, Current.Units.Amps);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// current value
            /// </summary>
            public Current Current
            {
                get { return m_Current; }
                internal set { m_Current = value; }
            }

        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Injector
        {
            private ACB1 m_acb1;
            /// <summary>
            /// local object holder for the injector power supply
            /// </summary>
            private Voltage m_Supply;
            /// <summary>
            /// local object holder for the injector current value (read only)
            /// </summary>
            private Current m_Current;
            /// <summary>
            /// local object holder for the injector voltage value (read only)
            /// </summary>
            private Voltage m_Voltage;
            /// <summary>
            /// local object holder for the injector internal resistance value (read only)
            /// </summary>
            private Resistance[] m_Resistance = new Resistance[4];
            /// <summary>
            /// local object holder for the injector response time value (read only)
            /// </summary>
            private Time m_Response;
            /// <summary>
            /// local object holder for the injector number of used drive cycles (read only)
            /// </summary>
            private uint m_CycleCount;
            /// <summary>
            /// local object holder for the injector current gaiin value
            /// </summary>
            private double m_CurrentGain;
            /// <summary>
            /// local object holder for the injector isertion train event times (delay and width)
            /// </summary>
            private Time[] m_Delay = new Time[5];
            private Time[] m_Width = new Time[5];
            /// <summary>
            /// local object holder for the injector isertion train event times (delay and width) until they are ratified by the Set command
            /// </summary>
            private Time[] m_TempDelay = new Time[5];
            private Time[] m_TempWidth = new Time[5];
            /// <summary>
            /// local object holder for the injector isertion train period
            /// </summary>
            private Time m_Period;
            /// <summary>
            /// local object holder for the injector isertion train frequency
            /// </summary>
            private Frequency m_Frequency;
            /// <summary>
            /// local object holder for the injector isertion train speed
            /// </summary>
            private Speed m_Speed;
            /// <summary>
            /// local object holder for the injector currently selected injector
            /// </summary>
            private uint m_Select;
            /// <summary>
            /// local object holder for the injector event enable ( bit set for event enable)
            /// </summary>
            private uint m_Enable;
            /// <summary>
            /// local object holder for the power supply type in use
            /// </summary>
            private uint m_SupplyType;


            private ACB1.ACB1_Injector.LimitsSet m_Limits;

            /// <summary>
            /// ACB1 Injector management class. Constructor
            /// </summary>
            /// <param name="portnum"></param>
            public ACB1_Injector(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Injector() { throw new NotSupportedException("Do not use ACB1_Injector directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_Supply = new Voltage(0, Voltage.Units.Volts);
                    m_Current = new Current(0, Current.Units.Amps);
                    m_Voltage = new Voltage(0, Voltage.Units.Volts);
                    // Every resistance slot gets its own object, so SetValueTo in RdResistance
                    // never writes into a shared instance.
                    for (int Idx = 0; Idx < m_Resistance.Length; Idx++)
                    {
                        m_Resistance[Idx] = new Resistance(0, Resistance.Units.ohms);
                    }
                    m_Response = new Time(0, Time.Units.MicroSeconds);
                    m_Select = 0;
                    m_Enable = 0;

                    // The delay, width, period and similar values come from the defaults object
                    // itself, so the injector shares those arrays and objects with ACB1_Defaults.
                    m_Delay = value.InjDelay;
                    m_Width = value.InjWidth;
                    m_Period = value.InjCyclePeriod;
                    m_Frequency = value.InjCycleFreq;
                    m_Speed = value.InjSpeed;
                    m_CurrentGain = value.InjCurrentGainDemand;
                }
            }


            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.InjCycles = value.InjCycles;
                    m_Limits.InjFrequency = value.InjCycleFreq;
                    m_Limits.InjSpeed = value.InjSpeed;
                    m_Limits.Period = value.InjCyclePeriod;
                    m_Limits.Delay = value.InjDelay;
                    m_Limits.Width = value.InjWidth;
                    m_Limits.CurrentGain = value.InjCurrentGainDemand;
                    m_Limits.Enable = value.InjEnableEvents;
                    m_Limits.Select = value.InjSelect;
                    m_Limits.AnalogueInFeedback = value.AnalogueInFeedback;
                    m_Limits.SupplyType = value.InjPSUType;
                    m_Limits.InjResistance = value.InjResistance;
                }
            }

            /// <summary>
            /// The same applies here: setters send values without checking these bounds.
            /// </summary>
            private struct LimitsSet
            {
                public SIBounds<Time> Delay;
                public SIBounds<Time> Width;
                public SIBounds<Time> Period;
                public SIBounds<Frequency> InjFrequency;
                public SIBounds<Speed> InjSpeed;
                public SIBounds<uint> Select;
                public SIBounds<uint> Enable;
                public SIBounds<uint> InjCycles;
                public SIBounds<uint> AnalogueInFeedback;
                public SIBounds<double> CurrentGain;
                public SIBounds<uint> SupplyType;
                public SIBounds<Resistance> InjResistance;
            }

            /// <summary>
            /// Get the limits for calling the injector cycle function
            /// </summary>
            public SIBounds<uint> InjCycleLimit
            {
                get
                {
                    return m_Limits.InjCycles;
                }
            }
            /// <summary>
            /// Get the limits for calling the actuator select function
            /// </summary>
            public SIBounds<uint> SelectLimit
            {
                get
                {
                    return m_Limits.Select;
                }
            }
            /// <summary>
            /// Get the limits for calling the actuator enable function
            /// </summary>
            public SIBounds<uint> EnableLimit
            {
                get
                {
                    return m_Limits.Enable;
                }
            }
            /// <summary>
            /// Get the limits for calling the analogue feedback function
            /// </summary>
            public SIBounds<uint> AnalogueInFeedbackLimit
            {
                get
                {
                    return m_Limits.AnalogueInFeedback;
                }
            }
            /// <summary>
            /// Get the limits for calling the power supply type function
            /// </summary>
            public SIBounds<uint> SupplyTypeLimit
            {
                get
                {
                    return m_Limits.SupplyType;
                }
            }
            /// <summary>
            /// Get the limits for calling the injector delay function
            /// </summary>
            public SIBounds<Time> DelayLimit
            {
                get
                {
                    return m_Limits.Delay;
                }
            }
            /// <summary>
            /// Get the limits for calling the actuator enable  function
            /// </summary>
            public SIBounds<Time> WidthLimit
            {
                get
                {
                    return m_Limits.Width;
                }
            }
            /// <summary>
            /// Get the limits for calling the actuator enable function
            /// </summary>
            public SIBounds<Time> PeriodLimit
            {
                get
                {
                    return m_Limits.Period;
                }
            }
            /// <summary>
            /// Get the limits for calling the actuator frequency function
            /// </summary>
            public SIBounds<Frequency> FrequencyLimit
            {
                get
                {
                    return m_Limits.InjFrequency;
                }
            }
            /// <summary>
            /// Get the limits for calling the actuator speed function
            /// </summary>
            public SIBounds<Speed> SpeedLimit
            {
                get
                {
                    return m_Limits.InjSpeed;
                }
            }
            /// <summary>
            /// Get the limits for calling the actuator current gain function
            /// </summary>
            public SIBounds<double> CurrentGainLimit
            {
                get
                {
                    return m_Limits.CurrentGain;
                }
            }
            /// <summary>
            /// the injector voltage supply
            /// This is a read only value
            /// </summary>
            public Voltage Supply
            {
                get
                {
                    return m_Supply;
                }
                internal set
                {
                    m_Supply = value;
                }
            }

            /// <summary>
            /// Get the injector power supply voltage level
            /// </summary>
            /// <returns>true if read back</returns>
            public bool RdPSVoltage()
            {
                double val0 = 0;
                if (m_acb1.TalkToDevice(6, "Power supply value", out val0) == true)
                {
                    m_Supply.SetValueTo(val0, Voltage.Units.Volts);
                    return true;
                }
                return false;
            }


            /// <summary>
            /// the injector current level
            /// This is a read only value
            /// </summary>
            public Current current
            {
                get
                {
                    return m_Current;
                }
                internal set
                {
                    m_Current = value;
                }
            }

            /// <summary>
            /// Get the injector current level
            /// </summary>
            /// <returns>true if current value has been updated</returns>
            public bool ReadCurrent()
            {
                double value = 0;
                if (m_acb1.TalkToDevice(7, "Injector current value", out value) == true)
                {
                    m_Current.SetValueTo(value, Current.Units.Amps);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// the injector voltage
            /// This is a read only value
            /// </summary>
            public Voltage voltage
            {
                get
                {
                    return m_Voltage;
                }
                internal set
                {
                    m_Voltage = value;
                }
            }
            /// <summary>
            /// Get the injector supply voltage level
            /// </summary>
            /// <returns>true if voltage value has been updated</returns>
            public bool RdVoltage()
            {
                double value = 0;
                if (m_acb1.TalkToDevice(8, "Injector voltage value", out value) == true)
                {
                    m_Voltage.SetValueTo(value, Voltage.Units.Volts);
                    return true;
                }
                return false;
            }
            /// <summary>
            /// An array of resistance values as loaded from the device
            /// This is a read only value
            /// </summary>
            public Resistance[] resistance
            {
                get
                {
                    return m_Resistance;
                }
            }
            /// <summary>
            /// Updates the injector resistance array
            /// </summary>
            /// <param name="Index"></param>
            /// <param name="Resistance"></param>
            public void SetResistance(uint Index, Resistance Resistance)
            {
                // Index is not range-checked here. ReadFeedbackImage only passes 0..3.
                m_Resistance[Index] = Resistance;
            }
            /// <summary>
            /// Read the injector resistance for all channels)
            /// </summary>
            /// <returns></returns>
            public bool RdResistance()
            {
                double val0;
                byte[] RxFrame = null;
                bool Success = true;
                if (m_acb1.TalkToDevice(16, "Read resistance ", "", out RxFrame) == true)
                {
                    string RxPayload = System.Text.Encoding.ASCII.GetString(RxFrame);       // get the controller response
                    string[] strElements = RxPayload.Split(new char[] { ',' }); ;           // split out the text string values
                    // Exactly four comma-separated values are read. A value that does not parse
                    // stores 0 and makes the result false, but the other channels are still
                    // updated.
                    for (int Idx = 0; Idx < 4; Idx++)                                         // each output value is seperated by a comma
                    {
                        if(strElements[Idx] != null)
                        {
                            if (double.TryParse(strElements[Idx], out val0) == false)       // convert returned text to a metric value compatable with the FW
                            {
                                val0 = 0;
                                Success = false;
                            }
                            m_Resistance[Idx].SetValueTo(val0, Resistance.Units.ohms);
                        }
                        else
                        {
                            Success = false;
                        }
                    }
                }
                else
                {
                    Success = false;
                }
                return Success;
            }

            /// <summary>
            /// the injector response time
            /// This is a read only value
            /// </summary>
            public Time Response
            {
                get
                {
                    return m_Response;
                }
                internal set
                {
                    m_Response = value;
                }
            }
            /// <summary>
            /// read the injector solenoid response time
            /// </summary>
            /// <returns></returns>
            public bool RdResponse()
            {
                double val0;
                if (m_acb1.TalkToDevice(17, "Response time", out val0) == true)
                {
                    m_Response.SetValueTo(val0, Time.Units.MicroSeconds);                         // convert to uSec
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Injector ycles count since power on reset
            /// This is a read only value
            /// </summary>
            public uint CycleCount
            {
                get { return m_CycleCount; }
                // This setter is public, so it changes only the local count and sends nothing to
                // the device.
                set { m_CycleCount = value; }
            }
            /// <summary>
            /// Read the injector cylce count value
            /// </summary>
            /// <returns>true on call success </returns>
            public bool RdCycleCount()
            {
                uint value;
                if (m_acb1.TalkToDevice(18, "Cycle count", out value) == true)
                {
                    m_CycleCount = value;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Read the injector current gain value
            /// </summary>
            /// <returns>true on call success</returns>
            public bool RdCurrentGain()
            {
                double value;
                if (m_acb1.TalkToDevice(19, "Current gain", out value) == true)
                {
                    m_CurrentGain = value;
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Get the injector event start delay values (uSecs)
            /// There are five active only events is indexed from 0..4
            /// This is a read only value
            /// </summary>
            public Time[] Delay
            {
                get
                {
                    return m_Delay;
                }
            }

            /// <summary>
            /// Get the injector event end width values (uSecs)
            /// There are five active only events is indexed from 0..4
            /// This is a read only value
            /// </summary>
            public Time[] Width
            {
                get
                {
                    return m_Width;
                }
            }

            /// <summary>
            /// Adds values to the pending Event temporary buffer (in uSec) Event 1..5 internally indexed 0..4 
            /// @Remark: overlapping window events are not checked.
            /// </summary>
            /// <param name="Event">Event (1..5 for injector)</param>
            /// <param name="NewDelay">Event start delay value (uSecs)</param>
            /// <param name="NewWidth">Event length value (uSecs)</param>
            /// <returns></returns>
            public bool ModifyEvent(uint Event, Time NewDelay, Time NewWidth)
            {
                // Events are numbered 1..5 and stored at 0..4. Event 0 and events past the array
                // length are rejected.
                if ((Event <= m_Delay.Length) && (Event <= m_Width.Length) && (Event > 0))
                {
                    // Changes are staged only. m_Delay and m_Width stay as they were until
                    // SetEvents succeeds.
                    m_TempDelay[Event - 1] = NewDelay;
                    m_TempWidth[Event - 1] = NewWidth;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Sets a range of event values a to b
            /// </summary>
            /// <param name="StartEvent"></param>
            /// <param name="EndEvent"></param>
            /// <returns></returns>
            public bool SetEvents(uint StartEvent, uint EndEvent)
            {
                if ((StartEvent > 0) && ((uint)StartEvent <= m_TempDelay.Length) && (EndEvent >= StartEvent) && ((uint)EndEvent <= m_TempDelay.Length))
                {
                    string TxPayload = null;
                    for (uint Event = StartEvent; Event <= EndEvent; Event++)
                    {
                        // Each event adds "event,delay,width," in microseconds. Events 1..2 give
                        // "1,d1,w1,2,d2,w2,".
                        TxPayload += string.Format("{0},{1},{2},", Event, m_TempDelay[Event - 1].GetValueAs(Time.Units.MicroSeconds), m_TempWidth[Event - 1].GetValueAs(Time.Units.MicroSeconds));
                    }
                    if (m_acb1.TalkToDevice(84, "Event data", TxPayload) == true)
                    {
                        // On success the events that were sent are copied over the live ones.
                        for (uint Event = StartEvent; Event <= EndEvent; Event++)
                        {
                            m_Delay[Event - 1] = m_TempDelay[Event - 1];                    // make the updated events live
                            m_Width[Event - 1] = m_TempWidth[Event - 1];
                        }
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Get a string representation of a range of Injector insertion events
            /// </summary>
            /// <param name="StartEvent">Event start (1..5)</param>
            /// <param name="EndEvent">Event end (must be >= start (1..5)</param>
            /// <returns>ASCII printable string block</returns>
            public string GetEvents(uint StartEvent, uint EndEvent)
            { 
                string TxPayload = null;
                if ((StartEvent > 0) && ((uint)StartEvent <= m_TempDelay.Length) && (EndEvent >= StartEvent) && ((uint)EndEvent <= m_TempDelay.Length))
                {
                    for (uint Event = StartEvent; Event <= EndEvent; Event++)
                    {
                        // This reads the live values, not the staged ones, and returns null when
                        // the range is rejected.
                        TxPayload += string.Format("{0},{1},{2},", Event, m_Delay[Event - 1].GetValueAs(Time.Units.MicroSeconds), m_Width[Event - 1].GetValueAs(Time.Units.MicroSeconds));
                    }
                }
                return TxPayload;
            }

            /// <summary>
            /// Injection cycle period (period > Channel[0:4].End of events
            /// This is a read only value
            /// </summary>
            public Time Period
            {
                get { return m_Period; }
                set
                {
                    double SendValue = value.GetValueAs(Time.Units.MicroSeconds);
                    m_Period = value;
                }
            }

            /// <summary>
            /// Injection cycle frequency
            /// </summary>
            public Frequency CycleFrequency
            {
                get { return m_Frequency; }
                set
                {
                    double SendValue = value.GetValueAs(Frequency.Units.hertz);
                    // "##.##" rounds to two decimals and drops leading zeros, so 0.5 Hz is sent as
                    // ".5". The separator follows the current culture.
                    if (m_acb1.TalkToDevice(86, "Injection frequency", SendValue.ToString("##.##")) == true)
                    {
                        m_Frequency = value;
                    }
                }
            }

            /// <summary>
            /// Injection cycle speed
            /// </summary>
            public Speed Speed
            {
                get { return m_Speed; }
                set
                {
                    double SendValue = value.GetValueAs(Speed.Units.rpm);
                    // "####" rounds to a whole number, so 1500.6 rpm is sent as "1501".
                    if (m_acb1.TalkToDevice(87, "Injection speed", SendValue.ToString("####")) == true)
                    {
                        m_Speed = value;
                    }
                }
            }

            /// <summary>
            /// Current injection target
            /// This is a read only value (returned to the FI by SA in the feedback image)
            /// </summary>
            public uint Select
            {
                get { return m_Select; }
                set
                {
                    // With the "#" format, 0 becomes an empty string, so selecting 0 sends no
                    // payload digits.
                    if (m_acb1.TalkToDevice(88, "Select injector number", value.ToString("#")) == true)
                    {
                        m_Select = value;
                    }
                }
            }

            /// <summary>
            /// Injection event enablement bit array
            /// This is a read only value (returned to the FI by SA in the feedback image)
            /// </summary>
            public uint Enable
            {
                get { return m_Enable; }
                set
                {
                    if (m_acb1.TalkToDevice(89, "Enable injection events", value.ToString("#")) == true)
                    {
                        m_Enable = value;
                    }
                }
            }

            /// <summary>
            /// the injector current gain value
            /// This is a read only value
            /// </summary>
            public double CurrentGain
            {
                set
                {
                    // The gain is sent with up to three decimals, so 1.23456 goes out as "1.235".
                    // The stored value keeps full precision.
                    if (m_acb1.TalkToDevice(90, "Injector current gain", (value).ToString("#.###")) == true)
                    {
                        m_CurrentGain = value; 
                    }
                }
                get
                {
                    return m_CurrentGain;
                }
            }

            /// <summary>
            /// injector power supply type feedback from controller
            /// This is a write only value over the peripheral interface
            /// </summary>
            public uint SupplyType
            {
                set
                {
                    if (m_acb1.TalkToDevice(92, "Injector current gain", value.ToString("###")) == true)
                    {
                        m_SupplyType = value;
                    }
                }
                get
                {
                    return m_SupplyType;
                }
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Rail
        {
            private ACB1 m_acb1;
            private ACB1.ACB1_Rail.LimitsSet m_Limits;
            /// <summary>
            /// local object holder for the rail pressure measured value
            /// </summary>
            private Pressure m_Pressure;
            /// <summary>
            /// local object holder for the Feed Pump Mode value
            /// </summary>
            private uint m_Mode;
            /// <summary>
            /// local object holder for the Feed Pump Demand value
            /// </summary>
            private Pressure m_Demand;
            /// <summary>
            /// local object holder for the Feed Pump slope value
            /// </summary>
            private double m_Slope;
            /// <summary>
            /// local object holder for the Feed Pump Offset value
            /// </summary>
            private Pressure m_Offset;
            /// <summary>
            /// ACB1_Rail management class. Constructor
            /// </summary>
            /// <param name="portnum">DevAPI virtual device channel handle</param>
            public ACB1_Rail(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Rail() { throw new NotSupportedException("Do not use ACB1_Rail directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_Mode = 0;
                    m_Pressure = new Pressure(0, Pressure.Units.bar);           // locally held object for the rail pressure
                    m_Demand = new Pressure(0, Pressure.Units.bar);             // locally held object for the rail pressure demand
                    m_Slope = value.RailPressSlope;
                    m_Offset = value.RailPressOffset;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.Demand = value.RailPressDemand;
                    m_Limits.Offset = value.RailPressOffset;
                    m_Limits.Slope = value.RailPressSlope;
                    m_Limits.Mode = value.CRPumpControlMode;
                }
            }

            /// <summary>
            /// These bounds are only stored and exposed, not applied.
            /// </summary>
            private struct LimitsSet
            {
                public SIBounds<uint> Mode;
                public SIBounds<Pressure> Demand;
                public SIBounds<double> Slope;
                public SIBounds<Pressure> Offset;
            }

            /// <summary>
            /// Get the limits for the demand pressure values
            /// </summary>
            public SIBounds<Pressure> DemandLimit
            {
                get
                {
                    return m_Limits.Demand;
                }
            }
            /// <summary>
            /// Get the limits for the pump control mode
            /// </summary>
            public SIBounds<uint> ModeLimit
            {
                get
                {
                    return m_Limits.Mode;
                }
            }
            /// <summary>
            /// Get the limits for the rail pressure slope
            /// </summary>
            public SIBounds<double> SlopeLimit
            {
                get
                {
                    return m_Limits.Slope;
                }
            }
            /// <summary>
            /// Get the limits for the rail pressure offset values
            /// </summary>
            public SIBounds<Pressure> OffsetLimit
            {
                get
                {
                    return m_Limits.Offset;
                }
            }

            /// <summary>
            /// Rail Pressure
            /// This is a read only value
            /// </summary>
            public Pressure RailPress
            {
                get
                {
                    return m_Pressure;
                }
                internal set
                {
                    m_Pressure = value;
                }
            }
            /// <summary>
            /// Reads the rail pressure value and updates the object property RailPress
            /// </summary>
            /// <returns>true on operational success</returns>
            public bool RdRailPressure()
            {
                double Amps = 0;
                byte[] RxFrame = null;
                if (m_acb1.TalkToDevice(11, "Rail Pressure value", "", out RxFrame) == true)    // read back the rail pressure feedback level
                {
                    string RxPayload = System.Text.Encoding.ASCII.GetString(RxFrame);       // get the controller response
                    if (double.TryParse(RxPayload.TrimEnd(','), out Amps) == true)                       // convert returned text to a metric value compatable with the FW
                    {
                        // A new Pressure object is created, so references to the old RailPress
                        // value keep the old reading.
                        RailPress = new Pressure(Amps, Pressure.Units.bar);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Feed pump mode
            /// </summary>
            public uint Control
            {
                get { return m_Mode; }
                set
                {
                    if (m_acb1.TalkToDevice(60, "Pressure control mode", value.ToString("#")) == true)
                    {
                        m_Mode = value;
                    }
                }
            }
            /// <summary>
            /// Rail pressurre demand
            /// </summary>
            public Pressure Demand
            {
                get { return m_Demand; }
                set
                {
                    double SendValue = value.GetValueAs(Pressure.Units.bar);
                    // The demand is sent as whole bar, so 1500.4 bar goes out as "1500".
                    if(m_acb1.TalkToDevice(67, "Rail pressure demand", SendValue.ToString("####")) == true)
                    {
                        m_Demand = value;
                    }
                }
            }
            /// <summary>
            ///  Rail Pressure Slope
            /// </summary>
            public double Slope
            {
                get { return m_Slope; }
                set
                {
                    if (m_acb1.TalkToDevice(93, "Rail pressure slope", value.ToString("#.###")) == true)
                    {
                        m_Slope = value;
                    }
                }
            }

            /// <summary>
            /// Rail pressure offset
            /// </summary>
            public Pressure Offset
            {
                get { return m_Offset; }
                set
                {
                    double SendValue = value.GetValueAs(Pressure.Units.bar);
                    // The offset is sent with one decimal in bar.
                    if (m_acb1.TalkToDevice(94, "Rail pressure offset valuet", SendValue.ToString("###.#")) == true)
                    {
                        m_Offset = value;
                    }
                }
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Board
        {
            private ACB1 m_acb1;
            private ACB1.ACB1_Board.LimitsSet m_Limits;
            /// <summary>
            /// local object holder for the device firmware ID number
            /// </summary>
            private string m_FirmwareID;
            /// <summary>
            /// local object holder for the device firmware version number
            /// </summary>
            private string m_FirmwareVersion;
            /// <summary>
            /// local object holder for the inter message time-out value
            /// </summary>
            private Time m_CommsTimeOut;

            /// <summary>
            /// local object holder for the device ready to self-test
            /// </summary>
            private bool m_StartAutoPCBtest;

            /// <summary>
            /// ACB1_Board management class. Constructor
            /// </summary>
            /// <param name="portnum">DevAPI virtual device channel handle</param>
            public ACB1_Board(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Board() { throw new NotSupportedException("Do not use ACB1_Board directly"); }

            /// <summary>
            /// The defaults applied on power up
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_FirmwareID = value.FirmwareID;
                    m_FirmwareVersion = value.FirmwareVersion;
                    m_CommsTimeOut = value.CommsTimeOut;
                    m_StartAutoPCBtest = false;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.CommsTimeout = value.CommsTimeOut;
                }
            }

            private struct LimitsSet
            {
                public SIBounds<Time> CommsTimeout;
            }

            /// <summary>
            /// Get the limits for the comms time-out value
            /// </summary>
            public SIBounds<Time> CommsTimeoutLimit
            {
                get
                {
                    return m_Limits.CommsTimeout;
                }
            }

            /// <summary>
            /// embedded PSU ID number
            /// This is a read only value
            /// </summary>
            public string FirmwareID
            {
                get { return m_FirmwareID; }
                internal set { m_FirmwareID = value; }
            }

            /// <summary>
            /// embedded PSU firmware version number
            /// This is a read only value
            /// </summary>
            public string FirmwareVersion
            {
                get { return m_FirmwareVersion; }
                internal set { m_FirmwareVersion = value; }
            }

            /// <summary>
            /// Read the firmware ID and firmware version from the board
            /// </summary>
            public bool RdFirmware()
            {
                byte[] RxFrame = null;
                if (m_acb1.TalkToDevice(2, "Read FirmwareID", "", out RxFrame) == true)
                {
                    string RxPayload = Encoding.ASCII.GetString(RxFrame);                       // get the controller response
                    string[] strElements = RxPayload.Split(new char[] { ',' });                 // split out the text string values
                    // Split always returns at least one element, so the null checks do not catch a
                    // reply that has no ','.
                    if((strElements[0] != null) && (strElements[1] != null))                    // each output value is seperated by a comma
                    {
                        m_FirmwareID = strElements[0];                                          // firmware ID
                        m_FirmwareVersion = strElements[1];                                     // Firmware Version
                        return true;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("value", "Command [2] Read FirmwareID =  " + RxFrame + "  Error reading firmware ID or Firmware version string");
                    }
                }
                return false;
            }
            /// <summary>
            /// device comms time-out timer
            /// </summary>
            public Time CommsTimeOut
            {
                get
                {
                    return m_CommsTimeOut;
                }
                set
                {
                    double SendValue = value.GetValueAs(Time.Units.Seconds);
                    // The timeout is sent in whole seconds, so 2.4 s goes out as "2".
                    if (m_acb1.TalkToDevice(53, "Coms Time out", SendValue.ToString("###")) == true)
                    {
                        m_CommsTimeOut = value;
                    }
                }
            }

            /// <summary>
            /// Acticate self checking
            /// </summary>
            public bool StartAutoPCBtest
            {
                set
                {
                    // A true value sends "1" and a false value sends "0". The local flag changes
                    // only when the device accepts it.
                    if (m_acb1.TalkToDevice(99, "Auto test", value?"1":"0") == true)
                    {
                        m_StartAutoPCBtest = value;
                    }
                }
                get
                {
                    return m_StartAutoPCBtest;
                }
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_VCV
        {
            private ACB1 m_acb1;
            private ACB1.ACB1_VCV.LimitsSet m_Limits;

            /// <summary>
            /// local object holder for the VCV demand current
            /// </summary>
            private Current m_Demand;
            /// <summary>
            /// local object holder for the VCV measured current
            /// </summary>
            private Current m_Current;
            /// <summary>
            /// local object holder for the VCV nimimum conduction current level
            /// </summary>
            private Current m_MinCurrent;
            /// <summary>
            /// local object holder for the VCV PWM frequency
            /// </summary>
            private Frequency m_Frequency;
            /// <summary>
            /// local object holder for the VCV PWM event pressure locked to
            /// </summary>
            private uint m_PressLockedTo;
            /// <summary>
            /// local object holder for the VCV PWM On % of duty cycle
            /// </summary>
            private double m_OnPercent;
            /// <summary>
            /// local object holder for the VCV P gain
            /// </summary>
            private double m_PTerm;
            /// <summary>
            /// local object holder for the VCV I gain
            /// </summary>
            private double m_ITerm;
            /// <summary>
            /// local object holder for the VCV D gain
            /// </summary>
            private double m_DTerm;

            /// <summary>
            /// ACB1_VCV management class. Constructor
            /// </summary>
            /// <param name="parent">Owning Device</param>
            public ACB1_VCV(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_VCV() { throw new NotSupportedException("Do not use ACB1_VCV directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_Frequency = value.VCVFrequency;
                    m_PressLockedTo = value.VCVPressLockedTo;
                    m_PTerm = value.VCVPTerm;
                    m_ITerm = value.VCVITerm;
                    m_DTerm = value.VCVDTerm;
                    m_MinCurrent = value.VCVMinCurrent;
                    m_Demand = new Current(0, Current.Units.Amps);              // locally held object for the current value
                    m_Current = new Current(0, Current.Units.Amps);             // locally held object for the current value
                    m_OnPercent = 0;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.Demand = value.VCVCurrentDemand;
                    m_Limits.Freq = value.VCVFrequency;
                    m_Limits.PressLockedTo = value.VCVPressLockedTo;
                    m_Limits.OnPercent = value.VCVOnPercent;
                    m_Limits.PTerm = value.VCVPTerm;
                    m_Limits.ITerm = value.VCVITerm;
                    m_Limits.DTerm = value.VCVDTerm;
                    m_Limits.MinCurrent = value.VCVMinCurrent;
                }
            }

            /// <summary>
            /// These bounds are only stored and exposed, not applied.
            /// </summary>
            private struct LimitsSet
            {
                public SIBounds<Current> Demand;
                public SIBounds<Frequency> Freq;
                public SIBounds<uint> PressLockedTo;
                public SIBounds<double> OnPercent;
                public SIBounds<double> PTerm;
                public SIBounds<double> ITerm;
                public SIBounds<double> DTerm;
                public SIBounds<Current> MinCurrent;
            }

            /// <summary>
            /// Get the limits for the PWM demand current
            /// </summary>
            public SIBounds<Current> DemandLimit
            {
                get
                {
                    return m_Limits.Demand;
                }
            }

            /// <summary>
            /// Get the limits for the PWM lock to pressure value
            /// </summary>
            public SIBounds<uint> PressLockToLimit
            {
                get
                {
                    return m_Limits.PressLockedTo;
                }
            }

            /// <summary>
            /// Get the limits for the PWM on percent value
            /// </summary>
            public SIBounds<double> OnPercentLimit
            {
                get
                {
                    return m_Limits.OnPercent;
                }
            }

            /// <summary>
            /// Get the limits for the PWM P term value
            /// </summary>
            public SIBounds<double> PTermLimit
            {
                get
                {
                    return m_Limits.PTerm;
                }
            }

            /// <summary>
            /// Get the limits for the PWM I term value
            /// </summary>
            public SIBounds<double> ITermLimit
            {
                get
                {
                    return m_Limits.ITerm;
                }
            }

            /// <summary>
            /// Get the limits for the PWM D term value
            /// </summary>
            public SIBounds<double> DTermLimit
            {
                get
                {
                    return m_Limits.DTerm;
                }
            }

            /// <summary>
            /// Get the limits for the PWM frequency value
            /// </summary>
            public SIBounds<Frequency> FrequencyLimit
            {
                get
                {
                    return m_Limits.Freq;
                }
            }

            /// <summary>
            /// Get the limits for the minimum current value
            /// </summary>
            public SIBounds<Current> MinCurrentLimit
            {
                get
                {
                    return m_Limits.MinCurrent;
                }
            }

            /// <summary>
            /// Get VCV current value
            /// This is a read only value
            /// </summary>
            public Current current
            {
                get
                {
                    return m_Current;
                }
                internal set
                {
                    m_Current = value;
                }
            }

            /// <summary>
            /// Get the VCV actual current value
            /// </summary>
            /// <returns>true of retrieved successfully</returns>
            public bool RdCurrent()
            {
                double value = 0;
                if (m_acb1.TalkToDevice(13, "VCV current", out value) == true)
                {
                    // Unlike PCV, VCV replaces the stored object on every read, so an older
                    // reference keeps the previous value.
                    m_Current = new Current(value, Current.Units.Amps);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Set event seletion mode
            /// </summary>
            public uint PressLockedTo
            {
                get { return m_PressLockedTo; }
                set
                {
                    // "##" sends 0 as an empty payload.
                    if (m_acb1.TalkToDevice(56, "VCV lock to digital input", value.ToString("##")) == true)
                    {
                        m_PressLockedTo = value;
                    }
                }
            }

            /// <summary>
            /// Set the minihum current preferred by the controller
            /// </summary>
            public Current MinCurrent
            {
                get { return m_MinCurrent; }
                set
                {
                    double SendValue = value.GetValueAs(Current.Units.Amps);
                    // The minimum current is sent with two decimals, so 0.125 A goes out as
                    // "0.13".
                    if (m_acb1.TalkToDevice(58, "VCV min current", SendValue.ToString("#.##")) == true)
                    {
                        m_MinCurrent = value;
                    }
                }
            }

            /// <summary>
            /// Set the PWM frequency
            /// </summary>
            public Frequency Frequency
            {
                get { return m_Frequency; }
                set
                {
                    double SendValue = value.GetValueAs(Frequency.Units.hertz);
                    if (m_acb1.TalkToDevice(61, "VCV frequency", SendValue.ToString("####")) == true)
                    {
                        m_Frequency = value;
                    }
                }
            }

            /// <summary>
            /// Set PWM on % of duty cycle
            /// </summary>
            public double OnPercent
            {
                get { return m_OnPercent; }
                set
                {
                    if (m_acb1.TalkToDevice(63, "VCV On percent", value.ToString("##.#")) == true)
                    {
                        m_OnPercent = value;
                    }
                }
            }

            /// <summary>
            /// Actuator current
            /// </summary>
            public Current Demand
            {
                get { return m_Demand; }
                set
                {
                    double SendValue = value.GetValueAs(Current.Units.Amps);
                    // The demand is sent with three decimals in amps.
                    if (m_acb1.TalkToDevice(65, "VCV current", SendValue.ToString("#.###")) == true)
                    {
                        m_Demand = value;
                    }
                }
            }

            /// <summary>
            /// Current P term gain
            /// </summary>
            public double PTerm
            {
                get { return m_PTerm; }
                set
                {
                    if (m_acb1.TalkToDevice(68, "VCV P Term", value.ToString("###.##")) == true)
                    {
                        m_PTerm = value;
                    }
                }
            }

            /// <summary>
            /// Current I term gain
            /// </summary>
            public double ITerm
            {
                get { return m_ITerm; }
                set
                {
                    if (m_acb1.TalkToDevice(69, "VCV I Term", value.ToString("###.##"))  == true)
                    {
                        m_ITerm = value;
                    }
                }
            }

            /// <summary>
            /// Current D term gain
            /// </summary>
            public double DTerm
            {
                get { return m_DTerm; }
                set
                {
                    if(m_acb1.TalkToDevice(70, "VCV D Term", value.ToString("###.##"))  == true)
                    {
                        m_DTerm = value;
                    }
                }
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_IO
        {
            /// <summary>
            /// All three digital arrays are sized from this value, and ReadFeedbackImage reads this
            /// many input fields.
            /// </summary>
            private const int _NumDig = 10;
            private ACB1 m_acb1;
            private ACB1.ACB1_IO.LimitsSet m_Limits;

            /// <summary>
            /// local object holder for the Feedback format which is one of the following:-
            /// 0 : Short format (<5,11P,13C/W,15P,16P,17P,18P,19P,24z,40,4e,53h,55m,59m,5Am,5Cm,5Dm,5Em,60m,61m,62m,63m,64m,65m,66m,67m,68m,69m,6Ah,6Bm,6Cm,6Dm,6Em,6Fm,70m,71m,72m,75m,76m,78m,79m,7Am,7Bm,7Cm,80m,81m,82m,83m,84m,86m,87m,88m,89m,8Am,8Bm,8Cm,8Dm,8Em,90m,91m,95m,96m,99m,9Am,9Bm,9Cm,9Dm,9Em,9Fm,a0m,9Fm,a0m,a1m,a2m,a3m,a4m,a5m,a6m,a7m,a8m,a9m,aam,abm,acm,ad.bcm,ae.bcm,b0m,b1m,b2m,b3m,b5m,b4m,b7m,b9m,bdm,bem,bfm>)
            /// 1 : Long  format (<5,11P,13C/W,9,15P,16P,17P,18P,19P,24z,40,25m,27m,28m,40,4adm,4ade,53h,55m,59m,5Am,5Cm,5Dm,5Em,60m,61m,62m,63m,64m,65m,66m,67m,68m,69m,6Ah,6Bm,6Cm,6Dm,6Em,6Fm,70m,71m,72m,75m,76m,78m,79m,7Am,7Bm,7Cm,80m,81m,82m,83m,84m,86m,87m,88m,89m,8Am,8Bm,8Cm,8Dm,8Em,90m,91m,95m,96m,99m,9Am,9Bm,9Cm,9Dm,9Em,9Fm,a0m,9Fm,a0m,a1m,a2m,a3m,a4m,a5m,a6m,a7m,a8m,a9m,aam,abm,acm,ad.bcm,ae.bcm,b0m,b1m,b2m,b3m,b5m,b4m,b7m,b9m,bdm,bem,bfm>)
            /// </summary>
            private uint m_AnalogueInFeedback;

            /// <summary>
            /// local object holder PWM Frequency setting for the digital output Dig2
            /// This is a read only value
            /// </summary>
            private Frequency m_Dig2_PWMFreq;

            /// <summary>
            /// local object holder Latch mode for all digital input sensses
            /// This is a read only value
            /// </summary>
            private bool[] m_DigitalIn = new bool[_NumDig];
            /// <summary>
            /// Output enable for each of the digital out lines
            /// This is a read only value
            /// </summary>
            private bool[] m_DigitalOut = new bool[_NumDig];
            /// <summary>
            /// Latch mode for each of the digital input channels
            /// This is a read only value
            /// </summary>
            private byte[] m_DigitalInLatchMode = new byte[_NumDig];

            /// <summary>
            /// ACB1_IO management class. Constructor
            /// </summary>
            /// <param name="portnum"></param>
            public ACB1_IO(ACB1 parent) { m_acb1 = parent; ;}
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_IO() { throw new NotSupportedException("Do not use ACB1_IO directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_Dig2_PWMFreq = value.Dig2_PWMFreq;
                    for (int Idx = 0; Idx < _NumDig; Idx++)
                    {
                        m_DigitalIn[Idx] = false;                                       // make all pins inputs
                        m_DigitalOut[Idx] = false;                                      // make all pins inputs
                        m_DigitalInLatchMode[Idx] = 0;
                    }
                    m_AnalogueInFeedback = 0;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.Dig2_PWMFreq = value.Dig2_PWMFreq;
                    m_Limits.AnalogueInFeedback = value.AnalogueInFeedback;
                    m_Limits.DigitalInLatchMode = value.DigitalInLatchMode;
                }
            }

            private struct LimitsSet
            {
                public SIBounds<Frequency> Dig2_PWMFreq;
                public SIBounds<uint> AnalogueInFeedback;
                public SIBounds<uint> DigitalInLatchMode;
            }

            /// <summary>
            /// Get the limits for calling the PWM function
            /// </summary>
            public SIBounds<Frequency> Dig2_PWMFreqLimit
            {
                get
                {
                    return m_Limits.Dig2_PWMFreq;
                }
            }

            /// <summary>
            /// Get the limits for calling the analogue feedback function
            /// </summary>
            public SIBounds<uint> AnalogueInFeedbackLimit
            {
                get
                {
                    return m_Limits.AnalogueInFeedback;
                }
            }

            /// <summary>
            /// Get the limits for calling the digital input latch mode function
            /// </summary>
            public SIBounds<uint> DigitalInLatchModeLimit
            {
                get
                {
                    return m_Limits.DigitalInLatchMode;
                }
            }

            /// <summary>
            /// The 10 digital input values
            /// </summary>
            public bool[] DigitalIn
            {
                get
                {
                    return m_DigitalIn;
                }
                set
                {
                    m_DigitalIn = value;
                }
            }

            /// <summary>
            /// Update the device object property
            /// </summary>
            /// <param name="Chan"></param>
            /// <param name="value"></param>
            /// <returns></returns>
            public bool SetDigitalIn(uint Chan, bool value)
            {
                // Chan is 0-based here, unlike SetDigitalOut and SetDigitalInLatchMode, where 0
                // means every channel.
                if(Chan < m_DigitalIn.Length)
                {
                    m_DigitalIn[Chan] = value;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// ReadFeedbackImage uses this length to decide how many input fields to consume.
            /// </summary>
            public int DigInLength{ get { return m_DigitalIn.Length; } }

            /// <summary>
            /// Read the value of the digital inputs
            /// </summary>
            /// <returns>true if the input values have been updated</returns>
            public bool ReadDigitalIn()
            {
                byte[] RxFrame = null;
                if (m_acb1.TalkToDevice(5, "Read digital inputs", "", out RxFrame) == true)    // read back the digital inputs
                {
                    string RxPayload = System.Text.Encoding.ASCII.GetString(RxFrame);       // get the controller response
                    if(SetDigitalIn(RxPayload) == true)
                    {
                        return true;
                    }
                }
                return false;
            }

            internal bool SetDigitalIn(string str)
            {
                string[] strElements = str.Split(new char[] { ',' });               // split out the text string values
                // Parsing stops at whichever runs out first, the 10 inputs or the received fields.
                // Missing trailing fields leave those inputs unchanged.
                for (int Idx = 0; (Idx < m_DigitalIn.GetLength(0)) && (Idx < strElements.Count()); Idx++)                     // each output value is seperated by a comma
                {
                    if(strElements[Idx] == "1")
                    {
                        m_DigitalIn[Idx] = true;                                      // convert to boolean
                    }
                    else if (strElements[Idx] == "0")
                    {
                        m_DigitalIn[Idx] = false;                                      // convert to boolean
                    }
                    else
                    {
                        // An element that is neither "1" nor "0" stops the parse with false, and
                        // the inputs before it have already been updated.
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// the digital output values
            /// This is a read only value
            /// </summary>
            public bool[] DigitalOut
            {
                get
                {
                    return m_DigitalOut;
                }
            }

            /// <summary>
            /// Update the device object property
            /// </summary>
            /// <param name="Chan"></param>
            /// <param name="On"></param>
            /// <returns></returns>
            public bool SetDigitalOut(int Chan, bool On)
            {
                if (m_DigitalOut.Length >= Chan)
                {
                    // Channels are numbered from 1. Channel 0 sets every output to the same state
                    // before the whole set is written.
                    if (Chan == 0)
                    {
                        for (Chan = 0; Chan < m_DigitalOut.Length; Chan++)
                        {
                            m_DigitalOut[Chan] = On;
                        }
                    }
                    else
                    {
                        m_DigitalOut[Chan - 1] = On;
                    }
                    // The local array is updated before the write, so it keeps the new state even
                    // if the device does not accept it.
                    return WrtDigitalOut();
                }
                return false;
            }

            /// <summary>
            /// Set the digital output
            /// </summary>
            /// <returns>true on success</returns>
            private bool WrtDigitalOut()
            {
                string TxPayload = null;
                // Every channel is sent each time, as "channel,state," pairs. For example:
                // "1,0,2,<freq>,3,1,...".
                for (int Chan = 1; Chan <= m_DigitalOut.Length; Chan++)
                {
                    // Channel 2 carries the stored PWM frequency in place of an on/off state, so
                    // its entry in m_DigitalOut is never sent.
                    if(Chan == 2) // Digital 2 is user as PWM 
                    {
                        TxPayload += string.Format("{0},{1:0.00},", Chan, m_Dig2_PWMFreq.GetValueAs(Frequency.Units.hertz));
                    }
                    else if (m_DigitalOut[Chan - 1] == true)
                    {
                        TxPayload += string.Format("{0},1,", Chan);
                    }
                    else
                    {
                        TxPayload += string.Format("{0},0,", Chan);  // preceded by a channel select command
                    }
                }

                if (m_acb1.TalkToDevice(55, "Digital outputs ", TxPayload) == false)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Latch high or low state of data inputs mask
            /// </summary>
            public byte[] DigitalInLatchMode
            {
                get
                {
                    return m_DigitalInLatchMode;
                }
            }
            /// <summary>
            /// Set the latch sense mode on a digital input line
            /// </summary>
            /// <param name="Chan">channel number - zero will set all channels</param>
            /// <param name="Mode">a bit mask 0x01:LowEdge, 0x10:HighEdge</param>
            /// <returns>true if the Tx Frame echoed back sucessfully</returns>
            public bool SetDigitalInLatchMode(uint Chan, byte Mode)
            {
                if (Chan <= m_DigitalInLatchMode.Length)
                {
                    // Channel 0 applies the mode to every input. Otherwise the channel number is
                    // 1-based.
                    if (Chan == 0)
                    {
                        for (uint Idx = 0; Idx < m_DigitalInLatchMode.Length; Idx++)
                        {
                            m_DigitalInLatchMode[Idx] = Mode;
                        }
                    }
                    else
                    {
                        m_DigitalInLatchMode[Chan - 1] = Mode;
                    }

                    string TxPayload = null;
                    TxPayload = string.Format("{0},{1}", Chan, Mode);
                    if (m_acb1.TalkToDevice(59, "Digital outputs ", TxPayload) == true)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// read or set the analogue in 0-10v feedback image data format
            /// </summary>
            public uint AnalogueInFeedback
            {
                get { return m_AnalogueInFeedback; }
                set
                {
                    if (m_acb1.TalkToDevice(91, "Analogue In Feedback format", value.ToString("#")) == true)
                    {
                        m_AnalogueInFeedback = value;
                    }
                }
            }

            /// <summary>
            /// Digital output 2 PWM frequency
            /// </summary>
            public Frequency Dig2_PWMFreq
            {
                get { return m_Dig2_PWMFreq; }
                set
                {
                    double SendValue = value.GetValueAs(Frequency.Units.hertz);
                    // The frequency is sent as whole hertz.
                    if (m_acb1.TalkToDevice(95, "Dig2_PWM Frequency value", SendValue.ToString("#####")) == true)
                    {
                        m_Dig2_PWMFreq = value;
                    }
                }
            }

        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Piezo
        {
            private ACB1 m_acb1;
            private ACB1.ACB1_Piezo.LimitsSet m_Limits;

            /// <summary>
            /// local object holder for the Piezo maximum charge voltage
            /// </summary>
            private Voltage m_MaxChargeVolts;
            /// <summary>
            /// local object holder for the Piezo maximum charge current
            /// </summary>
            private Current m_ChargeCurrent;
            /// <summary>
            /// local object holder for the Piezo charge time-out value
            /// </summary>
            private Time m_ChargeTout;

            /// <summary>
            /// ACB1_Piezo management class. Constructor
            /// </summary>
            /// <param name="portnum">DevAPI virtual device channel handle</param>
            public ACB1_Piezo(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Piezo() { throw new NotSupportedException("Do not use ACB1_Piezo directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_ChargeCurrent = new Current (0, Current.Units.Amps);          // local object holder for current value
                    m_ChargeTout = new Time(0, Time.Units.MicroSeconds);                   // local object holder for time value
                    m_MaxChargeVolts = value.PiezoMaxChargeVolts;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.ChargeCurrent = value.PiezoChargeCurrent;
                    m_Limits.MaxChargeVolts = value.PiezoMaxChargeVolts;
                    m_Limits.ChargeTout = value.PiezoChargeTout;
                }
            }

            private struct LimitsSet
            {
                public SIBounds<Voltage> MaxChargeVolts;
                public SIBounds<Current> ChargeCurrent;
                public SIBounds<Time> ChargeTout;
            }

            /// <summary>
            /// Get the limits for the piezo maximum charge current value
            /// </summary>
            public SIBounds<Current> ChargeCurrentLimit
            {
                get
                {
                    return m_Limits.ChargeCurrent;
                }
            }

            /// <summary>
            /// Get the limits for the Piezo maximum charge voltage value
            /// </summary>
            public SIBounds<Voltage> MaxChargeVoltsLimit
            {
                get
                {
                    return m_Limits.MaxChargeVolts;
                }
            }

            /// <summary>
            /// Get the limits for the Piezo charge time-out value
            /// </summary>
            public SIBounds<Time> ChargeToutLimit
            {
                get
                {
                    return m_Limits.ChargeTout;
                }
            }

            /// <summary>
            /// maximum charge voltage allowed to be applied to the piezo crystal
            /// </summary>
            public Voltage MaxChargeVolts
            {
                get { return m_MaxChargeVolts; }
                set
                {
                    double SendValue = value.GetValueAs(Voltage.Units.Volts);
                    // The maximum voltage is sent with one decimal.
                    if (m_acb1.TalkToDevice(78, "Piezo max charge voltage", SendValue.ToString("##.#")) == true)
                    {
                        m_MaxChargeVolts = value;
                    }
                }
            }
            /// <summary>
            /// maximum charge current permitted to flow in the piezo crystal charger
            /// </summary>
            public Current ChargeCurrent
            {
                get { return m_ChargeCurrent; }
                set
                {
                    double SendValue = value.GetValueAs(Current.Units.Amps);
                    if (m_acb1.TalkToDevice(79, "Piezo charge current", SendValue.ToString("##.#")) == true)
                    {
                        m_ChargeCurrent = value;
                    }
                }
            }

            /// <summary>
            /// time-out duration for a crystal charging event (if time out before max volts is reached, discharge mode )
            /// </summary>
            public Time ChargeTout
            {
                get { return m_ChargeTout; }
                set
                {
                    double SendValue = value.GetValueAs(Time.Units.MicroSeconds);
                    // The timeout is sent in whole microseconds.
                    if (m_acb1.TalkToDevice(80, "Piezo charge time out", SendValue.ToString("###")) == true)
                    {
                        m_ChargeTout = value;
                    }
                }
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Cable
        {
            private ACB1 m_acb1;
            /// <summary>
            /// local object holder for the Cable Voltage value. Values hou 4v-8v, but open circuit is about 20v
            /// </summary>
            private Voltage m_Volts;
            /// <summary>
            /// local object holder for the Cable identifier number
            /// </summary>
            private uint m_ID;

            /// <summary>
            /// ACB1_Cable management class. Constructor
            /// </summary>
            /// <param name="parent">Controlling ACB</param>
            public ACB1_Cable(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Cable() { throw new NotSupportedException("Do not use ACB1_Cable directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_ID = value.CableID;
                    m_Volts.SetValueTo(0, Voltage.Units.Volts);
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                }
            }

            /// <summary>
            /// Actual cable voltage check that the cable is always well connected.
            /// This is a read only value
            /// </summary>
            public Voltage Volts
            {
                get { return m_Volts; }
                internal set { m_Volts = value; }
            }
            /// <summary>
            /// Sets the Cable volts object property 
            /// </summary>
            /// <returns></returns>
            public bool ReadVoltage()
            {
                double value;
                // Voltage is written into the existing object, so references to Volts see the new
                // reading.
                if (m_acb1.TalkToDevice(12, "Cable voltage", out value) == true)
                {
                    m_Volts.SetValueTo(value, Voltage.Units.Volts);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Cable ID
            /// This is a read only value
            /// </summary>
            public uint ID
            {
                get { return m_ID; }
                internal set { m_ID = value; }
            }

            /// <summary>
            /// Queries the implanted solenoid identifier, sets the property object
            /// </summary>
            /// <returns></returns>
            public bool ReadID()
            {
                uint value;
                // Only a non-negative integer reply is accepted as the cable ID.
                if (m_acb1.TalkToDevice(15, "Cable ID", out value) == true)
                {
                    m_ID = value;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Tank
        {
            private ACB1 m_acb1;
            private ACB1.ACB1_Tank.LimitsSet m_Limits;

            /// <summary>
            /// local object holder for the fuel temperature
            /// </summary>
            private Temperature m_FuelTemp;

            /// <summary>
            /// ACB1_Tank management class. Constructor
            /// </summary>
            /// <param name="portnum">DevAPI virtual device channel handle</param>
            public ACB1_Tank(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Tank() { throw new NotSupportedException("Do not use ACB1_Tank directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_FuelTemp.SetValueTo(0, Temperature.Units.degC);              // locally held object for the tank temperature
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.FuelTemperature = value.FuelTemperature;
                }
            }

            private struct LimitsSet
            {
                public SIBounds<Temperature> FuelTemperature;
            }

            /// <summary>
            /// Get the limits for calling the fuel temperature function
            /// </summary>
            public SIBounds<Temperature> FuelTemperature
            {
                get
                {
                    return m_Limits.FuelTemperature;
                }
            }

            /// <summary>
            /// The tank fuel temperature
            /// This is a read only value
            /// </summary>
            public Temperature FuelTemp
            {
                get { return m_FuelTemp; }
                internal set { m_FuelTemp = value; }
            }

            /// <summary>
            /// value of fuel temperature
            /// </summary>
            /// <returns></returns>
            public bool RdFuelTemp()
            {
                double value;
                // A failed read leaves FuelTemp unchanged.
                if (m_acb1.TalkToDevice(10, "Read Temperature", out value) == false)
                {
                    value = 0;
                    return false;
                }
                m_FuelTemp.SetValueTo(value, Temperature.Units.degC);
                return true;
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_PCV
        {
            private ACB1 m_acb1;
            private ACB1.ACB1_PCV.LimitsSet m_Limits;

            /// <summary>
            /// local object holder for the PCV demand current
            /// </summary>
            private Current m_Demand;
            /// <summary>
            /// local object holder for the PCV measured current
            /// </summary>
            private Current m_Current;
            /// <summary>
            /// local object holder for the PCV PWM frequency
            /// </summary>
            private Frequency m_Frequency;
            /// <summary>
            /// local object holder for the PCV PWM event pressure locked to
            /// </summary>
            private uint m_PressLockedTo;
            /// <summary>
            /// local object holder for the PCV PWM On % of duty cycle
            /// </summary>
            private double m_OnPercent;
            /// <summary>
            /// local object holder for the PCV P gain
            /// </summary>
            private double m_PTerm;
            /// <summary>
            /// local object holder for the PCV I gain
            /// </summary>
            private double m_ITerm;
            /// <summary>
            /// local object holder for the PCV D gain
            /// </summary>
            private double m_DTerm;

            /// <summary>
            /// ACB1_PCV management class. Constructor
            /// </summary>
            /// <param name="parent">Owningn Device</param>
            public ACB1_PCV(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_PCV() { throw new NotSupportedException("Do not use ACB1_PCV directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_Demand = new Current(0, Current.Units.Amps);                  // locally held object for the current value
                    m_Current = new Current(0, Current.Units.Amps);                 // locally held object for the current value
                    m_OnPercent = 0;
                    m_Frequency = value.PCVFrequency;
                    m_PressLockedTo = value.PCVPressLockedTo;
                    m_PTerm = value.PCVPTerm;
                    m_ITerm = value.PCVITerm;
                    m_DTerm = value.PCVDTerm;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.Demand = value.PCVCurrentDemand;
                    m_Limits.Freq = value.PCVFrequency;
                    m_Limits.PressLockedTo = value.PCVPressLockedTo;
                    m_Limits.OnPercent = value.PCVOnPercent;
                    m_Limits.PTerm = value.PCVPTerm;
                    m_Limits.ITerm = value.PCVITerm;
                    m_Limits.DTerm = value.PCVITerm; // not a bug (always the same as I term)
                }
            }

            /// <summary>
            /// These bounds are only stored and exposed, not applied.
            /// </summary>
            private struct LimitsSet
            {
                public SIBounds<Current> Demand;
                public SIBounds<Frequency> Freq;
                public SIBounds<uint> PressLockedTo;
                public SIBounds<double> OnPercent;
                public SIBounds<double> PTerm;
                public SIBounds<double> ITerm;
                public SIBounds<double> DTerm;
            }

            /// <summary>
            /// Get the limits for the PWM demand current
            /// </summary>
            public SIBounds<Current> DemandLimit
            {
                get
                {
                    return m_Limits.Demand;
                }
            }

            /// <summary>
            /// Get the limits for the PWM lock to pressure value
            /// </summary>
            public SIBounds<uint> PressLockToLimit
            {
                get
                {
                    return m_Limits.PressLockedTo;
                }
            }

            /// <summary>
            /// Get the limits for the PWM on percent value
            /// </summary>
            public SIBounds<double> OnPercentLimit
            {
                get
                {
                    return m_Limits.OnPercent;
                }
            }

            /// <summary>
            /// Get the limits for the PWM P term value
            /// </summary>
            public SIBounds<double> PTermLimit
            {
                get
                {
                    return m_Limits.PTerm;
                }
            }

            /// <summary>
            /// Get the limits for the PWM I term value
            /// </summary>
            public SIBounds<double> ITermLimit
            {
                get
                {
                    return m_Limits.ITerm;
                }
            }

            /// <summary>
            /// Get the limits for the PWM D term value
            /// </summary>
            public SIBounds<double> DTermLimit
            {
                get
                {
                    return m_Limits.DTerm;
                }
            }

            /// <summary>
            /// Get the limits for the PWM frequency value
            /// </summary>
            public SIBounds<Frequency> FrequencyLimit
            {
                get
                {
                    return m_Limits.Freq;
                }
            }

            /// <summary>
            /// Get PCV current value
            /// This is a read only value
            /// </summary>
            public Current current
            {
                get
                {
                    return m_Current;
                }
                internal set
                {
                    m_Current = value;
                }
            }

            /// <summary>
            /// Get the PCV actual current value
            /// </summary>
            /// <returns>true of retrieved successfully</returns>
            public bool RdCurrent()
            {
                double value = 0;
                if (m_acb1.TalkToDevice(14, "PCV current", out value) == true)
                {
                    // Unlike VCV, this writes into the existing object.
                    m_Current.SetValueTo(value, Current.Units.Amps);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Set event seletion mode
            /// </summary>
            public uint PressLockedTo
            {
                get { return m_PressLockedTo; }
                set
                {
                    if (m_acb1.TalkToDevice(57, "PCV lock to digital input", value.ToString("##")) == true)
                    {
                        m_PressLockedTo = value;
                    }
                }
            }

            /// <summary>
            /// Set the PWM frequency
            /// </summary>
            public Frequency Frequency
            {
                get { return m_Frequency; }
                set
                {
                    double SendValue = value.GetValueAs(Frequency.Units.hertz);
                    if (m_acb1.TalkToDevice(62, "PCV frequency", SendValue.ToString("####")) == true)
                    {
                        m_Frequency = value;
                    }
                }
            }

            /// <summary>
            /// Set PWM on % of duty cycle
            /// </summary>
            public double OnPercent
            {
                get { return m_OnPercent; }
                set
                {
                    if (m_acb1.TalkToDevice(64, "PCV On percent", value.ToString("##.#")) == true)
                    {
                        m_OnPercent = value;
                    }
                }
            }

            /// <summary>
            /// Actuator current
            /// </summary>
            public Current Demand
            {
                get { return m_Demand; }
                set
                {
                    double SendValue = value.GetValueAs(Current.Units.Amps);
                    // The demand is sent with three decimals in amps.
                    if (m_acb1.TalkToDevice(66, "PCV current", SendValue.ToString("#.###")) == true)
                    {
                        m_Demand = value;
                    }
                }
            }

            /// <summary>
            /// Current P term gain
            /// </summary>
            public double PTerm
            {
                get { return m_PTerm; }
                set
                {
                    // The P term is sent with two decimals and drops leading zeros, so 0.5 goes
                    // out as ".5".
                    if (m_acb1.TalkToDevice(72, "PCV P Term", value.ToString("#.##")) == true)
                    {
                        m_PTerm = value;
                    }
                }
            }

            /// <summary>
            /// Current I term gain
            /// </summary>
            public double ITerm
            {
                get { return m_ITerm; }
                set
                {
                    if (m_acb1.TalkToDevice(73, "PCV I Term", value.ToString("###.##"))  == true)
                    {
                        m_ITerm = value;
                    }
                }
            }

            /// <summary>
            /// Current D term gain
            /// </summary>
            public double DTerm
            {
                get { return m_DTerm; }
                set
                {
                    if (m_acb1.TalkToDevice(74, "PCV D Term", value.ToString("###.##"))  == true)
                    {
                        m_DTerm = value;
                    }
                }
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Coil
        {
            private ACB1 m_acb1;
            private ACB1.ACB1_Coil.LimitsSet m_Limits;
            /// <summary>
            /// local object holder for the Coil solenoind peak current level
            /// </summary>
            private Current m_PeakCurrent;
            /// <summary>
            /// local object holder for Coil solenoid hold current
            /// </summary>
            private Current m_HoldCurrent;
            /// <summary>
            /// local object holder for the Coil solenoid peak current duration
            /// </summary>
            private Time m_PeakDuration;

            /// <summary>
            /// ACB1_Coil management class. Constructor
            /// </summary>
            /// <param name="parent"></param>
            public ACB1_Coil(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Coil() { throw new NotSupportedException("Do not use ACB1_Coil directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    m_PeakCurrent.SetValueTo(0, Current.Units.Amps);
                    m_HoldCurrent.SetValueTo(0, Current.Units.Amps);
                    m_PeakDuration.SetValueTo(0, Time.Units.MicroSeconds);
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                    m_Limits.PeakCurrent = value.CoilPeakCurrent;
                    m_Limits.HoldCurrent = value.CoilHoldCurrent;
                    m_Limits.PeakDuration = value.CoilPeakDuration;
                }
            }

            /// <summary>
            /// These bounds are only stored and exposed, not applied.
            /// </summary>
            private struct LimitsSet
            {
                public SIBounds<Current> PeakCurrent;
                public SIBounds<Current> HoldCurrent;
                public SIBounds<Time> PeakDuration;
            }

            /// <summary>
            /// Get the limits for the coil peak current value
            /// </summary>
            public SIBounds<Current> PeakCurrentLimit
            {
                get
                {
                    return m_Limits.PeakCurrent;
                }
            }

            /// <summary>
            /// Get the limits for the coil hold current value
            /// </summary>
            public SIBounds<Current> HoldCurrentLimit
            {
                get
                {
                    return m_Limits.HoldCurrent;
                }
            }

            /// <summary>
            /// Get the limits for the coil peak current duration value
            /// </summary>
            public SIBounds<Time> PeakDurationLimit
            {
                get
                {
                    return m_Limits.PeakDuration;
                }
            }


            /// <summary>
            /// peak coil current
            /// </summary>
            public Current PeakCurrent
            {
                get { return m_PeakCurrent; }
                set
                {
                    double SendValue = value.GetValueAs(Current.Units.Amps);
                    // The peak current is sent with one decimal in amps. The stored value changes
                    // only when the device accepts it.
                    if (m_acb1.TalkToDevice(81, "Coil peak current", SendValue.ToString("##.#")) == true)
                    {
                        m_PeakCurrent = value;
                    }
                }
            }
            /// <summary>
            /// Holding current value
            /// </summary>
            public Current HoldCurrent
            {
                get { return m_HoldCurrent; }
                set
                {
                    double SendValue = value.GetValueAs(Current.Units.Amps);
                    if (m_acb1.TalkToDevice(82, "Coil hold current", SendValue.ToString("##.#")) == true)
                    {
                        m_HoldCurrent = value;
                    }
                }
            }
            /// <summary>
            /// Peak current sustain duration
            /// </summary>
            public Time PeakDuration
            {
                get { return m_PeakDuration; }
                set
                {
                    double SendValue = value.GetValueAs(Time.Units.MicroSeconds);
                    // The duration is sent as whole microseconds.
                    if (m_acb1.TalkToDevice(83, "Coil peak duration", SendValue.ToString("####")) == true)
                    {
                        m_PeakDuration = value;
                    }
                }
            }
        }

        /// <summary>
        /// Contains the physical device data interface
        /// </summary>
        public class ACB1_Status
        {
            private ACB1 m_acb1;
            /// <summary>
            /// local object holder for the device setpoint controller message description
            /// </summary>
            private string m_StatusMessage;
            /// <summary>
            /// local object holder for the device power on reset complete status
            /// </summary>
            private bool m_ResetComplete;
            /// <summary>
            /// local object holder for the device status spare bit value
            /// </summary>
            private bool m_SpareBit6;
            /// <summary>
            /// local object holder for the device status motor current not balance
            /// </summary>
            private bool m_MotorOverCurrent;
            /// <summary>
            /// local object holder for the device status PCV current not balance
            /// </summary>
            private bool m_PCVOverCurrent;
            /// <summary>
            /// local object holder for the device status VCV current not balance
            /// </summary>
            private bool m_VCVOverCurrent;
            /// <summary>
            /// local object holder for the device status measured rail pressure out of bounds
            /// </summary>
            private bool m_RailPressFBError;
            /// <summary>
            /// local object holder for the device status measured injector voltage out of bounds
            /// </summary>
            private bool m_InjVoltError;
            /// <summary>
            /// local object holder for the device status measured injector voltage supply type changed mode
            /// </summary>
            private bool m_InjTypeChanged;
            /// <summary>
            /// local object holder for the device status allows a status change to be announced
            /// </summary>
            private bool m_Clear;

            /// <summary>
            /// ACB1_Status management class. Constructor
            /// </summary>
            /// <param name="portnum">DevAPI virtual device channel handle</param>
            public ACB1_Status(ACB1 parent) { m_acb1 = parent; }
            /// <summary>
            /// No default constuctor
            /// </summary>
            private ACB1_Status() { throw new NotSupportedException("Do not use ACB1_Status directly"); }

            /// <summary>
            /// Sets the default parameter values for the object
            /// </summary>
            internal ACB1_Defaults Defaults
            {
                set
                {
                    // locally held object for the business text message
                    m_StatusMessage = "";
                    // read back feedback of the actuator power on reset state
                    m_ResetComplete = false;
                    // spare bits are used internally by the manufacturer, but not accessable to the user
                    m_SpareBit6 = false;
                    // read back feedback of the motor actuator current level not within bounds
                    m_MotorOverCurrent = false;
                    // read back feedback of the PCV actuator current level not within bounds
                    m_PCVOverCurrent = false;
                    // read back feedback of the VCV actuator current level not within bounds
                    m_VCVOverCurrent = false;
                    // read back fedback of the rail pressure level not within bounds
                    m_RailPressFBError = false;
                    // read back fedback of the injector voltage not within bounds
                    m_InjVoltError = false;
                    m_InjTypeChanged = false;
                    m_Clear = true;
                }
            }

            /// <summary>
            /// loads the access limits for the osbject
            /// </summary>
            internal ACB1_Limits Limits
            {
                set
                {
                }
            }
            /// <summary>
            /// Returns the power on state of the device active controllers (read only)
            /// This is a read only value
            /// </summary>
            public bool ResetComplete
            {
                get
                {
                    return m_ResetComplete;
                }
            }

            /// <summary>
            /// Returns the spare bit state
            /// This is a read only value
            /// </summary>
            public bool SpareBit6
            {
                get
                {
                    return m_SpareBit6;
                }
            }

            /// <summary>
            /// Returns the motor coil current state
            /// This is a read only value
            /// </summary>
            public bool MotorOverCurrent
            {
                get
                {
                    return m_MotorOverCurrent;
                }
            }

            /// <summary>
            /// Returns the PCV coil current state
            /// This is a read only value
            /// </summary>
            public bool PCVOverCurrent
            {
                get
                {
                    return m_PCVOverCurrent;
                }
            }

            /// <summary>
            /// Returns the VCV coil current state
            /// This is a read only value
            /// </summary>
            public bool VCVOverCurrent
            {
                get
                {
                    return m_VCVOverCurrent;
                }
            }

            /// <summary>
            /// Returns the Rail pressure state
            /// This is a read only value
            /// </summary>
            public bool RailPressFBError
            {
                get
                {
                    return m_RailPressFBError;
                }
            }

            /// <summary>
            /// Returns the Injection power supply state
            /// This is a read only value
            /// </summary>
            public bool InjVoltError
            {
                get
                {
                    return m_InjVoltError;
                }
            }

            /// <summary>
            /// Returns the power supply type current state
            /// This is a read only value
            /// </summary>
            public bool InjTypeChanged
            {
                get
                {
                    return m_InjTypeChanged;
                }
            }

            /// <summary>
            /// Reads all Status bits into the device property object
            /// </summary>
            public bool ReadStatus()
            {
                byte[] RxFrame = null;
                if (m_acb1.TalkToDevice(3, "Read status", "", out RxFrame) == true)
                {
                    string RxPayload = System.Text.Encoding.ASCII.GetString(RxFrame);
                    // The device sends the status as two hex characters with a ',' after the
                    // first. Removing index 2 turns "2,A," into "2A,", and that still has to have
                    // length 2 to pass SetStatus.
                    string Temp = RxPayload.Remove(2, 1); // DESIGN ERROR Status format is <2A>, <01> a comma is added for non-standard but inconsequne formart reasons
                    if (SetStatus(Temp) == true)
                    {
                        return true;
                    }
                }
                return false;
            }

            public bool SetStatus(string HexString)
            {
                // Only a two-char string is decoded. Anything else leaves all flags unchanged and
                // returns false.
                if (HexString.Length == 2)
                {
                    int Status = 0;
                    int Temp = 0;

                    // The first char is the high nibble: "2A" gives 0x2A.
                    for (int charIdx = HexString.Length - 1; charIdx >= 0; charIdx--)
                    {
                        Temp = "0123456789ABCDEF".IndexOf(Char.ToUpper(HexString[charIdx]));

                        // IndexOf returns -1 for a non-hex char. Clamping to 0 makes that char
                        // count as nibble 0 rather than fail.
                        if (Temp <= 0)
                        {
                            Temp = 0;
                        }
                        Status += Temp << (int)(4 * (HexString.Length - 1 - charIdx));
                    }  

                    // Bit 0 is the supply type change, bit 1 the supply voltage, bit 2 the rail
                    // pressure, bit 3 VCV, bit 4 PCV, bit 5 the motor, bit 6 spare and bit 7 reset
                    // complete. 0x2A sets bits 1, 3 and 5.
                    m_InjTypeChanged    = Convert.ToBoolean(Status&(1<<0));             // injector ps 12v/24v supply has changed
                    m_InjVoltError      = Convert.ToBoolean(Status&(1<<1));             // injector supply voltage out of bounds
                    m_RailPressFBError  = Convert.ToBoolean(Status&(1<<2));             // rail pressure feedback outside bounds
                    m_VCVOverCurrent    = Convert.ToBoolean(Status&(1<<3));             // vcv overload
                    m_PCVOverCurrent    = Convert.ToBoolean(Status&(1<<4));             // pcv overload
                    m_MotorOverCurrent  = Convert.ToBoolean(Status&(1<<5));             // feed pump
                    m_SpareBit6         = Convert.ToBoolean(Status&(1<<6));             // not used
                    m_ResetComplete     = Convert.ToBoolean(Status&(1<<7));             // has at least one fault event occurred.

                    return true;
                }
                return false;
            }

            /// <summary>
            /// The device status message
            /// This is a read only value
            /// </summary>
            public string message
            {
                get
                {
                    return m_StatusMessage;
                }
                internal set { m_StatusMessage = value; }
            }

            /// <summary>
            /// Reads the text message from the controller
            /// </summary>
            public bool RdMessage()
            {
                byte[] RxFrame = null;
                if (m_acb1.TalkToDevice(4, "Read status", "", out RxFrame) == true)
                {
                    if (RxFrame.Length <= 1)
                    {
                        m_StatusMessage = "";
                    }
                    else
                    {
                        // The last byte of the payload is dropped before decoding. A payload of
                        // one byte or less gives an empty message.
                        m_StatusMessage = Encoding.UTF8.GetString(RxFrame, 0, RxFrame.Length - 1);     // remove the trailing zero
                    }
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Clear the status bits , (only _set_ property is valid)
            /// </summary>
            /// <returns>true if device executes a status clear</returns>
            public bool Clear
            {
                set
                {
                    // The assigned value is ignored. Any assignment sends a clear, and the
                    // property then reports whether the device accepted it.
                    if (m_acb1.TalkToDevice(54, "Clear status", "") == true)
                    {
                        m_Clear = true;
                    }
                    else
                    {
                        m_Clear = false;
                    }
                }
                get
                {
                    return m_Clear;
                }
            }
        }
    }
}
