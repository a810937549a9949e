/*
 * Runs a loopback TCP server and a TCP device against each other: the server answers each frame
 * with "ACK " plus its text, except "QUIET", so one exchange succeeds, one receive times out and a
 * later connect is refused.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torvomex.Library;
using Xunit;

public class LibraryDevicesTests
{
	/// <summary>
	/// Binding to port 0 lets the system choose an unused loopback port; the listener stops at once
	/// so the server can take it.
	/// </summary>
	private static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	[Fact]
	public void TcpDeviceExchangesFramesWithTheServerAndReportsFaults()
	{
		int port = FreePort();
		NetTcpSrvr board = new NetTcpSrvr();
		board.OnDeviceError += (s, e) => { };
		board.OnFrameArrival += (s, text) => { if (text != "QUIET") board.Send("ACK " + text); };
		Assert.True(board.Open(port, "127.0.0.1"));

		NetTcpDev dev = new NetTcpDev { RxTimeout = 500 };
		DevAPI.CommError? error = null;
		bool timedOut = false;
		dev.OnDeviceError += (s, e) => error = e;
		dev.OnTimeout += s => timedOut = true;
		Assert.True(dev.Open(port, "127.0.0.1"));
		string reply;
		Assert.True(dev.Exchange("PING", out reply));
		Assert.Equal("ACK PING", reply);

		dev.Send("QUIET");
		dev.WaitReceive();
		Assert.True(timedOut);
		dev.Close();
		board.Close();

		NetTcpDev refused = new NetTcpDev();
		refused.OnDeviceError += (s, e) => error = e;
		// The server was closed on this port, so the connect fails with Refused.
		Assert.False(refused.Open(port, "127.0.0.1"));
		Assert.Equal(DevAPI.CommError.Refused, error);
	}
}
