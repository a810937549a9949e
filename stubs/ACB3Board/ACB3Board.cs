// Stand-in for the ACB3 (A259) control board of the HEUI180 bench, a device that cannot be had
// here. Written from the project's own driver (Torvomex/ACB3A259/ACB3_A259.cs): it answers each command in the
// same framing ('\' CmdID ';' payload <CR> CRC16), keeps the set points written, and reports
// feedback by a simple model. Run: mono ACB3Board.exe <port>   (listens on 127.0.0.1 only)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Torvomex.Library;

namespace ACB3Board
{
	public class Board
	{
		/// <summary>The firmware the board reports; a test may set another.</summary>
		public string FirmwareRef = "A259A902";
		const string FirmwareVersion = "2.0";
		const uint ResetComplete = 32768, HydraulicSysReady = 1024, InjectorResultValid = 512;
		/// <summary>Commands that only write a set point; the board keeps the payload.</summary>
		static readonly int[] m_SetPoints = { 34, 35, 36, 37, 38, 39, 40, 41, 42, 44, 45, 50, 51, 52, 53, 54, 55, 56, 57, 58,
			59, 60, 64, 65, 67, 68, 69, 71, 72, 73, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 87, 88, 89, 92, 96, 97 };
		static readonly double[] m_Resistance = { 1.10, 1.20, 1.15, 1.25 };
		static readonly double[] m_Inductance = { 150, 160, 155, 165 };
		static readonly CultureInfo m_Inv = CultureInfo.InvariantCulture;

		TcpListener m_Listener;
		List<TcpClient> m_Clients = new List<TcpClient>();
		object m_Lock = new object();
		Dictionary<string, string> m_Set = new Dictionary<string, string>();
		uint m_Latched;
		double m_RailPressure;
		DateTime m_LastUpdate = DateTime.Now;
		string m_RailCal = "0.98,133.4";
		string m_TankCal = "1.1,-40.5";

		public int Port { get; private set; }

		public Board(int port)
		{
			Port = port;
		}

