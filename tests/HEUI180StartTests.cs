using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using HEUI180;
using Torvomex.Library;
using Torvomex.Library.Crypto;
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
			// kept encrypted: the total is not in plain text, and another key can't open the file
			Assert.DoesNotContain("RunTime", File.ReadAllText(ProgEnviron.ServicePeriod));
			Assert.ThrowsAny<CryptographicException>(() => new XmlCfgCrypt(ProgEnviron.ServicePeriod, "wrong"));
			instance.SetValue(null, null);
			Assert.True(ServiceTimer.Instance().Alarm);
		}
		finally
		{
			Machineinfo.ServicePeriod = period;
			instance.SetValue(null, kept);
		}
	}
}
