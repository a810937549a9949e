/*
 * Drives the A259 board through one DevAPI link. The parent object owns the port and the framing;
 * each subsystem object (board, status, IO, rail, tank, VCV, PCV, motor, metering, injector, cable
 * and two actuators) caches its own values and sends commands through the parent's TalkToDevice,
 * which frames the command, exchanges it under a lock on the port with up to five attempts, checks
 * the reply and hands back its payload. Parameters has to be assigned first, because it loads the
 * defaults into the subsystems and supplies the limits that the checked setters use.
 * ReadFeedbackImage is the read that fills the measured values, and protocol faults go out through
 * RaiseProtocalErrorEvent after each exchange.
 */
using System;
using System.Text;
using System.Threading;
using System.Globalization;
using Torvomex.Library;

namespace Torvomex.ACB3A259
{
    /// <summary>
    /// Driver of the A259 controller board (ACB3), on the pattern of ACB2 and ACB1: ASCII frames
    /// '\' CmdID [,comment] ';' payload &lt;CR&gt; CRC16 (high byte first) over a DevAPI link.
    /// Set points are written when set and kept only when the board answers; ReadFeedbackImage
    /// reads the measured values and the status word in one exchange.
    /// </summary>
    public class ACB3_A259
    {
        #region Framing
        /// <summary>
        /// The backslash start byte is added by the port on sending and is not part of received
        /// frames, which begin at the CmdID, yet it is counted in the CRC both ways.
        /// </summary>
        private const byte _FrameBegin = 0x5c;
        /// <summary>
        /// The &lt;CR&gt; ends the text part; the port uses it to find the end of a reply, and the
        /// two CRC bytes follow it.
        /// </summary>
        private const byte _FrameEnd = 13;
        /// <summary>
        /// 59 is ';', which ends the optional comment and starts the payload.
        /// </summary>
        private const byte _CommentEnd = 59;
        private const int _PostAmbleSize = 2;
        private const int _CmdIdSize = 2;
        /// <summary>
        /// A reply payload starting with this text is the board refusing the command.
        /// </summary>
        private const string ERRORresponse = "Error";
        /// <summary>
        /// Both values are handed to the port as its transmit and receive timeouts in the
        /// constructor.
        /// </summary>
        private const int m_TxTimeOut = 255; // mSec
        private const int m_RxTimeOut = 255; // mSec
        /// <summary>
        /// Fields of the feedback image: identity (2), status, 11 inputs, 12 values, cable ID,
        /// then resistance, inductance and response of the 4 drivers.
        /// </summary>
        private const int m_ImageFields = 39;

        /// <summary>
        /// Written by Comment just before each frame is built. All callers share it, so it is only
        /// written inside TalkToDevice's lock.
        /// </summary>
        byte[] m_CommentBlock;
        /// <summary>
        /// en-GB fixes '.' as the decimal separator for every number sent or parsed, whatever
        /// culture the machine is set to.
        /// </summary>
        static CultureInfo _enCulture = new CultureInfo("en-GB");
        static NumberStyles _floatNumStyle = NumberStyles.Float;

        /// <summary>
        /// Stores the ASCII bytes of "," + value, put between the CmdID and the ';'.
        /// </summary>
        string Comment
        {
            set { m_CommentBlock = Encoding.ASCII.GetBytes("," + value); }
        }

        /// <summary>
        /// Frame as received (CmdID .. &lt;CR&gt;, CRC): the CRC covers FrameBegin and all up to &lt;CR&gt;.
        /// </summary>
        private bool VerifyCheckSum(byte[] Frame)
        {
            // Bytes covered by the CRC: the start byte plus the frame less its two CRC bytes. A
            // 10-byte frame gives 9, the start byte plus the 8 bytes from the CmdID to the <CR>.
            int iLength = Frame.Length + 1 - _PostAmbleSize;
            // A frame of two bytes or fewer has no data to check and fails.
            if (iLength <= 1)
                return false;
            byte[] bData = new byte[iLength];
            bData[0] = _FrameBegin;
            Buffer.BlockCopy(Frame, 0, bData, 1, iLength - 1);
            // The CRC arrives high byte first, as ConstructFrame writes it.
            ushort uSum16 = (ushort)((Frame[Frame.Length - _PostAmbleSize] << 8) + Frame[Frame.Length - 1]);
            return CRC16.Verify(uSum16, bData, iLength);
        }

        /// <summary>
        /// Builds CmdID, [",comment"], ';', payload, &lt;CR&gt;, CRC high, CRC low. The FrameBegin
        /// goes out through the link's TxFrameStart.
        /// </summary>
        private byte[] ConstructFrame(int CmdID, byte[] Payload)
        {
            int iOffSet = 0;
            // Room for the CmdID, comment, ';', payload, <CR> and CRC. For command 67 with comment
            // ",Rail pressure demand" (21 bytes) and payload "150" this is 2+21+1+3+1+2 = 30
            // bytes.
            byte[] bFrame = new byte[_CmdIdSize + m_CommentBlock.Length + 1 + Payload.Length + 1 + _PostAmbleSize];

            // Two ASCII decimal digits, tens first, so CmdID must be 0..99 to give digits: 67
            // gives '6','7'.
            bFrame[iOffSet++] = (byte)(CmdID / 10 + 48);
            bFrame[iOffSet++] = (byte)(CmdID % 10 + 48);
            Buffer.BlockCopy(m_CommentBlock, 0, bFrame, iOffSet, m_CommentBlock.Length);
            iOffSet += m_CommentBlock.Length;
            bFrame[iOffSet++] = _CommentEnd;
            Buffer.BlockCopy(Payload, 0, bFrame, iOffSet, Payload.Length);
            iOffSet += Payload.Length;
            bFrame[iOffSet++] = _FrameEnd;

            // The CRC is worked out over the start byte and everything up to the <CR>, the same
            // span VerifyCheckSum checks on replies; in the example above that is 1+28 = 29 bytes.
            byte[] bData = new byte[iOffSet + 1];
            bData[0] = _FrameBegin;
            Buffer.BlockCopy(bFrame, 0, bData, 1, iOffSet);
            ushort uSum16 = CRC16.Calculate(bData, bData.Length);
            // The two CRC bytes are written high first, which fills the last two bytes of the
            // array.
            bFrame[iOffSet++] = (byte)((uSum16 >> 8) & 255);
            bFrame[iOffSet] = (byte)(uSum16 & 255);
            return bFrame;
        }

        /// <summary>
        /// Two ASCII digits give the command id: '6','7' is 67.
        /// </summary>
        private int GetCmdID(byte[] Frame)
        {
            // Assumes the first two bytes are digits; TalkToDevice calls it only on replies longer
            // than four bytes whose CRC has passed.
            return (Frame[0] - 48) * 10 + (Frame[1] - 48);
        }

        /// <summary>
        /// The bytes after the first ';' up to the &lt;CR&gt;, or after the CmdID when there is no ';'.
        /// </summary>
        private string GetPayload(byte[] Frame)
        {
            // Index of the <CR>: for "67;150" + <CR> + 2 CRC bytes (9 bytes) this is 6. The scan
            // finds ';' at 2, so the payload is bytes 3..5, "150".
            int iFrameLength = Frame.Length - _PostAmbleSize - 1;
            int iOffSet = _CmdIdSize;
            for (int i = _CmdIdSize; i < iFrameLength; i++)
            {
                if (Frame[i] == _CommentEnd)
                {
                    iOffSet = i + 1;
                    break;
                }
            }
            // A reply with nothing after the ';', or nothing after the CmdID, gives an empty
            // string.
            if (iFrameLength <= iOffSet)
                return "";
            return Encoding.ASCII.GetString(Frame, iOffSet, iFrameLength - iOffSet);
        }
        #endregion