		public static void Main(string[] args)
		{
			Board board = new Board(args.Length > 0 ? int.Parse(args[0]) : 10001);
			board.Start();
			Console.WriteLine("ACB3 stand-in " + board.FirmwareRef + " " + FirmwareVersion + " listening on 127.0.0.1:" + board.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>Listens on 127.0.0.1; port 0 takes a free port (see Port).</summary>
		public void Start()
		{
			m_Listener = new TcpListener(IPAddress.Loopback, Port);
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			Thread accept = new Thread(Accept);
			accept.IsBackground = true;
			accept.Start();
		}

		/// <summary>Stops listening and drops every link, as a board switched off.</summary>
		public void Stop()
		{
			m_Listener.Stop();
			lock (m_Clients)
				foreach (TcpClient client in m_Clients)
					client.Close();
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = m_Listener.AcceptTcpClient();
					lock (m_Clients)
						m_Clients.Add(client);
					Thread serve = new Thread(() => Serve(client));
					serve.IsBackground = true;
					serve.Start();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		/// <summary>Reads '\' .. &lt;CR&gt; + 2 CRC bytes, answers each frame.</summary>
		void Serve(TcpClient client)
		{
			List<byte> frame = null;
			int crcBytes = -1;
			try
			{
				NetworkStream ns = client.GetStream();
				int b;
				while ((b = ns.ReadByte()) >= 0)
				{
					if (crcBytes < 0 && b == '\\')
						frame = new List<byte>();
					else if (frame != null)
					{
						frame.Add((byte)b);
						if (crcBytes >= 0)
							crcBytes++;
						else if (b == '\r')
							crcBytes = 0;
						if (crcBytes == 2)
						{
							byte[] reply = Answer(frame.ToArray());
							ns.Write(reply, 0, reply.Length);
							frame = null;
							crcBytes = -1;
						}
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			client.Close();
		}

		static ushort Crc(byte[] frame, int length)
		{
			byte[] data = new byte[length + 1];
			data[0] = (byte)'\\';
			Buffer.BlockCopy(frame, 0, data, 1, length);
			return CRC16.Calculate(data, data.Length);
		}

		byte[] Answer(byte[] frame)
		{
			int cmd = (frame[0] - '0') * 10 + (frame[1] - '0');
			string text = Encoding.ASCII.GetString(frame, 0, frame.Length - 3);
			string payload = text.IndexOf(';') >= 0 ? text.Substring(text.IndexOf(';') + 1) : "";
			string answer;
			ushort crc = (ushort)((frame[frame.Length - 2] << 8) + frame[frame.Length - 1]);
			if (Crc(frame, frame.Length - 2) != crc)
				answer = "Error: Checksum";
			else
				lock (m_Lock)
					answer = Command(cmd, payload);

			byte[] body = Encoding.ASCII.GetBytes(text.Substring(0, 2) + ";" + answer + ",\r");
			ushort sum = Crc(body, body.Length);
			byte[] reply = new byte[body.Length + 3];
			reply[0] = (byte)'\\';
			Buffer.BlockCopy(body, 0, reply, 1, body.Length);
			reply[body.Length + 1] = (byte)(sum >> 8);
			reply[body.Length + 2] = (byte)(sum & 255);
			return reply;
		}

		string Command(int cmd, string payload)
		{
			Update();
			switch (cmd)
			{
				case 0: m_Latched |= ResetComplete; return "OK";
				case 1: return Image();
				case 3: return Status().ToString("X8");
				case 5: return "1,1,1,1,1,1,1,1,1,0,1";
				case 31: return m_RailCal;
				case 32: return m_TankCal;
				case 93: m_RailCal = payload; return "OK";
				case 33: m_TankCal = payload; return "OK";
				case 43:
					m_Latched = (payload == "") ? 0 : m_Latched & uint.Parse(payload, NumberStyles.HexNumber);
					return "OK";
				case 98: return "Error: " + payload;
			}
			if (Array.IndexOf(m_SetPoints, cmd) < 0)
				return "Error: Invalid";
			// Actuator commands carry "channel,value": each channel keeps its own.
			string key = cmd.ToString();
			if (cmd >= 78 && cmd <= 87 || cmd == 51 || cmd == 52)
				key += "," + payload.Split(',')[0];
			m_Set[key] = payload;
			return "OK";
		}

		/// <summary>The last value written with a command (the value after the channel for actuators).</summary>
		double Get(string key)
		{
			string payload;
			if (!m_Set.TryGetValue(key, out payload))
				return 0;
			string[] parts = payload.Split(',');
			return double.Parse(parts[parts.Length - 1], m_Inv);
		}

		bool Driving()
		{
			return Get("56") == 1 && Get("55") == 0;
		}

		/// <summary>Rail pressure moves toward the demand (time constant 0.3 s) while the motor and drive run, else toward 0.</summary>
		void Update()
		{
			double dt = (DateTime.Now - m_LastUpdate).TotalSeconds;
			m_LastUpdate = DateTime.Now;
			double target = Driving() ? Get("67") : 0;
			m_RailPressure += (target - m_RailPressure) * (1 - Math.Exp(-dt / 0.3));
		}

		/// <summary>Quantity per injection, mm3: follows pulse width and pressure while injecting.</summary>
		double Quantity()
		{
			if (Get("89") != 1 || Get("87,1") <= 0 || m_RailPressure < 1)
				return 0;
			return 0.02 * Get("84,1") * Math.Sqrt(m_RailPressure / 100.0);
		}

		uint Status()
		{
			return m_Latched | HydraulicSysReady | (Quantity() > 0 ? InjectorResultValid : 0);
		}

		string Image()
		{
			double q = Quantity();
			double delivered = q * Get("87,1") / 60.0;  // mm3/s
			List<string> fields = new List<string> { FirmwareRef, FirmwareVersion, Status().ToString("X8"), "1", "1", "1", "1", "1", "1", "1", "1", "1", "0", "1" };
			double[] values = { m_RailPressure, Get("65"), Driving() ? 3.5 : 0, 30.0, 32.0, 35.0,
				0.05 * m_RailPressure + 0.1 * delivered, 0.5 * m_RailPressure + 0.2 * delivered, 0.5, 1.0, q, Get("92") };
			foreach (double v in values)
				fields.Add(v.ToString("0.###", m_Inv));
			fields.Add("1");
			foreach (double r in m_Resistance)
				fields.Add(r.ToString(m_Inv));
			foreach (double l in m_Inductance)
				fields.Add(l.ToString(m_Inv));
			for (int i = 0; i < 4; i++)
				fields.Add((q > 0 ? 600 - m_RailPressure : 0).ToString("0.#", m_Inv));
			return string.Join(",", fields);
		}
	}
}
