using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using HEUI180;
using HEUI180.TestPlanA259;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using Xunit;

/// <summary>
/// HEUI180's background work (HouseKeeping's tasks, MainForm's 500 ms tick) against the board
/// stand-in, and the TestPlan page's own jobs, behind the licence check.
/// </summary>
public class BackgroundTests
{
	/// <summary>
	/// Lets one lookup find tmrDataRefresh_Tick and the protected OnClick, whatever their access.
	/// </summary>
	const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>The operator: answers each alert (Yes/OK, or closes it) and each number pad.</summary>
	sealed class Operator : IDisposable
	{
		/// <summary>
		/// A WinForms timer ticks only while messages are pumped, so it also answers from inside
		/// the loop of a modal dialog that the code under test opens.
		/// </summary>
		readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Each alert seen, as "title: message", in the order it was answered.
		/// </summary>
		public readonly List<string> Alerts = new List<string>();
		/// <summary>
		/// True clicks btnYes; false closes the alert without an answer.
		/// </summary>
		public bool Yes = true;
		public double Entry;

		public Operator()
		{
			m_Timer.Interval = 50;
			m_Timer.Tick += delegate
			{
				foreach (ThAlertMessage box in Application.OpenForms.OfType<ThAlertMessage>().Where(b => b.Visible).ToList())
				{
					// Recorded before answering, while the alert still shows its text.
					Alerts.Add(box.Text + ": " + box.Controls["lblMessage"].Text);
					if (Yes)
						((Button)box.Controls["btnYes"]).PerformClick();
					else
						box.Close();
				}
				FloatPad pad = Application.OpenForms.OfType<FloatPad>().FirstOrDefault(p => p.Visible);
				if (pad != null)
				{
					pad.Number = Entry;
					// Setting DialogResult on a modal form closes it, so the pad hands Entry back
					// to its caller as an OK entry.
					pad.DialogResult = DialogResult.OK;
				}
			};
			m_Timer.Start();
		}

		public void Dispose() { m_Timer.Dispose(); }
	}

	/// <summary>Connects COMs to the board as HouseKeeping's 1 s task does, with the settings loaded.</summary>
	internal static void Connect(ACB3Board.Board board)
	{
		MachineLimits.LoadData();
		PressureControlData.LoadData();
		AppPages.Connect(board);
		// A board that has not answered within AppPages.Connect's ten ticks fails the test here.
		Assert.True(COMs.Connected);
	}

	/// <summary>The board goes away: the next feedback read fails and COMs drops the link; windows close.</summary>
	internal static void Lose(ACB3Board.Board board)
	{
		board.Stop();
		COMs.ACBImageFeedback();
		COMs.MaintainComms();
		// AppPages.Close also closes COMs and sets it to connect afresh, so a test that built no
		// window still leaves the link ready for the next Connect.
		AppPages.Close(board);
	}

	/// <summary>
	/// MainForm as AppPages builds it; the last plan used is Maker/TP_1.xml, two delivery steps for the cable fitted.
	/// </summary>
	static MainForm Pages()
	{
		AppPages.Licences();
		string maker = Path.Combine(ProgEnviron.TestPlanPath, "Maker");
		// Creating Customer also creates Maker, which ManufIndex below looks up among the plan
		// folders.
		Directory.CreateDirectory(Path.Combine(maker, "Customer"));
		AppDat.TestPlan = new TestPlanA259v2(Path.Combine(maker, "TP_1.xml"));
		for (int i = 0; i < 2; i++)
			AppDat.TestPlan.AppendStep(HEUI180.TestPlanA259.v2.StepDefn.Factory.Create("Delivery"));
		AppDat.TestPlan.ManDataDefault.CableID = 1;
		// Written to disk because Build takes only the plan's name, from
		// UserSettings.LastTestPlan.
		AppDat.TestPlan.Store();
		UserSettings.LastTestPlan = AppDat.TestPlan.Filename;
		UserSettings.ManufIndex = Array.IndexOf(Directory.GetDirectories(ProgEnviron.TestPlanPath), maker);
		return AppPages.Build();
	}

	static T Part<T>(Control form, string name) where T : Control
	{
		// Searches the whole control tree; if no control has that name, indexing [0] throws and
		// fails the test.
		return (T)form.Controls.Find(name, true)[0];
	}