        #region IO Events
        /// <summary>
        /// Re-raised from the port's device error event with this board as the sender.
        /// </summary>
        public delegate void ComErrorFn(object sender, DevAPI.CommError err);
        public event ComErrorFn OnComError;
        /// <summary>
        /// Re-raised from the port's receive timeout event with this board as the sender.
        /// </summary>
        public delegate void ComTimeoutFn(object sender);
        public event ComTimeoutFn OnComTimeout;
        /// <summary>
        /// Raised, after the exchange, for each protocol fault (ACB3.ProtocalError).
        /// </summary>
        public event EventHandler<ACB3.ProtocalErrorEventArgs> RaiseProtocalErrorEvent;
        #endregion

        #region Properties and Fields
        /// <summary>
        /// One object per subsystem, each made once in the constructor and holding this parent to
        /// reach TalkToDevice and the limits.
        /// </summary>
        ACB3_A259_Board m_Board;
        ACB3_A259_Status m_Status;
        ACB3_A259_IO m_IO;
        ACB3_A259_Rail m_Rail;
        ACB3_A259_Tank m_Tank;
        ACB3_A259_VCV m_VCV;
        ACB3_A259_PCV m_PCV;
        ACB3_A259_Motor m_Motor;
        ACB3_A259_Metering m_Metering;
        ACB3_A259_Injector m_Injector;
        ACB3_A259_Cable m_Cable;
        ACB3_A259_Actuator[] m_Actuator;
        /// <summary>
        /// Both stay null until Parameters is assigned.
        /// </summary>
        ACB3_Defaults m_Defaults;
        ACB3_Limits m_Limits;

        public ACB3_A259_Board Board { get { return m_Board; } }
        public ACB3_A259_Status Status { get { return m_Status; } }
        public ACB3_A259_IO IO { get { return m_IO; } }
        public ACB3_A259_Rail Rail { get { return m_Rail; } }
        public ACB3_A259_Tank Tank { get { return m_Tank; } }
        public ACB3_A259_VCV VCV { get { return m_VCV; } }
        public ACB3_A259_PCV PCV { get { return m_PCV; } }
        public ACB3_A259_Motor Motor { get { return m_Motor; } }
        public ACB3_A259_Metering Metering { get { return m_Metering; } }
        public ACB3_A259_Injector Injector { get { return m_Injector; } }
        public ACB3_A259_Cable Cable { get { return m_Cable; } }
        /// <summary>
        /// Drivers 1 and 2 at index 0 and 1.
        /// </summary>
        public ACB3_A259_Actuator[] Actuator { get { return m_Actuator; } }

        /// <summary>
        /// Also the lock object of TalkToDevice, so exchanges from different threads never
        /// interleave on the link.
        /// </summary>
        DevAPI m_IOport;
        /// <summary>
        /// The number of exchange attempts per command.
        /// </summary>
        int m_RetryLimit = 5;
        #endregion

        #region Construction
        /// <summary>
        ///   Create an instance of an ACB3_A259 using the specified io-port object.
        /// </summary>
        /// <param name="device"> a valid io-port implementation </param>
        public ACB3_A259(DevAPI device)
        {
            m_IOport = device;
            // Port timeouts and device errors reach users only through OnComTimeout and OnComError
            // of this class.
            m_IOport.OnTimeout += new DevAPI.RxTimeoutFn(LinkTimeout);
            m_IOport.OnDeviceError += new DevAPI.DeviceErrFn(DeviceError);

            m_IOport.RxTimeout = m_RxTimeOut;
            m_IOport.TxTimeout = m_TxTimeOut;
            m_IOport.RxFrameStart = _FrameBegin;
            m_IOport.TxFrameStart = _FrameBegin;
            m_IOport.RxFrameEnd = _FrameEnd;
            // The port adds no end byte of its own; PostAmbleSize tells it that two CRC bytes
            // follow the received <CR>.
            m_IOport.TxFrameEnd = 0; // The <cr> is part of the frame
            m_IOport.PostAmbleSize = _PostAmbleSize;

            m_Board = new ACB3_A259_Board(this);
            m_Status = new ACB3_A259_Status(this);
            m_IO = new ACB3_A259_IO(this);
            m_Rail = new ACB3_A259_Rail(this);
            m_Tank = new ACB3_A259_Tank(this);
            m_VCV = new ACB3_A259_VCV(this);
            m_PCV = new ACB3_A259_PCV(this);
            m_Motor = new ACB3_A259_Motor(this);
            m_Metering = new ACB3_A259_Metering(this);
            m_Injector = new ACB3_A259_Injector(this);
            m_Cable = new ACB3_A259_Cable(this);
            // The channel number given here goes into the payload of each actuator command.
            m_Actuator = new ACB3_A259_Actuator[] { new ACB3_A259_Actuator(this, 1), new ACB3_A259_Actuator(this, 2) };
        }
        #endregion

        #region Control Functions
        /// <summary>
        /// Takes the limits and defaults of a parameter revision. The setters check against the
        /// limits, so this must be set before any of them is used. Nothing is sent to the board.
        /// </summary>
        public ACB3_Parameters Parameters
        {
            set
            {
                // Defaults go to Board, Rail, VCV, PCV, Motor, Injector and both actuators.
                // Status, IO, Tank, Metering and Cable take none and keep what they hold until
                // read or set.
                m_Defaults = value.DefaultSet;
                m_Limits = value.LimitsSet;
                m_Board.Defaults = m_Defaults;
                m_Rail.Defaults = m_Defaults;
                m_VCV.Defaults = m_Defaults;
                m_PCV.Defaults = m_Defaults;
                m_Motor.Defaults = m_Defaults;
                m_Injector.Defaults = m_Defaults;
                foreach (ACB3_A259_Actuator A in m_Actuator)
                    A.Defaults = m_Defaults;
            }
        }

