using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using HEUI180;
using Torvomex.Library;
using Xunit;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class ModuleInitializerAttribute : Attribute { }
}

/// <summary>
/// Before any test runs: HEUI180's data files (copied beside the tests by the project reference)
/// go to a temporary folder, and an Environ file makes it the ConfigRoot that ProgEnviron uses.
/// </summary>
static class TestEnviron
{
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init()
	{
		string root = Path.Combine(Path.GetTempPath(), "HEUI180Tests_" + Path.GetRandomFileName());
		foreach (string folder in new[] { "Config", "Calibration", "Languages", "TestPlans", "Results", "Logs", "Docs", "Stylesheets" })
		{
			string from = Path.Combine(Path.GetDirectoryName(typeof(TestEnviron).Assembly.Location), folder);
			Directory.CreateDirectory(Path.Combine(root, folder));
			if (Directory.Exists(from))
				foreach (string file in Directory.GetFiles(from))
					File.Copy(file, Path.Combine(root, folder, Path.GetFileName(file)));
		}
		string environ = Path.Combine(root, "HEUI180.dat");
		File.WriteAllText(environ, "<Environ><ConfigRoot>" + root + "</ConfigRoot></Environ>");
		Environ.SetAlternate(environ);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(root, true); } catch (IOException) { } };
	}
}

public class HEUI180StartTests
{
	[Fact]
	public void StartIsRefusedAtTheLicenceLibraryCheck()
	{
		// As Program.Main: Application.Run(new MainForm()) shows the window, which raises Load.
		// A licence dialog would mean the start went past the library check.
		MainForm form = new MainForm();
		int dialogs = 0;
		using (AppPages.Answer<Form>(dialog => { dialogs++; dialog.DialogResult = DialogResult.Cancel; }))
			form.Show();
		Application.DoEvents();

		Assert.Equal(0, dialogs);
		Assert.False((bool)AppPages.Get(form, "IsLoadedOK"));
		Assert.Empty(((Panel)AppPages.Get(form, "PageView")).Controls);
		Assert.False(((System.Windows.Forms.Timer)AppPages.Get(form, "tmrDataRefresh")).Enabled);
		Assert.False(form.Visible);
	}

	[Fact]
	public void ServiceTimerAlarmsPastItsPeriodAndKeepsItsTotalAcrossARestart()
	{
		ServiceTimer.Instance().Enable = false;
		File.Delete(ProgEnviron.ServicePeriod);
		Time period = Machineinfo.ServicePeriod;
		FieldInfo instance = typeof(ServiceTimer).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		MethodInfo exit = typeof(ServiceTimer).GetMethod("SaveOnApplicationExit", BindingFlags.NonPublic | BindingFlags.Instance);
		// COMs keeps the instance it found: the tests after this one find it again
		object kept = instance.GetValue(null);
		try
		{
			Machineinfo.ServicePeriod = new Time(1, Time.Units.Seconds);
			instance.SetValue(null, null);
			ServiceTimer timer = ServiceTimer.Instance();
			Assert.False(timer.Alarm);
			timer.Enable = true;
			Thread.Sleep(3500);
			Assert.True(timer.Alarm);

			// Restart: the program stores the total at exit and the next run reads it back.
			exit.Invoke(timer, new object[] { null, EventArgs.Empty });
			instance.SetValue(null, null);
			Assert.True(ServiceTimer.Instance().Alarm);
		}
		finally
		{
			Machineinfo.ServicePeriod = period;
			instance.SetValue(null, kept);
		}
	}

	[Fact]
	public void CommsMonitorLogsTheBoardTraffic()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		string log = Path.Combine(dir, "ACB3.log");
		try
		{
			BackgroundTests.Connect(board);

			CommsMonitor.ClearOldLogs(log, ProgEnviron.CommsMonFile);
			CommsMonitor monitor = new CommsMonitor(COMs.ACB, log, ProgEnviron.CommsMonFile);
			monitor.Show();
			Application.DoEvents();
			Assert.True(COMs.ACB.ReadFeedbackImage());
			Application.DoEvents();
			monitor.Close();

			string text = File.ReadAllText(log);
			Assert.Contains(",TX,", text);
			Assert.Contains(",RX,", text);
		}
		finally
		{
			BackgroundTests.Lose(board);
			Directory.Delete(dir, true);
		}
	}
}
