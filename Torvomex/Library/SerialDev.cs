/*
 * Drives a serial port with the same framing as the TCP devices, but it receives through the
 * SerialPort DataReceived event. Open parses the spec and opens the port. Send clears the receive
 * state and resets MRE before writing. ReceiveHandler builds the frame on the port's event thread
 * and sets MRE when the frame completes. WaitReceive and Exchange block on MRE until then or until
 * RxTimeout. Frame state is kept in fields because one frame can arrive over several events.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

namespace Torvomex.Library
{
	public class SerialDev : DevAPI
	{
		private int m_Baud=9600;
		private Parity m_Parity;
		private char m_ParityChar='N';
		private int m_Bits=8;
		/// <summary>
		/// Spec may separate its fields by comma or colon, for example "9600,8,N" or "19200:7:E".
		/// </summary>
		private string[] m_Delim = new string[] {",",":"};

		private System.IO.Ports.SerialPort m_Port;
		/// <summary>
		/// Set by ReceiveHandler when a frame completes and reset only by Send, so it stays set
		/// after a frame until the next Send.
		/// </summary>
		private ManualResetEvent MRE = new ManualResetEvent(false);
		/// <summary>
		/// These fields persist between DataReceived events, so an end byte and its post-amble
		/// bytes may arrive in separate events.
		/// </summary>
		private bool _FrameEndSeen;
		private int _PostAmbleCount;
		
		public override event FrameRxFn OnFrameArrival;
		public override event FrameRxRawFn OnFrameArrivalRaw;
		public override event FrameTxFn OnFrameTransmit;
		public override event FrameTxRawFn OnFrameTransmitRaw;
		public override event RxTimeoutFn OnTimeout;
		public override event DeviceErrFn OnDeviceError;

		private enum RxStates {NewFrame,FrameBody,FrameEnd,PostAmble,RxComplete,Closure}

		#region properties
		public int BaudRate
		{
			get { return m_Baud; }
		}

		public char ParityID
		{
			get { return m_ParityChar; }
		}

		public int DataBits
		{
			get { return m_Bits; }
		}
		#endregion

		#region Open/Close
		public override bool Open(long PortNo, string Spec)
		{
			m_PortNo = PortNo;
			// Spec needs at least three parts (baud, data bits, parity letter), or the indexing
			// throws. Non-numeric baud or bits make Int32.Parse throw. Parity letters are
			// case-sensitive, and any other value gives None.
			string[] Parts = Spec.Split(m_Delim,StringSplitOptions.RemoveEmptyEntries);
			m_Baud = Int32.Parse(Parts[0]);
			m_Bits = Int32.Parse(Parts[1]);
			m_RxData = new byte[m_MaxFrameSize];
			m_idx = 0;
			switch (Parts[2])
			{
				case "N": m_Parity = Parity.None; break;
				case "E": m_Parity = Parity.Even; break;
				case "O": m_Parity = Parity.Odd; break;
				case "M": m_Parity = Parity.Mark; break;
				case "S": m_Parity = Parity.Space; break;
				default: m_Parity = Parity.None; break;
			}

			// Port number 3 gives the name COM3.
			m_PortName="COM"+PortNo.ToString();
			m_Port = new System.IO.Ports.SerialPort(m_PortName,m_Baud,m_Parity,m_Bits);
			// Timeouts are copied only at Open, so later changes to RxTimeout or TxTimeout do not
			// reach the open port.
			m_Port.ReadTimeout = this.m_RxTimeout;
			m_Port.WriteTimeout = this.m_TxTimeout;
			m_Port.Encoding=System.Text.Encoding.ASCII;
			m_Port.NewLine=this.m_RxFrameEnd.ToString();
			m_Port.DataReceived +=new System.IO.Ports.SerialDataReceivedEventHandler(ReceiveHandler);
			m_Port.ErrorReceived +=new System.IO.Ports.SerialErrorReceivedEventHandler(ErrorHandler);
			m_Port.Open();
			return m_Port.IsOpen;
		}

		public override void Close()
		{
			m_Port.DataReceived -=new System.IO.Ports.SerialDataReceivedEventHandler(ReceiveHandler);
			m_Port.ErrorReceived -=new System.IO.Ports.SerialErrorReceivedEventHandler(ErrorHandler);
			m_Port.Close();
		}
		#endregion

		#region SendMessage
		
		public override void Send(byte[] txpayload, int txLength)
		{
			byte[] StSeq=new byte[1],FnSeq=new byte[1];

			// The receive state is cleared before writing, so a reply that arrives during the
			// write lands in a fresh buffer and is not wiped afterwards.
			m_RxData = new byte[m_MaxFrameSize];
			m_idx = 0;
			m_IsData = false;
			MRE.Reset();
			StSeq[0] = m_TxFrameStart; FnSeq[0] = m_TxFrameEnd;
			if (m_TxFrameStart != 0)
				m_Port.Write(StSeq,0,StSeq.Length);
			m_Port.Write(txpayload,0,txLength);
			if (OnFrameTransmitRaw!=null) OnFrameTransmitRaw(this,txpayload);
			if (OnFrameTransmit!=null) OnFrameTransmit(this,System.Text.Encoding.ASCII.GetString(txpayload));
			if (m_TxFrameEnd != 0)
				m_Port.Write(FnSeq,0,FnSeq.Length);
		}

		public override void Send(string TxData)
		{
			Byte[] StrTxBytes = System.Text.Encoding.ASCII.GetBytes(TxData);
			Send(StrTxBytes,TxData.Length);
		}
		#endregion

		#region Receive
		public override void WaitReceive()
		{
			// The wait result is ignored; m_IsData decides the outcome, and RxTimeout -1 waits
			// without limit. Only Send resets MRE and m_IsData, so a second call without a Send
			// returns at once once a frame has arrived.
			MRE.WaitOne(m_RxTimeout);
			if (!m_IsData)
			{
				if (OnTimeout != null)
					OnTimeout(this);
				else
					throw new TimeoutException("Timeout on serial receive, port: "+m_PortNo.ToString());
			}
		}

		/// <summary>
		/// Exchange send and receive. This uses the WaitReceive function which transfers
		/// byte buffers from the serial driver buffer to the frame buffer, with an 
		/// embedded event driven process. If not frame arrives and the manual reset
		/// event times out, the function will return false. Don't copy this style 
		/// anywhere else in the library.
		/// </summary>
		/// <returns>False on receive timeout</returns>
		public override bool Exchange(byte[] txpayload, int txLength, out byte[] rxpayload)
		{
			rxpayload = new byte[0];
			Send(txpayload, txLength);
			WaitReceive();
			if (m_IsData)
			{
				rxpayload = new byte[m_idx];
				for (int i=0;i<m_idx;i++)
					rxpayload[i] = m_RxData[i];
			}
			return m_IsData;
		}

		public override bool Exchange(string TxData, out string RxData)
		{
			RxData = string.Empty;
			Send(TxData);
			WaitReceive();
			if (m_IsData)
				RxData = System.Text.Encoding.ASCII.GetString(m_RxData,0,m_idx);
			return m_IsData;
		}

		public override void FlushReceive()
		{
			// Discards only the waiting bytes; the partly built frame in m_RxData and m_idx is
			// kept.
			while (m_Port.BytesToRead > 0)
				m_Port.ReadByte();
		}

		// Data arrived event handler
		private void ReceiveHandler(object sender, SerialDataReceivedEventArgs ev)
		{
			bool StopNow = false;
			RxStates State = RxStates.FrameBody;
			byte ReadByte;
			SerialPort Port = (SerialPort)sender;

			// Once the buffer is full, further body bytes are reported as overflow until a frame
			// start or a send resets m_idx.
			while (Port.BytesToRead > 0)
			{
				ReadByte = (byte)Port.ReadByte();
				// A start or end character of 0 means none is configured, so it is not matched.
				// This test applies during the post-amble.
				if (m_RxFrameStart != 0 && ReadByte == m_RxFrameStart)
					State=RxStates.NewFrame;
				else if (m_RxFrameEnd != 0 && ReadByte == m_RxFrameEnd)
					State=RxStates.FrameEnd;
				else
					State=RxStates.FrameBody;
				// StopNow re-runs the switch on the same byte, so an end byte can pass FrameEnd,
				// FrameBody and PostAmble in one step. With PostAmbleSize 0 the end byte is not
				// stored: 'A','B',CR gives m_idx 2. With 1, 'A','B',CR,'X' gives m_idx 4.
				do
				{
					StopNow = false;
					switch (State)
					{
						case RxStates.NewFrame: 
							// reinit for next frame as new frame start seen
							m_RxData = new byte[m_MaxFrameSize];
							m_idx = 0; 
							_PostAmbleCount = 0; 
							_FrameEndSeen=false; 
							break;
						case RxStates.FrameBody:
							if (m_idx < m_MaxFrameSize)
								m_RxData[m_idx++] = ReadByte;
							else
							{
								// With a handler, the byte is dropped and reception goes on.
								// Without one, OverflowException is thrown on the port's event
								// thread.
								if (OnDeviceError!=null)
									OnDeviceError(this,DevAPI.CommError.RxBufferFull);
								else
									throw new OverflowException("Buffer full at: "+m_idx+", port: "+m_PortName);
							}
							// check if we can exit early because the frame end was seen
							if (_FrameEndSeen)
							{
								StopNow = true;
								State = RxStates.PostAmble;
							}
							break;
						case RxStates.FrameEnd: 
							_FrameEndSeen=true;
							StopNow = true;
							State = m_RxPostAmble > 0 ?
								RxStates.FrameBody : RxStates.RxComplete;
							break;
						case RxStates.PostAmble:
							if (_PostAmbleCount++ < m_RxPostAmble)
								State = RxStates.FrameBody;
							else
							{
								StopNow = true;
								State = RxStates.RxComplete;
							}
							break;
						case RxStates.RxComplete:
							// m_idx keeps its value here, so without a start byte or a Send the
							// next frame's bytes are appended after this one.
							m_IsData = true;
							_PostAmbleCount = 0;
							_FrameEndSeen = false;
							if (OnFrameArrivalRaw !=null)
							{
								byte[] TmpVar=new byte[this.m_idx];
								System.Buffer.BlockCopy(m_RxData,0,TmpVar,0,m_idx);
								OnFrameArrivalRaw(this,TmpVar);
							}
							else if (OnFrameArrival != null)
								OnFrameArrival(this,System.Text.Encoding.ASCII.GetString(m_RxData,0,m_idx));
							MRE.Set();
							break;
						case RxStates.Closure:
							throw new NotSupportedException("Program fault; link closure cannot be "+
								"handled in a serial device.");
					}
				} while (StopNow == true);
			} // end while
		}	    

		/// <summary>
		/// Runs on the port's event thread. It maps the port's error type to a CommError and throws
		/// there when no OnDeviceError handler is set.
		/// </summary>
		void ErrorHandler(object sender, SerialErrorReceivedEventArgs ev)
		{
			CommError Err;
			switch (ev.EventType)
			{
				case SerialError.Frame:	Err = CommError.Framing;  break;
				case SerialError.Overrun: Err = CommError.Overrun; break;
				case SerialError.RXOver: Err = CommError.RxOverFlow; break;
				case SerialError.RXParity: Err = CommError.Parity; break;
				case SerialError.TXFull: Err = CommError.TxBufferFull; break;
				default: Err = CommError.Unknown; break;
			}
			if (OnDeviceError != null)
				OnDeviceError(this, Err);
			else
				throw new IndexOutOfRangeException("Event Type: "+ev.EventType);
		}

		#endregion
	}
}