        /// <summary>
        /// Reads identity, status word, digital inputs and every measured value in one exchange.
        /// </summary>
        public bool ReadFeedbackImage()
        {
            string Response;
            double[] dValues = new double[12];
            int i, chanIndex;
            uint uValue;

            // Command 1 with an empty payload. A failed exchange returns before anything cached is
            // changed.
            if (!TalkToDevice(1, "Read Feedback Image", "", out Response))
                return false;
            string[] strs = Response.Split(',');
            // TalkToDevice has already trimmed trailing commas, so a trailing comma does not add
            // an empty field. Any count other than 39 is rejected before a field is stored.
            if (strs.Length != m_ImageFields)
                return false;

            // From here on a bad field returns false with every field before it already stored.
            m_Board.FirmwareRef = strs[0];
            m_Board.FirmwareVersion = strs[1];
            if (!m_Status.FromHex(1, strs[2]))
                return false;
            // chanIndex walks the fields in order: 3..13 inputs, 14..25 values, 26 the cable ID,
            // 27..38 the driver values.
            chanIndex = 3;
            for (i = 0; i < ACB3_A259_IO.NumDigIn; i++)
                m_IO.DigitalIn[i] = (strs[chanIndex++] == "1");
            for (i = 0; i < dValues.Length; i++)
            {
                if (!ToDouble(1, strs[chanIndex++], out dValues[i]))
                    return false;
            }
            m_Rail.RailPress = new Pressure(dValues[0], Pressure.Units.bar);
            m_VCV.current = new Current(dValues[1], Current.Units.Amps);
            m_Motor.Current = new Current(dValues[2], Current.Units.Amps);
            m_Tank.FuelTemp = new Temperature(dValues[3], Temperature.Units.degC);
            m_Metering.Temperature = new Temperature(dValues[4], Temperature.Units.degC);
            m_Injector.BackLeakTemperature = new Temperature(dValues[5], Temperature.Units.degC);
            m_Metering.BackLeakFlow = new Flow(dValues[6], 0, Flow.Units.mm3perS);
            m_Metering.SpillFlow = new Flow(dValues[7], 0, Flow.Units.mm3perS);
            m_Metering.SPMOffset = new Pressure(dValues[8], Pressure.Units.bar);
            m_Metering.SPMSlope = dValues[9];
            m_Injector.InjQuantity = new Delivery(dValues[10], 0, Delivery.Units.mm3perst);
            m_Injector.SupplyFeedBack = new Voltage(dValues[11], Voltage.Units.Volts);
            // The cable ID must be a plain unsigned integer; anything else raises
            // ErrorConvertToUint.
            if (!ToUint(1, strs[chanIndex++], out uValue))
                return false;
            m_Cable.InjID = uValue;
            // Twelve driver values grouped by kind: i 0..3 resistance, 4..7 inductance, 8..11
            // response. i % 4 gives the driver, so i = 6 sets the inductance at index 2.
            for (i = 0; i < ACB3_A259_Injector.NumInjectors * 3; i++)
            {
                double dMeasured;
                if (!ToDouble(1, strs[chanIndex++], out dMeasured))
                    return false;
                int iChan = i % ACB3_A259_Injector.NumInjectors;
                if (i < ACB3_A259_Injector.NumInjectors)
                    m_Injector.resistance[iChan] = NewResistance(dMeasured);
                else if (i < ACB3_A259_Injector.NumInjectors * 2)
                    m_Injector.inductance[iChan] = new Inductance(dMeasured, Inductance.Units.microHenry);
                else
                    m_Injector.Response[iChan] = new Time(dMeasured, Time.Units.MicroSeconds);
            }
            return true;
        }

        static Resistance NewResistance(double ohms)
        {
            Resistance R = new Resistance();
            R.SetValueTo(ohms, Resistance.Units.ohms);
            return R;
        }

        static string Num(double value)
        {
            // At most five decimals, rounded, with no grouping: 1500.123456 gives "1500.12346" and
            // 150.0 gives "150".
            return value.ToString("0.#####", _enCulture);
        }

        /// <summary>
        ///   Sends one command and waits for the reply with the same command id.
        /// </summary>
        /// <param name="Command"> Command id sent to device </param>
        /// <param name="CommentText"> Comment sent with the command </param>
        /// <param name="TxPayload"> Data sent to the device </param>
        /// <param name="RxPayload"> On return contains response from device </param>
        /// <returns> True if a reply with a good CRC, the same command id and no error text came back. </returns>
        bool TalkToDevice(byte Command, string CommentText, string TxPayload, out string RxPayload)
        {
            bool bResult = false;
            bool bFault = false;
            ACB3.ProtocalError eFault = ACB3.ProtocalError.ErrorCheckSum;
            string sRxFrame = "";
            byte[] RxData;

            // Holds the port for the whole series of attempts, so another thread's command cannot
            // slip in between a send and its reply.
            lock (m_IOport)
            {
                // m_RetryLimit is the total number of attempts, not the retries after a first one.
                int iRetryCount = m_RetryLimit;
                RxPayload = "";
                // Comment and frame are built inside the lock because m_CommentBlock is shared by
                // every caller.
                Comment = CommentText;
                byte[] TxData = ConstructFrame(Command, Encoding.ASCII.GetBytes(TxPayload));

                // Ends on the first good reply, on a refusal, or after the last attempt.
                while ((iRetryCount-- > 0) && bResult == false)
                {
                    // Old bytes from an earlier timed-out reply are dropped.
                    m_IOport.FlushReceive();
                    // A reply must be longer than CmdID plus CRC (4 bytes) to be checked; a
                    // missing or shorter reply is treated as no reply and marks no fault.
                    if (m_IOport.Exchange(TxData, TxData.Length, out RxData) && RxData.Length > _CmdIdSize + _PostAmbleSize)
                    {
                        sRxFrame = Encoding.ASCII.GetString(RxData);
                        // bFault marks that a reply came back but was bad; eFault keeps the kind
                        // of fault found in the latest one.
                        bFault = true;
                        if (!VerifyCheckSum(RxData))
                            eFault = ACB3.ProtocalError.ErrorCheckSum;
                        else if (GetCmdID(RxData) != Command)
                            eFault = ACB3.ProtocalError.ErrorCommandMissMatch;
                        else
                        {
                            // Trailing commas are removed, so "1.5,2.0," becomes "1.5,2.0". On a
                            // refusal RxPayload keeps the error text, which callers such as
                            // GenerateErrorForTest receive.
                            RxPayload = GetPayload(RxData).TrimEnd(new char[] { ',' });
                            if (RxPayload.StartsWith(ERRORresponse))
                            {
                                // The board refused the command: sending it again will not help.
                                eFault = ACB3.ProtocalError.ErrorDriverReturned;
                                break;
                            }
                            bFault = false;
                            bResult = true;
                        }
                    }
                    // A 100 ms pause follows each failed attempt, the last one included; a refusal
                    // leaves the loop before it.
                    if (!bResult)
                        Thread.Sleep(100);
                }
            }
            // Raised once per call, after the lock is released, with the last bad reply. If no
            // attempt got a long enough reply, no protocol error is raised.
            if (bFault && !bResult)
                RaiseProtocalError(Command, eFault, sRxFrame);
            return bResult;
        }

        /// <summary>
        /// For commands whose reply holds nothing the caller needs.
        /// </summary>
        bool TalkToDevice(byte Command, string CommentText, string TxPayload)
        {
            string rxPayload;
            return TalkToDevice(Command, CommentText, TxPayload, out rxPayload);
        }

        /// <summary>
        /// Reads one number. False, with value 0, when the exchange fails or the reply is no number.
        /// </summary>
        bool TalkToDevice(byte Command, string CommentText, out double value)
        {
            string rxPayload;
            value = 0;
            // The conversion is tried only after a good exchange, so value stays 0 when the
            // exchange fails.
            return TalkToDevice(Command, CommentText, "", out rxPayload) && ToDouble(Command, rxPayload, out value);
        }

        /// <summary>
        /// Reads two numbers sent as "a,b".
        /// </summary>
        bool TalkToDevice(byte Command, string CommentText, out double value1, out double value2)
        {
            string rxPayload;
            value1 = value2 = 0;
            if (!TalkToDevice(Command, CommentText, "", out rxPayload))
                return false;
            string[] strs = rxPayload.Split(',');
            // A reply with no comma gives "" for the second value, which fails and raises
            // ErrorConvertToDouble. If the first fails, the second is not tried and stays 0.
            return ToDouble(Command, strs[0], out value1) && ToDouble(Command, strs.Length > 1 ? strs[1] : "", out value2);
        }

        bool ToDouble(byte Command, string text, out double value)
        {
            // Float style accepts a sign, '.' decimals and exponents such as "1.2E3", but no
            // thousands separators. On failure value is 0.
            if (double.TryParse(text, _floatNumStyle, _enCulture, out value))
                return true;
            RaiseProtocalError(Command, ACB3.ProtocalError.ErrorConvertToDouble, text);
            return false;
        }

        bool ToUint(byte Command, string text, out uint value)
        {
            // Digits with an optional sign and surrounding spaces; hex such as "1A" fails.
            if (uint.TryParse(text, NumberStyles.Integer, _enCulture, out value))
                return true;
            RaiseProtocalError(Command, ACB3.ProtocalError.ErrorConvertToUint, text);
            return false;
        }

