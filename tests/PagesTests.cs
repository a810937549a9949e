using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HEUI180;
using HEUI180.TestPlanA259;
using Torvomex.Library;
using Xunit;

/// <summary>
/// The Diagnostics, Options, Calibration and StoreResults pages, built by AppPages, opened by name as their callers open them and driven through their keys.
/// </summary>
public class PagesTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for every test, so the pages are built afresh each time, and
	/// Dispose closes them with no board.
	/// </summary>
	public PagesTests() { AppPages.Build(); }

	public void Dispose() { AppPages.Close(null); }

	/// <summary>The page of that PageName, made active.</summary>
	static T Open<T>(string pageName) where T : BasePage
	{
		// Pumping messages lets the page switch finish before the page is fetched; a wrong T
		// throws InvalidCastException.
		BasePage.SetActivePage(pageName);
		Application.DoEvents();
		return (T)BasePage.GetActivePage();
	}

	/// <summary>The page that the Diagnostics page's key leads to.</summary>
	static T FromDiagnostics<T>(int key) where T : BasePage
	{
		// Key 6 on Diagnostics leads to the Options page and key 7 leads to Calibration.
		Open<DiagnosticsPage>("Diagnostics");
		Press(key);
		return (T)BasePage.GetActivePage();
	}

	static void Press(int key)
	{
		Application.DoEvents();
		IconFnKeys.ButtonFor(key).PerformClick();
	}

	static C Find<C>(Control page, string name) where C : Control
	{
		// Returns the first control of that name anywhere below the page and throws if there is
		// none.
		return (C)page.Controls.Find(name, true)[0];
	}

	/// <summary>Connects COMs to the board stand-in as its timer does, and reads the board once.</summary>
	static void Connect(ACB3Board.Board board)
	{
		AppPages.Connect(board);
		Assert.True(COMs.Connected);
		COMs.ACBImageFeedback();
	}

	[Fact]
	public void DiagnosticsShowsTheInputsAndFirmwareTheBoardReports()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		try
		{
			DiagnosticsPage page = Open<DiagnosticsPage>("Diagnostics");
			// HouseKeeping connects on a worker thread while the form's timer refreshes the page.
			Exception thrown = null;
			// Only the first exception RefreshData throws while the link is being made is kept,
			// and there must be none.
			System.Threading.Thread link = new System.Threading.Thread(() => AppPages.Connect(board));
			link.Start();
			// Join(50) returns false while the thread still runs, so the page refreshes about
			// every 50 ms until the connect ends.
			while (!link.Join(50))
				try { page.RefreshData(); } catch (Exception e) { thrown = thrown ?? e; }
			Assert.Null(thrown);
			Assert.True(COMs.Connected);
			COMs.ACBImageFeedback();
			page.RefreshData();
			DataGridView inputs = Find<DataGridView>(page, "dspInputs");
			DataGridViewRow guard = inputs.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "Guard");
			Assert.Equal(Localise.Translate("@On"), guard.Cells[1].Value);
			DataGridViewRow ready = inputs.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "HydraulicSysReady");
			Assert.Equal(Localise.Translate("@On"), ready.Cells[1].Value);
			DataGridView values = Find<DataGridView>(page, "dspValues");
			Assert.Contains(values.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "A259A902");
			Assert.Contains(values.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "2.0");
		}
		finally
		{
			AppPages.Close(board);
		}
	}

	[Fact]
	public void AnOptionStoredIsReadBackAtTheNextLoad()
	{
		string[] files = { ProgEnviron.MachineFile, ProgEnviron.LimitsFile, ProgEnviron.PressureControlFile };
		// The three settings files are kept as bytes, then written back and reloaded in finally,
		// so later tests see the original settings.
		byte[][] kept = files.Select(File.ReadAllBytes).ToArray();
		int points = Machineinfo.RollingAvPressurePoints;
		try
		{
			OptionsPage page = FromDiagnostics<OptionsPage>(6);
			DataGridView settings = Find<DataGridView>(page, "dspSettings");
			// Grid rows are named Class.Field in column 0; the edits in column 1 are stored by key
			// 7.
			settings.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "Machineinfo.RollingAvPressurePoints").Cells[1].Value = "12";
			settings.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "PressureControlData.PCVPTerm").Cells[1].Value = "1.5";
			Press(7);

			// Clearing the in-memory values first shows that LoadData brings 12 and 1.5 back from
			// the files.
			Machineinfo.RollingAvPressurePoints = 0;
			PressureControlData.PCVPTerm = 0;
			Assert.True(Machineinfo.LoadData() && PressureControlData.LoadData() && MachineLimits.LoadData());
			Assert.Equal(12, Machineinfo.RollingAvPressurePoints);
			Assert.Equal(1.5, PressureControlData.PCVPTerm);
		}
		finally
		{
			for (int i = 0; i < files.Length; i++)
				File.WriteAllBytes(files[i], kept[i]);
			Machineinfo.LoadData();
			PressureControlData.LoadData();
			MachineLimits.LoadData();
		}
	}

	[Fact]
	public void RailPressureCalibrationRunsToCleanUpWithTheTwoEnteredValues()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		TestPlanA259v2 plan = AppDat.TestPlan;
		try
		{
			// The bench is ready only with a plan whose cable the board reports.
			AppDat.TestPlan = new TestPlanA259v2(Path.Combine(ProgEnviron.TestPlanPath, "Cal.xml"));
			AppDat.TestPlan.ManDataDefault.CableID = 1;
			Calibration page = FromDiagnostics<Calibration>(7);
			Connect(board);
			Find<ComboBox>(page, "dspCalType").SelectedIndex = 0;
			TextBox entry = Find<TextBox>(page, "txtCalValue");
			Label message = Find<Label>(page, "dspMessage");
			entry.Text = "60";
			Press(2);
			// At most 30 rounds: each reads the board, refreshes, answers the upper prompt with
			// 230 and presses key 6 while it is enabled, and the loop ends once key 6 is disabled.
			for (int tick = 0; tick < 30 && IconFnKeys.GetState(6) == IconFnKeys.State.Enabled; tick++)
			{
				COMs.ACBImageFeedback();
				page.RefreshData();
				if (message.Text.StartsWith(Localise.Translate("@EnterUpperCal")))
					entry.Text = "230";
				if (IconFnKeys.GetState(6) == IconFnKeys.State.Enabled)
					Press(6);
			}

			Assert.StartsWith(Localise.Translate("@CalComplete"), message.Text);
			Assert.Equal(IconFnKeys.State.Disabled, IconFnKeys.GetState(6));
			Assert.Equal(60, CalibrationSeq.Instance().LowerValue);
			Assert.Equal(230, CalibrationSeq.Instance().UpperValue);
			Assert.Equal(CalibrationSeq.CalDevice.None, CalibrationSeq.Instance().CalibrationDevice);
		}
		finally
		{
			AppDat.TestPlan = plan;
			AppPages.Close(board);
		}
	}

	[Fact]
	public void ACableOffsetIsStoredAndTakenOffTheResistance()
	{
		ACB3Board.Board board = new ACB3Board.Board(0);
		board.Start();
		Resistance offset = ElectricalCal.CableOffset(0);
		try
		{
			Calibration page = FromDiagnostics<Calibration>(7);
			Find<TextBox>(page, "txtCableOffset0").Text = new Resistance(0.25, Resistance.Units.ohms).ToStringTagId();
			Press(7);
			// Zeroing the in-memory offset means only a reload from the store can bring 0.25 back.
			ElectricalCal.CableOffset(0, new Resistance(0, Resistance.Units.ohms));
			Assert.True(ElectricalCal.LoadData());

			Connect(board);
			DAQ.Instance().UpdateDaqData();
			// The stand-in reports 1.10 ohms on the first driver.
			Assert.Equal(0.85, DAQ.Instance().InjResistance(0).GetValueAs(Resistance.Units.ohms), 6);
		}
		finally
		{
			// The earlier offset is put back and stored for the tests that follow.
			ElectricalCal.CableOffset(0, offset);
			ElectricalCal.StoreData();
			AppPages.Close(board);
		}
	}

	[Fact]
	public void StoreResultsCopiesTheChosenResultWithItsPdf()
	{
		string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(target);
		Directory.CreateDirectory(ProgEnviron.ResultsPath);
		string xml = Path.Combine(ProgEnviron.ResultsPath, "INJ42_Result.xml");
		File.WriteAllText(xml, "<Results/>");
		// A result with a PDF of the same name, which the page lists without its extension.
		File.WriteAllText(Path.ChangeExtension(xml, ".pdf"), "%PDF");
		try
		{
			StoreResults page = Open<StoreResults>("StoreResults");
			CheckedListBox results = Find<CheckedListBox>(page, "ResultsSelect");
			Find<ComboBox>(page, "dspDestination").Text = target;
			page.RefreshData();
			// Key 5 stays disabled until a result is ticked.
			Assert.Equal(IconFnKeys.State.Disabled, IconFnKeys.GetState(5));

			results.SetItemChecked(results.Items.IndexOf("INJ42_Result"), true);
			page.RefreshData();
			Press(5);

			Assert.Equal("<Results/>", File.ReadAllText(Path.Combine(target, "INJ42_Result.xml")));
			Assert.True(File.Exists(Path.Combine(target, "INJ42_Result.pdf")));
			Assert.Contains("INJ42_Result.pdf", Find<Label>(page, "dspReport").Text);
		}
		finally
		{
			File.Delete(xml);
			File.Delete(Path.ChangeExtension(xml, ".pdf"));
			Directory.Delete(target, true);
		}
	}
}
