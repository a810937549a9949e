/*
 * Runs a TCP listener on a background thread that binds all local addresses on PortNo and accepts
 * one client at a time. Frames from the client are delivered only through the arrival events. Spec
 * is only stored as the port name. The base Send writes to whichever client is current, because
 * each accept replaces m_TcpPort and m_NS. Close ends the loop by clearing m_IsActive and stopping
 * the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Torvomex.Library
{
	public class NetTcpSrvr : NetTcpBase
	{
		private TcpListener m_Listener = null;
		private Thread m_Server = null;
		private bool m_IsActive=false;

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
				m_IsActive = true;
				m_Server = new Thread(new ThreadStart(ServerTask));
				m_Server.Start();
				// IsOpen is true unless the server thread clears m_IsActive within this 10 ms
				// pause; a later failure does not change the returned value.
				Thread.Sleep(10);
				IsOpen=m_IsActive; // Setting to false on IOException within server loop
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
			CloseServer();
		}

		private void CloseServer()
		{
			m_IsActive = false;
			if (m_Listener!=null)
			{
				// Stopping the listener makes a blocked AcceptTcpClient throw SocketException,
				// which ServerTask ignores because m_IsActive is already false.
				m_Listener.Stop();
				m_IsConnected = false;
			}
		}

		private void ServerTask()
		{
			m_IsListener = true;
			m_Listener = new TcpListener(IPAddress.Any, (int)m_PortNo);

			try
			{
				while (m_IsActive)
				{
					m_IsConnected = false;
					m_Listener.Start();
					m_TcpPort = m_Listener.AcceptTcpClient();
					m_NS = m_TcpPort.GetStream();
					m_NS.WriteTimeout = this.m_TxTimeout;
					if (m_NS.CanRead && m_NS.CanWrite)
					{
						m_IsConnected = true;
						while (m_TcpPort.Connected && m_IsActive && m_IsConnected)
						{
							ReceiveData();
						}
					}
					Disconnect();
				}
				CloseServer();
			}
			catch (IOException ioex)
			{
				ReportSocketError(ioex);
			}
			catch (SocketException sex)
			{
				if (m_IsActive) ReportSocketError(sex);
			}
			finally
			{
				Close();
			}
		}

		public override void WaitReceive()
		{
			throw new NotSupportedException("NetTcpSrvr does not implement the WaitReceive function.");
		}

		public override bool Exchange(byte[] txpayload, int txLength, out byte[] rxpayload)
		{
			throw new NotSupportedException("NetTcpSrvr does not implement the Exchange function.");
		}

		public override bool Exchange(string TxData, out string RxData)
		{
			throw new NotSupportedException("NetTcpSrvr does not implement the Exchange function.");
		}
	}
}