        void RaiseProtocalError(byte Command, ACB3.ProtocalError Fault, string Message)
        {
            // Copied to a local first, so a handler removed between the null check and the call
            // does not leave a null delegate to call.
            EventHandler<ACB3.ProtocalErrorEventArgs> Handler = RaiseProtocalErrorEvent;
            if (Handler != null)
                Handler(this, new ACB3.ProtocalErrorEventArgs(Command, Fault, Message));
        }

        private void LinkTimeout(object sender)
        {
            if (OnComTimeout != null)
                OnComTimeout(this);
        }
        private void DeviceError(object sender, DevAPI.CommError err)
        {
            if (OnComError != null)
                OnComError(this, err);
        }
        #endregion

        #region Sub System Classes

        #region Board
        public class ACB3_A259_Board
        {
            ACB3_A259 m_acb3;
            string m_FirmwareRef;
            string m_FirmwareVersion;
            Time m_CommsTimeOut;
            Time m_CommsWatchDogTimeOut;

            public ACB3_A259_Board(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }
            internal ACB3_Defaults Defaults
            {
                set
                {
                    // Defaults fill only this cache; nothing is sent, so the board keeps its own
                    // values until the setters are used.
                    m_FirmwareRef = value.FirmwareRef;
                    m_FirmwareVersion = value.FirmwareVersion;
                    m_CommsTimeOut = value.CommsTimeOut;
                    m_CommsWatchDogTimeOut = value.CommswatchDogTmout;
                }
            }

            public string FirmwareRef
            {
                get { return m_FirmwareRef; }
                internal set { m_FirmwareRef = value; }
            }
            public string FirmwareVersion
            {
                get { return m_FirmwareVersion; }
                internal set { m_FirmwareVersion = value; }
            }
            /// <summary>
            /// The version as a number, or -1.0 while it is unknown or no number.
            /// </summary>
            public double FirmwareVersionNumber
            {
                get
                {
                    double dVersion;
                    // "2.14" gives 2.14, while null or text such as "2.1a" gives -1.0.
                    if (double.TryParse(m_FirmwareVersion, _floatNumStyle, _enCulture, out dVersion))
                        return dVersion;
                    return -1.0;
                }
            }

            /// <summary>
            /// Resets the processor; the board then sets ResetComplete in the status word.
            /// </summary>
            public bool ResetProcessor()
            {
                // Command 0 with no payload; true only means the command was acknowledged.
                return m_acb3.TalkToDevice(0, "Reset Processor", "");
            }

            /// <summary>
            /// The board answers with its error text; that text is returned. For testing only.
            /// </summary>
            public string GenerateErrorForTest(string message)
            {
                string sResponse;
                // Command 98. The board refuses it with its error text, which TalkToDevice keeps
                // in the payload; a protocol error event is raised as well.
                m_acb3.TalkToDevice(98, "Generate error", message, out sResponse);
                return sResponse;
            }

            /// <summary>
            /// Longest wait of the board for a command, sent in whole milliseconds.
            /// </summary>
            public Time CommsTimeOut
            {
                get { return m_CommsTimeOut; }
                set
                {
                    // Out of range or not acknowledged, the new value is dropped without notice
                    // and the getter keeps returning the old one.
                    if (m_acb3.m_Limits.CommsTimeOut.InRange(value))
                    {
                        // Whole milliseconds, rounded by the "0" format: 2.5 s goes as "2500".
                        if (m_acb3.TalkToDevice(42, "Comms Time out", value.GetValueAs(Time.Units.Milliseconds).ToString("0", _enCulture)))
                            m_CommsTimeOut = value;
                    }
                }
            }
            /// <summary>
            /// With no command for this long the board sets CommsWatchdogTimeout and stops the drives.
            /// </summary>
            public Time CommsWatchDogTimeOut
            {
                get { return m_CommsWatchDogTimeOut; }
                set
                {
                    if (m_acb3.m_Limits.ComsWatchDogTmOut.InRange(value))
                    {
                        // Same rules as CommsTimeOut: range check, whole milliseconds, value kept
                        // only when the board answers.
                        if (m_acb3.TalkToDevice(53, "Comms Watchdog Timeout", value.GetValueAs(Time.Units.Milliseconds).ToString("0", _enCulture)))
                            m_CommsWatchDogTimeOut = value;
                    }
                }
            }
        }
        #endregion

        #region Status
        /// <summary>
        /// The status word, as last read by ReadStatus or the feedback image. Bits as
        /// HEUI180.ErrorHandler.Mask.
        /// </summary>
        public class ACB3_A259_Status
        {
            ACB3_A259 m_acb3;
            uint m_StatusWord;

            public ACB3_A259_Status(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }

            internal bool FromHex(byte Command, string HexString)
            {
                uint uWord;
                // HexNumber takes bare hex digits, so "0400" gives 1024 (HydraulicSysReady); a
                // "0x" prefix fails.
                if (!uint.TryParse(HexString, NumberStyles.HexNumber, _enCulture, out uWord))
                {
                    m_acb3.RaiseProtocalError(Command, ACB3.ProtocalError.ErrorConvertToUint, HexString);
                    return false;
                }
                // Only a good parse replaces the word; after a bad one the previous status is
                // still reported.
                m_StatusWord = uWord;
                return true;
            }

            bool Bit(uint mask)
            {
                // True when any bit of mask is set in the cached word.
                return (m_StatusWord & mask) != 0;
            }

            public uint StatusWord { get { return m_StatusWord; } }
            public bool InjTypeChanged
            {
                get { return Bit(1); }
                // Changes only the cached word; nothing goes to the board, and the next status
                // read overwrites it.
                set { m_StatusWord = value ? (m_StatusWord | 1) : (m_StatusWord & ~1u); }
            }
            public bool InjVoltError { get { return Bit(2); } }
            public bool RailPressFBError { get { return Bit(4); } }
            public bool VCVOverCurrent { get { return Bit(8); } }
            public bool PCVOverCurrent { get { return Bit(16); } }
            public bool MotorOverCurrent { get { return Bit(32); } }
            public bool CommsWatchdogTimeout { get { return Bit(128); } }
            public bool InjResistanceError { get { return Bit(256); } }
            public bool InjectorResultValid { get { return Bit(512); } }
            public bool HydraulicSysReady { get { return Bit(1024); } }
            public bool SPMDrainFault { get { return Bit(2048); } }
            public bool SPIFlashMemoryFault { get { return Bit(4096); } }
            public bool MeteringUnitFault { get { return Bit(8192); } }
            public bool DigitalOutFault { get { return Bit(16384); } }
            public bool ResetComplete { get { return Bit(32768); } }
            public bool LiftPumpLowPressureFault { get { return Bit(131072); } }

            public void ReadStatus()
            {
                string sResponse;
                // A failed exchange keeps the old word; a bad hex reply raises ErrorConvertToUint
                // through FromHex.
                if (m_acb3.TalkToDevice(3, "Read status", "", out sResponse))
                    FromHex(3, sResponse);
            }

            /// <summary>
            /// Clears, on the board and here, the status bits that are 0 in mask (status AND mask).
            /// </summary>
            public void Clear(uint mask)
            {
                // The mask goes as eight upper-case hex digits. Mask FFFFFF7F keeps every bit but
                // 128, which clears CommsWatchdogTimeout; the cached word changes only when the
                // board answers.
                if (m_acb3.TalkToDevice(43, "Clear status", mask.ToString("X8")))
                    m_StatusWord &= mask;
            }

            public bool ClearAll()
            {
                // Command 43 with an empty payload clears every bit, and the cache is zeroed only
                // on acknowledgement.
                if (!m_acb3.TalkToDevice(43, "Clear status", ""))
                    return false;
                m_StatusWord = 0;
                return true;
            }
        }
        #endregion

