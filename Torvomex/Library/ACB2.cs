/*
 * Drives a controller board over a serial link through a DevAPI port. ACB2 builds each outgoing
 * frame from a two-digit command id, an optional comment, ';', an ASCII payload, <CR> and a
 * big-endian CRC16. TalkToDevice sends the frame with retries, checks the reply's CRC and command
 * id, and returns the reply's payload text. Nested view classes each hold a reference to the one
 * ACB2, send their commands through TalkToDevice, and cache the values the board reports or
 * accepts. The Parameters setter must run first: it hands every view its limits, then loads the
 * cached defaults through PowerReset. ReadFeedbackImage fills many views at once from a single
 * 46-field reply.
 */
using System;
using System.Linq;
using System.Threading;
using System.Text;
using HDevIo_VBTest;
using System.Globalization;

namespace Torvomex.Library
{
    /// <summary>
    /// Owns the port settings, the framing and CRC code, and the shared exchange method. Every view
    /// holds this same instance, so all their commands pass through the one lock in TalkToDevice.
    /// </summary>
    public class ACB2
    {

        /// <summary>
        /// Frame marker byte. It is never stored in a built frame, but it is put back in front of
        /// the bytes before every CRC so that sender and receiver check the same data.
        /// </summary>
        private const byte _FrameBegin = 0x5c;
        /// <summary>
        /// The &lt;CR&gt; is written into the frame by ConstructFrame before the CRC, and the CRC
        /// covers it.
        /// </summary>
        private const byte _FrameEnd = 13;
        /// <summary>
        /// Ends the optional comment. A ';' is always written, even with no comment, so the payload
        /// always starts right after it.
        /// </summary>
        private const byte _CommentEnd = 59;
        /// <summary>
        /// The byte value of ',' that separates values inside payloads such as "1,150".
        /// </summary>
        private const byte _ValueDelim = 44;
        /// <summary>
        /// The two CRC bytes after &lt;CR&gt;, high byte first.
        /// </summary>
        private const int _PostAmbleSize = 2;
        /// <summary>
        /// A command id is always two ASCII decimal digits, so only ids 0 to 99 can be framed.
        /// </summary>
        private const int _CmdIdSize = 2;
        private const string OKresponse = "OK";
        private const string BADresponse = "Error: Invalid";
        private const string CHKresponse = "Error: Checksum";

        /// <summary>
        /// The same marker and end byte are used in both directions. The constructor copies these
        /// four values into the port.
        /// </summary>
        private const byte m_RxStartFrameChar = ACB2._FrameBegin;
        private const byte m_TxStartFrameChar = ACB2._FrameBegin;
        private const byte m_RxEndFrameChar = ACB2._FrameEnd;
        private const byte m_TxEndFrameChar = ACB2._FrameEnd;
        /// <summary>
        /// Both timeouts go to the port in milliseconds. On top of them, TalkToDevice waits 100 ms
        /// after each failed attempt.
        /// </summary>
        private const int m_TxTimeOut = 255; // mSec
        private const int m_RxTimeOut = 255; // mSec

        /// <summary>
        /// Index of the command id in a frame as VerifyCheckSum, GetCmdID and GetPayload receive
        /// it, which is without the FrameBegin byte.
        /// </summary>
        private const byte m_CmdIdx = (int)0;
        /// <summary>
        /// The first index after the two id digits. GetPayload starts its ';' search at the same
        /// position through _CmdIdSize.
        /// </summary>
        private const byte m_PayloadIdx = (int)ACB2._CmdIdSize;
        /// <summary>
        /// Example: 2 for the CmdID + 2 for the CRC + 1 for FrameBegin = 5 bytes of wrapping around
        /// the comment and payload.
        /// </summary>
        private const int m_FrameWrapSize = ACB2._CmdIdSize + ACB2._PostAmbleSize + 1;  // 1 for the FrameBegin

        /// <summary>
        /// Comment bytes shared by send and receive. The Comment setter fills them, ConstructFrame
        /// copies them, and GetPayload overwrites them with the received comment or null. Null
        /// means the next built frame carries no comment bytes, only the ';'.
        /// </summary>
        byte[] m_CommentBlock;

        /// <summary>
        /// Static, so the marker can be read without an ACB2 instance.
        /// </summary>
        public static byte FrameBegin
        {
            get
            {
                return ACB2._FrameBegin;
            }
        }

        public static byte FrameEnd
        {
            get
            {
                return ACB2._FrameEnd;
            }
        }
        /// <summary>
        /// Also handed to the port in the constructor as the number of bytes to collect after
        /// &lt;CR&gt;.
        /// </summary>
        public static int PostAmbleSize
        {
            get
            {
                return ACB2._PostAmbleSize;
            }
        }
        #region Util functions
        /// <summary>
        /// Stores the ASCII bytes of "," + value, so "Rail Pressure" becomes 14 bytes ",Rail
        /// Pressure". ConstructFrame puts these between the CmdID and the ';'. GetPayload replaces
        /// this field with the comment of the last received frame.
        /// </summary>
        public string Comment
        {
            set
            {
                m_CommentBlock = new byte[value.Length + 1];
                // This replaces the array made on the line above. The length comes from the
                // encoded string.
                m_CommentBlock = Encoding.ASCII.GetBytes("," + value);
            }
        }
        //----------------------------------------------------------------------
        /// <summary>
        ///   Validate check sum
        /// </summary>
        /// <param name="Frame"> byte array CmdID,[Comment],[Payload],<Cr> </param>
        /// <returns> True if checksum is correct </returns>
        private bool VerifyCheckSum(byte[] Frame)
        {
            int iLength;
            bool bOk = false;

            // The frame arrives starting at the CmdID, without the FrameBegin. Adding 1 for the
            // re-inserted FrameBegin and removing the 2 CRC bytes gives the CRC span. Example: a
            // 20-byte frame gives 19 bytes, FrameBegin followed by everything up to and including
            // <CR>.
            iLength = Frame.Length + 1 - ACB2._PostAmbleSize;

            // A frame of 1 byte or less gives no span, and the check reports false.
            if (iLength > 0)
            {
                byte[] bData = new byte[iLength];
                bData[0] = ACB2._FrameBegin;

                //copy Frame excluding <cr> checksum16CRC
                Buffer.BlockCopy(Frame,                     // source array, excluding <cr>
                                 0,
                                 bData,                     // destination array
                                 1,                         // only 1 byte for FrameBegin
                                 iLength - 1);             // excluding two checksum bytes


                // The last two bytes of the frame are the CRC. In a 20-byte frame these are bytes
                // 18 and 19.
                byte[] bChkSum = new byte[2];
                Buffer.BlockCopy(Frame, Frame.Length - 2, bChkSum, 0, 2);

                // The CRC arrives high byte first, the same order ToBytePair writes.
                ushort uSum16 = FromBytePair(bChkSum);
                // The span passed to CRC16 matches the one ConstructFrame hashes: FrameBegin, id,
                // comment, ';', payload and <CR>.
                bOk = CRC16.Verify(uSum16, bData, iLength);
            }

            return bOk;

        }


        //----------------------------------------------------------------------
        /// <summary>
        ///   Constructs a check sum and inserts it after <CR> 
        /// </summary>
        /// <param name="CmdID"> Command id </param>
        /// <param name="Payload"> Payload bytes </param>
        /// <returns> CmdID,[comment]<;>,payload,<CR>,ChkSum,ChkSum </returns>
        private byte[] ConstructFrame(int CmdID, byte[] Payload)
        {
            // Builds CmdID, [",comment"], ';', payload, <CR>, then two CRC bytes. Example: command
            // 12, comment "Rail Pressure", empty payload gives "12,Rail Pressure;" <CR> cc, which
            // is 2+14+1+0+1+2 = 20 bytes.
            byte[] bFrame;
            ushort uSum16;
            //
            // CmdID;PayLoad<CR>cc
            int iFrameLength = ACB2._CmdIdSize + 1 + Payload.Length + 1 + ACB2._PostAmbleSize;
            //
            if (m_CommentBlock != null)
                iFrameLength += m_CommentBlock.Length;

            // Continuing the 20-byte example, indexes 0 to 17 hold the text and <CR>, and indexes
            // 18 and 19 take the CRC.
            bFrame = new byte[iFrameLength];
            int iOffSet = 0;

            // CmdID arrives as an int and is cut to ushort before ToCmdID writes it as two ASCII
            // digits.
            byte[] bCmdID = ToCmdID((ushort)CmdID);
            Buffer.BlockCopy(bCmdID, 0, bFrame, iOffSet, ACB2._CmdIdSize);
            iOffSet += ACB2._CmdIdSize;

            if (m_CommentBlock != null)
            {
                Buffer.BlockCopy(m_CommentBlock, 0, bFrame, iOffSet, m_CommentBlock.Length);
                iOffSet += m_CommentBlock.Length;
            }
            // Written whether or not there is a comment, because GetPayload on the board side
            // looks for it.
            bFrame[iOffSet++] = ACB2._CommentEnd;

            // An empty payload copies nothing, so <CR> follows the ';' directly.
            Buffer.BlockCopy(Payload, 0, bFrame, iOffSet, Payload.Length);
            iOffSet += Payload.Length;

            // After this, iOffSet points at the first CRC byte. Everything before it is covered by
            // the CRC.
            bFrame[iOffSet++] = ACB2._FrameEnd;


            // now calculate the CRC
            // 
            // set up an array to hold the frame plus FrameMark
            byte[] bData = new byte[iOffSet + 1];
            // The CRC is worked out over FrameBegin + frame, to match VerifyCheckSum. The
            // FrameBegin itself goes out through the port's TxFrameStart.
            bData[0] = ACB2._FrameBegin;             // 1 byte
            //copy over the frame
            for (uint i = 0; i < bData.Length - 1; i++)
            {
                // Copies bFrame[0] to bFrame[iOffSet-1], which is everything up to and including
                // <CR>, into bData from index 1.
                bData[i + 1] = bFrame[i];
            }

            // data is now <FrameBegin>CmdID,[Payload]<CR> 
            uSum16 = CRC16.Calculate(bData, bData.Length);
            // Insert the two byte <CRC> eg 0A B4
            Buffer.BlockCopy(ToBytePair(uSum16), 0, bFrame, iOffSet, ACB2._PostAmbleSize);

            // The returned array starts at the command id. FrameBegin is not in it, because the
            // port adds it on send.
            return bFrame;
        }

        //----------------------------------------------------------------------
        /// <summary>
        ///   Extract command id from frame
        /// </summary>
        /// <remarks> First two bytes are command id encoded as two ascii digits </remarks>
        /// <remarks> eg { '1','2' } corresponds to command 12 </remarks>
        /// <param name="Frame"> Frame data </param>
        /// <returns> Integer value of command id from frame </returns>
        private int GetCmdID(byte[] Frame)
        {
            // Two ASCII digits give a decimal id: '1','2' becomes (49-48)*10 + (50-48) = 12. Only
            // digit bytes give a value from 0 to 99.
            ushort iCmdID = (ushort)((ushort)((Frame[0] - (byte)48) * 10) + (ushort)(Frame[1] - (byte)48));

            return iCmdID;

        }

        //----------------------------------------------------------------------
        /// <summary>
        ///   Converts an integer into 2 bytes
        /// </summary>
        /// <remarks> Assumes value is less than 100</remarks>
        /// <param name="N"> Integer value, assumes less than 100 </param>
        /// <returns> Bytes </returns>
        private byte[] ToCmdID(ushort N)
        {
            byte[] Frame = new byte[2];
            // Tens digit then units digit as ASCII: 12 becomes '1','2'. Values of 100 or more do
            // not fit in two digits.
            Frame[0] = (byte)((N / 10 + 48) & 255);
            Frame[1] = (byte)((N % 10 + 48) & 255);
            return Frame;
        }
        //----------------------------------------------------------------------
        /// <summary>
        ///  Converts a unsigned16 word into 2 bytes
        /// </summary>
        /// <param name="N"> 16 bit unsigned integer </param>
        private byte[] ToBytePair(ushort N)
        {
            byte[] Frame = new byte[2];
            // Big-endian: 0x0AB4 becomes { 0x0A, 0xB4 }.
            Frame[0] = (byte)((N >> 8) & 255);
            Frame[1] = (byte)(N & 255);
            return Frame;
        }

        //----------------------------------------------------------------------
        private ushort FromBytePair(byte[] Pair)
        {
            // The inverse of ToBytePair: { 0x0A, 0xB4 } gives (0x0A << 8) + 0xB4 = 0x0AB4.
            ushort N = (ushort)((Pair[0] << 8) + Pair[1]);
            return N;
        }
        //----------------------------------------------------------------------
        /// <summary>
        ///   Extracts payload from received frame
        /// </summary>
        /// <remarks>
        ///   Source frame looks like 
        /// CmdID,Comment;Payload<CR>chk2chk2</remarks>
        /// <param name="Frame"> 
        ///   byte array containing (CmdID,Comment;Payload<CR>cc) where CC is the two-byte checksum
        /// </param> 
        /// <returns> Payload or null </returns>
        private byte[] GetPayload(byte[] Frame)
        {
            // Takes the payload from a received frame, and as a side effect keeps the received
            // comment (the bytes after the CmdID, before ';') in m_CommentBlock. Returns null when
            // the payload is empty.
            int iOffSet; // Calc slices from the frame
            int iPayloadLength; // frame data less wrapper
            byte[] bPayload = null;

            // CmdID,[Comments];Payload<CR>cc
            //   |                  |    ||
            // Index 0       FrameLength|
            //                              | 
            //                 PostAmble is 2 two byte CRC
            //
            m_CommentBlock = null;                                // in case its not set
            // Leaves out the <CR> and the two CRC bytes. Example: a 20-byte frame leaves indexes 0
            // to 16 to search.
            int iFrameLength = Frame.Length - ACB2._PostAmbleSize - 1;    // removes cc<CR>
            // Start of both the ';' search and the comment. A comment built by the Comment setter
            // starts with ',', so a received comment keeps that leading ','.
            iOffSet = ACB2._CmdIdSize;                          // removes CmdID
            //
            // Look for the comment delimiter, if in bounds extract the comment
            //
            for (int i = ACB2._CmdIdSize; i < iFrameLength; i++)
            {
                // Only the first ';' counts, so later ';' bytes stay in the payload. With no ';'
                // the payload starts right after the CmdID.
                if (Frame[i] == ACB2._CommentEnd)
                {
                    // The comment length is i - 2. A ';' right after the id gives an empty array
                    // that is not null.
                    m_CommentBlock = new byte[i - iOffSet];
                    Buffer.BlockCopy(Frame, iOffSet, m_CommentBlock, 0, (i - iOffSet));
                    iOffSet = i + 1;                               // to cut out the comment.
                    break;
                }
            }
            // 
            iPayloadLength = (iFrameLength - iOffSet);

            // Zero or negative length, for example a frame holding only a CmdID and ';', leaves
            // bPayload null.
            if (iPayloadLength > 0)
            {
                bPayload = new byte[iPayloadLength];
                Buffer.BlockCopy(Frame, iOffSet, bPayload, 0, iPayloadLength);

            }
            return bPayload;
        }
        #endregion

        #region IO Events
        /// <summary>
        /// Raised through DeviceError with this ACB2 as sender, carrying the port's error code
        /// unchanged.
        /// </summary>
        public delegate void ComErrorFn(object sender, DevAPI.CommError err);
        public event ComErrorFn OnComError;
        /// <summary>
        /// Raised through LinkTimeout whenever the port reports a receive timeout.
        /// </summary>
        public delegate void ComTimeoutFn(object sender);
        public event ComTimeoutFn OnComTimeout;
        #endregion

