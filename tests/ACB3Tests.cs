using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Torvomex.ACB3A259;
using Torvomex.Library;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The ACB3 driver against the board stand-in (stubs/ACB3Board) on 127.0.0.1, free port.
	/// </summary>
	public class ACB3Tests
	{
		static ACB3_A259 Connect(int port)
		{
			NetTcpDev link = new NetTcpDev();
			ACB3_A259 acb = new ACB3_A259(link);
			Assert.True(link.Open(port, "127.0.0.1"));
			acb.Parameters = new ACB3_Parameters_101();
			return acb;
		}

		[Fact]
		public void RailPressureFollowsDemand()
		{
			ACB3Board.Board board = new ACB3Board.Board(0);
			board.Start();
			try
			{
				ACB3_A259 acb = Connect(board.Port);
				acb.IO.DriveUnderFirmwareControl = true;
				Pressure demand = new Pressure(150, Pressure.Units.bar);
				acb.Rail.Demand = demand;
				Assert.True(acb.Rail.Demand == demand);
				for (int i = 0; i < 30 && !(acb.Rail.RailPress > new Pressure(145, Pressure.Units.bar)); i++)
				{
					Thread.Sleep(100);
					Assert.True(acb.ReadFeedbackImage());
				}
				Assert.InRange(acb.Rail.RailPress.GetValueAs(Pressure.Units.bar), 145, 150);
				Assert.Equal("A259A902", acb.Board.FirmwareRef);
			}
			finally { board.Stop(); }
		}

		[Fact]
		public void ClosedBoardReportsLinkLost()
		{
			ACB3Board.Board board = new ACB3Board.Board(0);
			board.Start();
			ACB3_A259 acb = Connect(board.Port);
			bool lost = false;
			acb.OnComTimeout += (s) => lost = true;
			acb.OnComError += (s, e) => lost = true;
			Assert.True(acb.ReadFeedbackImage());
			board.Stop();
			Assert.False(acb.ReadFeedbackImage());
			Assert.True(lost);
		}

		[Fact]
		public void BadChecksumRaisesErrorCheckSum()
		{
			// A board whose replies carry a wrong CRC.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Thread fake = new Thread(() =>
			{
				try
				{
					NetworkStream ns = listener.AcceptTcpClient().GetStream();
					byte[] reply = Encoding.ASCII.GetBytes("\\03;00000400,\r\0\0");
					int b, after = -1;
					while ((b = ns.ReadByte()) >= 0)
					{
						if (after >= 0 && ++after == 2)
						{
							ns.Write(reply, 0, reply.Length);
							after = -1;
						}
						else if (after < 0 && b == '\r')
							after = 0;
					}
				}
				catch (Exception) { }
			});
			fake.IsBackground = true;
			fake.Start();
			try
			{
				ACB3_A259 acb = Connect(((IPEndPoint)listener.LocalEndpoint).Port);
				ACB3.ProtocalErrorEventArgs raised = null;
				acb.RaiseProtocalErrorEvent += (s, e) => raised = e;
				acb.Status.ReadStatus();
				Assert.NotNull(raised);
				Assert.Equal(ACB3.ProtocalError.ErrorCheckSum, raised.ErrorType);
				Assert.Equal(3u, raised.Cmnd);
				Assert.False(acb.Status.HydraulicSysReady);
			}
			finally { listener.Stop(); }
		}
	}
}