        #region IO
        /// <summary>
        /// Digital inputs, drive control, SPM drain and analogue input calibration.
        /// </summary>
        public class ACB3_A259_IO
        {
            internal const int NumDigIn = 11;
            /// <summary>
            /// Input 3 (index 2) is the guard switch.
            /// </summary>
            const int GuardInput = 2;
            ACB3_A259 m_acb3;
            /// <summary>
            /// Filled by ReadFeedbackImage or ReadDigitalIn. DigitalIn hands out this same array.
            /// </summary>
            bool[] m_DigitalIn = new bool[NumDigIn];
            bool m_DriveUnderFirmwareControl;
            bool m_SPMDrain;
            bool m_SPMDrainAutoControl;
            uint m_AnalogueChannel;

            public ACB3_A259_IO(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }

            public bool[] DigitalIn { get { return m_DigitalIn; } }
            /// <summary>
            /// The guard switch input as read (DAQ shows it as DoorClosed).
            /// </summary>
            public bool GuardOpen { get { return m_DigitalIn[GuardInput]; } }

            public void ReadDigitalIn()
            {
                string sResponse;
                if (m_acb3.TalkToDevice(5, "Read digital inputs", "", out sResponse))
                {
                    string[] strs = sResponse.Split(',');
                    // A short reply updates only the inputs it carries, and the rest keep their
                    // last values; fields past the eleventh are ignored.
                    for (int i = 0; i < NumDigIn && i < strs.Length; i++)
                        m_DigitalIn[i] = (strs[i] == "1");
                }
            }

            /// <summary>
            /// Stops (true) or releases the VCV, PCV and metering unit drives.
            /// </summary>
            public bool DriveDisabled
            {
                // Set-only: no value is cached and the result of the exchange is dropped.
                set { m_acb3.TalkToDevice(55, "Drive disabled", value ? "1" : "0"); }
            }
            /// <summary>
            /// Hands the VCV, PCV and injection control to the firmware (also re-enables the drives).
            /// </summary>
            public bool DriveUnderFirmwareControl
            {
                get { return m_DriveUnderFirmwareControl; }
                set
                {
                    // Cached only when the board acknowledges, as for SPMDrain and
                    // SPMDrainAutoControl below.
                    if (m_acb3.TalkToDevice(56, "Drive under firmware control", value ? "1" : "0"))
                        m_DriveUnderFirmwareControl = value;
                }
            }
            public bool SPMDrain
            {
                get { return m_SPMDrain; }
                set
                {
                    if (m_acb3.TalkToDevice(57, "SPM drain", value ? "1" : "0"))
                        m_SPMDrain = value;
                }
            }
            public bool SPMDrainAutoControl
            {
                get { return m_SPMDrainAutoControl; }
                set
                {
                    if (m_acb3.TalkToDevice(58, "SPM drain auto control", value ? "1" : "0"))
                        m_SPMDrainAutoControl = value;
                }
            }

            /// <summary>
            /// Selects the analogue input that the calibration commands act on.
            /// </summary>
            public uint AnalogueChannel
            {
                // The exchange result is not passed on; AnalogueCalibation(chan) returns it.
                set { AnalogueCalibation(value); }
            }
            public bool AnalogueCalibation(uint chan)
            {
                if (!m_acb3.TalkToDevice(59, "Analogue calibration channel", chan.ToString(_enCulture)))
                    return false;
                // Remembered only for the comment text of later calibration point commands.
                m_AnalogueChannel = chan;
                return true;
            }
            /// <summary>
            /// Calibrates the selected channel at a point: the input now stands for value.
            /// </summary>
            public bool AnalogueCalibation(uint point, double value)
            {
                // The payload is "point,value", so point 1 at 150 gives "1,150". The channel goes
                // only into the comment text.
                return m_acb3.TalkToDevice(44, "Analogue calibration point " + m_AnalogueChannel.ToString(_enCulture), point.ToString(_enCulture) + "," + Num(value));
            }
            /// <summary>
            /// Stores the calibration of the selected channel in flash.
            /// </summary>
            public bool AnalogueCalSave()
            {
                return m_acb3.TalkToDevice(45, "Analogue calibration save", "");
            }
        }
        #endregion

        #region Rail Pressure
        /// <summary>
        /// Rail pressure: demand, control mode, trip threshold and sensor calibration.
        /// </summary>
        public class ACB3_A259_Rail
        {
            ACB3_A259 m_acb3;
            Pressure m_Pressure;
            Pressure m_Demand;
            Pressure m_TripThreshold;
            Pressure m_Offset;
            double m_Slope;
            uint m_Mode;

            public ACB3_A259_Rail(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }
            internal ACB3_Defaults Defaults
            {
                set
                {
                    m_Pressure = value.Pressure;
                    m_Demand = value.Demand;
                    m_TripThreshold = value.TripThreshold;
                    m_Offset = value.RailPressOffset;
                    m_Slope = value.RailPressSlope;
                    m_Mode = value.Mode;
                }
            }

            /// <summary>
            /// Also the bound that TripThreshold is checked against.
            /// </summary>
            public SIBounds<Pressure> DemandLimit { get { return m_acb3.m_Limits.RailPressDemand; } }

            public Pressure RailPress
            {
                get { return m_Pressure; }
                internal set { m_Pressure = value; }
            }

            public Pressure Demand
            {
                get { return m_Demand; }
                set
                {
                    if (DemandLimit.InRange(value))
                    {
                        // Sent in bar: 1500 bar goes as "1500". Demand changes only when the board
                        // acknowledges.
                        if (m_acb3.TalkToDevice(67, "Rail pressure demand", Num(value.GetValueAs(Pressure.Units.bar))))
                            m_Demand = value;
                    }
                }
            }
            /// <summary>
            /// Above this rail pressure the injectors are not driven.
            /// </summary>
            public Pressure TripThreshold
            {
                get { return m_TripThreshold; }
                set
                {
                    if (DemandLimit.InRange(value))
                    {
                        if (m_acb3.TalkToDevice(34, "Rail trip threshold", Num(value.GetValueAs(Pressure.Units.bar))))
                            m_TripThreshold = value;
                    }
                }
            }
            public uint PumpControlMode
            {
                get { return m_Mode; }
                set
                {
                    // The range check comes first, so an out-of-range mode is never sent.
                    if (m_acb3.m_Limits.CRPumpControlMode.InRange(value))
                    {
                        if (m_acb3.TalkToDevice(60, "Pump control mode", value.ToString(_enCulture)))
                            m_Mode = value;
                    }
                }
            }
            /// <summary>
            /// Sensor offset; held here until wrtOffsetAndSlope.
            /// </summary>
            public Pressure Offset
            {
                get { return m_Offset; }
                set
                {
                    // An out-of-range offset is dropped without notice; nothing is sent.
                    if (m_acb3.m_Limits.RailPressOffset.InRange(value))
                        m_Offset = value;
                }
            }
            /// <summary>
            /// Sensor slope in bar per volt; held here until wrtOffsetAndSlope.
            /// </summary>
            public double Slope
            {
                get { return m_Slope; }
                set
                {
                    if (m_acb3.m_Limits.RailPressSlope.InRange(value))
                        m_Slope = value;
                }
            }
            public bool rdOffsetAndSlope()
            {
                double dOffset, dSlope;
                // Command 31 answers "offset,slope" with the offset in bar; a reply without both
                // numbers leaves the cache as it was.
                if (!m_acb3.TalkToDevice(31, "Read rail offset and slope", out dOffset, out dSlope))
                    return false;
                m_Offset = new Pressure(dOffset, Pressure.Units.bar);
                m_Slope = dSlope;
                return true;
            }
            public bool wrtOffsetAndSlope()
            {
                // Sends the cached pair, so an offset of 2.5 bar and a slope of 400 give
                // "2.5,400".
                return m_acb3.TalkToDevice(93, "Write rail offset and slope", Num(m_Offset.GetValueAs(Pressure.Units.bar)) + "," + Num(m_Slope));
            }
        }
        #endregion