        #region Properties and Fields

        /// <summary>
        /// Sub-system views. Each one holds this ACB2 and sends its commands through TalkToDevice.
        /// </summary>
        ACB2_Board m_Board;
        ACB2_Cable m_Cable;
        ACB2_Actuator m_Actuator_1;
        ACB2_Actuator m_Actuator_2;
        ACB2_Injector m_Injector;
        ACB2_IO m_IO;
        ACB2_PCV m_PCV;
        ACB2_Rail m_Rail;
        ACB2_Status m_Status;
        ACB2_VCV m_VCV;
        ACB2_Motor m_Motor;
        ACB2_Tank m_Tank;
        ACB2_LoadCell m_LoadCell;
        ACB2_Drive m_Drive;
        ACB2_Defaults m_Defaults;
        ACB2_Limits m_Limits;

        /// <summary>
        /// The views are created once in the constructor, so these getters never return null.
        /// Defaults and Limits have no public getter.
        /// </summary>
        public ACB2_Board Board { get { return m_Board; } }
        public ACB2_Cable Cable { get { return m_Cable; } }
        public ACB2_Actuator Actuator_1 { get { return m_Actuator_1; } }
        public ACB2_Actuator Actuator_2 { get { return m_Actuator_2; } }
        public ACB2_Injector Injector { get { return m_Injector; } }
        public ACB2_IO IO { get { return m_IO; } }
        public ACB2_PCV PCV { get { return m_PCV; } }
        public ACB2_Rail Rail { get { return m_Rail; } }
        public ACB2_Status Status { get { return m_Status; } }
        public ACB2_VCV VCV { get { return m_VCV; } }
        public ACB2_Motor Motor { get { return m_Motor; } }
        public ACB2_Tank Tank { get { return m_Tank; } }
        public ACB2_LoadCell LoadCell { get { return m_LoadCell; } }
        public ACB2_Drive Drive { get { return m_Drive; } }

        #endregion

        #region Data

        /// <summary>
        /// The same object is also the lock that TalkToDevice holds for a whole exchange.
        /// </summary>
        DevAPI m_IOport; // hardware to do serial i/o
        /// <summary>
        /// Replaced with null at the start of every exchange.
        /// </summary>
        byte[] m_RxData = new byte[1000];
        /// <summary>
        /// Numbers are formatted and parsed with a fixed culture so that the decimal point stays
        /// '.' on the wire, whatever the machine's locale.
        /// </summary>
        CultureInfo _enCulture = new CultureInfo("en-GB");
        /// <summary>
        /// Float accepts surrounding white space, a leading sign, a decimal point and an exponent,
        /// but no thousands separator. Replies are split on ',' before parsing.
        /// </summary>
        NumberStyles _floatNumStyle = NumberStyles.Float;
        /// <summary>
        /// The number of exchange attempts per command. LinkTries can change it.
        /// </summary>
        int m_RetryLimit = 5;

        #endregion

        #region Construction

        //----------------------------------------------------------------------
        /// <summary>
        ///   Create an intance of an ACB2 using specified io-port object.  
        /// </summary>
        /// <param name="device"> a valid io-port implementation </param>
        public ACB2(DevAPI device)
        {
            // device must not be null, because its events are hooked on the next lines, before any
            // exchange can run.
            m_IOport = device;
            // Port events are passed on through OnComTimeout and OnComError with this ACB2 as
            // sender.
            m_IOport.OnTimeout += new DevAPI.RxTimeoutFn(LinkTimeout);
            m_IOport.OnDeviceError += new DevAPI.DeviceErrFn(DeviceError);

            //
            m_IOport.RxTimeout = ACB2.m_RxTimeOut;
            // The transmit timeout uses the same 255 ms as receive.
            m_IOport.TxTimeout = ACB2.m_TxTimeOut;
            m_IOport.RxFrameStart = m_RxStartFrameChar;
            m_IOport.TxFrameStart = m_TxStartFrameChar;
            m_IOport.RxFrameEnd = m_RxEndFrameChar;
            // No end byte is added on send, because ConstructFrame already ends the data with <CR>
            // and the CRC. Receive still uses <CR> with PostAmbleSize so that the 2 CRC bytes
            // after it are collected.
            m_IOport.TxFrameEnd = 0; // The <cr> is part of the frame
            m_IOport.PostAmbleSize = PostAmbleSize;

            // Create the parameter objects
            m_Board = new ACB2_Board(this);
            m_Cable = new ACB2_Cable(this);
            m_Injector = new ACB2_Injector(this);
            m_IO = new ACB2_IO(this);
            m_PCV = new ACB2_PCV(this);
            // The channel number fixes which read commands an actuator uses and the channel prefix
            // in its write payloads.
            m_Actuator_1 = new ACB2_Actuator(this, 1);
            m_Actuator_2 = new ACB2_Actuator(this, 2);
            m_Rail = new ACB2_Rail(this);
            m_Status = new ACB2_Status(this);
            m_VCV = new ACB2_VCV(this);
            m_Motor = new ACB2_Motor(this);
            m_Tank = new ACB2_Tank(this);
            m_LoadCell = new ACB2_LoadCell(this);
            m_Drive = new ACB2_Drive(this);
        }
        #endregion

        #region Control Functions
        /// <summary>
        /// Limits are handed out first, then PowerReset loads the defaults. The setters check
        /// against limits, so this must be set before any of them is used.
        /// </summary>
        public ACB2_Parameters Parameters
        {
            set
            {
                // value must not be null. DefaultSet is kept in m_Defaults, so later PowerReset
                // calls reuse it without a new assignment.
                m_Defaults = value.DefaultSet;
                m_Limits = value.LimitsSet;
                // Each view copies only the bounds it needs out of the shared ACB2_Limits.
                m_Board.Limits = m_Limits;
                m_Cable.Limits = m_Limits;
                m_Actuator_1.Limits = m_Limits;
                m_Actuator_2.Limits = m_Limits;
                m_Injector.Limits = m_Limits;
                m_IO.Limits = m_Limits;
                m_Motor.Limits = m_Limits;
                m_PCV.Limits = m_Limits;
                m_Rail.Limits = m_Limits;
                m_Status.Limits = m_Limits;
                m_Tank.Limits = m_Limits;
                m_VCV.Limits = m_Limits;
                m_LoadCell.Limits = m_Limits;
                m_Drive.Limits = m_Limits;
                PowerReset();
            }
        }
        /// <summary>
        /// Resets only the cached values held on this side. Nothing is sent to the board.
        /// </summary>
        public void PowerReset()
        {
            // Each view's Defaults setter reads from m_Defaults, so before Parameters has been set
            // there is nothing to read from.
            m_Board.Defaults = m_Defaults;
            m_Cable.Defaults = m_Defaults;
            m_Injector.Defaults = m_Defaults;
            m_IO.Defaults = m_Defaults;
            m_Motor.Defaults = m_Defaults;
            m_PCV.Defaults = m_Defaults;
            m_Actuator_1.Defaults = m_Defaults;
            m_Actuator_2.Defaults = m_Defaults;
            m_Rail.Defaults = m_Defaults;
            m_Tank.Defaults = m_Defaults;
            m_LoadCell.Defaults = m_Defaults;
            m_Drive.Defaults = m_Defaults;
            m_VCV.Defaults = m_Defaults;
            m_Status.Defaults = m_Defaults;
        }

        // Reads status to message status and status
        // IO
        // injector supply
        // injector current
        // cable voltage
        // Actuator voltage
        // Motor current
        // Fuel temp
        // Rail pressure
        // Lock pressure in
        // VAlve V/I demand
        // resets
        public bool ReadFeedbackImage()
        {
            // A field that does not parse leaves its cached value as it was. chanIndex still moves
            // on, because the increment sits in the TryParse argument, so later fields keep their
            // positions.
            double dResponse = 0;
            uint i, uValue = 0, chanIndex = 0;
            string Response;

            // Command 1 with an empty payload. The whole image comes back as one comma-separated
            // text.
            if (TalkToDevice(1, "Read Feedback Image", "", out Response))
            {
                // Trailing commas were already trimmed by TalkToDevice, so the count depends only
                // on the fields between them.
                string[] strs = Response.Split(',');

                // 46 fields = id, version, status, message (4) + 10 digital inputs + 15 values +
                // issue, 2 cable IDs (3) + 4 resistances + 4 responses + cycle count + 2 gains +
                // speed + 2 resistances (11).
                if (strs.Length == 46 && strs[0] != null && strs[1] != null)
                {
                    // Field 0, the firmware id, is stored as text.
                    m_Board.FirmwareID = strs[0];
                    // Must be stored before the resistances further down. SetResistance reads
                    // FirmwareVersion to decide the offset.
                    m_Board.FirmwareVersion = strs[1];
                    // Field 2 is the status word in hex. FromHex throws on text that is not hex,
                    // and the exception leaves this method with fields 0 and 1 already stored.
                    Status.FromHex(strs[2]);
                    chanIndex = 3;
                    // Field 3, the status message, is stored as it comes.
                    Status.Message = strs[chanIndex];
                    chanIndex++;
                    // The first input field goes to the highest channel: field 4 to channel 9,
                    // down to field 13 to channel 0.
                    for (i = IO.NumDigIn; i > 0; i--)
                    {
                        IO.SetDigitalIn(i - 1, (strs[chanIndex++] == "1" ? true : false));
                    }
                    // From here chanIndex runs from 14 to 28 for the 15 analogue values, in the
                    // order shown.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        // Field 14 is the measured injector supply in volts.
                        Voltage U = new Voltage();
                        U.SetValueTo(dResponse, Voltage.Units.Volts);
                        Injector.Supply = U;
                    }

                    // Field 15 is the actuator 1 current in amps.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Current I = new Current();
                        I.SetValueTo(dResponse, Current.Units.Amps);
                        Actuator_1.current = I;
                    }
                    
                    // Field 16 is the pump cable voltage.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Voltage U = new Voltage();
                        U.SetValueTo(dResponse, Voltage.Units.Volts);
                        Cable.PumpVolts = U;
                    }

                    // Field 17 is the actuator 1 voltage.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Voltage U = new Voltage();
                        U.SetValueTo(dResponse, Voltage.Units.Volts);
                        Actuator_1.voltage = U;
                    }

