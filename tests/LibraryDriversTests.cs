/*
 * Tests the two board drivers against a fake board served over loopback TCP inside the test
 * process. Board opens a NetTcpSrvr on a free port and answers each received frame through a
 * caller-given function of the two-digit command number. It also records the last request and
 * whether that request's CRC matched. The drivers talk to it through a NetTcpDev link. Each test
 * builds a driver on that link, checks how replies are parsed into the driver's parts, and checks
 * the exact text of the commands the driver sends. ErrorPaths then makes the board corrupt its CRC
 * or echo a different command number, and expects each to surface as an exception.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Globalization;
using System.Threading;
using System.Text;
using Torvomex.Library;
using Xunit;

public class LibraryDriversTests
{
	// the board's side: frames start with '\', end with '\r' and two CRC bytes over '\'..'\r'
	private class Board
	{
		/// <summary>
		/// Received frames are delimited by byte 92 ('\') and byte 13 ('\r') and followed by two
		/// CRC bytes; sent replies get the same start byte.
		/// </summary>
		public NetTcpSrvr Srvr = new NetTcpSrvr { RxFrameStart = 92, RxFrameEnd = 13, PostAmbleSize = 2, TxFrameStart = 92, TxFrameEnd = 0 };
		public string Received = "";
		public bool CrcOk, BadCrc;
		public int IdShift;
		public NetTcpDev Link = new NetTcpDev();

		public Board(Func<int, string> answer)
		{
			// Binding to port 0 lets the OS choose a free port; the listener is stopped so the
			// server can open that port.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			Srvr.OnDeviceError += (s, e) => { };
			Srvr.OnFrameArrivalRaw += (s, f) =>
			{
				// The handler's frame holds the command text without the start byte, so Received
				// drops only the two trailing CRC bytes, for example "67,Rail pressure
				// demand;1500,\r".
				Received = Encoding.ASCII.GetString(f, 0, f.Length - 2);
				// The CRC is sent high byte first and covers the start byte, which Crc puts back
				// in front.
				CrcOk = Crc(f.Take(f.Length - 2)) == (f[f.Length - 2] << 8) + f[f.Length - 1];
				// The command number comes from the first two ASCII digits, so "67,..." gives 67.
				int cmd = (f[0] - '0') * 10 + f[1] - '0';
				string a = answer(cmd);
				// an empty answer is a frame with no payload
				byte[] body = Encoding.ASCII.GetBytes((cmd + IdShift).ToString("00") + ";" + (a == "" ? "" : a + ",") + "\r");
				// The reply is the command number shifted by IdShift, ';', the answer plus a
				// comma, and '\r', so command 11 answering "1480.5" gives "11;1480.5,\r". BadCrc
				// flips the CRC's lowest bit so the driver's check fails.
				ushort crc = (ushort)(Crc(body) ^ (BadCrc ? 1 : 0));
				byte[] reply = body.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
				Srvr.Send(reply, reply.Length);
			};
			Assert.True(Srvr.Open(port, "127.0.0.1"));
			Assert.True(Link.Open(port, "127.0.0.1"));
		}

		private static ushort Crc(System.Collections.Generic.IEnumerable<byte> data)
		{
			// Prepends byte 92 so the CRC spans the start byte through '\r', the same span as the
			// frames on the wire.
			return CRC16.Calculate(new byte[] { 92 }.Concat(data).ToArray());
		}

		/// <summary>
		/// Closes the client link before the server.
		/// </summary>
		public void Close() { Link.Close(); Srvr.Close(); }
	}

	// both drivers: a bad CRC and a reply to another command throw once the tries run out
	private static void ErrorPaths(Board board, Func<bool> read)
	{
		// Each call here must throw once the driver's tries are used up; the flags are cleared
		// afterwards so later reads in the test succeed.
		board.BadCrc = true;
		Assert.Contains("checksum", Assert.Throws<ArgumentOutOfRangeException>(() => read()).Message);
		board.BadCrc = false;
		board.IdShift = 1;
		Assert.Contains("Synch mismatch", Assert.Throws<ArgumentOutOfRangeException>(() => read()).Message);
		board.IdShift = 0;
	}

	[Fact]
	public void Acb1FramesCommandsAndParsesReplies()
	{
		// Command 1 gets a full feedback image, command 11 a single pressure, and every other
		// command "OK".
		Board board = new Board(cmd => cmd == 1
			? "ACB1,1.03,2A,Ready,1,0,0,0,0,0,0,0,0,1,24.1,1.5,12,0.8,40.5,1500.5,11.9,0.9,1.1,3,31,31.5,32,32.5,250,1234,1.25"
			: cmd == 11 ? "1480.5" : "OK");
		try
		{
			ACB1 acb1 = new ACB1(board.Link);
			Assert.True(acb1.ReadFeedbackImage());
			Assert.Equal("1.03", acb1.Board.FirmwareVersion);
			Assert.True(acb1.Status.VCVOverCurrent && acb1.Status.MotorOverCurrent && !acb1.Status.ResetComplete);
			Assert.True(acb1.IO.DigitalIn[0] && !acb1.IO.DigitalIn[1]);
			Assert.Equal(1500.5, acb1.Rail.RailPress.GetValueAs(Pressure.Units.bar), 6);
			Assert.Equal(31.5, acb1.Injector.resistance[1].GetValueAs(Resistance.Units.ohms), 6);
			Assert.Equal((uint)3, acb1.Cable.ID);
			Assert.Equal((uint)1234, acb1.Injector.CycleCount);

			acb1.Rail.Demand = new Pressure(1500.0, Pressure.Units.bar);
			// ACB1 writes the demand as a whole number followed by a comma.
			Assert.Equal("67,Rail pressure demand;1500,\r", board.Received);
			Assert.True(board.CrcOk);
			// Command 11 answers "1480.5", which replaces the 1500.5 taken from the feedback
			// image.
			Assert.True(acb1.Rail.RdRailPressure());
			Assert.Equal(1480.5, acb1.Rail.RailPress.GetValueAs(Pressure.Units.bar), 6);
			ErrorPaths(board, acb1.Rail.RdRailPressure);
		}
		finally { board.Close(); }
	}

	[Fact]
	public void Acb1SendsDigitalSettingsAsNumbersAndAdmitsCycleCounts()
	{
		// Command 9 gets an empty answer and every other command "OK"; the motor current read and
		// the image read are both expected to fail on these.
		Board board = new Board(cmd => cmd == 9 ? "" : "OK");
		try
		{
			// The 1.03 parameter set is assigned before use; its defaults give the 12.5 A motor
			// maximum checked next.
			ACB1 acb1 = new ACB1(board.Link) { Parameters = new ACB1_Parameters_103() };
			// every part, the motor too, takes its defaults
			Assert.Equal(12.5, acb1.Motor.MaxCurrent.GetValueAs(Current.Units.Amps), 6);
			// a reply without a value, or an image without its fields, reads as a failure
			Assert.False(acb1.Motor.RdCurrent());
			Assert.False(acb1.ReadFeedbackImage());
			// The output 2 PWM frequency set here appears in the next digital-output command as
			// "1000.00".
			acb1.IO.Dig2_PWMFreq = new Frequency(1000, Frequency.Units.hertz);
			Assert.True(acb1.IO.SetDigitalOut(1, true));
			Assert.StartsWith("55,Digital outputs ;1,1,2,1000.00,3,0,", board.Received);
			// Channel 0 with mode 2 goes out as command 59 with "0,2,".
			Assert.True(acb1.IO.SetDigitalInLatchMode(0, 2));
			Assert.Equal("59,Digital outputs ;0,2,\r", board.Received);
			Assert.True(acb1.Injector.InjCycleLimit.InRange(1000));
			// a D term goes out as the value set
			acb1.VCV.DTerm = 2.5;
			Assert.Equal("70,VCV D Term;2.5,\r", board.Received);
			acb1.PCV.DTerm = 1.5;
			Assert.Equal("74,PCV D Term;1.5,\r", board.Received);
			// only the events sent become live, and event 5 may be sent alone
			Assert.True(acb1.Injector.ModifyEvent(2, new Time(100, Time.Units.MicroSeconds), new Time(2000, Time.Units.MicroSeconds)));
			// Event 2 was given a 100 µs delay and a 2000 µs width; SetEvents(2, 2) sends only
			// event 2, so event 1 keeps its 10000 µs default width.
			Assert.True(acb1.Injector.SetEvents(2, 2));
			Assert.Equal(10000, acb1.Injector.Width[0].GetValueAs(Time.Units.MicroSeconds), 6);
			Assert.Equal(2000, acb1.Injector.Width[1].GetValueAs(Time.Units.MicroSeconds), 6);
			Assert.True(acb1.Injector.SetEvents(5, 5));
			// Event 5 alone renders as its number followed by two zero fields.
			Assert.Equal("5,0,0,", acb1.Injector.GetEvents(5, 5));
		}
		finally { board.Close(); }
	}

	[Fact]
	public void Acb2FramesCommandsAndParsesReplies()
	{
		// fw is captured by the answer function, so reassigning it later changes the firmware
		// field of the next image.
		string fw = "V1.20";
		// Commands 12, 24, 25 and 27 answer with a pressure, three resistances, four response
		// times and two gains.
		Board board = new Board(cmd => cmd == 1
			? "ACB2," + fw + ",8021,Ready,1,0,0,0,0,0,0,0,0,0,24.1,1.5,12,0.8,2.5,40.5,1500.5,11.9,0.9,1.1,5,6,0.2,0.3,7.5,2,3,4,31,31.5,32,32.5,250,251,252,253,1234,1.25,1.5,1200,5.5,6.5"
			: cmd == 12 ? "1480.5" : cmd == 24 ? "31.0,31.0,31.0" : cmd == 25 ? "100.5,200,300,400" : cmd == 27 ? "1.05,1.1" : "OK");
		// The thread culture is saved so the finally block can restore it after the German-culture
		// part.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		try
		{
			ACB2 acb2 = new ACB2(board.Link) { Parameters = new ACB2_Parameters_101() };
			Assert.True(acb2.ReadFeedbackImage());
			Assert.True(acb2.Status.ResetComplete && acb2.Status.InjTypeChanged);
			Assert.True(acb2.IO.DigitalIn[9] && !acb2.IO.DigitalIn[0]);
			Assert.Equal(1500.5, acb2.Rail.RailPress.GetValueAs(Pressure.Units.bar), 6);
			// firmware above 1.1 reads 0.15 ohm low
			Assert.Equal(31.35, acb2.Injector.resistance[1].GetValueAs(Resistance.Units.ohms), 6);
			// The second response time, 251 µs, comes from the image's second group of four
			// values.
			Assert.Equal(251, acb2.Injector.Response[1].GetValueAs(Time.Units.MicroSeconds), 6);
			Assert.Equal(6.5, acb2.PCV.Resistance.GetValueAs(Resistance.Units.ohms), 6);

			acb2.Rail.Demand = new Pressure(1500.0, Pressure.Units.bar);
			// Unlike ACB1, ACB2 sends the demand without a trailing comma.
			Assert.Equal("67,Rail pressure demand;1500\r", board.Received);
			Assert.True(board.CrcOk);
			// A 2500 bar demand is not taken: the demand still reads 1500 bar afterwards.
			acb2.Rail.Demand = new Pressure(2500.0, Pressure.Units.bar);
			Assert.Equal(1500, acb2.Rail.Demand.GetValueAs(Pressure.Units.bar));
			// On ACB2 RdRailPressure is a property, not a method, hence the lambda passed to
			// ErrorPaths.
			Assert.True(acb2.Rail.RdRailPressure);
			Assert.Equal(1480.5, acb2.Rail.RailPress.GetValueAs(Pressure.Units.bar), 6);
			ErrorPaths(board, () => acb2.Rail.RdRailPressure);

			// replies read the same where the machine writes decimals with a comma; a short reply is a failure
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			// Command 24 returns three resistances, fewer than the image's four, so the read
			// reports failure. The first value is still stored, read with '.' under the German
			// culture and lowered by 0.15 to 30.85 for firmware 1.20.
			Assert.False(acb2.Injector.RdResistance);
			Assert.Equal(30.85, acb2.Injector.resistance[0].GetValueAs(Resistance.Units.ohms), 6);
			Assert.True(acb2.Injector.RdResponse);
			Assert.Equal(100.5, acb2.Injector.Response[0].GetValueAs(Time.Units.MicroSeconds), 6);
			Assert.True(acb2.Actuator_1.RdCurrentGain);
			Assert.Equal(1.05, acb2.Actuator_1.CurrentGain, 6);
			fw = "V1.05";
			Assert.True(acb2.ReadFeedbackImage());
			// After the image reports firmware 1.05, no correction applies and the same reply
			// leaves 31.0.
			Assert.False(acb2.Injector.RdResistance);
			Assert.Equal(31.0, acb2.Injector.resistance[0].GetValueAs(Resistance.Units.ohms), 6);
		}
		finally { Thread.CurrentThread.CurrentCulture = culture; board.Close(); }
	}

	// P terms held to 0..1, the PCV D term to 0..50 and the PCV pressure lock to 0..7
	private class NarrowPTerm : ACB2_Parameters_101
	{
		private class Narrow : ACB2_Limits_101
		{
			public Narrow()
			{
				// SIBounds takes the upper value first, then the lower.
				_PCVPTerm = _VCVPTerm = new SIBounds<double>(1.0, 0.0);
				_PCVDTerm = new SIBounds<double>(50.0, 0.0);
				_PCVPressLockedTo = new SIBounds<uint>(7, 0);
			}
		}
		/// <summary>
		/// The constructor assigns the narrowed limits, so ACB2 uses them as soon as Parameters is
		/// set to this class.
		/// </summary>
		public NarrowPTerm() { _Limits = new Narrow(); }
	}

	[Fact]
	public void Acb2StartsFromItsDefaultsWithinItsLimits()
	{
		// Command 10 gets an empty answer, which fails the ACB2 motor current read; command 1's
		// "OK" fails the image read.
		Board board = new Board(cmd => cmd == 10 ? "" : "OK");
		try
		{
			ACB2 acb2 = new ACB2(board.Link) { Parameters = new ACB2_Parameters_101() };
			Assert.Equal(12.5, acb2.Motor.MaxCurrent.GetValueAs(Current.Units.Amps), 6);
			// the default speed is the default 2 Hz
			Assert.Equal(120, acb2.Actuator_1.Speed.GetValueAs(EventRate.Units.ipm), 6);
			acb2.Actuator_1.Period = new Time(100, Time.Units.Milliseconds);
			// The period goes out as the actuator number and the period in milliseconds, "1,100".
			Assert.Equal("85,Actuator period;1,100\r", board.Received);
			// period, frequency and speed follow each other
			Assert.Equal(10, acb2.Actuator_1.CycleFrequency.GetValueAs(Frequency.Units.hertz), 6);
			Assert.Equal(600, acb2.Actuator_1.Speed.GetValueAs(EventRate.Units.ipm), 6);
			// 4 Hz gives a period of 1/4 s = 250 ms.
			acb2.Actuator_1.CycleFrequency = new Frequency(4, Frequency.Units.hertz);
			Assert.Equal(250, acb2.Actuator_1.Period.GetValueAs(Time.Units.Milliseconds), 6);
			acb2.Actuator_1.Speed = new EventRate(300, EventRate.Units.ipm);
			// 300 ipm / 60 = 5 Hz, so the period is 200 ms.
			Assert.Equal(200, acb2.Actuator_1.Period.GetValueAs(Time.Units.Milliseconds), 6);
			Assert.Equal(5, acb2.Actuator_1.CycleFrequency.GetValueAs(Frequency.Units.hertz), 6);
			ACB2_Limits_101 limits = new ACB2_Limits_101();
			Assert.True(limits.CycleCount.InRange(1000));
			Assert.True(limits.InjTriggerDelay.InRange(new Time(500, Time.Units.MicroSeconds)) && limits.InjPulseWidth.InRange(new Time(500, Time.Units.MicroSeconds)) && limits.InjSelect.InRange(2));
			Assert.True(acb2.Injector.IntTrigLimits.Upper);
			// the rail offset is held to its own bounds, which go below zero
			acb2.Rail.Offset = new Pressure(-50, Pressure.Units.bar);
			// The offset goes out with one decimal place, "-50.0".
			Assert.Equal("94,Rail pressure offset;-50.0\r", board.Received);
			// each loop term is held to its own bounds
			acb2.Parameters = new NarrowPTerm();
			acb2.PCV.ITerm = acb2.PCV.DTerm = acb2.VCV.ITerm = acb2.VCV.DTerm = 5;
			Assert.True(acb2.PCV.ITerm == 5 && acb2.PCV.DTerm == 5 && acb2.VCV.ITerm == 5 && acb2.VCV.DTerm == 5);
			Assert.Equal(50, acb2.PCV.DTermLimit.Upper);
			Assert.Equal((uint)7, acb2.PCV.PressLockToLimit.Upper);
			// channel 0 sets every channel
			Assert.True(acb2.IO.SetDigitalInLatchMode(0, 2));
			// ACB2 uses command 48 where ACB1 uses 59, and sends no trailing comma.
			Assert.Equal("48,Digital outputs ;0,2\r", board.Received);
			Assert.True(acb2.IO.DigitalInLatchMode.All(m => m == 2));
			Assert.False(acb2.Motor.RdCurrent);
			Assert.False(acb2.ReadFeedbackImage());
		}
		finally { board.Close(); }
	}
}