        #region Tank
        /// <summary>
        /// Fuel tank temperature and level sensor calibration.
        /// </summary>
        public class ACB3_A259_Tank
        {
            ACB3_A259 m_acb3;
            Temperature m_FuelTemp;
            Volume m_Offset;
            double m_Slope;

            public ACB3_A259_Tank(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }

            public Temperature FuelTemp
            {
                get { return m_FuelTemp; }
                internal set { m_FuelTemp = value; }
            }
            /// <summary>
            /// Level sensor offset; held here until wrtOffsetAndSlope.
            /// </summary>
            public Volume Offset
            {
                get { return m_Offset; }
                // Unlike the rail pressure calibration, the tank offset and slope take any value.
                set { m_Offset = value; }
            }
            /// <summary>
            /// Level sensor slope in litres per volt; held here until wrtOffsetAndSlope.
            /// </summary>
            public double Slope
            {
                get { return m_Slope; }
                set { m_Slope = value; }
            }
            public bool rdOffsetAndSlope()
            {
                double dOffset, dSlope;
                if (!m_acb3.TalkToDevice(32, "Read tank offset and slope", out dOffset, out dSlope))
                    return false;
                // The offset arrives in litres.
                m_Offset = new Volume(dOffset, Volume.Units.Litre);
                m_Slope = dSlope;
                return true;
            }
            public bool wrtOffsetAndSlope()
            {
                // Command 33 with "offset,slope", the offset in litres.
                return m_acb3.TalkToDevice(33, "Write tank offset and slope", Num(m_Offset.GetValueAs(Volume.Units.Litre)) + "," + Num(m_Slope));
            }
        }
        #endregion

        #region VCV
        /// <summary>
        /// Volume control valve: current demand, PID and control current range.
        /// </summary>
        public class ACB3_A259_VCV
        {
            ACB3_A259 m_acb3;
            Current m_current;
            Current m_Demand;
            double m_PTerm;
            double m_ITerm;
            Fraction m_MotorMax;
            Fraction m_MotorMin;
            Current m_MaxControlCurrent;
            Current m_MinControlCurrent;
            Current m_UpperPressureStep;
            Current m_LowerPressureStep;

            public ACB3_A259_VCV(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }
            internal ACB3_Defaults Defaults
            {
                set
                {
                    m_current = value.VCVCurrent;
                    m_Demand = value.VCVCurrentDemand;
                    m_PTerm = value.VCVPTerm;
                    m_ITerm = value.VCVITerm;
                    m_MotorMax = value.VCVMotorMax;
                    m_MotorMin = value.VCVMotorMin;
                    m_MaxControlCurrent = value.VCVCurrentMax;
                    m_MinControlCurrent = value.VCVCurrentMin;
                    m_UpperPressureStep = value.VCVCUpperStep;
                    m_LowerPressureStep = value.VCVCLowerStep;
                }
            }

            public SIBounds<Current> CurrentDemandLimit { get { return m_acb3.m_Limits.VCVCurrentDemand; } }

            public Current current
            {
                get { return m_current; }
                internal set { m_current = value; }
            }

            bool Write(byte Command, string CommentText, SIBounds<Current> Limit, Current value)
            {
                // Checked before the exchange, so an out-of-range value is never sent. Sent in
                // amps with up to five decimals: 0.75 A goes as "0.75".
                return Limit.InRange(value) && m_acb3.TalkToDevice(Command, CommentText, Num(value.GetValueAs(Current.Units.Amps)));
            }

            public Current Demand
            {
                get { return m_Demand; }
                // Each current setter keeps the new value only when Write returns true.
                set { if (Write(65, "VCV current demand", CurrentDemandLimit, value)) m_Demand = value; }
            }
            public Current MaxControlCurrent
            {
                get { return m_MaxControlCurrent; }
                set { if (Write(38, "VCV max control current", m_acb3.m_Limits.VCVCurrentMax, value)) m_MaxControlCurrent = value; }
            }
            public Current MinControlCurrent
            {
                get { return m_MinControlCurrent; }
                set { if (Write(37, "VCV min control current", m_acb3.m_Limits.VCVCurrentMin, value)) m_MinControlCurrent = value; }
            }
            /// <summary>
            /// Control current step towards 2000 bar.
            /// </summary>
            public Current UpperPressureStep
            {
                get { return m_UpperPressureStep; }
                set { if (Write(39, "VCV upper pressure step", m_acb3.m_Limits.VCVCUpperStep, value)) m_UpperPressureStep = value; }
            }
            /// <summary>
            /// Control current step towards 0 bar.
            /// </summary>
            public Current LowerPressureStep
            {
                get { return m_LowerPressureStep; }
                set { if (Write(40, "VCV lower pressure step", m_acb3.m_Limits.VCVCLowerStep, value)) m_LowerPressureStep = value; }
            }
            public double PTerm
            {
                get { return m_PTerm; }
                set
                {
                    // PID terms are plain numbers: range check, then sent through Num.
                    if (m_acb3.m_Limits.VCVPTerm.InRange(value) && m_acb3.TalkToDevice(68, "VCV PID P Term", Num(value)))
                        m_PTerm = value;
                }
            }
            public double ITerm
            {
                get { return m_ITerm; }
                set
                {
                    if (m_acb3.m_Limits.VCVITerm.InRange(value) && m_acb3.TalkToDevice(69, "VCV PID I Term", Num(value)))
                        m_ITerm = value;
                }
            }
            /// <summary>
            /// Largest motor drive of the VCV PID, in percent.
            /// </summary>
            public Fraction MotorMax
            {
                get { return m_MotorMax; }
                set
                {
                    // Converted to percent before sending, and kept only when in range and
                    // acknowledged.
                    if (m_acb3.m_Limits.VCVMotorMax.InRange(value) && m_acb3.TalkToDevice(35, "VCV motor max", Num(value.GetValueAs(Fraction.Units.percentage))))
                        m_MotorMax = value;
                }
            }
            /// <summary>
            /// Smallest motor drive of the VCV PID, in percent.
            /// </summary>
            public Fraction MotorMin
            {
                get { return m_MotorMin; }
                set
                {
                    if (m_acb3.m_Limits.VCVMotorMin.InRange(value) && m_acb3.TalkToDevice(36, "VCV motor min", Num(value.GetValueAs(Fraction.Units.percentage))))
                        m_MotorMin = value;
                }
            }
        }
        #endregion

        #region PCV
        /// <summary>
        /// Pressure control valve PID and PWM.
        /// </summary>
        public class ACB3_A259_PCV
        {
            ACB3_A259 m_acb3;
            double m_PTerm;
            double m_ITerm;
            double m_OnPercent;

            public ACB3_A259_PCV(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }
            internal ACB3_Defaults Defaults
            {
                set
                {
                    m_PTerm = value.PCVPTerm;
                    m_ITerm = value.PCVITerm;
                    m_OnPercent = value.PCVOnPercent;
                }
            }