                    // Field 18 is the motor current.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Current C = new Current();
                        C.SetValueTo(dResponse, Current.Units.Amps);
                        Motor.Current = C;
                    }

                    // Field 19 is the fuel temperature in °C.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Temperature T = new Temperature();
                        T.SetValueTo(dResponse, Temperature.Units.degC);
                        Tank.FuelTemp = T;
                    }

                    // Field 20 is the rail pressure in bar.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Pressure P = new Pressure();
                        P.SetValueTo(dResponse, Pressure.Units.bar);
                        Rail.RailPress = P;
                    }

                    // Field 21 is the injector cable voltage.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Voltage U = new Voltage();
                        U.SetValueTo(dResponse, Voltage.Units.Volts);
                        Cable.InjVolts = U;
                    }

                    // Fields 22 and 23 are the VCV and PCV currents.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Current I = new Current();
                        I.SetValueTo(dResponse, Current.Units.Amps);
                        VCV.current = I;
                    }

                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Current I = new Current();
                        I.SetValueTo(dResponse, Current.Units.Amps);
                        PCV.current = I;
                    }
                    // Fields 24 and 25 are the VCV and PCV voltages.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Voltage U = new Voltage();
                        U.SetValueTo(dResponse, Voltage.Units.Volts);
                        VCV.voltage = U;
                    }

                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Voltage U = new Voltage();
                        U.SetValueTo(dResponse, Voltage.Units.Volts);
                        PCV.voltage = U;
                    }

                    // Fields 26 and 27 are the actuator 2 current and voltage.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Current I = new Current();
                        I.SetValueTo(dResponse, Current.Units.Amps);
                        Actuator_2.current = I;
                    }

                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Voltage U = new Voltage();
                        U.SetValueTo(dResponse, Voltage.Units.Volts);
                        Actuator_2.voltage = U;
                    }

                    // Field 28 is the load cell reading, stored as a plain number.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        LoadCell.Load = dResponse;
                    }

                    // Whole-number fields are parsed with the current culture. Only digits are
                    // expected.
                    if (uint.TryParse(strs[chanIndex++], out uValue))
                    {
                        // Field 29 is the board issue number.
                        Board.IssueNumber = (uint)uValue;
                    }

                    // Field 30 is the injector cable id and field 31 the pump cable id.
                    if (uint.TryParse(strs[chanIndex++], out uValue))
                    {
                        Cable.InjID = (uint)uValue;
                    }

                    if (uint.TryParse(strs[chanIndex++], out uValue))
                    {
                        Cable.PumpID = (uint)uValue;
                    }

                    // One Resistance instance is reused for all four channels. SetResistance
                    // receives it after each parse.
                    Resistance R = new Resistance();
                    // Fields 32 to 35 are the injector resistances in ohms. They pass through the
                    // firmware offset in SetResistance.
                    for (i = 0; i < Injector.NumInjectors; i++)
                    {
                        if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                        {
                            R.SetValueTo(dResponse, Resistance.Units.ohms);
                            Injector.SetResistance((uint)i, R);
                        }
                    }
                    // One Time instance is reused for all four response values.
                    Time T1 = new Time();
                    // Fields 36 to 39 are the injector response times in microseconds.
                    for (i = 0; i < Injector.NumInjectors; i++)
                    {
                        if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                        {
                            T1.SetValueTo(dResponse, Time.Units.MicroSeconds);
                            Injector.SetResponse((uint)i, T1);
                        }
                    }

                    // Field 40 is the cycle count, parsed as a whole number and stored in a double
                    // property.
                    if (uint.TryParse(strs[chanIndex++], out uValue))
                    {
                        Injector.CycleCount = (uint)uValue;
                    }

                    // Fields 41 and 42 are the current gains of actuators 1 and 2.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Actuator_1.CurrentGain = dResponse;
                    }
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Actuator_2.CurrentGain = dResponse;
                    }

                    // Field 43 is the drive speed in rpm.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Speed S = new Speed();
                        S.SetValueTo(dResponse, Speed.Units.rpm);
                        Drive.SpeedFeedBack = S;
                    }
                    // Fields 44 and 45 are the VCV and PCV coil resistances in ohms. Unlike the
                    // injector resistances, they do not pass through the firmware offset.
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Resistance res = new Resistance();
                        res.SetValueTo(dResponse, Resistance.Units.ohms);
                        VCV.Resistance = res;
                    }
                    if (double.TryParse(strs[chanIndex++], _floatNumStyle, _enCulture, out dResponse))
                    {
                        Resistance res = new Resistance();
                        res.SetValueTo(dResponse, Resistance.Units.ohms);
                        PCV.Resistance = res;
                    }

                    // Checks the count again after all reads, so any change to the field list must
                    // keep it at 46.
                    if (chanIndex == 46)
                        return true;

                }
            }
            // Reached when the exchange fails or the reply does not split into exactly 46 fields.
            return false;
        }

        /// <summary>
        /// A value of 0 or less makes TalkToDevice return false without sending anything.
        /// </summary>
        public int LinkTries
        {
            get { return m_RetryLimit; }
            set { m_RetryLimit = value; }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Write setpoint image </summary>
        /// <remarks>
        ///  Unit must be in programming mode for this command
        /// Requires SetImage to be called and values to be added to the image
        /// </remarks>
        /// <exception cref="NotImplementedException"></exception>
        public void WriteSetPointImage()
        {
            throw new NotImplementedException("WriteSetPointImage");
        }

        public void ReadSetPointImage()
        {
            throw new NotImplementedException("ReadSetPointImage");
        }
        //----------------------------------------------------------------------
        /// <summary>
        ///   This function performs the function of talking to the pump.
        /// </summary>
        /// <param name="Command"> Command id sent to device </param>
        /// <param name="CommentText"> Comment sent with the command </param>
        /// <param name="TxPayload"> Data sent to the device </param>
        /// <param name="RxPayload"> On return contains response from device </param>
        /// <returns> True if the Response is from the same command id as the Command sent. </returns>
        bool TalkToDevice(byte Command, string CommentText, string TxPayload, out string RxPayload)
        {
            // bSent reports whether the port completed an exchange. bResult becomes true only for
            // a matching reply.
            bool bSent;
            bool bResult;
            byte[] TxData;
            byte[] RxData;
            int iRetryCount, iReceivedID;

            // Held for the whole retry loop, so two threads using this ACB2 never interleave
            // frames. A call can block for the retry count times the port timeouts plus 100 ms
            // each.
            lock (m_IOport)
            {
                // Read once per call, so changing LinkTries during an exchange affects only later
                // calls.
                iRetryCount = m_RetryLimit;

                iReceivedID = 0;
                bResult = false;
                // Sets the outgoing comment. This must come before ConstructFrame, because the
                // comment changes the frame length and the CRC.
                Comment = CommentText;
                // m_RxData is not read again in this method. The reply arrives in the local
                // RxData.
                m_RxData = null;
                // Starts as an empty string, which is what callers see when TxPayload is null or
                // nothing is ever sent.
                RxPayload = "";
                // A null TxPayload skips sending entirely and returns false. An empty string still
                // sends id, comment and ';'.
                if (TxPayload != null)
                {
                    // Encoding.ASCII writes '?' for characters outside ASCII. The frame is built
                    // once and resent unchanged on every retry.
                    TxData = ConstructFrame(Command, Encoding.ASCII.GetBytes(TxPayload));

                    // The count is decremented inside the test, so with m_RetryLimit 5 the body
                    // runs with iRetryCount 4, 3, 2, 1 and 0. The throws below fire only on the
                    // run where it is 0, which is the fifth attempt.
                    while ((iRetryCount-- > 0) && bResult == false)
                    {
                        // Old bytes from an earlier timed-out reply are dropped, so they cannot be
                        // read as this reply.
                        m_IOport.FlushReceive();
                        // When bSent is false, the CRC and id checks are skipped and the attempt
                        // falls through to the 100 ms wait without any exception, even on the last
                        // attempt.
                        bSent = m_IOport.Exchange(TxData, TxData.Length, out RxData);

                        if (bSent == true)
                        {
                            // RxPayload is null for this attempt. A CRC failure keeps it null, and
                            // a wrong id leaves that reply's payload in it, so a false return can
                            // carry either one.
                            RxPayload = null;
                            // The CRC check comes first. The id and payload are only read from
                            // frames that pass it.
                            if (VerifyCheckSum(RxData))
                            {
                                // Received frame checked out
                                iReceivedID = GetCmdID(RxData);
                                // Trailing commas are removed, so "12.5," becomes "12.5".
                                RxPayload = Encoding.ASCII.GetString(GetPayload(RxData) ?? new byte[0]).TrimEnd(new char[] { ',' });
                                // A reply with a good CRC but another command's id counts as out
                                // of step and is tried again.
                                if (Command == iReceivedID)
                                {
                                    bResult = true;
                                    break; // while
                                }
                                else 
                                {
                                    if (iRetryCount <= 0)
                                    {
                                        // The message shows the two id characters of the reply as
                                        // sent, for example "Command returned = 07".
                                        throw new ArgumentOutOfRangeException("Command", Command, "Error Command Synch mismatch Command sent = "+Command.ToString()+" Command returned = "+ Encoding.ASCII.GetString(RxData, 0, 2));
                                    }
                                }
                            }
                            else if (iRetryCount <= 0)
                                {
                                    // A CRC failure on the final attempt throws, while earlier
                                    // failures only wait and retry.
                                    throw new ArgumentOutOfRangeException("Command", Command, "Error checksum mismatch");
                                }
                        }
                        // Waits 100 ms after every failed attempt, the last one included. With 5
                        // attempts that adds up to 500 ms on top of the port timeouts.
                        if (!bResult)
                            Thread.Sleep(100);
                    }
                }

                // True only for a reply with a good CRC and the same command id as the one sent.
                return bResult;
            }
        }

        /// <summary>
        /// For write commands whose reply text is not needed. The result only says whether the
        /// board answered with the same id.
        /// </summary>
        bool TalkToDevice(byte Command, string CommentText, string TxPayload)
        {
            string rxPayload = "";
            return TalkToDevice(Command, CommentText, TxPayload, out rxPayload);
        }

        /// <summary>
        /// Reads one number. Returns false, with value set to 0, when the exchange fails or the
        /// reply does not parse as a float.
        /// </summary>
        bool TalkToDevice(byte Command, string CommentText, out double value)
        {
            // Initialized so the out argument has a value even when the inner call returns false.
            string rxPayload = "";
            value = 0;
            // The empty TxPayload sends just id, comment and ';', which is how every read command
            // in the views is framed.
            if (TalkToDevice(Command, CommentText, "", out rxPayload))
            {
                if (!double.TryParse(rxPayload, _floatNumStyle, _enCulture, out value))
                    value = 0;
                else
                    return true; // Value returned
            }
            return false; // response error
        }

        /// <summary>
        /// Same as above for a whole number. A reply such as "12.0" does not parse and gives false.
        /// </summary>
        bool TalkToDevice(byte Command, string CommentText, out uint value)
        {
            // Starts at 0 and is set back to 0 when parsing fails, so a false result always comes
            // with 0.
            value = 0;
            string rxPayload;
            if (TalkToDevice(Command, CommentText, "", out rxPayload))
            {
                if (!uint.TryParse(rxPayload, out value))
                    value = 0;
                else
                    return true;  // Value returned
            }
            return false; // response error
        }

        /// <summary>
        /// The port's own sender is dropped and this ACB2 is passed instead. Nothing happens when
        /// no handler is attached.
        /// </summary>
        private void LinkTimeout(object sender) // delegate for event handler
        {
            if (OnComTimeout != null)
                OnComTimeout(this);
        }
        /// <summary>
        /// Forwards the port's error code unchanged, with this ACB2 as sender.
        /// </summary>
        private void DeviceError(object sender, DevAPI.CommError err)
        {
            if (OnComError != null)
                OnComError(this, err);
        }
        #endregion

        #region Sub System Classes

        #region Rail Pressure
        /// <summary>
        /// Rail pressure view. Setters send the value first and update the cache only when the
        /// board acknowledges. A value outside limits is ignored without any message.
        /// </summary>
        public class ACB2_Rail
        {
            ACB2 m_acb2;
            /// <summary>
            /// Last measured rail pressure, written by RdRailPressure and by field 20 of
            /// ReadFeedbackImage.
            /// </summary>
            Pressure m_Pressure;
            uint m_Mode;
            /// <summary>
            /// Last demand the board accepted through command 67. It is not a measurement.
            /// </summary>
            Pressure m_Demand;
            Voltage m_PumpSupply;
            double m_Slope;
            Pressure m_Offset;
            /// <summary>
            /// Each view keeps its own fixed culture, so its payloads use '.' as the decimal point
            /// whatever the machine's locale.
            /// </summary>
            CultureInfo _enCulture = new CultureInfo("en-GB");
            /// <summary>
            /// Copied from ACB2_Limits when Parameters is set. Every setter below that sends a
            /// value tests it against one of these bounds.
            /// </summary>
            private LimitsSet m_Limits;

            private struct LimitsSet
            {
                public SIBounds<uint> Mode;
                public SIBounds<Pressure> Demand;
                public SIBounds<double> Slope;
                public SIBounds<Pressure> Offset;
                public SIBounds<Voltage> PumpSupply;
            }


            public ACB2_Rail(ACB2 parent)
            {
                m_acb2 = parent;
            }
            /// <summary>
            /// Always throws, so a view can only be built through the public constructor with a
            /// parent ACB2.
            /// </summary>
            private ACB2_Rail()
            {
                throw new NotSupportedException("Do not use ACB2_VCV directly");
            }
            #region Properties
            internal ACB2_Defaults Defaults
            {
                set
                {
                    // Only the cache is reset. Pump supply shows 12 V here without any command
                    // being sent.
                    m_Slope = value.RailPressSlope;
                    m_Offset = value.RailPressOffset;
                    m_Mode = 0;
                    m_Pressure.SetValueTo(0, Pressure.Units.bar);
                    m_Demand.SetValueTo(0, Pressure.Units.bar);
                    m_PumpSupply.SetValueTo(12, Voltage.Units.Volts);
                }
            }
            /// <summary>
            /// Only stores bounds. No command is sent.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.Demand = value.RailPressDemand;
                    m_Limits.Offset = value.RailPressOffset;
                    m_Limits.Slope = value.RailPressSlope;
                    m_Limits.Mode = value.CRPumpControlMode;
                    m_Limits.PumpSupply = value.PumpSupplyVoltage;
                }
            }

            /// <summary>
            /// Exposed so callers can test a value before setting it. The setters test against the
            /// same bounds.
            /// </summary>
            public SIBounds<Pressure> DemandLimit
            { get { return m_Limits.Demand; }}
            public SIBounds<uint> PumpControlModeLimit
              { get { return m_Limits.Mode; }}
            public SIBounds<double> SlopeLimit
            { get { return m_Limits.Slope; }}
            public SIBounds<Pressure> OffsetLimit
            { get { return m_Limits.Offset; }}
            public SIBounds<Voltage> PumpSupplyLimit
            { get { return m_Limits.PumpSupply; }}


            /// <summary>
            /// A plain cache setter that sends nothing. ReadFeedbackImage uses it.
            /// </summary>
            public Pressure RailPress
            {
                get { return m_Pressure; }
                set { m_Pressure = value; }
            }

            /// <summary>
            /// Every read of this property sends command 12 and, on success, stores the reply in
            /// bar.
            /// </summary>
            public bool RdRailPressure
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(12, "Rail Pressure", out dResponse))
                    {
                        m_Pressure.SetValueTo(dResponse, Pressure.Units.bar);
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// A value that is out of range or not acknowledged leaves the cached value as it was.
            /// </summary>
            public Voltage PumpSupply
            {
                get { return m_PumpSupply; }
                set
                {
                    if (m_Limits.PumpSupply.InRange(value))
                    {
                        // Sent as whole volts. "####" rounds 12.6 to "13" and writes 0 as an empty
                        // string.
                        if (m_acb2.TalkToDevice(49, "Pump supply voltage", value.GetValueAs(Voltage.Units.Volts).ToString("####", _enCulture)))
                            m_PumpSupply = value;
                    }
                }
            }

            /// <summary>
            /// Sent with "#", so mode 0 goes out as an empty payload and mode 2 as "2".
            /// </summary>
            public uint PumpControlMode
            {
                get { return m_Mode; }
                set
                {
                    if (m_Limits.Mode.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(60, "Pump control mode", value.ToString("#")))
                                m_Mode = value;
                    }

                }
            }
            public Pressure Demand
            {
                get { return m_Demand; }
                set 
                {
                    if (m_Limits.Demand.InRange(value))
                    {
                        // Sent as whole bar, for example 1500.4 becomes "1500".
                        if (m_acb2.TalkToDevice(67, "Rail pressure demand", value.GetValueAs(Pressure.Units.bar).ToString("###0", _enCulture)))
                            m_Demand = value;
                    }
                }

            }
            /// <summary>
            /// Stored only after command 93 is acknowledged.
            /// </summary>
            public double Slope
            {
                get { return m_Slope; }
                set
                {
                    if (m_Limits.Slope.InRange(value))
                    {
                        // Up to three decimals, and no leading zero: 0.5 becomes ".5".
                        if (m_acb2.TalkToDevice(93, "Rail pressure slope", value.ToString("#.###", _enCulture)))
                                m_Slope = value;
                    }
                }
            }
            /// <summary>
            /// Sent in bar with one decimal and at least one integer digit: 12.34 becomes "12.3"
            /// and 5 becomes "5.0".
            /// </summary>
            public Pressure Offset
            {
                get { return m_Offset; }
                set
                {
                    if (m_Limits.Offset.InRange(value))
                    {

                        if (m_acb2.TalkToDevice(94, "Rail pressure offset", value.GetValueAs(Pressure.Units.bar).ToString("##0.0", _enCulture)))
                        {
                            m_Offset = value;
                        }
                    }
                }
            }
            #endregion 

        }
        #endregion

        #region Board
        /// <summary>
        /// Board identity and communication timeouts.
        /// </summary>
        public class ACB2_Board
        {
            ACB2 m_acb2;
            /// <summary>
            /// Filled by RdFirmware or by field 0 of the feedback image.
            /// </summary>
            string m_FirmwareID;
            /// <summary>
            /// Filled by RdFirmware or by field 1 of the feedback image. The injector view reads it
            /// to decide the resistance offset.
            /// </summary>
            string m_FirmwareVersion;
            uint m_IssueNumber;
            /// <summary>
            /// Cached link timeout, last accepted through command 42 or taken from the defaults.
            /// </summary>
            Time m_CommsTimeOut;
            /// <summary>
            /// Cached state of the auto test, last accepted through command 99.
            /// </summary>
            bool m_StartAutoPCBtest;
            Time m_CommswatchDogTmOut;
            CultureInfo _enCulture = new CultureInfo("en-GB");
            

            #region Constructors
            /// <summary>
            /// Of these two bounds, only the watchdog setter tests its value.
            /// </summary>
            private LimitsSet m_Limits;
            private struct LimitsSet
            {
                public SIBounds<Time> CommsTimeout;
                public SIBounds<Time> CommsWatchDogTmOut;
            }

            public ACB2_Board(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_Board()
            {
                throw new NotSupportedException("Do not use ACB2_Board directly");
            }
            /// <summary>
            /// Only the cache is reset. Nothing is sent to the board.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_FirmwareID = value.FirmwareID;
                    m_FirmwareVersion = value.FirmwareVersion;
                    m_CommsTimeOut = value.CommsTimeOut;
                    // The cache starts at issue 1 until RdIssue or the feedback image updates it.
                    m_IssueNumber = 1;
                    m_CommswatchDogTmOut = value.CommswatchDogTmout;
                    m_StartAutoPCBtest = false;
                }
            }

            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.CommsTimeout = value.CommsTimeOut;
                    m_Limits.CommsWatchDogTmOut = value.ComsWatchDogTmOut;
                }
            }
            #endregion

            #region Properties
            public SIBounds<Time> CommsTimeoutLimit
            { get { return m_Limits.CommsTimeout; }}
            public SIBounds<Time> CommswatchDogLimit
            { get { return m_Limits.CommsWatchDogTmOut; }}
            
            /// <summary>
            /// The internal setter lets ReadFeedbackImage store field 0 here.
            /// </summary>
            public string FirmwareID
            {
                get { return m_FirmwareID; }
                internal set {m_FirmwareID = value;  }
            }

            /// <summary>
            /// Must hold a parseable version before resistances are stored, or no offset is applied
            /// to them.
            /// </summary>
            public string FirmwareVersion
            {
                get { return m_FirmwareVersion; }
                internal set { m_FirmwareVersion = value; }
            }

            #endregion

            #region Methods::Commands
            // reset board
            //
            // Reset processor turns on bit in status register that needs to be cleared
            //
            public bool ResetProcessor()
            {
                // Command 0 with an empty payload. The result is true only when the board answers
                // with id 0.
                return m_acb2.TalkToDevice(0, "Reset Processor", "");
            }

            public bool RdFirmware()
            {
                string sResponse = "";

                // The reply is expected as "id,version". Any fields after the second are ignored.
                if (m_acb2.TalkToDevice(2, "Read FirmwareID", "", out sResponse))
                {
                    string[] strs = sResponse.Split(',');

                    // Split always gives at least one element, so a reply with no comma fails when
                    // strs[1] is read, not through this test.
                    if (strs[0] != null && strs[1] != null)
                    {
                        m_FirmwareID = strs[0];
                        m_FirmwareVersion = strs[1];
                        return true;
                    }
                    else
                        throw new ArgumentOutOfRangeException("value", "Command [2] Read FirmwareID =  " + sResponse + "  Error reading firmware ID or Firmware version string");
                }
                return false;
            }

            public Time CommsTimeOut
            {
                get{return m_CommsTimeOut;}
                set
                {
                    // Converted to milliseconds. "###" writes 250 ms as "250" and 0 ms as an empty
                    // payload.
                    double Value = value.GetValueAs(Time.Units.Milliseconds);
                    // No limit check here. Sent as whole milliseconds.
                    if(m_acb2.TalkToDevice(42,
                                           "Coms Time out",
                                           Value.ToString("###", _enCulture)))
                            m_CommsTimeOut = value;
                }
            }
            public bool StartAutoPCBtest
            {
                get { return m_StartAutoPCBtest; }
                set 
                {
                    // Sends "1" or "0". The cache follows only on an acknowledged reply.
                    if (m_acb2.TalkToDevice(99, "Auto test", value? "1": "0" ))
                        m_StartAutoPCBtest = value;
                }
            }

            /// <summary>
            /// A plain cache setter. ReadFeedbackImage writes field 29 here.
            /// </summary>
            public uint IssueNumber
            {
                get { return m_IssueNumber; }
                set { m_IssueNumber = value; }
            }


            /// <summary>
            /// Every read of this property sends command 21.
            /// </summary>
            public bool RdIssue
            {
                get 
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(21, "Read board Issue", out dResponse))
                    {
                        // Convert rounds to the nearest whole number, with halves going to even:
                        // 2.5 becomes 2.
                        m_IssueNumber = Convert.ToUInt32(dResponse);
                        return true;
                    }
                    return false;
                }
            }

            public Time CommsWatchDogTimeOut
            {
                get { return m_CommswatchDogTmOut; }
                set
                {
                    if (m_Limits.CommsWatchDogTmOut.InRange(value))
                    {
                        // The value is taken in ms rounded to 0 places before it is formatted.
                        double Value = value.GetValueAs(Time.Units.Milliseconds, 0);
                        // Example: a 1.5 s timeout is taken as 1500 ms and sent as "1500" with
                        // command 53.
                        if (m_acb2.TalkToDevice(53,
                                               "Comms Watchdog Timeout",
                                               Value.ToString("####", _enCulture)))
                            m_CommswatchDogTmOut = value;
                    }
                }
            }
            #endregion

        }
        #endregion

        #region PCV
        /// <summary>
        /// Pressure control valve view. It works the same way as VCV with its own command numbers:
        /// 15/17/30 to read, 46, 62, 64, 66, 72 to 74 to write.
        /// </summary>
        public class ACB2_PCV
        {
            ACB2 m_acb2;
            Current m_Current;
            Voltage m_Voltage;
            double m_OnPercent;
            Current m_Demand;
            Frequency m_Frequency;
            /// <summary>
            /// The input number the PCV is locked to, as last accepted through command 46.
            /// </summary>
            uint m_PressLockedTo;
            double m_PTerm;
            double m_ITerm;
            double m_DTerm;
            Resistance m_Resistance;
            CultureInfo _enCulture = new CultureInfo("en-GB");

            #region Constructors

            /// <summary>
            /// Copied from ACB2_Limits. Every PCV setter that sends a value tests it against one of
            /// these.
            /// </summary>
            private LimitsSet m_Limits;
            private struct LimitsSet
            {
                public SIBounds<double> OnPercent;
                public SIBounds<Current> Demand;
                public SIBounds<Frequency> Freq;
                public SIBounds<uint> PressLockedTo;
                public SIBounds<double> PTerm;
                public SIBounds<double> ITerm;
                public SIBounds<double> DTerm;
            }

            public ACB2_PCV(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_PCV()
            {
                throw new NotSupportedException("Do not use ACB2_PCV directly");
            }
            /// <summary>
            /// Only the cache is reset. No command is sent to the board.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_Frequency = value.PCVFrequency;
                    m_PressLockedTo = value.PCVPressLockedTo;
                    m_PTerm = value.PCVPTerm;
                    m_ITerm = value.PCVITerm;
                    m_DTerm = value.PCVDTerm;
                    // Unlike the other values, the resistance default comes from the parameter set
                    // and is not zero.
                    m_Resistance = value.PCVResistance;
                    m_OnPercent = 0;
                    m_Demand.SetValueTo(0, Current.Units.Amps);
                    m_Current.SetValueTo(0, Current.Units.Amps);
                }
            }
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.OnPercent = value.PCVOnPercent;
                    m_Limits.Demand = value.PCVCurrentDemand;
                    m_Limits.Freq = value.PCVFrequency;
                    m_Limits.PressLockedTo = value.PCVPressLockedTo;
                    m_Limits.PTerm = value.PCVPTerm;
                    m_Limits.ITerm = value.PCVITerm;
                    m_Limits.DTerm = value.PCVDTerm;
                }
            }
            #endregion

            #region Properties::Limits
            public SIBounds<double> OnPercentLimit
            { get { return m_Limits.OnPercent; }}
            public SIBounds<Current> CurrentDemandLimit
            { get { return m_Limits.Demand; }}
            public SIBounds<Frequency> FrequencyLimit
            { get { return m_Limits.Freq; }}
            public SIBounds<uint> PressLockToLimit
            { get { return m_Limits.PressLockedTo; }}
            public SIBounds<double> PTermLimit
            { get { return m_Limits.PTerm; }}
            public SIBounds<double> ITermLimit
            { get { return m_Limits.ITerm; }}
            public SIBounds<double> DTermLimit
            { get { return m_Limits.DTerm; }}
            #endregion

            #region Properties
            /// <summary>
            /// Filled by field 23 of the feedback image and by RdCurrent. Setting it sends nothing.
            /// </summary>
            public Current current
            {
                get { return m_Current; }
                set { m_Current = value; }
            }
            /// <summary>
            /// Filled by field 25 of the feedback image and by RdVoltage.
            /// </summary>
            public Voltage voltage
            {
                get { return m_Voltage; }
                set { m_Voltage = value; }
            }
            /// <summary>
            /// Filled by field 45 of the feedback image and by RdResistance. Setting it sends
            /// nothing.
            /// </summary>
            public Resistance Resistance
            {
                get { return m_Resistance; }
                set { m_Resistance = value; }
            }
            /// <summary>
            /// Every read of this property sends command 15 and stores the reply in amps.
            /// </summary>
            public bool RdCurrent
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(15, "PCV feedback current", out dResponse))
                    {
                        m_Current.SetValueTo(dResponse, Current.Units.Amps);
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Every read sends command 17 and stores the reply in volts.
            /// </summary>
            public bool RdVoltage
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(17, "PCV feedback voltage", out dResponse))
                    {
                        m_Voltage.SetValueTo(dResponse, Voltage.Units.Volts);
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Every read sends command 30 and stores the reply in ohms.
            /// </summary>
            public bool RdResistance
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(30, "PCV feedback resistance", out dResponse))
                    {
                        m_Resistance.SetValueTo(dResponse, Resistance.Units.ohms);
                        return true;
                    }
                    return false;
                }
            }


            public uint PressLockedTo
            {
                get { return m_PressLockedTo; }
                set
                {
                    if (m_Limits.PressLockedTo.InRange(value))
                    {
                        // "##" writes 0 as an empty payload.
                        if (m_acb2.TalkToDevice(46, "Lock PCV to input", value.ToString("##")))
                            m_PressLockedTo = value;
                    }
                }
            }
            /// <summary>
            /// Sent in Hz with "####": 250.4 Hz becomes "250".
            /// </summary>
            public Frequency frequency
            {
                get{return m_Frequency ;}
                set
                {
                    if (m_Limits.Freq.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(62, "PCV frequency",  value.GetValueAs(Frequency.Units.hertz).ToString("####", _enCulture)))
                            m_Frequency = value;
                    }
                }

            }
            /// <summary>
            /// Percent with at most one decimal and at least one integer digit: 45.26 becomes
            /// "45.3" and 0 becomes "0".
            /// </summary>
            public double OnPercent 
            {
                get { return m_OnPercent; }
                set
                {
                    if (m_Limits.OnPercent.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(64, "PCV on percent", value.ToString("#0.#", _enCulture)))
                            m_OnPercent = value;
                    }
                }

            }
            public Current Demand
            {
                get { return m_Demand; }
                set
                {
                    if (m_Limits.Demand.InRange(value))
                    {
                        // Current in amps with at least one integer digit: 0.25 becomes "0.25".
                        if (m_acb2.TalkToDevice(66, "PCV current demand", value.GetValueAs(Current.Units.Amps).ToString("0.###", _enCulture)))
                            m_Demand = value;
                    }
                }
            }
            /// <summary>
            /// PID gains go out with up to two decimals and at least one integer digit: 1.234
            /// becomes "1.23" and 0.5 becomes "0.5".
            /// </summary>
            public double PTerm
            {
                get { return m_PTerm; }
                set
                {
                    if (m_Limits.PTerm.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(72, "PCV PID P Term", value.ToString("##0.##", _enCulture)))
                            m_PTerm = value;
                    }
                }
            }
            /// <summary>
            /// Same format as PTerm, sent with command 73.
            /// </summary>
            public double ITerm
            {
                get { return m_ITerm; }
                set
                {
                    if (m_Limits.ITerm.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(73, "PCV PID I Term", value.ToString("##0.##", _enCulture)))
                            m_ITerm = value;
                    }
                }
            }
            /// <summary>
            /// Same format as PTerm, sent with command 74.
            /// </summary>
            public double DTerm
            {
                get { return m_DTerm; }
                set
                {
                    if (m_Limits.DTerm.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(74, "PCV PID D Term", value.ToString("##0.##", _enCulture)))
                            m_DTerm = value;
                    }
                }
            }
            #endregion
        }
        #endregion

        #region Cable
        /// <summary>
        /// Cable voltages and IDs. Values come only from the board, so the setters are internal.
        /// </summary>
        public class ACB2_Cable
        {
            ACB2 m_acb2;
            Voltage m_PumpVolts;
            uint m_PumpID;
            Voltage m_InjVolts;
            uint m_InjID;


            public ACB2_Cable(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_Cable()
            {
                throw new NotSupportedException("Do not use ACB2_Cable directly");
            }
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_PumpID = value.CableID;
                    // Both cable IDs start from the same default CableID.
                    m_InjID = value.CableID;
                    m_PumpVolts.SetValueTo(0, Voltage.Units.Volts);
                    m_InjVolts.SetValueTo(0, Voltage.Units.Volts);
                }
            }
            /// <summary>
            /// Accepts the shared limits and keeps nothing, because no cable value is written to
            /// the board.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                }
            }

            /// <summary>
            /// The internal setter is used by ReadFeedbackImage for field 16.
            /// </summary>
            public Voltage PumpVolts
            {
                get { return m_PumpVolts; }
                internal set { m_PumpVolts = value; }
            }
            /// <summary>
            /// Every read of this property sends command 8 and stores the reply in volts.
            /// </summary>
            public bool RdPumpVoltage
            {
                get
                {
                    double dResponse = 0;
                    if (m_acb2.TalkToDevice(8, "Pump Cable voltage", out dResponse))
                    {
                        m_PumpVolts.SetValueTo(dResponse, Voltage.Units.Volts);
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Written by field 31 of the feedback image or by RdPumpID.
            /// </summary>
            public uint PumpID
            {
                get { return m_PumpID; }
                internal set { m_PumpID = value; }
            }
            /// <summary>
            /// Command 23 goes through the uint overload, so a reply with a decimal point or a sign
            /// gives false.
            /// </summary>
            public bool RdPumpID
            {
                get
                {
                    uint uResponse = 0;
                    if (m_acb2.TalkToDevice(23, "PumpCable ID", out uResponse))
                    {
                        m_PumpID = (uint)uResponse;
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Written by field 21 of the feedback image or by RdInjVoltage.
            /// </summary>
            public Voltage InjVolts
            {
                get { return m_InjVolts; }
                internal set { m_InjVolts = value; }
            }
            /// <summary>
            /// Every read sends command 13.
            /// </summary>
            public bool RdInjVoltage
            {
                get
                {
                    double dResponse = 0;
                    if (m_acb2.TalkToDevice(13, "Inj Cable voltage", out dResponse))
                    {
                        m_InjVolts.SetValueTo(dResponse, Voltage.Units.Volts);
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Written by field 30 of the feedback image or by RdInjID.
            /// </summary>
            public uint InjID
            {
                get { return m_InjID; }
                internal set { m_InjID = value; }
            }
            /// <summary>
            /// Command 22, parsed as a whole number.
            /// </summary>
            public bool RdInjID
            {
                get
                {
                    uint uResponse = 0;
                    if (m_acb2.TalkToDevice(22, "InjCable ID", out uResponse))
                    {
                        m_InjID = (uint)uResponse;
                        return true;
                    }
                    return false;
                }
            }
        }
        #endregion

        #region Tank
        /// <summary>
        /// Fuel temperature in °C.
        /// </summary>
        public class ACB2_Tank
        {
            ACB2 m_acb2;
            /// <summary>
            /// Set by field 19 of the feedback image or by RdFuelTemp.
            /// </summary>
            Temperature m_FuelTemp;

            public ACB2_Tank(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_Tank()
            {
                throw new NotSupportedException("Do not use ACB2_Board directly");
            }
            /// <summary>
            /// Resets the cached temperature to 0 °C without any command.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_FuelTemp.SetValueTo(0, Temperature.Units.degC);
                }
            }
            /// <summary>
            /// Accepts the shared limits and keeps nothing.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                }
            }

            public Temperature FuelTemp
            {
                get { return m_FuelTemp; }
                set { m_FuelTemp = value; }
            }

            /// <summary>
            /// Every read of this property sends command 11 and stores the reply in °C.
            /// </summary>
            public bool RdFuelTemp
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(11, "Fuel Temperature", out dResponse))
                    {
                        m_FuelTemp.SetValueTo(dResponse, Temperature.Units.degC);
                        return true;
                    }
                    return false;
                }
            }

        }
        #endregion

        #region Load Cell
        /// <summary>
        /// Load cell value, kept as a plain double with no unit.
        /// </summary>
        public class ACB2_LoadCell
        {
            ACB2 m_acb2;
            /// <summary>
            /// Set by field 28 of the feedback image or by Rdload.
            /// </summary>
            double m_Load;
            LimitsSet m_Limits;

            struct LimitsSet
            {
                public SIBounds<double> Load;
            }
            public ACB2_LoadCell(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_LoadCell()
            {
                throw new NotSupportedException("Do not use ACB2_LoadCell directly");
            }
            /// <summary>
            /// The starting load comes from the parameter set and is not zero-filled.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_Load = value.Load;
                }
            }
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.Load = value.Load;
                }
            }

            public double Load
            {
                get { return m_Load; }
                set { m_Load = value; }
            }

            /// <summary>
            /// Every read sends command 20 and stores the number as it comes, with no unit.
            /// </summary>
            public bool Rdload
            {
                get 
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(20, "Analogue In Feedback format", out dResponse))
                    {
                        m_Load = dResponse;
                        return true;
                    }
                    return false;
                }
            }
        }

        #endregion

        #region Drive
        /// <summary>
        /// Drive speed feedback in rpm.
        /// </summary>
        public class ACB2_Drive
        {
            ACB2 m_acb2;
            /// <summary>
            /// Set by field 43 of the feedback image or by RdSpeedFeedBack.
            /// </summary>
            Speed m_SpeedFB;
            LimitsSet m_Limits;

            struct LimitsSet
            {
                public SIBounds<Speed> SpeedFeedBack;
            }
            public ACB2_Drive(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_Drive()
            {
                throw new NotSupportedException("Do not use ACB2_LoadCell directly");
            }
            /// <summary>
            /// The starting speed comes from the parameter set.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_SpeedFB = value.SpeedFeedBack;
                }
            }
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.SpeedFeedBack = value.SpeedFeedBack;
                }
            }

            public Speed SpeedFeedBack
            {
                get { return m_SpeedFB; }
                set { m_SpeedFB = value; }
            }

            /// <summary>
            /// Every read sends command 28 and stores the reply in rpm.
            /// </summary>
            public bool RdSpeedFeedBack
            {
                get
                {
                    double dResponse = 0;
                    if (m_acb2.TalkToDevice(28, "Speed feedback", out dResponse))
                    {
                        m_SpeedFB.SetValueTo(dResponse, Speed.Units.rpm);
                        return true;
                    }
                    return false;
                }
            }
        }
        #endregion

        #region Injector
        /// <summary>
        /// Four injector channels. Resistance and response arrays are indexed 0 to 3.
        /// </summary>
        public class ACB2_Injector
        {
            /// <summary>
            /// Fixes the length of the resistance and response arrays and the loop counts in
            /// ReadFeedbackImage and the read methods.
            /// </summary>
            private const int NUM_INJ = 4;
            private const int NUM_EVENT = 5; // depends on the number of injections and dwells

            ACB2 m_acb2;
            Voltage m_Supply;
            Resistance[] m_Resistance;
            Time[] m_Response;
            /// <summary>
            /// Set by field 40 of the feedback image or by RdCycle.
            /// </summary>
            double m_CycleCount;
            /// <summary>
            /// The cycle count last accepted through command 77.
            /// </summary>
            uint m_InjCycles;
            /// <summary>
            /// Null until the first accepted Select. Defaults does not reset it.
            /// </summary>
            uint[] m_Select;
            bool m_Enable;
            /// <summary>
            /// The setpoint last accepted through command 92. The measured supply is kept in
            /// m_Supply.
            /// </summary>
            Voltage m_InjSupply;
            bool m_InternalTrigger;
            CultureInfo _enCulture = new CultureInfo("en-GB");


            /// <summary>
            /// Copied from ACB2_Limits. Select, InjSupplyVolts and InjCycles test their values
            /// against these bounds.
            /// </summary>
            private LimitsSet m_Limits;
            private struct LimitsSet
            {
                public SIBounds<uint> InjCycles;
                public SIBounds<uint> Events;
                public SIBounds<Time> Period;
                public SIBounds<Frequency> InjFrequency;
                public SIBounds<EventRate> InjSpeed;
                public SIBounds<uint> Select;
                public SIBounds<double> CurrentGain;
                public SIBounds<Voltage> InjSupply;
                public SIBounds<bool> IntTrig;
            }

            /// <summary>
            /// The arrays of four are created once here, and Defaults resets their elements in
            /// place.
            /// </summary>
            public ACB2_Injector(ACB2 parent)
            {
                m_acb2 = parent;
                m_Resistance = new Resistance[NUM_INJ];
                m_Response = new Time[NUM_INJ];
            }
            private ACB2_Injector()
            {
                throw new NotSupportedException("Do not use ACB2_Injector directly");
            }
            internal ACB2_Defaults Defaults
            {
                set
                {
                    // The loops reset every element in place and keep the arrays, so references
                    // already given out by Response and resistance stay valid.
                    for (int i = 0; i < Response.Length; i++)
                    {
                        m_Response[i].SetValueTo(0, Time.Units.MicroSeconds);
                    }
                    for (int i = 0; i < m_Resistance.Length; i++)
                    {
                        m_Resistance[i].SetValueTo(0, Resistance.Units.ohms);
                    }
                    m_Enable = value.InjEnable;
                    m_InternalTrigger = value.InternalTrigger;
                }
            }
            /// <summary>
            /// Only stores bounds. No command is sent.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.InjCycles = value.InjCycles;
                    m_Limits.Events = value.InjNumEvents;
                    m_Limits.Period = value.InjCyclePeriod;
                    m_Limits.InjFrequency = value.InjCycleFreq;
                    m_Limits.InjSpeed = value.InjSpeed;
                    m_Limits.Select = value.SelectLimits;
                    m_Limits.CurrentGain = value.InjCurrentGainDemand;
                    m_Limits.InjSupply = value.InjPSUVoltage;
                    m_Limits.IntTrig = value.InternalTrigger;
                }

            }

            #region Limits
            public SIBounds<uint> InjCyclesLimit
            { get { return m_Limits.InjCycles; }}
            public SIBounds<uint> InjEventsLimit
            { get { return m_Limits.Events; }}
            public SIBounds<Time> PeriodLimit
            { get { return m_Limits.Period; }}
            public SIBounds<Frequency> FrequencyLimit
            { get { return m_Limits.InjFrequency; }}
            public SIBounds<EventRate> SpeedLimit
            { get { return m_Limits.InjSpeed; }}
            public SIBounds<uint> SelectLimit
            { get { return m_Limits.Select; }}
            public SIBounds<double> CurrentGainLimit
            { get { return m_Limits.CurrentGain; }}
            public SIBounds<Voltage> InjSupplyLimit
            { get { return m_Limits.InjSupply; }}
            public SIBounds<bool> IntTrigLimits
             { get { return m_Limits.IntTrig; }}
            #endregion


            #region Properties

            /// <summary>
            /// Always 4. ReadFeedbackImage reads this many resistance and response fields.
            /// </summary>
            public int NumInjectors
            {
                get
                {
                    return NUM_INJ;
                }
            }

            /// <summary>
            /// The measured supply from field 14 of the feedback image or RdPSVoltage. Setting it
            /// sends nothing.
            /// </summary>
            public Voltage Supply
            {
                get { return m_Supply; }
                set { m_Supply = value; }
            }

            /// <summary>
            /// Returns the live array, so later reads into it show through a reference already
            /// held.
            /// </summary>
            public Time[] Response
            {
                get { return m_Response; }
            }
            /// <summary>
            /// A plain cache setter used by ReadFeedbackImage.
            /// </summary>
            public double CycleCount
            {
                get { return m_CycleCount; }
                set { m_CycleCount = value; }
            }

            public void SetResponse(uint Index, Time Response)
            {
                // There is no range check. Index must be less than NumInjectors.
                m_Response[Index] = Response;
            }

            /// <summary>
            /// The live resistance array. Values stored through SetResistance or RdResistance
            /// already carry the firmware offset.
            /// </summary>
            public Resistance[] resistance
            {
                get { return m_Resistance; }
            }
            public void SetResistance(uint Index, Resistance Resistance)
            {
                // Every stored resistance passes through the firmware offset, including those from
                // ReadFeedbackImage.
                m_Resistance[Index] = FixResistanceForFirmware110(Resistance);
            }
            /// <summary>
            /// Every read sends command 24. The result is true only when the reply holds all four
            /// values.
            /// </summary>
            public bool RdResistance
            {
                get
                {
                    string sResponse = "";
                    if (m_acb2.TalkToDevice(24, "Read resistances", "", out sResponse))
                    {
                        // response=  R31.0,R31.0,R31.0,R31.0<CR>
                        //
                        string[] strs = sResponse.Split(',');

                        // The reply is expected to hold at least NumInjectors comma-separated
                        // values, for example "31.0,31.0,31.0,31.0".
                        for (int i = 0; i < NumInjectors; i++)
                        {
                            if (i < strs.Length)
                            {
                                m_Resistance[i].SetValueTo(Convert.ToDouble(strs[i], _enCulture), Resistance.Units.ohms);
                                m_Resistance[i] = FixResistanceForFirmware110(m_Resistance[i]);
                            }
                            else
                                return false;
                        }
                        return true;
                    }
                    return false;
                }

            }

            /// <summary>
            /// Takes 0.15 Ω off readings when the board's firmware version number is above 1.1.
            /// Example: "1.20" parses to 1.2, so 31.00 Ω becomes 30.85 Ω. A version that does not
            /// parse counts as 0 and leaves R as it is. The result therefore depends on
            /// FirmwareVersion being read before the resistances.
            /// </summary>
            protected Resistance FixResistanceForFirmware110(Resistance R)
            {
                // Versions above 1.1 get the offset. 1.1 itself does not.
                const double FIX_FIRMWARE_BEFORE = 1.1;
                double fwNumber =  0;
                Resistance offset = new Resistance(0.15, Resistance.Units.ohms);
                // The version is read through the parent's Board view each time a resistance is
                // stored, so it takes the latest value from RdFirmware or the feedback image.
                string strNum = Transforms.ExtractFloat(m_acb2.Board.FirmwareVersion);
                // Parsed with the fixed culture, like the other fields.
                if (!Double.TryParse(strNum, NumberStyles.Float, _enCulture, out fwNumber))
                    fwNumber = 0;
                // Rounding to 2 places makes 1.1000001 compare equal to 1.1 and not above it.
                fwNumber = Math.Round(fwNumber,2);
                if (fwNumber > FIX_FIRMWARE_BEFORE)
                    R -= offset;
                return R;
            }

            /// <summary>
            /// Command 25. The values are in microseconds, and white space around each one is
            /// trimmed before conversion.
            /// </summary>
            public bool RdResponse
            {
                get
                {
                    string sResponse = "";
                    if (m_acb2.TalkToDevice(25, "Read responses", "", out sResponse))
                    {
                        string[] strs = sResponse.Split(',');
                        for (int i = 0; i < NumInjectors; i++)
                        {
                            if (i < strs.Length)       // response=  100,200,300,400<CR>
                            {
                                strs[i] = strs[i].Trim();
                                m_Response[i].SetValueTo(Convert.ToDouble(strs[i], _enCulture), Time.Units.MicroSeconds);
                            }
                            else
                                return false;

                        }
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Command 26 through the double overload, so a fractional count is kept as it is.
            /// </summary>
            public bool RdCycle
            {
                get
                {
                    double dValue;
                    if (m_acb2.TalkToDevice(26, "cycle count",  out dValue))
                    {
                        m_CycleCount = dValue;
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Command 6 stores the measured supply in volts, the same value as field 14 of the
            /// feedback image.
            /// </summary>
            public bool RdPSVoltage
            {
                get
                {
                    double dValue;
                    if (m_acb2.TalkToDevice(6, "Power supply Voltage", out dValue))
                    {
                        m_Supply.SetValueTo(dValue, Voltage.Units.Volts);
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Sends "1" or "0" with command 50. The cache changes only on an acknowledged reply.
            /// </summary>
            public bool InternalTrigger
            {
                get { return m_InternalTrigger; }
                set 
                {
                    string msg = value ? "1" : "0";
                    if(m_acb2.TalkToDevice(50, "Set injector trigger source", msg))
                        m_InternalTrigger = value; 
                }
            }
            public uint[] Select
            {
                get { return m_Select; }
                set 
                {
                    // The array needs at least two elements. Both are checked and sent as "a,b".
                    if (m_Limits.Select.InRange(value[0]) && m_Limits.Select.InRange(value[1]))
                    {
                        // Example: { 1, 3 } sends "1,3". The whole array is kept as the cached
                        // value.
                        if (m_acb2.TalkToDevice(88, "Select injector number", value[0].ToString("0") + "," + value[1].ToString("0")))
                            m_Select = value;
                    }
                }
            }
            /// <summary>
            /// Sends "1" or "0" with command 89.
            /// </summary>
            public bool Enable
            {
                get { return m_Enable; }
                set 
                {
                    string msg = value ? "1" : "0";
                    if(m_acb2.TalkToDevice(89, "Enable Injection Events", msg))
                        m_Enable = value; 
                }
            }

            /// <summary>
            /// This is the setpoint. The measured value is Supply.
            /// </summary>
            public Voltage InjSupplyVolts
            {
                get
                {
                    return m_InjSupply;
                }
                set
                {
                    if (m_Limits.InjSupply.InRange(value))
                    {
                        // Rounded to whole volts before it is sent.
                        double dValue = value.GetValueAs(Voltage.Units.Volts, 0);
                        // Formatted with "##0" after rounding, so 48.6 V goes out as "49".
                        if (m_acb2.TalkToDevice(92, "Injector power supply ", dValue.ToString("##0", _enCulture)))
                            m_InjSupply = value;
                    }
                }
            }
            /// <summary>
            /// "####0" writes 0 as "0", unlike the formats that use only '#'.
            /// </summary>
            public uint InjCycles
            {
                get { return m_InjCycles; }
                set
                {
                    if (m_Limits.InjCycles.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(77, "Number of cycles ", value.ToString("####0",_enCulture)))
                            m_InjCycles = value;
                    }
                }
            }
            #endregion

        }
        #endregion

        #region Actuator
        /// <summary>
        /// One of the two actuator channels. m_Chan (1 or 2) chooses the read command numbers and
        /// goes first in most write payloads.
        /// </summary>
        public class ACB2_Actuator
        {
            ACB2 m_acb2;
            /// <summary>
            /// 1 or 2, as passed by the ACB2 constructor.
            /// </summary>
            uint m_Chan;
            Time m_Delay;
            Time m_Width;
            Time m_Period;
            /// <summary>
            /// Period, frequency and speed describe one rate. Each of their setters updates the
            /// other two after the board accepts the value.
            /// </summary>
            Frequency m_Frequency;
            EventRate m_Speed;
            double m_CurrentGain;
            Current m_Current;
            Voltage m_Voltage;
            /// <summary>
            /// InternalTrigger and RisingEdgeResponse are cache only. Their setters send nothing.
            /// </summary>
            bool m_InternalTrigger;
            bool m_RisingEdge;
            /// <summary>
            /// The value last accepted through command 52.
            /// </summary>
            uint m_ResponseStart;
            CultureInfo _enCulture = new CultureInfo("en-GB");


            /// <summary>
            /// Copied from ACB2_Limits. Every setter that sends a value tests it against one of
            /// these bounds.
            /// </summary>
            private LimitsSet m_Limits;
            private struct LimitsSet
            {
                public SIBounds<Time> Period;
                public SIBounds<Time> Delay;
                public SIBounds<Time> Width;
                public SIBounds<Frequency> InjFrequency;
                public SIBounds<EventRate> InjSpeed;
                public SIBounds<double> CurrentGain;
                public SIBounds<uint> ResponseStart;
                public SIBounds<Voltage> MaxChargeVolts;
                public SIBounds<Current> ChargeCurrent;
                public SIBounds<Time> ChargeTout;
                public SIBounds<Current> PeakCurrent;
                public SIBounds<Current> HoldCurrent;
                public SIBounds<Time> PeakDuration;
            }


            /// <summary>
            /// Stores the parent and the channel only. Limits and defaults arrive later through
            /// Parameters.
            /// </summary>
            public ACB2_Actuator(ACB2 parent, uint Chan)
            {
                m_acb2 = parent;
                m_Chan = Chan;

            }
            private ACB2_Actuator()
            {
                throw new NotSupportedException("Do not use ACB2_Actuator directly");
            }
            /// <summary>
            /// Also resets the piezo and coil settings: maximum charge voltage from the parameter
            /// set, charge timeout at 40 µs, and the rest at zero.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_Period = value.InjCyclePeriod;
                    m_Frequency = value.InjCycleFreq;
                    m_Speed = value.InjSpeed;
                    m_CurrentGain = value.InjCurrentGainDemand;
                    m_RisingEdge = true;
                    m_InternalTrigger = false;
                    m_Current.SetValueTo(0, Current.Units.Amps);
                    m_Voltage.SetValueTo(0, Voltage.Units.Volts);
                    m_Delay.SetValueTo(0, Time.Units.MicroSeconds);
                    m_Width.SetValueTo(0, Time.Units.MicroSeconds);

                    m_MaxChargeVolts = value.PiezoMaxChargeVolts;
                    m_ChargeCurrent.SetValueTo(0, Current.Units.Amps);
                    m_ChargeTout.SetValueTo(40, Time.Units.MicroSeconds);

                    m_PeakCurrent.SetValueTo(0, Current.Units.Amps);
                    m_HoldCurrent.SetValueTo(0, Current.Units.Amps);
                    m_PeakDuration.SetValueTo(0, Time.Units.MicroSeconds);
                }
            }
            /// <summary>
            /// Only stores bounds. No command is sent.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.Period = value.InjCyclePeriod;
                    m_Limits.InjFrequency = value.InjCycleFreq;
                    m_Limits.InjSpeed = value.InjSpeed;
                    m_Limits.CurrentGain = value.InjCurrentGainDemand;
                    m_Limits.Delay = value.InjDelay;
                    m_Limits.Width = value.InjWidth;
                    m_Limits.ResponseStart = value.ResponseStartLimits;
                    m_Limits.ChargeCurrent = value.PiezoChargeCurrent;
                    m_Limits.MaxChargeVolts = value.PiezoMaxChargeVolts;
                    m_Limits.ChargeTout = value.PiezoChargeTout;
                    m_Limits.PeakCurrent = value.CoilPeakCurrent;
                    m_Limits.HoldCurrent = value.CoilHoldCurrent;
                    m_Limits.PeakDuration = value.CoilPeakDuration;
                }
            }
            #region Limits
            public SIBounds<Time> PeriodLimit
            { get { return m_Limits.Period; } }
            public SIBounds<Frequency> FrequencyLimit
            { get { return m_Limits.InjFrequency; } }
            public SIBounds<EventRate> SpeedLimit
            { get { return m_Limits.InjSpeed; } }
            public SIBounds<double> CurrentGainLimit
            { get { return m_Limits.CurrentGain; } }
            public SIBounds<Time> DelayLimit
            { get { return m_Limits.Delay; } }
            public SIBounds<Time> WidthLimit
            { get { return m_Limits.Width; } }
            public SIBounds<uint> ResponseTimeStartLimits
            { get { return m_Limits.ResponseStart; } }
            public SIBounds<Current> ChargeCurrentLimit
            { get { return m_Limits.ChargeCurrent; } }
            public SIBounds<Voltage> MaxChargeVoltsLimit
            { get { return m_Limits.MaxChargeVolts; } }
            public SIBounds<Time> ChargeToutLimit
            { get { return m_Limits.ChargeTout; } }
            public SIBounds<Current> PeakCurrentLimit
            { get { return m_Limits.PeakCurrent; } }
            public SIBounds<Current> HoldCurrentLimit
            { get { return m_Limits.HoldCurrent; } }
            public SIBounds<Time> PeakDurationLimit
            { get { return m_Limits.PeakDuration; } }
            #endregion

            #region Properties
            /// <summary>
            /// Filled by field 15 (channel 1) or field 26 (channel 2) of the feedback image, or by
            /// Rdcurrent. Setting it sends nothing.
            /// </summary>
            public Current current
            {
                get { return m_Current; }
                set { m_Current = value; }
            }
            /// <summary>
            /// Filled by field 17 or field 27 of the feedback image, or by Rdvoltage.
            /// </summary>
            public Voltage voltage
            {
                get { return m_Voltage; }
                set { m_Voltage = value; }
            }
            public bool InternalTrigger
            {
                get { return m_InternalTrigger; }
                set { m_InternalTrigger = value; }
            }
            public bool RisingEdgeResponse
            {
                get { return m_RisingEdge; }
                set { m_RisingEdge = value; }
            }
            /// <summary>
            /// A plain cache setter. The feedback image writes fields 41 and 42 here. WtCurrentGain
            /// is the setter that sends command 90.
            /// </summary>
            public double CurrentGain 
            {
                get { return m_CurrentGain; }
                set { m_CurrentGain = value; }
            }

            public bool Rdvoltage
            {
                get
                {
                    double dResponse;
                    byte bCommandNumber = 9;
                    // Channel 2 reads its voltage with command 19. Any other channel uses 9.
                    if (m_Chan == 2)
                        bCommandNumber = 19;
                    // The comment names the channel, for example "Actuator 2 Voltage".
                    if (m_acb2.TalkToDevice(bCommandNumber, "Actuator " + m_Chan.ToString() + " Voltage", out dResponse))
                    {
                        m_Voltage.SetValueTo(dResponse, Voltage.Units.Volts);
                        return true;
                    }
                    return false;

                }
            }
            public bool Rdcurrent
            {
                get
                {
                    double dResponse;
                    byte bCommandNumber = 7;
                    // Channel 2 reads its current with command 18. Any other channel uses 7.
                    if (m_Chan == 2)
                        bCommandNumber = 18;
                    if (m_acb2.TalkToDevice(bCommandNumber, "Actuator " + m_Chan.ToString() + " current", out dResponse))
                    {
                        m_Current.SetValueTo(dResponse, Current.Units.Amps);
                        return true;
                    }
                    return false;

                }
            }
            /// <summary>
            /// Stored only after command 52 is acknowledged.
            /// </summary>
            public uint ResponseTimeStart
            {
                get{ return m_ResponseStart ;}
                set 
                {
                    if (m_Limits.ResponseStart.InRange(value))
                    {
                        // In this payload the value goes first and the channel second.
                        if (m_acb2.TalkToDevice(52, "Actuator Response Start", value.ToString("0") + "," + m_Chan.ToString("#")))
                            m_ResponseStart = value;
                    }
                }


            }

            /// <summary>
            /// Sent as "chan,µs" in whole microseconds: channel 1 and 150.4 µs give "1,150".
            /// </summary>
            public Time Delay
            {
                get { return m_Delay; }
                set
                {
                    if (m_Limits.Delay.InRange(value))
                    {
                        double dValue = value.GetValueAs(Time.Units.MicroSeconds);
                        if (m_acb2.TalkToDevice(51, "Actuator Trigger Delay", m_Chan.ToString("#") + "," + dValue.ToString("######0",_enCulture)))
                            m_Delay = value;
                    }
                }
            }
            /// <summary>
            /// Stored only after command 84 is acknowledged.
            /// </summary>
            public Time Width
            {
                get { return m_Width; }
                set
                {
                    double dValue = value.GetValueAs(Time.Units.MicroSeconds);
                    // A width of 0 skips the limit check and always sends "chan,0".
                    if (dValue == 0)
                    {
                        if (m_acb2.TalkToDevice(84, "Actuator pulse width", m_Chan.ToString("#")+",0"))
                            m_Width = value;
                    }
                    else
                        if (m_Limits.Width.InRange(value))
                        {
                            // A non-zero width is checked against the limits and sent in whole µs,
                            // for example "2,250".
                            if (m_acb2.TalkToDevice(84, "Actuator pulse width", m_Chan.ToString("#") + "," + dValue.ToString("####0", _enCulture)))
                                m_Width = value;
                        }
                }
            }
            /// <summary>
            /// Stored only after command 85 is acknowledged. Frequency and speed are then worked
            /// out from the period.
            /// </summary>
            public Time Period
            {
                get { return m_Period; }
                set 
                {
                    if (m_Limits.Period.InRange(value))
                    {
                        // Sent in whole ms. "######" rounds and writes 0 as empty.
                        double dValue = value.GetValueAs(Time.Units.Milliseconds);
                        if (m_acb2.TalkToDevice(85, "Actuator period", m_Chan.ToString("#") +"," + dValue.ToString("######", _enCulture)))
                        {
                            m_Period = value;
                            // Example: a period of 20 ms gives 1000/20 = 50 Hz and 50 ips.
                            m_Frequency.SetValueTo(1000.0 / dValue, Frequency.Units.hertz);
                            m_Speed.SetValueTo(1000.0 / dValue, EventRate.Units.ips);
                        }
                    }
                }
            }
            public Frequency CycleFrequency
            {
                get { return m_Frequency; }
                set
                {
                    if (m_Limits.InjFrequency.InRange(value))
                    {
                        double dValue = value.GetValueAs(Frequency.Units.hertz);
                        // "##.##" writes 50 Hz as "50" and 12.346 Hz as "12.35", with the channel
                        // first: "1,50".
                        if (m_acb2.TalkToDevice(86, "Actuator frequency", m_Chan.ToString("#") + "," + dValue.ToString("##.##",_enCulture)))
                        {
                            m_Frequency = value;
                            // Example: 50 Hz gives a period of 1000/50 = 20 ms and a speed of 50
                            // ips.
                            m_Period.SetValueTo(1000.0 / dValue, Time.Units.Milliseconds);
                            m_Speed.SetValueTo(dValue, EventRate.Units.ips);
                        }
                    }
                }
            }

            public EventRate Speed
            {
                get { return m_Speed; }
                set
                {
                    if (m_Limits.InjSpeed.InRange(value))
                    {
                        // Taken in ipm and sent with "####", so 3000 ipm goes out as "3000".
                        double dValue = value.GetValueAs(EventRate.Units.ipm);
                        if (m_acb2.TalkToDevice(87, "Actuator speed", m_Chan.ToString("#") + "," + dValue.ToString("####", _enCulture)))
                        {
                            m_Speed = value;
                            // Example: 3000 ipm gives 60000/3000 = 20 ms and 3000/60 = 50 Hz.
                            m_Period.SetValueTo(60000.0 / dValue, Time.Units.Milliseconds);
                            m_Frequency.SetValueTo(dValue / 60.0, Frequency.Units.hertz);
                        }
                    }
                }
            }

            /// <summary>
            /// Command 27 returns the gains of both channels in one reply, for example "1.2,1.5".
            /// </summary>
            public bool RdCurrentGain
            {
                get 
                {
                    string sResponse = "";
                    if (m_acb2.TalkToDevice(27, "Injector current gain", "", out sResponse))
                    {
                        string[] strs = sResponse.Split(',');
                        // The reply lists the gains by channel: channel 1 takes element 0, channel
                        // 2 takes element 1.
                        m_CurrentGain = Convert.ToDouble(strs[m_Chan-1], _enCulture);
                        return true;
                    }
                    return false;
                }


            }

            /// <summary>
            /// Write only. "#.###" sends 0.5 as ".5" and 1.25 as "1.25".
            /// </summary>
            public double WtCurrentGain
            {
                set 
                {
                    if (m_Limits.CurrentGain.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(90, "Injector current gain", m_Chan.ToString("#") + "," + value.ToString("#.###", _enCulture)))
                            m_CurrentGain = value;
                    }
                }

            }

            /// <summary>
            /// Piezo charge and coil drive settings for this channel, each last accepted through
            /// its own command from 78 to 83.
            /// </summary>
            private Voltage m_MaxChargeVolts;
            private Current m_ChargeCurrent;
            private Time m_ChargeTout;
            private Current m_PeakCurrent;
            private Current m_HoldCurrent;
            private Time m_PeakDuration;

            /// <summary>
            /// Whole volts: channel 1 and 150.4 V give "1,150".
            /// </summary>
            public Voltage MaxChargeVolts
            {
                get { return m_MaxChargeVolts; }
                set
                {
                    if (m_Limits.MaxChargeVolts.InRange(value))
                    {
                        double dValue = value.GetValueAs(Voltage.Units.Volts);
                        if (m_acb2.TalkToDevice(78, "Piezo max charge voltage", m_Chan.ToString("#") + "," + dValue.ToString("##0", _enCulture)))
                            m_MaxChargeVolts = value;
                    }
                }
            }

            public Current ChargeCurrent
            {
                get { return m_ChargeCurrent; }
                set
                {
                    if (m_Limits.ChargeCurrent.InRange(value))
                    {
                        // Taken in amps rounded to 1 place, for example 1.26 becomes "1.3".
                        double dValue = value.GetValueAs(Current.Units.Amps, 1);
                        if (m_acb2.TalkToDevice(79, "Piezo charge current", m_Chan.ToString("#") + "," + dValue.ToString("0.#", _enCulture)))
                            m_ChargeCurrent = value;
                    }
                }
            }

            /// <summary>
            /// "###" sends 40 µs as "40" and 0 µs as an empty value after the comma.
            /// </summary>
            public Time ChargeTout
            {
                get { return m_ChargeTout; }
                set
                {
                    if (m_Limits.ChargeTout.InRange(value))
                    {
                        double dValue = value.GetValueAs(Time.Units.MicroSeconds);
                        if (m_acb2.TalkToDevice(80, "Piezo charge timeout", m_Chan.ToString("#") + "," + dValue.ToString("###", _enCulture)))
                            m_ChargeTout = value;
                    }
                }
            }
            /// <summary>
            /// PeakCurrentLimit returns the same m_Limits entry the other setters read directly.
            /// </summary>
            public Current PeakCurrent
            {
                get { return m_PeakCurrent; }
                set
                {
                    if (PeakCurrentLimit.InRange(value))
                        if (m_acb2.TalkToDevice(81, "coil Peak current", m_Chan.ToString("#") + "," + value.GetValueAs(Current.Units.Amps).ToString("#0.#", _enCulture)))
                            m_PeakCurrent = value;
                }
            }

            /// <summary>
            /// Same format as PeakCurrent, sent with command 82.
            /// </summary>
            public Current HoldCurrent
            {
                get { return m_HoldCurrent; }
                set
                {
                    if (HoldCurrentLimit.InRange(value))
                        if (m_acb2.TalkToDevice(82, "coil Hold current", m_Chan.ToString("#") + "," + value.GetValueAs(Current.Units.Amps).ToString("#0.#", _enCulture)))
                            m_HoldCurrent = value;
                }
            }

            /// <summary>
            /// Whole microseconds with "###0", so 0 goes out as "0".
            /// </summary>
            public Time PeakDuration
            {
                get { return m_PeakDuration; }
                set
                {
                    if (PeakDurationLimit.InRange(value))
                        if (m_acb2.TalkToDevice(83, "coil peak duration", m_Chan.ToString("#") + "," + value.GetValueAs(Time.Units.MicroSeconds).ToString("###0", _enCulture)))
                            m_PeakDuration = value;
                }
            }
            #endregion


        }
        //----------------------------------------------------------------------
        #endregion

        #region Status
        public class ACB2_Status
        {
            /// <summary>
            /// Status flags from a 16-bit word. Bit 15 (0x8000) is reset complete and bit 0
            /// (0x0001) is injector type changed. FromHex and ToHex use the same bit map.
            /// </summary>
            ACB2 m_acb2;
            /// <summary>
            /// Shared by Message and message. Filled by field 3 of the feedback image or by
            /// RdMessage.
            /// </summary>
            string m_StatusMessage;
            //  15 = Reset Complete Flag  32768 
            bool m_ResetComplete;

            // 14 = Spare   16384
            bool m_SpareBit14;

            // 13 = Spare    8192
            bool m_SpareBit13;

            // 12  = Spare   4096
            bool m_SpareBit12;

            // 11 = Spare   2048
            bool m_SpareBit11;

            // 10 = Spare   1024
            bool m_SpareBit10;

            // 9 = Spare   512
            bool m_SpareBit9;

            // 8  Injector resistance error    256
            bool m_InjResistanceError;

            // 7 = Serial Communications watchdog time out  128
            bool m_CommsWatchdogTimeout;

            // 6 = 1PPR sensor miss-match     64
            bool m_1PPRMissMatch;

            // 5 = Motor Over Current        32
            bool m_MotorOverCurrent;

            // 4 = PCV Over Current          16
            bool m_PCVOverCurrent;

            // 3 = VCV Over Current           8
            bool m_VCVOverCurrent;

            // 2 = Rail Pressure Feedback Error  4
            bool m_RailPressFBError;

            // 1 = Injector voltage Error      2
            bool m_InjVoltError;

            // 0 = Injector Type change occurred  1
            bool m_InjTypeChanged;

            #region Constructors
            /// <summary>
            /// Stores the parent only. The flags stay false until Defaults or FromHex runs.
            /// </summary>
            public ACB2_Status(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_Status()
            {
                throw new NotSupportedException("Do not use ACB2_Status directly");
            }
            internal ACB2_Defaults Defaults
            {
                set
                {
                    // Clears every flag, then sets reset complete on its own, which is the same as
                    // the word 0x8000.
                    FromHex("00");
                    m_ResetComplete = true;
                }
            }
            /// <summary>
            /// Accepts the shared limits and keeps nothing, because no status value is bounded.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                }
            }
            #endregion

            #region Properties
            public bool ResetComplete
            {get{ return m_ResetComplete;}}
            public bool SpareBit14
            { get { return m_SpareBit14; } }
            public bool SpareBit13
            { get { return m_SpareBit13; } }
            public bool SpareBit12
            { get { return m_SpareBit12; } }
            public bool SpareBit11
            { get { return m_SpareBit11; } }
            public bool SpareBit10
            { get { return m_SpareBit10; } }
            public bool SpareBit9
            { get { return m_SpareBit9; } }
            public bool InjResistanceError
            { get { return m_InjResistanceError; } }
            public bool CommsWatchdogTimeout
            { get { return m_CommsWatchdogTimeout; } }
            public bool OnePPRMissMatch
            { get { return m_1PPRMissMatch; } }
            public bool MotorOverCurrent
            { get { return m_MotorOverCurrent; } }
            public bool PCVOverCurrent
            { get { return m_PCVOverCurrent; } }
            public bool VCVOverCurrent
            { get { return m_VCVOverCurrent; } }
            public bool RailPressFBError
            { get { return m_RailPressFBError; } }
            public bool InjVoltError
            { get { return m_InjVoltError; } }
            public bool InjTypeChanged
            { get { return m_InjTypeChanged; } }

            /// <summary>
            /// Public setter on the same field that the message property writes internally.
            /// </summary>
            public string Message
            {
                get { return m_StatusMessage; }
                set { m_StatusMessage = value;}
            }
            #endregion

            #region Methods

            /// <summary>
            /// Command 43 with an empty payload. The cached flags are not changed here, so
            /// ReadStatus is needed to see the result.
            /// </summary>
            public bool Clear()
            {
                return m_acb2.TalkToDevice(43, "Clear status", "");
            }

            /// <summary>
            /// Rebuilds the word from the flags, the inverse of FromHex: ResetComplete and
            /// InjTypeChanged together give 0x8001.
            /// </summary>
            public string ToHex()
            {
                uint Value = 0;
                Value |= (uint)((m_ResetComplete) ? 0x8000 : 0x0000);
                Value |= (uint)((m_SpareBit14) ? 0x4000 : 0x0000);
                Value |= (uint)((m_SpareBit13) ? 0x2000 : 0x0000);
                Value |= (uint)((m_SpareBit12) ? 0x1000 : 0x0000);
                Value |= (uint)((m_SpareBit11) ? 0x0800 : 0x0000);
                Value |= (uint)((m_SpareBit10) ? 0x0400 : 0x0000);
                Value |= (uint)((m_SpareBit9) ? 0x0200 : 0x0000);
                Value |= (uint)((m_InjResistanceError) ? 0x0100 : 0x0000);
                Value |= (uint)((m_CommsWatchdogTimeout) ? 0x0080 : 0x0000);
                Value |= (uint)((m_1PPRMissMatch) ? 0x0040 : 0x0000);
                Value |= (uint)((m_MotorOverCurrent) ? 0x0020 : 0x0000);
                Value |= (uint)((m_PCVOverCurrent) ? 0x0010 : 0x0000);
                Value |= (uint)((m_VCVOverCurrent) ? 0x0008 : 0x0000);
                Value |= (uint)((m_RailPressFBError) ? 0x0004 : 0x0000);
                Value |= (uint)((m_InjVoltError) ? 0x0002 : 0x0000);
                Value |= (uint)((m_InjTypeChanged) ? 0x0001 : 0x0000);

                // The padding is with spaces: 0x0001 gives "   1" and 0x8001 gives "8001".
                return String.Format("{0,4:X}", Value);
            }

            /// <summary>
            /// Command 3. On a good exchange the reply replaces every flag.
            /// </summary>
            public bool ReadStatus()
            {
                string sResponse = "";
                if (m_acb2.TalkToDevice(3, "Read status", "", out sResponse))
                {
                    FromHex(sResponse);
                    return true;
                }
                return false;
            }

            #endregion

            #region Properties
            /// <summary>
            /// Another view of the same field as Message, with an internal setter.
            /// </summary>
            public string message
            {
                get { return m_StatusMessage; }
                internal set { m_StatusMessage = value; }
            }
            /// <summary>
            /// Command 4. The reply text becomes the message, apart from the short case below.
            /// </summary>
            public bool RdMessage()
            {
                string sResponse = "";
                if (m_acb2.TalkToDevice(4, "Read status", "", out sResponse))
                {
                    // A reply of one character or less, such as the trimmed OK-mode comma, counts
                    // as no message.
                    if (sResponse.Length <= 1)  // removes the comma as the only response in OK mode.
                        m_StatusMessage = "";
                    else 
                        m_StatusMessage = sResponse;
                    return true;
                }
                return false;
            }
            #endregion

            /// <summary>
            /// Every flag is overwritten, so bits not set in the text read as cleared. Bits above
            /// 15 are not read.
            /// </summary>
            public void FromHex(string HexString)
            {
                // White space around the reply is removed before conversion.
                HexString = HexString.Trim();
                // Hex text such as "8001" sets ResetComplete and InjTypeChanged. Text that is not
                // hex throws.
                int Value = Convert.ToInt32(HexString, 16);

                //  15 = Reset Complete Flag  32768 
                //  14 = Spare   16384
                //  13 = Spare    8192
                //  12  = Spare   4096
                //  11 = Spare   2048
                //  10 = Spare   1024
                //  9 = Spare   512
                //  8  Injector resistance error    256
                //  7 = Serial Communications watchdog time out  128
                //  6 = 1PPR sensor miss-match     64
                //  5 = Motor Over Current        32
                //  4 = PCV Over Current          16
                //  3 = VCV Over Current           8
                //  2 = Rail Pressure Feedback Error  4
                //  1 = Injector voltage Error      2
                //  0 = Injector Type change occurred  1
                m_InjTypeChanged = Convert.ToBoolean(Value & 0x0001);
                m_InjVoltError = Convert.ToBoolean(Value & 0x0002);
                m_RailPressFBError = Convert.ToBoolean(Value & 0x0004);
                m_VCVOverCurrent = Convert.ToBoolean(Value & 0x0008);
                m_PCVOverCurrent = Convert.ToBoolean(Value & 0x0010);
                m_MotorOverCurrent = Convert.ToBoolean(Value & 0x0020);
                m_1PPRMissMatch = Convert.ToBoolean(Value & 0x0040);
                m_CommsWatchdogTimeout = Convert.ToBoolean(Value & 0x0080);
                m_InjResistanceError = Convert.ToBoolean(Value & 0x0100);
                m_SpareBit9 = Convert.ToBoolean(Value & 0x0200);
                m_SpareBit10 = Convert.ToBoolean(Value & 0x0400);
                m_SpareBit11 = Convert.ToBoolean(Value & 0x0800);
                m_SpareBit12 = Convert.ToBoolean(Value & 0x1000);
                m_SpareBit13 = Convert.ToBoolean(Value & 0x2000);
                m_SpareBit14 = Convert.ToBoolean(Value & 0x4000);
                m_ResetComplete = Convert.ToBoolean(Value & 0x8000);
            }
        }
        #endregion

        #region IO
        /// <summary>
        /// Ten digital inputs and ten outputs. Output channel 2 also carries the PWM driven by
        /// commands 75 and 95.
        /// </summary>
        public class ACB2_IO
        {
            const uint NUM_DIG_IN = 10;
            const uint NUM_DIG_OUT = 10;
            ACB2 m_acb2;
            /// <summary>
            /// Index i is input channel i. ReadFeedbackImage and both SetDigitalIn overloads write
            /// here.
            /// </summary>
            bool[] m_DigitalIn;
            bool[] m_DigitalOut;
            /// <summary>
            /// One latch mode per input channel, from 0 to 3.
            /// </summary>
            uint[] m_DigitalInLatchMode;
            /// <summary>
            /// The feedback format last accepted through command 91.
            /// </summary>
            uint m_AnalogueInFeedback;
            /// <summary>
            /// The PWM frequency of output 2, cached before command 95 is sent.
            /// </summary>
            Frequency m_Dig2_PWMFreq;
            /// <summary>
            /// The PWM ratio of output 2, cached before command 75 is sent.
            /// </summary>
            double m_Dig2_Ratio;

            #region Constructors
            /// <summary>
            /// Copied from ACB2_Limits. Only AnalogueInFeedback tests its value against these
            /// bounds.
            /// </summary>
            private LimitsSet m_Limits;
            private struct LimitsSet
            {
                public SIBounds<Frequency> Dig2_PWMFreq;
                public SIBounds<double> Dig2_PWMRatio;
                public SIBounds<uint> AnalogueInFeedback;
                public SIBounds<uint> DigitalInLatchMode;
            }

            /// <summary>
            /// The arrays are created here and created again by Defaults.
            /// </summary>
            public ACB2_IO(ACB2 parent)
            {
                m_acb2 = parent;
                m_DigitalIn = new bool[NUM_DIG_IN];
                m_DigitalOut = new bool[NUM_DIG_OUT];
                m_DigitalInLatchMode = new uint[NUM_DIG_OUT];
            }
            private ACB2_IO()
            {
                throw new NotSupportedException("Do not use ACB2_VCV directly");
            }
            /// <summary>
            /// New arrays replace the old ones, so an array taken earlier from DigitalIn,
            /// DigitalOut or DigitalInLatchMode no longer sees updates.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_Dig2_PWMFreq = value.Dig2_PWMFreq;
                    m_AnalogueInFeedback = 0;
                    m_Dig2_Ratio = 0;
                    m_DigitalIn = new bool[NUM_DIG_IN];
                    m_DigitalOut = new bool[NUM_DIG_OUT];
                    m_DigitalInLatchMode = new uint[NUM_DIG_OUT];
                }
            }
            /// <summary>
            /// Only stores bounds. No command is sent.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.Dig2_PWMFreq = value.Dig2_PWMFreq;
                    m_Limits.Dig2_PWMRatio = value.Dig2_PWM;
                    m_Limits.AnalogueInFeedback = value.AnalogueInFeedback;
                    m_Limits.DigitalInLatchMode = value.DigitalInLatchMode;
                }
            }
            #endregion

            #region Properties::Limits
            public SIBounds<Frequency> Dig2_PWMFreqLimit
            {get{return m_Limits.Dig2_PWMFreq;}}
            public SIBounds<double> Dig2_PWMRatio
            {get{return m_Limits.Dig2_PWMRatio;}}
            public SIBounds<uint> AnalogueInFeedbackLimit
            {get{return m_Limits.AnalogueInFeedback;}}
            public SIBounds<uint> DigitalInLatchModeLimit
            {get{return m_Limits.DigitalInLatchMode;}}
            #endregion

            #region Properties::Dig
            public uint NumDigIn {
                get { return NUM_DIG_IN; }
            }

            public uint NumDigOut {
                get { return NUM_DIG_OUT; }
            }

            /// <summary>
            /// The live input array. Defaults replaces it with a new one.
            /// </summary>
            public bool[] DigitalIn
            {
                get { return m_DigitalIn; }
            }
            /// <summary>
            /// Maps the first token to index 0: "1,0,1" sets inputs 0 and 2 and clears input 1.
            /// ReadFeedbackImage instead fills the inputs from the highest channel down.
            /// </summary>
            internal bool SetDigitalIn(string str)
            {
                string[] strs = str.Split(',');
                // Stops at whichever is shorter, the reply or the array. Any token other than "0"
                // or "1" returns false, and the channels before it stay updated.
                for (int i = 0; (i < m_DigitalIn.GetLength(0)) && ( i < strs.Count<string>() ); i++)
                {
                    if( strs[i] == "1")
                        m_DigitalIn[i] = true;
                    else
                        if (strs[i] == "0")
                            m_DigitalIn[i] = false;
                        else
                            return false;
                }
                return true;

            }

            /// <summary>
            /// A Chan at or above the array length is refused with false.
            /// </summary>
            public bool SetDigitalIn(uint Chan, bool value)
            {
                if (Chan < m_DigitalIn.Length)
                {
                    // Chan runs from 0 to 9, unlike the output methods, where channel n means
                    // index n-1.
                    m_DigitalIn[Chan] = value;
                    return true;
                }
                return false;
            }
            public int DigInLength { get { return m_DigitalIn.Length; } }

            /// <summary>
            /// Command 5. The result is false when the exchange fails or any token is neither "0"
            /// nor "1".
            /// </summary>
            public bool ReadDigitalIn()
            {
                string sResponse = "";
                if (m_acb2.TalkToDevice(5, "Read digital inputs", "", out sResponse))
                {
                   if (SetDigitalIn(sResponse))
                       return true;
                }
                return false;
            }

            public bool[] DigitalOut
            {
                get { return m_DigitalOut; }
            }
            #endregion

            #region Properties::Dig2
            /// <summary>
            /// The value is cached before command 95 is sent, and the setter returns nothing, so
            /// the cache keeps the value whether or not the board acknowledged it. No limit test is
            /// made.
            /// </summary>
            public Frequency Dig2_PWMFreq
            {
                get{return m_Dig2_PWMFreq ;}
                set 
                {
                    m_Dig2_PWMFreq = value;
                    WrtDigitalOutPWMFreq();
                }
            }

            /// <summary>
            /// Cached before command 75 is sent, with no limit test and no result returned.
            /// </summary>
            public double Dig2_Ratio
            {
                get { return m_Dig2_Ratio; }
                set 
                {
                    m_Dig2_Ratio = value;
                    WrtDigitalOutPWM();
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Only the cache is changed. Chan 0 sets every output, 1 to 10 sets index Chan-1, and
            /// 2 is refused.
            /// </summary>
            public bool SetDigitalOut(int Chan, bool On)
            {
                // Channel 10 maps to index 9. Negative channels and channels above 10 return
                // false.
                bool R = false;
                if (Chan >= 0 && Chan <= m_DigitalOut.Length && Chan != 2)
                {
                    if (Chan == 0)
                        for (int i = 0; i < m_DigitalOut.Length; i++)
                            m_DigitalOut[i] = On;
                    else
                        m_DigitalOut[Chan - 1] = On;
                    R = true;
                }
                return R;
            }
            /// <summary>
            /// Only the cache is changed here. The byte-Mode overload below also sends command 48.
            /// </summary>
            public bool SetDigitalInLatchMode(uint Chan, uint Mode)
            {
                bool R = false;
                // Chan is unsigned, so only the upper bound needs testing. Chan 10 maps to index
                // 9.
                if (Chan <= m_DigitalInLatchMode.Length)
                {
                    if (Chan == 0)
                        for (int i = 0; i < m_DigitalInLatchMode.Length; i++)
                            m_DigitalInLatchMode[i] = Mode;
                    else
                        m_DigitalInLatchMode[Chan - 1] = Mode;
                    R = true;
                }
                return R;
            }


            private bool WrtDigitalOut()
            {
                // Starts as null. += on a null string yields just the appended text.
                string sCommand = null;
                // Builds "1,v,2,v,...,10,v," for all outputs in one command.
                for (int i = 1; i <= m_DigitalOut.Length; i++)
                {
                    if (m_DigitalOut[i - 1])
                        sCommand += string.Format("{0},1,", i);
                    else
                        sCommand += string.Format("{0},0,", i);
                }

                if (!m_acb2.TalkToDevice(44, "Digital outputs ", sCommand))
                    return false;
                
                return true;

            }
            /// <summary>
            /// Example: Chan 3 and On send "3,1,". Chan 0 sends "0,1," and, once acknowledged, sets
            /// every cached output.
            /// </summary>
            public bool WrtDigitalOut(uint Chan, bool On)
            {
                // Chan 0 addresses all outputs. The cache changes only after the board
                // acknowledges.
                if (Chan <= NUM_DIG_OUT)
                {
                    string sCommand;
                    if (On)
                        sCommand = string.Format("{0},1,", Chan);
                    else
                        sCommand = string.Format("{0},0,", Chan);
                    if (m_acb2.TalkToDevice(44, "Digital outputs ", sCommand))
                    {
                        if (Chan == 0)
                            for (uint i = 0; i < NUM_DIG_OUT; i++)
                                m_DigitalOut[i] = On;
                        else
                            m_DigitalOut[Chan - 1] = On;
                        return true;
                    }
                }
                return false;
            }


            /// <summary>
            /// Always addresses output 2. The ratio is the cached m_Dig2_Ratio.
            /// </summary>
            public bool WrtDigitalOutPWM()
            {
                // Whole-number ratio. Math.Round rounds halves to even: 37.6 sends "2,38," and 2.5
                // sends "2,2,".
                string sCommand = string.Format("2,{0},", Math.Round(m_Dig2_Ratio,0));

                if (m_acb2.TalkToDevice(75, "Digital output PWM", sCommand))
                    return true;

                return false;


            }

            /// <summary>
            /// Example: 1000 Hz sends "1000,". Because the value is rounded to 0 places, the
            /// default formatting writes no decimal separator.
            /// </summary>
            public bool WrtDigitalOutPWMFreq()
            {
                // Frequency in Hz at 0 decimals, followed by a comma.
                string sCommand = string.Format("{0},", m_Dig2_PWMFreq.GetValueAs(Frequency.Units.hertz, 0));

                if (m_acb2.TalkToDevice(95, "Digital output-2 PWMFreq", sCommand))
                    return true;

                return false;


            }
            /// <summary>
            /// The live array. Defaults replaces it with a new one.
            /// </summary>
            public uint[] DigitalInLatchMode
            {
                get { return m_DigitalInLatchMode; }
            }
            /// <summary>
            /// Mode is 0 to 3, as listed below. The cache is changed before the command is sent.
            /// </summary>
            public bool SetDigitalInLatchMode(uint Chan, byte Mode)
            {
                //  0 non latched mode low
                //  1 non latched mode high
                //  2 latch on event
                //  3 latch on landing

                if (Chan <= m_DigitalInLatchMode.Length)
                {
                    {
                        // Chan 0 writes the mode to every channel, and 1 to 10 write to index
                        // Chan-1, before anything is sent.
                        if (Chan == 0)
                        {
                            for (uint i = 0; i < m_DigitalInLatchMode.Length; i++)
                                m_DigitalInLatchMode[i] = Mode;
                        }
                        else
                            m_DigitalInLatchMode[Chan - 1] = Mode;
                    }
                    string sCommand = null;
                    // No trailing comma here: channel 3 with mode 2 sends "3,2".
                    sCommand = string.Format("{0},{1}", Chan, Mode);

                    // The result is true only when the board answers with id 48. On failure the
                    // cache keeps the new mode.
                    if (m_acb2.TalkToDevice(48, "Digital outputs ", sCommand))
                        return true;
                }
                return false;

            }

            //  Normal mode = 0
            //  high speed logging Range 0-15
            //  Current high speed Range 0-15
            //  Voltage high speed range 0-15
            //  Response high speed range 0-15
            public uint AnalogueInFeedback
            {
                // The format last accepted through command 91.
                get{return m_AnalogueInFeedback ;}
                set 
                {
                    if (m_Limits.AnalogueInFeedback.InRange(value))
                    {
                        // "#" sends 0 as an empty payload and 12 as "12".
                        if (m_acb2.TalkToDevice(91, "Analogue In Feedback format", value.ToString("#")))
                            m_AnalogueInFeedback = value;
                    }

                }
            }
            #endregion

        }
        #endregion

        #region Motor
        /// <summary>
        /// Motor current. The maximum is written without a limit check.
        /// </summary>
        public class ACB2_Motor
        {
            ACB2 m_acb2;
            /// <summary>
            /// The measured current from field 18 of the feedback image or RdCurrent.
            /// </summary>
            Current m_Current;
            /// <summary>
            /// The maximum last accepted through command 76, or the value from the defaults.
            /// </summary>
            Current m_MaxCurrent;
            CultureInfo _enCulture = new CultureInfo("en-GB");

            private LimitsSet m_Limits;
            private struct LimitsSet
            {
                public SIBounds<Current> MaxCurrent;
            }


            public ACB2_Motor(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_Motor()
            {
                throw new NotSupportedException("Do not use ACB2_Board directly");
            }
            /// <summary>
            /// The maximum comes from the parameter set, and the measured current is zeroed.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_MaxCurrent = value.MaxMotorCurrent;
                    m_Current.SetValueTo(0, Current.Units.Amps);
                }
            }
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.MaxCurrent = value.MaxMotorCurrent;
                }
            }


            public SIBounds<Current> MaxCurrentLimit
            { get { return m_Limits.MaxCurrent; }}

            public Current MaxCurrent
            {
                get { return m_MaxCurrent; }
                set 
                {
                    // Amps with one decimal: 12.34 becomes "12.3".
                    if (m_acb2.TalkToDevice(76, "Max. motor current", value.GetValueAs(Current.Units.Amps).ToString("#0.#", _enCulture)))
                        m_MaxCurrent = value;
                }
            }
            /// <summary>
            /// A plain cache setter used by ReadFeedbackImage.
            /// </summary>
            public Current Current
            { 
                get { return m_Current; }
                set { m_Current = value; }
            }
            /// <summary>
            /// Every read of this property sends command 10 and stores the reply in amps.
            /// </summary>
            public bool RdCurrent
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(10, "Motor current", out dResponse))
                    {
                        m_Current.SetValueTo(dResponse, Current.Units.Amps);
                        return true;
                    }
                    return false;
                }
            }
        }
        #endregion

        #region VCV
        /// <summary>
        /// Volume control valve view. It works like PCV, with reads 14/16/29 and writes 45, 47, 61,
        /// 63, 65, 68 to 70.
        /// </summary>
        public class ACB2_VCV
        {
            ACB2 m_acb2;
            /// <summary>
            /// Filled by field 22 of the feedback image or by RdCurrent.
            /// </summary>
            Current m_Current;
            /// <summary>
            /// Filled by field 24 of the feedback image or by RdVoltage.
            /// </summary>
            Voltage m_Voltage;
            double m_OnPercent;
            Current m_Demand;
            Frequency m_Frequency;
            uint m_PressLockedTo;
            double m_PTerm;
            double m_ITerm;
            double m_DTerm;
            /// <summary>
            /// Sent with command 47 in whole amps.
            /// </summary>
            Current m_MinCurrent;
            /// <summary>
            /// Filled by field 44 of the feedback image or by RdResistance.
            /// </summary>
            Resistance m_Resistance;

            /// <summary>
            /// Copied from ACB2_Limits. Every VCV setter that sends a value tests it against one of
            /// these.
            /// </summary>
            private LimitsSet m_Limits;
            private struct LimitsSet
            {
                public SIBounds<double> OnPercent;
                public SIBounds<Current> Demand;
                public SIBounds<Frequency> Freq;
                public SIBounds<uint> PressLockedTo;
                public SIBounds<double> PTerm;
                public SIBounds<double> ITerm;
                public SIBounds<double> DTerm;
                public SIBounds<Current> MinCurrent;
            }

            CultureInfo _enCulture = new CultureInfo("en-GB");

            #region Constructors

            public ACB2_VCV(ACB2 parent)
            {
                m_acb2 = parent;
            }
            private ACB2_VCV()
            {
                throw new NotSupportedException("Do not use ACB2_VCV directly");
            }
            /// <summary>
            /// Only the cache is reset. Defaults come from the VCV entries of the parameter set,
            /// and demand, current and on-percent go to zero.
            /// </summary>
            internal ACB2_Defaults Defaults
            {
                set
                {
                    m_Frequency = value.VCVFrequency;
                    m_PressLockedTo = value.VCVPressLockedTo;
                    m_PTerm = value.VCVPTerm;
                    m_ITerm = value.VCVITerm;
                    m_DTerm = value.VCVDTerm;
                    m_MinCurrent = value.VCVMinCurrent;
                    m_Resistance = value.VCVResistance;
                    m_OnPercent = 0;
                    m_Demand.SetValueTo(0, Current.Units.Amps);
                    m_Current.SetValueTo(0, Current.Units.Amps);
                }
            }
            /// <summary>
            /// Only stores bounds. No command is sent.
            /// </summary>
            internal ACB2_Limits Limits
            {
                set
                {
                    m_Limits.OnPercent = value.VCVOnPercent;
                    m_Limits.Demand = value.VCVCurrentDemand;
                    m_Limits.Freq = value.VCVFrequency;
                    m_Limits.PressLockedTo = value.VCVPressLockedTo;
                    m_Limits.PTerm = value.VCVPTerm;
                    m_Limits.ITerm = value.VCVITerm;
                    m_Limits.DTerm = value.VCVDTerm;
                    m_Limits.MinCurrent = value.VCVMinCurrent;
                }
            }
            #endregion

            #region Properties::Limits
            public SIBounds<double> OnPercentLimit
            { get { return m_Limits.OnPercent; } }
            public SIBounds<Current> CurrentDemandLimit
            { get { return m_Limits.Demand; } }
            public SIBounds<Frequency> FrequencyLimit
            { get { return m_Limits.Freq; } }
            public SIBounds<uint> PressLockToLimit
            { get { return m_Limits.PressLockedTo; } }
            public SIBounds<double> PTermLimit
            { get { return m_Limits.PTerm; } }
            public SIBounds<double> ITermLimit
            { get { return m_Limits.ITerm; } }
            public SIBounds<double> DTermLimit
            { get { return m_Limits.DTerm; } }
            public SIBounds<Current> MinCurrentLimit
            { get { return m_Limits.MinCurrent; } }
            #endregion

            #region Properties
            /// <summary>
            /// Setting this sends nothing. Reads come from the feedback image or RdCurrent.
            /// </summary>
            public Current current
            {
                get { return m_Current; }
                set { m_Current = value; }
            }
            public Voltage voltage
            {
                get { return m_Voltage; }
                set { m_Voltage = value; }
            }
            public Resistance Resistance
            {
                get { return m_Resistance; }
                set { m_Resistance = value; }
            }

            /// <summary>
            /// Every read sends command 14 and stores the reply in amps.
            /// </summary>
            public bool RdCurrent
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(14, "VCV feedback current", out dResponse))
                    {
                        m_Current.SetValueTo(dResponse, Current.Units.Amps);
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Every read sends command 16 and stores the reply in volts.
            /// </summary>
            public bool RdVoltage
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(16, "VCV feedback voltage", out dResponse))
                    {
                        m_Voltage.SetValueTo(dResponse, Voltage.Units.Volts);
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Every read sends command 29 and stores the reply in ohms.
            /// </summary>
            public bool RdResistance
            {
                get
                {
                    double dResponse;
                    if (m_acb2.TalkToDevice(29, "VCV feedback resistance", out dResponse))
                    {
                        m_Resistance.SetValueTo(dResponse, Resistance.Units.ohms);
                        return true;
                    }
                    return false;
                }
            }
            public Current MinCurrent
            {
                get { return m_MinCurrent; }
                set 
                {
                    if (m_Limits.MinCurrent.InRange(value))
                    {
                        // Sent as whole amps. "####" writes values below 0.5 A as an empty
                        // payload.
                        if (m_acb2.TalkToDevice(47, "Lock VCV to input", value.GetValueAs(Current.Units.Amps).ToString("####", _enCulture)))
                            m_MinCurrent = value;
                    }
                }
            }
            /// <summary>
            /// Sent with command 45 using "##", so input 0 goes out as an empty payload.
            /// </summary>
            public uint PressLockedTo
            {
                get { return m_PressLockedTo; }
                set 
                {
                    if (m_Limits.PressLockedTo.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(45, "Lock VCV to input", value.ToString("##")))
                            m_PressLockedTo = value;
                    }
                }
            }
            /// <summary>
            /// Sent in Hz with "####": 250.4 Hz becomes "250".
            /// </summary>
            public Frequency frequency
            {
                get { return m_Frequency; }
                set
                {
                    if (m_Limits.Freq.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(61, "VCV frequency", value.GetValueAs(Frequency.Units.hertz).ToString("####", _enCulture)))
                            m_Frequency = value;
                    }
                }
            }
            /// <summary>
            /// At most one decimal: 45.26 becomes "45.3".
            /// </summary>
            public double OnPercent
            {
                get { return m_OnPercent; }
                set 
                {
                    if(m_Limits.OnPercent.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(63, "VCV on percent", value.ToString("#0.#", _enCulture)))
                            m_OnPercent = value;
                    }
                }

            }
            /// <summary>
            /// Amps with at least one integer digit: 0.25 becomes "0.25".
            /// </summary>
            public Current Demand
            {
                get { return m_Demand; }
                set 
                {
                    if (m_Limits.Demand.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(65, "VCV current demand", value.GetValueAs(Current.Units.Amps).ToString("0.###", _enCulture)))
                            m_Demand = value;
                    }
                }
            }
            /// <summary>
            /// Up to two decimals: 1.234 becomes "1.23". Sent with command 68.
            /// </summary>
            public double PTerm
            {
                get { return m_PTerm; }
                set 
                {
                    if (m_Limits.PTerm.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(68, "VCV PID P Term", value.ToString("##0.##", _enCulture)))
                            m_PTerm = value;
                    }
                }
            }
            /// <summary>
            /// Same format as PTerm, sent with command 69.
            /// </summary>
            public double ITerm
            {
                get { return m_ITerm; }
                set 
                {
                    if (m_Limits.ITerm.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(69, "VCV PID I Term", value.ToString("##0.##", _enCulture)))
                            m_ITerm = value;
                    }
                }
            }
            /// <summary>
            /// Same format as PTerm, sent with command 70.
            /// </summary>
            public double DTerm
            {
                get { return m_DTerm; }
                set 
                {
                    if (m_Limits.DTerm.InRange(value))
                    {
                        if (m_acb2.TalkToDevice(70, "VCV PID D Term", value.ToString("##0.##", _enCulture)))
                            m_DTerm = value;
                    }
                }
            }
            #endregion
        }
        #endregion



        #endregion
    }
}
