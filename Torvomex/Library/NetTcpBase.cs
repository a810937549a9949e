/*
 * Shares TCP framing, sending and receiving between a client and a server device built on a
 * TcpClient and its NetworkStream. Send wraps the payload in the optional start and end bytes.
 * ReceiveData reads one byte at a time through a state machine until a frame completes, the peer
 * closes, an error is reported or the buffer fills. The Report methods pass errors to the
 * OnDeviceError or OnTimeout events, or throw when nobody subscribes. Subclasses must set
 * m_TcpPort and m_NS first; a null stream is reported as NotOpen.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace Torvomex.Library
{
	public abstract class NetTcpBase : DevAPI
	{
		protected TcpClient m_TcpPort;
		protected NetworkStream m_NS;
		protected bool m_IsConnected;
		/// <summary>
		/// When set, a zero-byte read is reported as LinkLost instead of as a timeout.
		/// </summary>
		protected bool m_IsListener;
		
		public override event FrameRxFn OnFrameArrival;
		public override event FrameRxRawFn OnFrameArrivalRaw;
		public override event FrameTxFn OnFrameTransmit;
		public override event FrameTxRawFn OnFrameTransmitRaw;
		public override event RxTimeoutFn OnTimeout;
		public override event DeviceErrFn OnDeviceError;
		/// <summary>
		/// Closes the stream, waiting up to 100 ms, then the client. The fields keep their
		/// references, so a later Send or read hits a disposed stream, and its
		/// ObjectDisposedException is reported as NotOpen.
		/// </summary>
		protected void Disconnect()
		{
			if (m_NS != null)
			{
				m_NS.Close(100); //ms
				m_NS.Dispose();
			}
			if (m_TcpPort != null)
				m_TcpPort.Close();
		}

		/// <summary>
		/// A zero txLength writes nothing, not even the frame bytes. The transmit events fire
		/// before the end byte is written, and they get the whole txpayload array, not only its
		/// first txLength bytes.
		/// </summary>
		public override void Send(byte[] txpayload, int txLength)
		{
			byte[] StSeq=new byte[1],FnSeq=new byte[1];
			StSeq[0] = m_TxFrameStart; FnSeq[0] = m_TxFrameEnd;

			if (m_NS != null)
			{
				try
				{
					if (txLength > 0)
					{
						if (m_TxFrameStart != 0)
							m_NS.Write(StSeq, 0, StSeq.Length);
						m_NS.Write(txpayload, 0, txLength);
						if (OnFrameTransmitRaw != null)
							OnFrameTransmitRaw(this,txpayload);
						if (OnFrameTransmit != null)
							OnFrameTransmit(this,System.Text.Encoding.ASCII.GetString(txpayload));
						if (m_TxFrameEnd != 0)
							m_NS.Write(FnSeq, 0, FnSeq.Length);
					}
				}
				catch (IOException ex)
				{
					ReportSocketError((ex));
				}
				catch (ObjectDisposedException)
				{
					ReportError(CommError.NotOpen);
				}
			}
			else
				ReportError(CommError.NotOpen);
		}

		public override void Send(string TxData)
		{
			Byte[] StrTxBytes = System.Text.Encoding.ASCII.GetBytes(TxData);
			Send(StrTxBytes, StrTxBytes.Length);
		}

		public override void FlushReceive()
		{
			byte[] BB=new byte[1];

			if (m_NS != null)
			{
				try
				{
					while (m_NS.DataAvailable)
						m_NS.Read(BB,0,1);
				}
				catch (ObjectDisposedException)
				{
					ReportError(CommError.NotOpen);
				}
			}
			else
				ReportError(CommError.NotOpen);
		}

		/// <summary>
		/// Blocks until a frame completes, the peer closes, an error is reported or the buffer
		/// fills. m_IsData is true only on completion, and m_RxData and m_idx then hold the frame.
		/// The start byte is never stored. With PostAmbleSize 0 the end byte is dropped: 'A','B',CR
		/// gives m_idx 2. With PostAmbleSize 1 the end byte and one more byte are kept:
		/// 'A','B',CR,'X' gives m_idx 4.
		/// </summary>
		protected void ReceiveData()
		{
			bool StopNow=false,DoFrEnd=false,FrameEndSeen = false;
			int PostCount=0,NoOfBytes=0;
			RxStates State = RxStates.FrameBody;
			byte[] ReadByte=new byte[1];

			m_RxData = new byte[m_MaxFrameSize];
			m_idx = 0;
			m_IsData = false;
			m_InPostAmble = false;

			if (m_NS != null)
			{
				try
				{
					do
					{
						StopNow = false;
						NoOfBytes = m_NS.Read(ReadByte,0,1);
						if (NoOfBytes == 0)
							State=RxStates.Closure;
						else
						{
							State=RxStates.FrameBody;
							// Start and end bytes are not matched inside the post-amble, so equal
							// values there are stored as body. If start and end are the same
							// value, the end test wins.
							if (ReadByte[0] == m_RxFrameStart && m_RxFrameStart != 0 && m_InPostAmble == false)
								State = RxStates.NewFrame;
							if (ReadByte[0] == m_RxFrameEnd && m_RxFrameEnd != 0 && m_InPostAmble == false)
								State = RxStates.FrameEnd;
						}
						// loop here in order to avoid resetting states 
						// after an event driven extra frame body byte hand off.
						do
						{
							DoFrEnd = false;
							switch (State)
							{
								case RxStates.NewFrame: 
									// reinit for next frame as new frame start seen
									m_RxData = new byte[m_MaxFrameSize];
									m_idx = 0; 
									PostCount = 0; 
									FrameEndSeen=false; 
									break;
								case RxStates.FrameBody:
									m_RxData[m_idx++] = ReadByte[0];
									// The test comes after storing, so with MaxFrameSize 512 the
									// 512th byte is kept and still raises RxBufferFull.
									// ReportError throws if no OnDeviceError handler is set.
									if (m_idx >= m_MaxFrameSize)
									{
										ReportError(CommError.RxBufferFull);
										StopNow = true;
									}
									// check if we can exit early because the frame size is known
									if (FrameEndSeen==true 
										||
										(m_FixedRxFrameSize > 0 && m_FixedRxFrameSize == m_idx)
										)
									{
										// see if we can exit early 
										DoFrEnd = true;
										State = RxStates.PostAmble;
									}
									break;
								case RxStates.FrameEnd: 
									FrameEndSeen=true; 
									DoFrEnd = true;
									State = m_RxPostAmble > 0 ?
										RxStates.FrameBody : RxStates.RxComplete;
									break;
								case RxStates.PostAmble:
									if (PostCount++ < m_RxPostAmble)
									{
										m_InPostAmble=true;
										State = RxStates.FrameBody;
									}
									else
									{
										m_InPostAmble=false;
										DoFrEnd = true;
										State = RxStates.RxComplete;
									}
									break;
								case RxStates.RxComplete:
									// Only one arrival event fires. The raw handler gets a copy
									// trimmed to m_idx, and the string handler runs only when no
									// raw handler is subscribed.
									m_IsData = true;
									StopNow = true;
									if (OnFrameArrivalRaw !=null)
									{
										byte[] TmpVar=new byte[this.m_idx];
										System.Buffer.BlockCopy(m_RxData,0,TmpVar,0,m_idx);
										OnFrameArrivalRaw(this,TmpVar);
									}
									else if (OnFrameArrival !=null)
										OnFrameArrival(this,
											System.Text.Encoding.ASCII.GetString(m_RxData,0,m_idx));
									break;
								case RxStates.Closure:
									// Reached only on a zero-byte read. A client that still
									// reports Connected treats it as a timeout. A listener reports
									// LinkLost, which also clears m_IsConnected.
									if (m_TcpPort.Connected == false)
										ReportError(CommError.LinkLost);
									else
									if (m_IsListener)
										ReportError(CommError.LinkLost);
									else
										ReportTimeout();
									StopNow = true;
									break;
							}
						} while (DoFrEnd == true);
					} while (NoOfBytes > 0 && !StopNow);
				}
				catch (IOException ex)
				{
					ReportSocketError(ex);
				}
				catch (ObjectDisposedException)
				{
					ReportError(CommError.NotOpen);
				}
			}
			else
				ReportError(CommError.NotOpen);
		}

		private enum RxStates {NewFrame,FrameBody,FrameEnd,PostAmble,RxComplete,Closure}

		/// <summary>
		/// For IOException received.
		/// </summary>
		/// <param name="ex">Thrown exception</param>
		protected void ReportSocketError(IOException ex)
		{
			ReportSocketError(ex.InnerException as SocketException);
		}

		/// <summary>
		/// Maps known native socket codes to a CommError or a timeout, and any other code to
		/// Unknown. Two codes also put the socket back into blocking mode.
		/// </summary>
		protected void ReportSocketError(SocketException se)
		{
			switch (se.NativeErrorCode)
			{
				case 10004: ReportError(CommError.NotOpen); break;
				case 10035: m_TcpPort.Client.Blocking=true;	break;
				case 10054: ReportError(CommError.LinkLost); break;
				case 10061: ReportError(CommError.Refused); break;
				case 10060: ReportTimeout(); m_TcpPort.Client.Blocking=true; break;
				default: ReportError(CommError.Unknown); break;
			}
		}

		/// <summary>
		/// Generate Device Error report to interested parties.
		/// </summary>
		protected void ReportError(CommError ce)
		{
			// With no OnDeviceError subscriber the error is thrown on the calling thread, which
			// for NetTcpSrvr is its server thread.
			if (ce == CommError.LinkLost)
				m_IsConnected = false;
			if (OnDeviceError != null)
				OnDeviceError(this,ce);
			else
				throw new Exception("Device: "+m_PortName+", error: "+ce.ToString());
		}

		/// <summary>
		/// Reports the timeout.
		/// </summary>
		protected void ReportTimeout()
		{
			if (OnTimeout != null)
				OnTimeout(this);
			else
				throw new System.TimeoutException("Device: "+m_PortName+", Timeout in receive.");
		}
	}
}
