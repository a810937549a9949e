using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using HEUI180;
using HEUI180.TestPlanA259;
using HEUI180.TestPlanA259.v2;
using Torvomex.Library;
using Torvomex.Library.TestControl;
using Torvomex.Library.ThunderUI;
using Xunit;

/// <summary>
/// Test runs on the TestPlan page (J11, J12, abort on failure, J15, J16), behind the licence:
/// the pages are built as MainForm_Load builds them after a granted licence, and the bench is the
/// board stand-in on 127.0.0.1.
/// </summary>
public class TestRunTests : IDisposable
{
	// This test's window and board, built and closed by AppPages for each test
	static MainForm s_Form;
	static ACB3Board.Board s_Board;
	int m_Alerts;

	public TestRunTests()
	{
		s_Board = new ACB3Board.Board(0);
		s_Board.Start();
		s_Form = AppPages.Build(s_Board);
		// an endurance run, left set by the settings tests, would restart each finished auto run
		UserSettings.EnduranceTest = AppDat.ResultsAvailable = AppDat.TPEdited = false;
	}

	public void Dispose()
	{
		if (AppDat.TestSession.StepActive) AppDat.TestSession.Stop();
		// The next tests find no board, window or link, and the settings as they were.
		UserSettings.AutoTest = UserSettings.AbortOnFailure = AppDat.ResultsAvailable = AppDat.TPEdited = false;
		AppPages.Close(s_Board);
	}

