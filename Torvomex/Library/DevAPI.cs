using System;

namespace Torvomex.Library
{
	/// <summary>
	/// Base for serial and TCP links. Derived classes share the receive buffer, its fill index and
	/// the framing bytes below; a frame-start or frame-end byte of 0 means that marker is not used.
	/// </summary>
	public abstract class DevAPI
	{
		/// <summary>
		/// Open a device with the specified port.
		/// </summary>
		/// <param name="portno">The port number of the device</param>
		/// <param name="linkSpec">Link specification on formatted string, e.g. Serial 'baud,bits,parity'</param>
		/// <returns>True if successful, otherwise false.</returns>
		public abstract bool Open(long portno, string linkSpec);

		/// <summary>
		/// Closes the device.
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// Sends the first txSize bytes of txpayload, framed with TxFrameStart and TxFrameEnd where
		/// these are non-zero.
		/// </summary>
		public abstract void Send(byte[] txpayload, int txSize);

		/// <summary>
		/// Sends the specified Transmit Buffer.
		/// </summary>
		/// <param name="txpayload">Payload without protocol</param>
		public abstract void Send(string txpayload);

		/// <summary>
		/// Perform Buffer Exchange Synchronously
		/// </summary>
		/// <param name="txpayload">Payload without protocol.</param>
		/// <param name="txsize">Size of Tx Payload.</param>
		/// <param name="rxpayload">Received Payload</param>
		/// <returns>False if receive timeout occurs</returns>
		public abstract bool Exchange(byte[] txpayload, int txsize, out byte[] rxpayload);

		/// <summary>
		/// Perform Buffer Exchange Synchronously.
		/// </summary>
		/// <param name="txpayload">Payload without protocol.</param>
		/// <param name="rxpayload">Received Payload</param>
		/// <returns>False if receive timeout occurs</returns>
		public abstract bool Exchange(string txpayload, out string rxpayload);

		/// <summary>
		/// Waits in receive for the configured timeout. 
		/// Either returns when a frame has arrived, or when the timeout has expired.
		/// If timeout expires and no Timeout event is registered, TimeoutException is raised.
		/// If the event is registered will call it with this object.
		/// </summary>
		public abstract void WaitReceive(); 

		/// <summary>
		/// Flushes the receive buffer.
		/// </summary>
		public abstract void FlushReceive();

		/// <summary>
		/// Occurs when a frame arrives. Provides the byte array of the received data.
		/// </summary>
		public abstract event DevAPI.FrameRxRawFn OnFrameArrivalRaw;

		/// <summary>
		/// Occurs when a frame arrives. Provides the string of the received data.
		/// </summary>
		public abstract event DevAPI.FrameRxFn OnFrameArrival;

		/// <summary>
		/// Occurs when a frame is transmitted. Provides the byte array of data sent.
		/// </summary>
		public abstract event DevAPI.FrameTxRawFn OnFrameTransmitRaw;

		/// <summary>
		/// Occurs when a frame is transmitted. Provides the string of data sent.
		/// </summary>
		public abstract event DevAPI.FrameTxFn OnFrameTransmit;

		/// <summary>
		/// Occurs when a timeout error occurs. Sends this object.
		/// </summary>
		public abstract event DevAPI.RxTimeoutFn OnTimeout;

		/// <summary>
		/// Occurs when a communications error occurs. Sends the status byte.
		/// </summary>
		public abstract event DevAPI.DeviceErrFn OnDeviceError;


		/// <summary>Gets the device port name.</summary>
		/// <value>The port name.</value>
		public string PortName
		{
			get { return m_PortName; }
		}

		/// <summary>Gets the port number.</summary>
		/// <value>The port number.</value>
		public long PortNumber
		{
			get { return m_PortNo; }
		}

		/// <summary>
		/// Gets or sets the transmit start character. Set to 0 to disable. Default is ASCII NULL (0)
		/// </summary>
		/// <value>Value of the character.</value>
		public byte TxFrameStart 
		{
			get { return m_TxFrameStart; }
			set { m_TxFrameStart = value; }
		}

		/// <summary>
		/// Gets or sets the transmit end character. Set to 0 to disable. Default is ASCII CR (13).
		/// </summary>
		/// <value>The character value.</value>
		public byte TxFrameEnd
		{
			get { return m_TxFrameEnd; }
			set { m_TxFrameEnd = value; }
		}

		/// <summary>
		/// Gets or sets the receive start character. Set to 0 to disable. Default is ASCII NULL(0).
		/// </summary>
		/// <value>The character value.</value>
		public byte RxFrameStart 
		{
			get { return m_RxFrameStart; }
			set { m_RxFrameStart = value; }
		}

		/// <summary>
		/// Gets or sets the receive end character. Set to 0 to disable. Default is ASCII CR (13).
		/// </summary>
		/// <value>The character value.</value>
		public byte RxFrameEnd
		{
			get { return m_RxFrameEnd; }
			set { m_RxFrameEnd = value; }
		}

		/// <summary>
		/// Gets or sets the transmit timeout in milliseconds. 
		/// -1 means waits forever.
		/// </summary>
		/// <value>The timeout in milliseconds</value>
		public int TxTimeout
		{
			get { return m_TxTimeout; }
			set { m_TxTimeout = value; }
		}

