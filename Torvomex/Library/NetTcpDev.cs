/*
 * Connects as a TCP client to the host named by Spec on port PortNo. It does synchronous request
 * and reply through the base class: Exchange sends a frame, then blocks in ReceiveData for the
 * answer.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace Torvomex.Library
{
	public class NetTcpDev : NetTcpBase
	{
		/// <summary>
		/// Open the specified PortNo and Spec.
		/// </summary>
		/// <param name="PortNo">Port no.</param>
		/// <param name="Spec">Spec.</param>
		public override bool Open(long PortNo, string Spec)
		{
			bool IsOpen = false;
			m_PortNo = PortNo;
			m_PortName = Spec;
			try
			{
				m_TcpPort = new TcpClient();
				m_TcpPort.NoDelay=false; // For Nagle algorithm
				m_TcpPort.Connect(m_PortName,(int)m_PortNo);
				m_NS = m_TcpPort.GetStream();
				// Timeouts are copied only here, so changing RxTimeout or TxTimeout after Open
				// does not affect this stream.
				m_NS.ReadTimeout = m_RxTimeout;
				m_NS.WriteTimeout = m_TxTimeout;
				IsOpen = ((m_NS.CanRead && m_NS.CanWrite) && m_TcpPort.Connected);
			}
			catch (IOException ioex)
			{
				ReportSocketError(ioex);
			}
			catch (SocketException sex)
			{
				ReportSocketError(sex);
			}
			return IsOpen;
		}

		public override void Close()
		{
			Disconnect();
		}

		public override void WaitReceive()
		{
			ReceiveData();
			if (!m_IsData)
				ReportTimeout();
		}

		public override bool Exchange(byte[] txpayload, int txLength, out byte[] rxpayload)
		{
			// On failure the caller gets an empty array and false. On success it gets a copy of
			// the m_idx stored bytes.
			rxpayload=new byte[0];
			Send(txpayload, txLength);
			ReceiveData();
			if (m_IsData)
		    {
				rxpayload = new byte[m_idx];
				Buffer.BlockCopy(m_RxData,0,rxpayload,0,m_idx);
		    }
			return m_IsData;
		}

		public override bool Exchange(string TxData, out string RxData)
		{
			RxData = string.Empty;
			Send(TxData);
			ReceiveData();
			if (m_IsData)
				RxData = System.Text.Encoding.ASCII.GetString(m_RxData,0,m_idx);
			return m_IsData;
		}
	}
}