	/// <summary>
	/// Reads the board as HouseKeeping's tasks do and refreshes the page as the form's timer does,
	/// at least once and until the condition holds.
	/// </summary>
	static bool Until(Func<bool> done, int seconds, List<string> panesSeen = null)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		do
		{
			COMs.ACBImageFeedback();
			DAQ.Instance().UpdateDaqData();
			BasePage.GetActivePage().RefreshData();
			Application.DoEvents();
			if (panesSeen != null)
				foreach (Control pane in Find<Panel>("DataPanel").Controls)
					if (pane.Visible && !panesSeen.Contains(pane.Name)) panesSeen.Add(pane.Name);
			Thread.Sleep(100);
		}
		while (!done() && DateTime.Now < end);
		return done();
	}

	static T Find<T>(string name) where T : Control
	{
		return (T)s_Form.Controls.Find(name, true)[0];
	}

	void Press(int key)
	{
		Find<Button>("CmdBtn" + key).PerformClick();
		Application.DoEvents();
	}

	/// <summary>Answers No to every alert a modal action shows, and counts them.</summary>
	void AnswerAlerts(Action action)
	{
		using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
		{
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f is ThAlertMessage && f.DialogResult != DialogResult.No) { m_Alerts++; f.DialogResult = DialogResult.No; break; }
			};
			timer.Start();
			action();
		}
	}

	/// <summary>A plan made here, loaded and opened on the TestPlan page as TestPlanSelect does.</summary>
	static TestPlanA259v2 OpenPlan(bool coilPasses, params string[] stepTypes)
	{
		string folder = Path.Combine(ProgEnviron.TestPlanPath, "Maker", "Customer");
		Directory.CreateDirectory(folder);
		TestPlanA259v2 plan = new TestPlanA259v2(Path.Combine(folder, "RunPlan.xml"));
		plan.TestHeader.Manufacturer = "Maker";
		plan.TestHeader.Technology = "Coil";
		plan.ManDataDefault.CableID = 1;
		plan.ManDataDefault.SupplyVoltage = new Voltage(48, Voltage.Units.Volts);
		foreach (string type in stepTypes)
		{
			BaseStep step = (BaseStep)StepDefn.Register().Create(type);
			step.StepName = type;
			step.ManDataSet = plan.ManDataDefault;
			step.DurationDemand = new Time(2, Time.Units.Seconds);
			step.DAQCount = new Natural(2, Natural.Units.count);
			step.PressureDemand = new Pressure(200, Pressure.Units.bar);
			step.PulseWidthDemand = new Time(1, Time.Units.Milliseconds);
			step.SpeedDemand = new EventRate(1000, EventRate.Units.ipm);
			CoilStep coil = step as CoilStep;
			for (int i = 0; coil != null && i < 2; i++)
			{
				coil.ResistanceLimit(i, coilPasses ? new SIBounds<Resistance>(new Resistance(100, Resistance.Units.ohms), new Resistance(0, Resistance.Units.ohms))
												   : new SIBounds<Resistance>(new Resistance(200, Resistance.Units.ohms), new Resistance(100, Resistance.Units.ohms)));
				coil.InductanceLimit(i, new SIBounds<Inductance>(new Inductance(10, Inductance.Units.Henry), new Inductance(0, Inductance.Units.Henry)));
			}
			DeliveryStep delivery = step as DeliveryStep;
			if (delivery != null)
			{
				delivery.PressureLimit.Limits = new SIBounds<Pressure>(new Pressure(5000, Pressure.Units.bar), new Pressure(0, Pressure.Units.bar));
				delivery.ResponseTimeLimit.Limits = new SIBounds<Time>(new Time(1, Time.Units.Seconds), new Time(0, Time.Units.Seconds));
				delivery.BackleakFlowLimit.Limits = new SIBounds<Flow>(new Flow(1000, 0, Flow.Units.LperHr), new Flow(0, 0, Flow.Units.LperHr));
				delivery.QuantityLimit.Limits = new SIBounds<Delivery>(new Delivery(1000, 0, Delivery.Units.mm3perst), new Delivery(0, 0, Delivery.Units.mm3perst));
			}
			plan.AppendStep(step);
		}
		plan.StoreAs(plan.Filename);
		AppDat.TestPlan = plan;
		AppDat.TPName = plan.Filename;
		AppDat.TestPlanOrPartNumber = "RunPlan";
		plan.TestHeader.ResultsPresent = false;
		AppDat.TestSession.Register(plan);
		AppDat.TestSession.Last();
		AppDat.TestSession.First();
		// Entered afresh, so that it defines its keys
		BasePage.SetActivePage("SaveTestPlan");
		BasePage.SetActivePage("TestPlan");
		// A save pane left open by an earlier test gives way to the step's pane.
		((TestPlanPage)BasePage.GetActivePage()).AllowChangePane = true;
		Until(() => DAQ.Instance().SystemReady(true), 10);
		return plan;
	}

	[Fact]
	public void AutoRunOfCoilAndDeliveryEndsOnTheSavedResults()
	{
		UserSettings.AutoTest = true;
		UserSettings.AbortOnFailure = false;
		TestPlanA259v2 plan = OpenPlan(true, "Coil", "Delivery");
		List<string> panes = new List<string>();
		Until(() => false, 1);

		Press(2);
		Assert.True(AppDat.TestSession.TestActive);
		Assert.True(Until(() => !AppDat.TestSession.TestActive && !AppDat.TestSession.StepActive, 90, panes));
		Assert.Equal(TestResultState.Passed, plan.GetStepAt(1).StepStatus);
		Assert.Equal(TestResultState.Passed, plan.GetStepAt(2).StepStatus);
		Until(() => false, 1, panes);
		Assert.Equal(new[] { "CoilPane", "MeteringPane", "SaveResultsPane" }, panes.ToArray());
		Assert.True(AppDat.ResultsAvailable);

		// J16: the operator's details, then Save
		Find<ThTextField>("InjSerial").Text = "SN123";
		Find<ThTextField>("FileName").Text = "SN123_run";
		Find<Button>("SaveBtn").PerformClick();
		string saved = Path.Combine(ProgEnviron.ResultsPath, "SN123_run.xml");
		Assert.Equal(saved, AppDat.ResFileAndDateName);
		Assert.False(AppDat.ResultsAvailable);
		TestPlanA259v2 results = new TestPlanA259v2(saved);
		Assert.True(results.Load());
		Assert.Equal("SN123", results.ResultsInfo.InjectorSerial);
		Assert.Equal(TestResultState.Passed, results.ResultsInfo.TestStatus);
		Assert.Equal(TestResultState.Passed, results.GetStepAt(2).StepStatus);
		Assert.True(Until(() => Find<Control>("MeteringPane").Visible, 2));
	}

	[Fact]
	public void CoilStepReadsTheBoardsInductanceAndCancelAfterAnAutoRunDropsTheResults()
	{
		UserSettings.AutoTest = true;
		TestPlanA259v2 plan = OpenPlan(true, "Coil");
		// The speed CoilStep.Load gives every coil step of a plan file
		((BaseStep)plan.GetStepAt(1)).SpeedDemand = new EventRate(2000, EventRate.Units.ips);
		Press(2);
		Assert.True(Until(() => !AppDat.TestSession.TestActive && !AppDat.TestSession.StepActive, 60));
		Assert.Equal(150, ((CoilStep)plan.GetStepAt(1)).MeasuredInductance(0).GetValueAs(Inductance.Units.microHenry));

		Assert.True(Until(() => Find<Control>("SaveResultsPane").Visible, 2));
		AppPages.Touch(Find<Button>("CancelBtn"));
		Until(() => false, 1);
		Assert.True(Find<Control>("CoilPane").Visible);
		Assert.Equal(IconFnKeys.State.Enabled, IconFnKeys.GetState(1));
	}

	[Fact]
	public void ResultsAreNotSavedWithoutAFileName()
	{
		UserSettings.AutoTest = false;
		OpenPlan(true, "Coil", "Delivery");
		AppDat.ResultsAvailable = true;
		Until(() => false, 1);
		Press(8);
		Assert.True(Find<Control>("SaveResultsPane").Visible);
		Find<ThTextField>("FileName").Text = "";
		AnswerAlerts(() => Find<Button>("SaveBtn").PerformClick());
		Assert.Equal(1, m_Alerts);
		Assert.True(AppDat.ResultsAvailable);
		Assert.False(File.Exists(Path.Combine(ProgEnviron.ResultsPath, ".xml")));
		Find<Button>("CancelBtn").PerformClick();
		Assert.True(Until(() => Find<Control>("CoilPane").Visible, 2));
	}

	[Fact]
	public void F1AnsweredYesLeavesForTestPlanSelectWhichOwnsTheKeys()
	{
		OpenPlan(true, "Coil");
		AppDat.ResultsAvailable = true;
		using (AppPages.Answer<ThAlertMessage>(box => ((Button)box.Controls["btnYes"]).PerformClick()))
			Press(1);
		Assert.Equal("TestPlanSelect", BasePage.GetActivePage().PageName);
		Assert.False(AppDat.ResultsAvailable);
		// TestPlanSelect defines its keys without F1; F1 is the TestPlan page's Back key
		Assert.Equal(IconFnKeys.State.Hidden, IconFnKeys.GetState(1));
	}

	[Fact]
	public void ManualRunRunsOnlyTheSelectedStep()
	{
		UserSettings.AutoTest = false;
		TestPlanA259v2 plan = OpenPlan(true, "Delivery", "Coil");
		ThButtonList list = Find<ThButtonList>("PBStepList");
		AppPages.Touch(list.Controls.OfType<Button>().Single(b => b.Text == "Coil"));
		Assert.Equal(2, AppDat.TestSession.StepNumber);

		Press(2);
		Assert.True(AppDat.TestSession.StepActive);
		Assert.False(AppDat.TestSession.TestActive);
		Assert.True(Until(() => !AppDat.TestSession.StepActive, 60));
		Assert.Equal(TestResultState.Passed, plan.GetStepAt(2).StepStatus);
		Assert.NotEqual(TestResultState.Passed, plan.GetStepAt(1).StepStatus);
		Assert.True(AppDat.ResultsAvailable);
		Until(() => false, 1);
		Assert.True(Find<Control>("CoilPane").Visible);
	}

	[Fact]
	public void AnInterlockEndsTheStepAndTheSessionIsToldWhy()
	{
		UserSettings.AutoTest = false;
		TestPlanA259v2 plan = OpenPlan(true, "Coil", "Delivery");
		List<string> faults = new List<string>();
		aTestSession.StepFaultFn heard = (sender, fault) => faults.Add(fault);
		AppDat.TestSession.onStepFault += heard;
		try
		{
			for (int i = 1; i <= 2; i++)
			{
				AppDat.TestSession.Select(i);
				Press(2);
				Until(() => false, 1);
				// what the DAQ's system error event calls
				if (i == 1) ((CoilStep)plan.GetStepAt(1)).SystemError();
				else ((DeliveryStep)plan.GetStepAt(2)).SystemError();
				Assert.True(Until(() => !AppDat.TestSession.StepActive, 10));
				Assert.Equal(TestResultState.Failed, plan.GetStepAt(i).StepStatus);
			}
		}
		finally { AppDat.TestSession.onStepFault -= heard; }
		Assert.Equal(new[] { "@Interlock", "@Interlock" }, faults.ToArray());
	}

	[Fact]
	public void TheResponseAverageIsKeptWhileTheResponseMoves()
	{
		OpenPlan(true, "Delivery");
		DAQ daq = DAQ.Instance();
		// injecting at 200 bar, where the board answers 400 us
		Assert.True(daq.SendTStepSettings(new Natural(10, Natural.Units.count), new EventRate(1000, EventRate.Units.ipm),
			new Pressure(200, Pressure.Units.bar), new Time(1, Time.Units.Milliseconds)));
		Assert.True(Until(() => Math.Abs(daq.AvResponse.GetValueAs(Time.Units.MicroSeconds) - 400) < 1, 20));
		Time steady = daq.AvResponse;
		// with the injector off the board answers 0 us: the samples spread too much to be averaged
		daq.DisableInjector();
		Assert.True(Until(() => daq.Response.GetValueAs(Time.Units.MicroSeconds) == 0, 5));
		int samples = 0;
		Until(() => ++samples == 2, 5);
		Assert.Equal(steady, daq.AvResponse);
	}

	[Fact]
	public void AutoRunStopsAtAFailingStepWithAbortOnFailure()
	{
		UserSettings.AutoTest = true;
		UserSettings.AbortOnFailure = true;
		TestPlanA259v2 plan = OpenPlan(false, "Coil", "Delivery");
		Press(2);
		Assert.True(Until(() => !AppDat.TestSession.TestActive && !AppDat.TestSession.StepActive, 60));
		Assert.Equal(TestResultState.Failed, plan.GetStepAt(1).StepStatus);
		Assert.Equal(1, AppDat.TestSession.StepNumber);
		Assert.NotEqual(TestResultState.Passed, plan.GetStepAt(2).StepStatus);
	}

	[Fact]
	public void EditedPlanIsSavedAndRefusedUnderAHartName()
	{
		OpenPlan(true, "Coil", "Delivery");
		string folder = Path.Combine(ProgEnviron.TestPlanPath, "Maker", "Customer");
		string hart = Path.Combine(folder, "Plan_HART.xml");
		File.WriteAllText(hart, "factory");

		AppDat.TPEdited = true;
		Until(() => false, 1);
		Press(7);
		Assert.True(Until(() => BasePage.GetActivePage().PageName == "SaveTestPlan", 2));
		// the page has no F2: no test starts from here
		Assert.Equal(IconFnKeys.State.Hidden, IconFnKeys.GetState(2));
		Find<TextBox>("TestPlan").Text = "Plan_HART";
		AnswerAlerts(() => Press(3));
		Assert.Equal(1, m_Alerts);
		Assert.Equal("factory", File.ReadAllText(hart));
		Assert.True(AppDat.TPEdited);
		// F1 asks before the unsaved edits are left; No stays on the page
		string asked = null;
		using (AppPages.Answer<ThAlertMessage>(box => { asked = box.Controls["lblMessage"].Text; ((Button)box.Controls["btnNo"]).PerformClick(); }))
			Press(1);
		Assert.Equal("Plan_HART\nThis test plan has not been saved. Continue anyway?", asked);

		Find<TextBox>("TestPlan").Text = "Edited";
		Press(3);
		Assert.False(AppDat.TPEdited);
		Assert.True(new TestPlanA259v2(Path.Combine(folder, "Edited.xml")).Load());
		Assert.Equal("TestPlan", BasePage.GetActivePage().PageName);
	}

	[Fact]
	public void NopAndMdpStepsRunWhenExecutedDirectly()
	{
		UserSettings.AutoTest = false;
		TestPlanA259v2 plan = OpenPlan(true, "NOP", "MDP");
		// The advanced-functions licence refuses, so the session does not run them.
		Assert.False(AppDat.TestSession.Apply());

		NOPStep nop = (NOPStep)plan.GetStepAt(1);
		// Their stabilisation counts a second a second.
		nop.DurationDemand = new Time(2, Time.Units.Seconds);
		nop.Execute(AppDat.TestSession);
		Assert.True(Until(() => !nop.IsActive, 120));
		Assert.NotEmpty(nop.ResultSet);
		Assert.True(Find<Control>("NOPPane").Visible);
		Assert.Equal(nop.ResultSet.Count, Find<ListBox>("dspPoints").Items.Count);

		AppDat.TestSession.Select(2);
		MDPStep mdp = (MDPStep)plan.GetStepAt(2);
		mdp.DurationDemand = new Time(2, Time.Units.Seconds);
		mdp.Execute(AppDat.TestSession);
		Assert.True(Until(() => !mdp.IsActive, 120));
		Assert.NotEmpty(mdp.ResultSet);
		Assert.True(Find<Control>("MDPPane").Visible);

		// J16: the points are saved with the results and read back
		AppDat.ResultsAvailable = true;
		Until(() => false, 1);
		Press(8);
		Find<ThTextField>("FileName").Text = "points";
		Find<Button>("SaveBtn").PerformClick();
		TestPlanA259v2 results = new TestPlanA259v2(Path.Combine(ProgEnviron.ResultsPath, "points.xml"));
		Assert.True(results.Load());
		Assert.Equal(nop.ResultSet.Count, ((NOPStep)results.GetStepAt(1)).ResultSet.Count);
		Assert.Equal(mdp.ResultSet.Count, ((MDPStep)results.GetStepAt(2)).ResultSet.Count);
	}
}