		/// <summary>
		/// Gets or sets the receive timeout in milliseconds. 
		/// -1 means waits forever.
		/// </summary>
		/// <value>The timeout in milliseconds</value>
		public int RxTimeout
		{
			get { return m_RxTimeout; }
			set { m_RxTimeout = value; }
		}

		/// <summary>
		/// In RxComplete state, how many shuffles of bytes through FrameBody before returning 
		/// A postamble length of 1 means a single byte arrives after the end frame character before
		/// the buffer is considered complete. Frame length information is not returned!
		/// </summary>
		/// <value>The size of the post amble.</value>
		public int PostAmbleSize
		{
			get { return m_RxPostAmble; }
			set { m_RxPostAmble = value; }
		}

		/// <summary>
		/// Gets the receive byte array.
		/// </summary>
		/// <value>The array of characters built up from start to end characters (inclusive).</value>
		public byte[] RawPayload
		{
			get { return m_RxData; }
		}

		/// <summary>
		/// Gets the receive string.
		/// </summary>
		/// <value>The string built up from start to end characters (inclusive).</value>
		public string Payload
		{
			// Only the first m_idx bytes are decoded, so trailing unused buffer bytes are
			// excluded. m_RxData must have been allocated first.
			get { return System.Text.Encoding.ASCII.GetString(m_RxData,0,m_idx); }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Torvomex.Library.DevAPI"/> 
		/// is receive array active.
		/// </summary>
		/// <value><c>true</c> if data available; otherwise, <c>false</c>.</value>
		public bool DataAvailable
		{
			// Set only once a complete frame has been assembled; receive and send routines clear
			// it before filling the buffer again.
			get { return m_IsData; }
		}

		/// <summary>
		/// Gets or sets the size of every frame received.
		/// If the value set is greater than zero, then each and every frame received on this link
		/// will be deemed as being the same specified length. Each time this length occurs without
		/// transgressing the MaxFrameSize, receive will be declared complete.
		/// Changing the value here dynamically (ie during receive processing and not 
		/// setup on initiation) is NOT recommended.
		/// </summary>
		/// <value>The size of the frame.</value>
		public int FixedRxFrameSize
		{
			get { return m_FixedRxFrameSize; }
			set { m_FixedRxFrameSize = value; }
		}
		/// <summary>
		/// Gets or sets the maximum size of the frame. If a frame arrives beyond this size, the 
		/// receive routine is aborted and an error reported. If there was an active Start and End frame
		/// character configured, then the receive will not be completed and the exception raised.
		/// Changing the value during receive is not recommended.
		/// </summary>
		/// <value>Value in bytes, default is 512.</value>
		public int MaxFrameSize
		{
			get { return m_MaxFrameSize; }
			set 
			{ 
				// Zero is refused because the receive buffer is allocated with this many bytes and
				// a zero-length buffer could hold no frame.
				if (value > 0)
					m_MaxFrameSize = value;
				else
					throw new ArgumentOutOfRangeException("MaxFrameSize must not be zero or negative.");
			}
		}

		/// <summary>
		/// Link fault kinds passed to OnDeviceError. Unknown covers any fault not mapped to a named
		/// value.
		/// </summary>
		public enum CommError
		{
			Unknown = 0,
			RxOverFlow,
			TxBufferFull,
			Framing,
			Parity,
			Overrun,
			RxBufferFull,
			Refused,
			NotOpen,
			LinkLost
		}
		// The subscribe event delegates.
		// --------------------------
		public delegate void FrameRxFn(object sender, string StrData);
		public delegate void FrameRxRawFn(object sender, byte[] RawData);
		public delegate void FrameTxFn(object sender, string StrData);
		public delegate void FrameTxRawFn(object sender, byte[] RawData);
		public delegate void RxTimeoutFn(object sender);
		public delegate void DeviceErrFn(object sender, CommError ev);

		// Protected variables available in derived objects

		protected bool m_IsData;
		/// <summary>Receive Buffer. Maximum size in MaxFrameSize</summary>
		protected byte[] m_RxData; 
		/// <summary>
		/// Count of valid bytes in m_RxData, and also the next write position.
		/// </summary>
		protected int m_idx;
		protected long m_PortNo;
		protected byte m_TxFrameStart;
		protected byte m_RxFrameStart;
		protected int m_RxPostAmble;
		/// <summary>
		/// True while post-amble bytes are being taken, so that bytes equal to the start or end
		/// character are stored as data and do not restart or end the frame.
		/// </summary>
		protected bool m_InPostAmble;
		protected string m_PortName = "";
		protected byte m_TxFrameEnd = (byte)13;
		protected byte m_RxFrameEnd = (byte)13;
		/// <summary>
		/// The stream and serial read and write timeouts are taken from these values when the link
		/// is opened, so later changes only apply to the next Open.
		/// </summary>
		protected int m_RxTimeout = -1; // -1 indefinitely
		protected int m_TxTimeout = -1; // -1 indefinitely
		protected int m_MaxFrameSize = 512;
		protected int m_FixedRxFrameSize;
	}
}