            public double PTerm
            {
                get { return m_PTerm; }
                set
                {
                    // Same pattern as the VCV terms, with the PCV limits and commands 72 and 73.
                    if (m_acb3.m_Limits.PCVPTerm.InRange(value) && m_acb3.TalkToDevice(72, "PCV PID P Term", Num(value)))
                        m_PTerm = value;
                }
            }
            public double ITerm
            {
                get { return m_ITerm; }
                set
                {
                    if (m_acb3.m_Limits.PCVITerm.InRange(value) && m_acb3.TalkToDevice(73, "PCV PID I Term", Num(value)))
                        m_ITerm = value;
                }
            }
            /// <summary>
            /// PWM on percentage of the PCV when over current occurs.
            /// </summary>
            public double OnPercent
            {
                get { return m_OnPercent; }
                set
                {
                    // Range check first, then command 64; the value is kept only on
                    // acknowledgement.
                    if (m_acb3.m_Limits.PCVOnPercent.InRange(value) && m_acb3.TalkToDevice(64, "PCV on percent", Num(value)))
                        m_OnPercent = value;
                }
            }
        }
        #endregion

        #region Motor
        public class ACB3_A259_Motor
        {
            ACB3_A259 m_acb3;
            Current m_Current;
            Current m_MaxCurrent;

            public ACB3_A259_Motor(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }
            internal ACB3_Defaults Defaults
            {
                // Only the current limit has a default; the measured Current comes from the
                // feedback image.
                set { m_MaxCurrent = value.MaxMotorCurrent; }
            }

            public Current Current
            {
                get { return m_Current; }
                internal set { m_Current = value; }
            }
            public Current MaxCurrent
            {
                get { return m_MaxCurrent; }
                set
                {
                    // Sent in amps; kept only when in range and acknowledged.
                    if (m_acb3.m_Limits.MaxMotorCurrent.InRange(value) && m_acb3.TalkToDevice(76, "Max. motor current", Num(value.GetValueAs(Current.Units.Amps))))
                        m_MaxCurrent = value;
                }
            }
        }
        #endregion

        #region Metering
        /// <summary>
        /// Metering unit: flows, shot count, temperature and SPM calibration.
        /// </summary>
        public class ACB3_A259_Metering
        {
            ACB3_A259 m_acb3;
            Natural m_NumOfShotst;

            public ACB3_A259_Metering(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }

            /// <summary>
            /// These five are set only by ReadFeedbackImage.
            /// </summary>
            public Flow BackLeakFlow { get; internal set; }
            public Flow SpillFlow { get; internal set; }
            public Temperature Temperature { get; internal set; }
            public Pressure SPMOffset { get; internal set; }
            public double SPMSlope { get; internal set; }

            /// <summary>
            /// Injections measured in one series.
            /// </summary>
            public Natural NumOfShotst
            {
                get { return m_NumOfShotst; }
                set
                {
                    // Sent as a whole count with no limits check; kept only on acknowledgement.
                    if (m_acb3.TalkToDevice(41, "Number of shots", value.GetValueAs(Natural.Units.count).ToString("0", _enCulture)))
                        m_NumOfShotst = value;
                }
            }

            /// <summary>
            /// Calibrates the spill flow measurement so that the present flow reads as flow.
            /// </summary>
            public bool wrtBkackLeakFlowCal(Flow flow)
            {
                // Command 71 with the flow converted to mm3perS; nothing is cached.
                return m_acb3.TalkToDevice(71, "Back leak flow calibration", Num(flow.GetValueAs(Flow.Units.mm3perS, 0)));
            }
        }
        #endregion

        #region Injector
        /// <summary>
        /// Injector drive: supply, selection, enable, cycles and the measured electrical values.
        /// </summary>
        public class ACB3_A259_Injector
        {
            internal const int NumInjectors = 4;
            ACB3_A259 m_acb3;
            Voltage m_PowerSupplyDmnd;
            bool m_Enable;
            uint m_InjCycles;
            uint m_TriggerSource;
            uint m_RamControlMode;
            uint[] m_Select;
            /// <summary>
            /// Indexed by driver 0..3 and filled by ReadFeedbackImage.
            /// </summary>
            Resistance[] m_resistance = new Resistance[NumInjectors];
            Inductance[] m_inductance = new Inductance[NumInjectors];
            Time[] m_Response = new Time[NumInjectors];

            public ACB3_A259_Injector(ACB3_A259 parent)
            {
                m_acb3 = parent;
            }
            internal ACB3_Defaults Defaults
            {
                set
                {
                    m_PowerSupplyDmnd = value.InjPowerSupply;
                    m_Enable = value.InjEnable;
                    m_InjCycles = value.CycleCount;
                    m_TriggerSource = value.TriggerSource;
                    // The defaults give the first driver only; the second starts at 0, none.
                    m_Select = new uint[] { value.InjSelect, 0 };
                }
            }

            public Temperature BackLeakTemperature { get; internal set; }
            public Delivery InjQuantity { get; internal set; }
            public Voltage SupplyFeedBack { get; internal set; }
            public Resistance[] resistance { get { return m_resistance; } }
            public Inductance[] inductance { get { return m_inductance; } }
            public Time[] Response { get { return m_Response; } }

            public bool Enable
            {
                get { return m_Enable; }
                set
                {
                    // Command 89 with "1" or "0"; kept only when acknowledged.
                    if (m_acb3.TalkToDevice(89, "Enable injection events", value ? "1" : "0"))
                        m_Enable = value;
                }
            }
            /// <summary>
            /// Injections per run; 0 = continuous.
            /// </summary>
            public uint InjCycles
            {
                get { return m_InjCycles; }
                set
                {
                    // Checked against the InjCycles limits, then sent as a plain integer.
                    if (m_acb3.m_Limits.InjCycles.InRange(value) && m_acb3.TalkToDevice(77, "Number of cycles", value.ToString(_enCulture)))
                        m_InjCycles = value;
                }
            }
            /// <summary>
            /// 0 = external, 1 = internal clock.
            /// </summary>
            public uint TriggerSource
            {
                get { return m_TriggerSource; }
                set
                {
                    if (m_acb3.m_Limits.TriggerSource.InRange(value) && m_acb3.TalkToDevice(50, "Set injector trigger source", value.ToString(_enCulture)))
                        m_TriggerSource = value;
                }
            }
            /// <summary>
            /// Action at the VCV current limit: 0 = none, 1 = remove the plunger drive.
            /// </summary>
            public uint RamControlMode
            {
                get { return m_RamControlMode; }
                set
                {
                    if (m_acb3.m_Limits.RamCtrlMode.InRange(value) && m_acb3.TalkToDevice(97, "Ram control mode", value.ToString(_enCulture)))
                        m_RamControlMode = value;
                }
            }
            /// <summary>
            /// The two drivers used: { first (0..2), second (0, 3, 4) }, 0 = none.
            /// </summary>
            public uint[] Select
            {
                get { return m_Select; }
                set
                {
                    // Both entries are checked against the same SelectLimits, and the array must
                    // hold at least two. The payload is "first,second", so {1,3} gives "1,3"; the
                    // array passed in is stored, not copied.
                    if (m_acb3.m_Limits.SelectLimits.InRange(value[0]) && m_acb3.m_Limits.SelectLimits.InRange(value[1]) &&
                        m_acb3.TalkToDevice(88, "Select injector number", value[0].ToString(_enCulture) + "," + value[1].ToString(_enCulture)))
                        m_Select = value;
                }
            }
            public Voltage PowerSupplyDmnd
            {
                get { return m_PowerSupplyDmnd; }
                set
                {
                    if (m_acb3.m_Limits.InjPSUVoltage.InRange(value) && m_acb3.TalkToDevice(92, "Injector power supply", Num(value.GetValueAs(Voltage.Units.Volts))))
                        m_PowerSupplyDmnd = value;
                }
            }
            /// <summary>
            /// The voltage the supply rail settles at for a demand: the demand, held inside the
            /// supply's range.
            /// </summary>
            public Voltage PSExpectedRailVoltage(Voltage demand)
            {
                SIBounds<Voltage> Range = m_acb3.m_Limits.InjPSUVoltage;
                // The demand is clamped to the supply range: with bounds of, say, 20 V and 80 V,
                // 90 V gives 80 V, 10 V gives 20 V and 50 V stays 50 V.
                if (demand > Range.Upper)
                    return Range.Upper;
                if (demand < Range.Lower)
                    return Range.Lower;
                return demand;
            }
            /// <summary>
            /// Level of the response signal taken as the start of injection.
            /// </summary>
            public Voltage ResponseThreshold
            {
                set
                {
                    // Nothing is cached: there is no getter and the result of the exchange is
                    // dropped.
                    if (m_acb3.m_Limits.ResponseThreshold.InRange(value))
                        m_acb3.TalkToDevice(54, "Response threshold", Num(value.GetValueAs(Voltage.Units.Volts)));
                }
            }
            /// <summary>
            /// Loads the board's default drive settings for an injector type.
            /// </summary>
            public bool DefaultSettings(uint injID)
            {
                // The type ID is range-checked, then sent as command 96.
                return m_acb3.m_Limits.InjDefaultSettings.InRange(injID) && m_acb3.TalkToDevice(96, "Injector default settings", injID.ToString(_enCulture));
            }
        }
        #endregion