	static void Tick(MainForm form)
	{
		// The handler is called directly with a null sender instead of waiting for the timer;
		// DoEvents then runs the window messages left pending.
		typeof(MainForm).GetMethod("tmrDataRefresh_Tick", Any).Invoke(form, new object[] { null, EventArgs.Empty });
		Application.DoEvents();
	}

	/// <summary>The TestPlan page, reached from TestPlanSelect as StartTestAction does.</summary>
	static void ToTestPlan()
	{
		AppDat.TestSession.Register(AppDat.TestPlan);
		AppDat.TestSession.Last();
		AppDat.TestSession.First();
		// TestPlanSelect is made active first, so TestPlan is entered from it.
		BasePage.SetActivePage("TestPlanSelect");
		BasePage.SetActivePage("TestPlan");
		Application.DoEvents();
	}

	[Fact]
	public void CommsConnectsReportsALostLinkAndReconnects()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		bool opened = false, closed = false;
		COMs.CommsOpenEvent open = () => opened = true;
		COMs.CommsClosedEvent close = () => closed = true;
		COMs.OnCommsOpen += open;
		COMs.OnCommsClosed += close;
		try
		{
			Connect(board);
			Assert.True(opened && DAQ.Instance().InitialiseComplete);
			Lose(board);
			Assert.True(closed);
			Assert.False(COMs.Connected);
			// The second board takes the first one's Port, so the settings that Connect writes
			// point at the same port again.
			board = new ACB3Board.Board(board.Port);
			board.Start();
			Connect(board);
		}
		finally
		{
			// COMs' events are static: the handlers are removed so that later tests don't keep
			// setting these locals.
			COMs.OnCommsOpen -= open;
			COMs.OnCommsClosed -= close;
			Lose(board);
		}
	}

	[Fact]
	public void HouseKeepingReadsTheBoardEveryHalfSecondAndRailPressureFollowsDemand()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		Connect(board);
		// Its tasks start when it is built; nothing else in this test starts the reading and the
		// service timer that the asserts check.
		HouseKeeping tasks = new HouseKeeping();
		try
		{
			DAQ daq = DAQ.Instance();
			Assert.True(daq.SetRailPressure(new Pressure(150, Pressure.Units.bar)));
			// Waits up to 50 × 100 ms = 5 s for the pressure to reach 145 bar, and stops early
			// once it does.
			for (int i = 0; i < 50 && daq.RailPressure.GetValueAs(Pressure.Units.bar) < 145; i++)
				Thread.Sleep(100);
			Assert.InRange(daq.RailPressure.GetValueAs(Pressure.Units.bar), 145, 150);
			Assert.True(COMs.ImageUpdate && ServiceTimer.Instance().Enable);
		}
		finally
		{
			tasks.DisableTasks();
			// a tick already under way ends before the link closes
			Thread.Sleep(300);
			// The service timer is a shared instance, so it is turned off for the tests that
			// follow.
			ServiceTimer.Instance().Enable = false;
			Lose(board);
		}
	}

	[Fact]
	public void HeaderShowsAnErrorWithoutTheBoardAndNoneWithIt()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		using (MainForm form = Pages())
		using (Operator op = new Operator())
		{
			Machineinfo.LogACB3Coms = false;
			Control header = Part<Control>(form, "Header");
			Tick(form);
			// Pixel (1,1) of the header's background image shows the link: dark red without it,
			// navy once connected.
			Assert.Equal(Color.DarkRed.ToArgb(), ((Bitmap)header.BackgroundImage).GetPixel(1, 1).ToArgb());
			Connect(board);
			Tick(form);
			Assert.Equal(Color.Navy.ToArgb(), ((Bitmap)header.BackgroundImage).GetPixel(1, 1).ToArgb());
			Lose(board);
			Assert.Empty(op.Alerts);
		}
	}

	[Fact]
	public void FirmwareOtherThanA259A902IsReportedOnceOnTestPlanSelect()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.FirmwareRef = "A259A901";
		board.Start();
		using (MainForm form = Pages())
		using (Operator op = new Operator())
		{
			Machineinfo.LogACB3Coms = false;
			Connect(board);
			BasePage.SetActivePage("TestPlanSelect");
			// From here alerts are closed rather than accepted.
			op.Yes = false;
			Tick(form);
			// The second tick checks that the same firmware is not reported again.
			Tick(form);
			Assert.Single(op.Alerts, a => a.Contains("A259A901") && !a.Contains(": :"));
			Lose(board);
		}
	}

	[Fact]
	public void BoardTrafficIsLoggedWhenMachineDatAsksForIt()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		using (MainForm form = Pages())
		{
			Connect(board);
			Machineinfo.LogACB3Coms = false;
			Tick(form);
			Assert.Empty(Application.OpenForms.OfType<CommsMonitor>());
			// LoadData reads LogACB3Coms back from the machine data, which asks for logging here,
			// so the next tick starts it.
			Machineinfo.LoadData();
			Tick(form);
			// One feedback read after logging starts puts a request and its reply in the log.
			COMs.ACBImageFeedback();
			Application.DoEvents();
			ACB3Monitor.Instance(form).stopLogging();
			Application.DoEvents();
			string log = File.ReadAllText(ProgEnviron.ACB3LogFile);
			Assert.Contains(",TX,", log);
			Assert.Contains(",RX,", log);
			Lose(board);
		}
	}

	[Fact]
	public void BadChecksumFromTheBoardRaisesTheProtocolErrorAlert()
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
				// after counts the bytes received after a carriage return; -1 means no carriage
				// return is pending.
				int b, after = -1;
				while ((b = ns.ReadByte()) >= 0)
				{
					// The reply goes out on the second byte after each carriage return.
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
		// A background thread, so a thread still blocked in AcceptTcpClient or ReadByte does not
		// keep the test process alive.
		fake.IsBackground = true;
		fake.Start();
		using (Operator op = new Operator())
		{
			MachineLimits.LoadData();
			Machineinfo.IPAddress = "127.0.0.1";
			Machineinfo.NetPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			// At most six ticks to connect, send and meet the bad reply; the loop stops at the
			// first alert recorded.
			for (int i = 0; i < 6 && op.Alerts.Count == 0; i++)
				COMs.MaintainComms();
			listener.Stop();
			Assert.False(COMs.Connected);
			Assert.Contains(op.Alerts, a => a.StartsWith(Localise.Translate("@ProtocalError")) && a.Contains(Localise.Translate("@ErrorCheckSum")));
		}
	}

	[Fact]
	public void EditingAStepDemandWithinItsLimitsMarksThePlanEdited()
	{
		using (MainForm form = Pages())
		using (Operator op = new Operator())
		{
			// Steps count from 1, so this is the first of the two Delivery steps that Pages
			// stored.
			HEUI180.TestPlanA259.v2.BaseStep step = (HEUI180.TestPlanA259.v2.BaseStep)AppDat.TestPlan.GetStepAt(1);
			ToTestPlan();
			ThDemand pressure = Part<ThDemand>(form, "dspPressureDmnd");
			op.Entry = 200;
			// OnClick opens the number pad as a touch would; the Operator types 200 and confirms
			// it.
			typeof(Control).GetMethod("OnClick", Any).Invoke(pressure, new object[] { EventArgs.Empty });
			Assert.Equal(200, step.PressureDemand.GetValueAs(Pressure.Units.bar));
			Assert.True(AppDat.TPEdited);
		}
	}

	[Fact]
	public void ReferenceInjectorKeyTogglesTheMode()
	{
		using (MainForm form = Pages())
		{
			ToTestPlan();
			Part<Button>(form, "CmdBtn3").PerformClick();
			Assert.True(TestPlanPage.RefInjTest);
			Part<Button>(form, "CmdBtn3").PerformClick();
			Assert.False(TestPlanPage.RefInjTest);
		}
	}

	[Fact]
	public void LeavingTheTestPageAsksAboutEditsThenReturnsToTestPlanSelect()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		using (MainForm form = Pages())
		using (Operator op = new Operator())
		{
			Connect(board);
			ToTestPlan();
			// With unsaved edits, leaving asks first; the Operator answers Yes.
			AppDat.TPEdited = true;
			Part<Button>(form, "CmdBtn1").PerformClick();
			Assert.Single(op.Alerts, a => a.Contains(Localise.Translate("@AbortTestAndLoseTheTestPlanChanges")));
			Assert.Equal("TestPlanSelect", BasePage.GetActivePage().PageName);
			Assert.False(AppDat.TPEdited);
			Lose(board);
		}
	}
}