        #region Cable
        public class ACB3_A259_Cable
        {
            /// <summary>
            /// Takes the parent but keeps nothing; InjID is set only by ReadFeedbackImage.
            /// </summary>
            public ACB3_A259_Cable(ACB3_A259 parent)
            {
            }
            /// <summary>
            /// ID of the injector cable plugged in, from the feedback image.
            /// </summary>
            public uint InjID { get; internal set; }
        }
        #endregion

        #region Actuator
        /// <summary>
        /// One injector driver (1 or 2): timing, speed, coil and piezo settings. Commands carry
        /// "channel,value".
        /// </summary>
        public class ACB3_A259_Actuator
        {
            ACB3_A259 m_acb3;
            uint m_Chan;
            Current m_ChargeCurrent;
            Time m_ChargeTout;
            Voltage m_MaxChargeVolts;
            Current m_PeakCurrent;
            Current m_HoldCurrent;
            Time m_PeakDuration;
            Time m_Delay;
            Time m_Width;
            Time m_Period;
            EventRate m_Speed;
            uint m_ResponseTimeStart;

            public ACB3_A259_Actuator(ACB3_A259 parent, uint Chan)
            {
                m_acb3 = parent;
                m_Chan = Chan;
            }
            internal ACB3_Defaults Defaults
            {
                set
                {
                    // Defaults cover timing, speed and the piezo charge settings. The coil
                    // currents, peak duration, charge current and response start stay unset until
                    // written.
                    m_ChargeTout = value.PiezoChargeTout;
                    m_MaxChargeVolts = value.PiezoMaxChargeVolts;
                    m_Delay = value.InjDelay;
                    m_Width = value.InjWidth;
                    m_Period = value.InjCyclePeriod;
                    m_Speed = value.InjSpeed;
                }
            }

            bool Write(byte Command, string CommentText, double value)
            {
                // For channel 2 and a 1.5 ms width the comment is "Actuator 2 pulse width" and the
                // payload is "2,1500".
                return m_acb3.TalkToDevice(Command, "Actuator " + m_Chan.ToString(_enCulture) + " " + CommentText, m_Chan.ToString(_enCulture) + "," + Num(value));
            }

            /// <summary>
            /// The same bounds that the Width and Period setters check.
            /// </summary>
            public SIBounds<Time> WidthLimit { get { return m_acb3.m_Limits.InjWidth; } }
            public SIBounds<Time> PeriodLimit { get { return m_acb3.m_Limits.InjCyclePeriod; } }

            public Voltage MaxChargeVolts
            {
                get { return m_MaxChargeVolts; }
                set
                {
                    if (m_acb3.m_Limits.PiezoMaxChargeVolts.InRange(value) && Write(78, "piezo max charge voltage", value.GetValueAs(Voltage.Units.Volts)))
                        m_MaxChargeVolts = value;
                }
            }
            public Current ChargeCurrent
            {
                get { return m_ChargeCurrent; }
                set
                {
                    if (m_acb3.m_Limits.PiezoChargeCurrent.InRange(value) && Write(79, "piezo charge current", value.GetValueAs(Current.Units.Amps)))
                        m_ChargeCurrent = value;
                }
            }
            public Time ChargeTout
            {
                get { return m_ChargeTout; }
                set
                {
                    // Times go in microseconds, and currents and voltages in amps and volts.
                    if (m_acb3.m_Limits.PiezoChargeTout.InRange(value) && Write(80, "piezo charge timeout", value.GetValueAs(Time.Units.MicroSeconds)))
                        m_ChargeTout = value;
                }
            }
            public Current PeakCurrent
            {
                get { return m_PeakCurrent; }
                set
                {
                    if (m_acb3.m_Limits.CoilPeakCurrent.InRange(value) && Write(81, "coil peak current", value.GetValueAs(Current.Units.Amps)))
                        m_PeakCurrent = value;
                }
            }
            public Current HoldCurrent
            {
                get { return m_HoldCurrent; }
                set
                {
                    if (m_acb3.m_Limits.CoilHoldCurrent.InRange(value) && Write(82, "coil hold current", value.GetValueAs(Current.Units.Amps)))
                        m_HoldCurrent = value;
                }
            }
            public Time PeakDuration
            {
                get { return m_PeakDuration; }
                set
                {
                    if (m_acb3.m_Limits.CoilPeakDuration.InRange(value) && Write(83, "coil peak duration", value.GetValueAs(Time.Units.MicroSeconds)))
                        m_PeakDuration = value;
                }
            }
            /// <summary>
            /// Start of the drive after the trigger.
            /// </summary>
            public Time Delay
            {
                get { return m_Delay; }
                set
                {
                    if (m_acb3.m_Limits.InjDelay.InRange(value) && Write(51, "trigger delay", value.GetValueAs(Time.Units.MicroSeconds)))
                        m_Delay = value;
                }
            }
            /// <summary>
            /// Pulse width; 0 stops the driver.
            /// </summary>
            public Time Width
            {
                get { return m_Width; }
                set
                {
                    if (WidthLimit.InRange(value) && Write(84, "pulse width", value.GetValueAs(Time.Units.MicroSeconds)))
                        m_Width = value;
                }
            }
            public Time Period
            {
                get { return m_Period; }
                set
                {
                    if (PeriodLimit.InRange(value) && Write(85, "period", value.GetValueAs(Time.Units.MicroSeconds)))
                        m_Period = value;
                }
            }
            /// <summary>
            /// Injections per minute.
            /// </summary>
            public EventRate Speed
            {
                get { return m_Speed; }
                set
                {
                    // Sent in ipm after the range check.
                    if (m_acb3.m_Limits.InjSpeed.InRange(value) && Write(87, "speed", value.GetValueAs(EventRate.Units.ipm)))
                        m_Speed = value;
                }
            }
            /// <summary>
            /// Level of the response signal, in percent, at which the response time is taken.
            /// </summary>
            public uint ResponseTimeStart
            {
                get { return m_ResponseTimeStart; }
                set
                {
                    // Passed to Write as a double, so 50 goes as "2,50" on channel 2.
                    if (m_acb3.m_Limits.ResponseStartLimits.InRange(value) && Write(52, "response start", value))
                        m_ResponseTimeStart = value;
                }
            }
        }
        #endregion

        #endregion
    }
}
