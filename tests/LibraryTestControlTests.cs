/*
 * Tests plan lookup and the step-based test framework. The lookup test builds a Testplans tree in
 * a temporary folder, holding a maker folder with two lookup files and a customer plan. It checks
 * how ranges, injectors, plan paths and instruction paths resolve from different root folders.
 * CoilStep, NopStep and MakerBlock are minimal implementations used to store a plan with its
 * steps, a custom block and results, then load it back through a shared StepFactory. The session
 * test runs one plan through automatic, manual and full sessions and records the order of step
 * runs and events in CoilStep's shared Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torvomex.Library;
using Torvomex.Library.TestControl;
using Xunit;

public class LibraryTestControlTests
{
	[Fact]
	public void TestplanLookupMatchesInjectorsToPlansAndDocs()
	{
		// Testplans sits inside a random temporary folder, so the Docs folder expected beside it
		// is also inside, and the finally block removes the whole tree.
		string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Testplans");
		string maker = Path.Combine(root, "Maker");
		Directory.CreateDirectory(Path.Combine(maker, "Customer"));
		try
		{
			// Plan rows are injector, plan, instructions; range rows are label, prefix; the range
			// file's first line does not appear in RangeList.
			File.WriteAllLines(Path.Combine(maker, "_TestplanLookup.dat"), new[] { "2024-01-01", "HX100,PlanA,TB1", "HX200,PlanA,", "QZ9,PlanQ_HART.xml,TB2.pdf" });
			File.WriteAllLines(Path.Combine(maker, "_RangeLookup.dat"), new[] { "ranges", "HX range,HX", "QZ range,QZ" });
			File.WriteAllText(Path.Combine(maker, "Customer", "HXmine.xml"), "<TestPlan/>");

			// With the Testplans folder as root, Match fills ManufacturerList with the maker
			// folders.
			TestplanLookup top = new TestplanLookup { RootFolder = root };
			top.Match();
			Assert.Equal(new[] { "Maker" }, top.ManufacturerList);

			TestplanLookup look = new TestplanLookup { RootFolder = maker, CustomerSearch = true };
			// Three ranges: the "@All" entry plus the two rows.
			Assert.Equal(3, look.GetRange());
			Assert.Equal(new[] { "@All", "HX range", "QZ range" }, look.RangeList);
			look.Prefix = "HX range";
			// Setting Prefix to a range label selects that range's prefix. Match returns 2, while
			// InjectorList holds the two matching rows plus the customer plan whose name starts
			// with the prefix.
			Assert.Equal(2, look.Match());
			Assert.Equal(new[] { "HX100", "HX200", "HXmine" }, look.InjectorList);
			Assert.Equal(new[] { false, false, true }, look.IsCustomerList);
			// The plan column is completed with "_HART.xml"; the third row's column already ends
			// that way and is used unchanged.
			Assert.Equal(Path.Combine(maker, "PlanA_HART.xml"), look.TestplanFor(0));
			Assert.Equal(Path.Combine(maker, "Customer", "HXmine.xml"), look.TestplanFor(2));
			// Entry 1's family is every injector that shares its plan.
			Assert.Equal(new[] { "HX100", "HX200" }, look.InjFamilyListFor(1).ToArray());
			// An empty instruction column gives an empty path.
			Assert.Equal("", look.InstructionsFor(1));

			// then a plan in the Testplans folder itself
			File.WriteAllText(Path.Combine(root, "HXtop.xml"), "<TestPlan/>");
			look.RootFolder = root;
			look.Prefix = "HX";
			// From the Testplans folder itself, the plain prefix finds the plan file there, marked
			// as not a customer plan.
			Assert.Equal(1, look.Match());
			Assert.Equal(new[] { false }, look.IsCustomerList);
			Assert.Equal(Path.Combine(root, "HXtop.xml"), look.TestplanFor(0));
			Assert.Equal("", look.InstructionsFor(0));

			// the docs folder found from the Testplans folder sits beside it
			top.RootFolder = maker;
			top.Prefix = "QZ range";
			Assert.Equal(1, top.Match());
			Assert.Equal(Path.Combine(maker, "PlanQ_HART.xml"), top.TestplanFor(0));
			// Instructions resolve into a Docs folder that sits beside Testplans.
			Assert.Equal(Path.Combine(Path.GetDirectoryName(root), "Docs", "TB2.pdf"), top.InstructionsFor(0));
		}
		finally { Directory.Delete(Path.GetDirectoryName(root), true); }
	}

	// a minimal step: one demand, one limit and one result, as the HEUI180 steps hold them
	public class CoilStep : ITestStep
	{
		public StepDemand<Pressure> Demand = new StepDemand<Pressure>("Pressure", new Pressure(0.0, Pressure.Units.bar), 1);
		public StepLimit<Resistance> Limit = new StepLimit<Resistance>("Resistance", new SIBounds<Resistance>(new Resistance(1.0, Resistance.Units.ohms), new Resistance(0.0, Resistance.Units.ohms)), 2);
		public StepResult<Resistance> Result = new StepResult<Resistance>("Resistance", 2);
		/// <summary>
		/// Static, so every CoilStep and NopStep instance appends to one list; the session test
		/// clears it before each run.
		/// </summary>
		public static List<string> Log = new List<string>();
		public virtual string StepTypeID { get { return "Coil"; } }
		public string BlockID { get { return "Coil"; } }
		public string StepName { get; set; }
		public string DataPane { get; set; }
		/// <summary>
		/// The status lives in Result, so it is stored and loaded with the results.
		/// </summary>
		public TestResultState StepStatus { get { return Result.Status; } set { Result.Status = value; } }
		public ISessionInfo session { get; set; }
		public bool IsPermitted { get; set; }
		public bool IsEnabled { get; set; }
		/// <summary>
		/// Execute only logs the step name and reports success, so the session test can see which
		/// steps ran.
		/// </summary>
		public bool Execute(aTestSession s) { Log.Add("run " + StepName); return true; }
		public bool Stop() { return true; }
		/// <summary>
		/// The &amp;&amp; short-circuits, so the limit is not loaded once the demand fails.
		/// </summary>
		public bool Load(XmlDatFile x, string seg) { return Demand.Load(x, seg) && Limit.Load(x, seg); }
		public bool Store(XmlDatFile x, string seg) { return Demand.Store(x, seg) && Limit.Store(x, seg); }
		public bool LoadResults(XmlDatFile x, string seg) { return Result.Load(x, seg); }
		public bool StoreResults(XmlDatFile x, string seg) { return Result.Store(x, seg); }
	}
	/// <summary>
	/// Differs from CoilStep only in its type ID.
	/// </summary>
	public class NopStep : CoilStep { public override string StepTypeID { get { return "NOP"; } } }

	public class MakerBlock : ICustomBlock
	{
		public SingleItem<string> Name = new SingleItem<string>("Name");
		public SingleItem<int> Tested = new SingleItem<int>("Tested");
		public string BlockID { get { return "Manufacturer"; } }
		/// <summary>
		/// Every item sits under a "Manufacturer" element below the given segment; Name goes with
		/// the plan, Tested with its results.
		/// </summary>
		public bool Load(XmlDatFile x, string seg) { return Name.Load(x, BlockAddr.Combine(seg, BlockID)); }
		public bool Store(XmlDatFile x, string seg) { return Name.Store(x, BlockAddr.Combine(seg, BlockID)); }
		public bool LoadResults(XmlDatFile x, string seg) { return Tested.Load(x, BlockAddr.Combine(seg, BlockID)); }
		public bool StoreResults(XmlDatFile x, string seg) { return Tested.Store(x, BlockAddr.Combine(seg, BlockID)); }
	}

	/// <summary>
	/// Writer and reader both come from here, so part code, layout version and custom block match.
	/// </summary>
	private static TestPlan Plan(string file, StepFactory factory)
	{
		TestPlan plan = new TestPlan(file, factory) { PartCode = "A259A600", LayoutVersion = "2.00" };
		plan.RegisterCustom(new MakerBlock());
		return plan;
	}

	[Fact]
	public void TestPlanStoresStepsAndResultsAndLoadsThemBack()
	{
		StepFactory factory = new StepFactory();
		// Each registration gives a type ID, a data pane and a permission: Coil is permitted, NOP
		// is not.
		factory.Register<CoilStep>("Coil", "CoilPane", true);
		factory.Register<NopStep>("NOP", "NopPane", false);
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		try
		{
			TestPlan plan = Plan(Path.Combine(dir, "plan.xml"), factory);
			plan.StyleSheetFile = "Results.xsl";
			plan.TestHeader.PlanName = "HX100";
			plan.TestHeader.ResultsPresent = true;
			((MakerBlock)plan.GetCustom("Manufacturer")).Name.Value = "Maker";
			((MakerBlock)plan.GetCustom("Manufacturer")).Tested.Value = 7;
			CoilStep coil = (CoilStep)factory.Create("Coil");
			coil.StepName = "Coil 1";
			coil.Demand.Value = new Pressure(1500.0, Pressure.Units.bar);
			coil.Limit.Limits = new SIBounds<Resistance>(new Resistance(0.9, Resistance.Units.ohms), new Resistance(0.5, Resistance.Units.ohms));
			coil.Result.Value = new Resistance(0.75, Resistance.Units.ohms);
			coil.StepStatus = TestResultState.Pass;
			ITestStep nop = factory.Create("NOP");
			nop.StepName = "Wait";
			// AddStepAt(1, coil) puts the coil ahead of the NOP, so positions count from 1: after
			// the reload step 1 is the coil and step 2 the NOP.
			Assert.True(plan.AppendStep(nop) && plan.AddStepAt(1, coil));
			Assert.True(plan.Store());

			// Reloads the stored file into a fresh plan built with the same factory.
			TestPlan back = Plan(plan.Filename, factory);
			Assert.True(back.Load());
			Assert.Equal(new[] { "Coil 1", "Wait" }, back.StepNamesList());
			Assert.Equal("Results.xsl", back.StyleSheetFile);
			Assert.Equal("HX100", back.TestHeader.PlanName);
			Assert.Equal("Maker", ((MakerBlock)back.GetCustom("Manufacturer")).Name.Value);
			Assert.Equal(7, ((MakerBlock)back.GetCustom("Manufacturer")).Tested.Value);
			CoilStep c = (CoilStep)back.GetStepAt(1);
			Assert.Equal(1500.0, c.Demand.Value.GetValueAs(Pressure.Units.bar), 6);
			Assert.True(c.Limit.InRange(new Resistance(0.75, Resistance.Units.ohms)));
			Assert.False(c.Limit.InRange(new Resistance(0.95, Resistance.Units.ohms)));
			Assert.Equal(0.75, c.Result.Value.GetValueAs(Resistance.Units.ohms), 6);
			Assert.Equal(TestResultState.Pass, c.StepStatus);
			// The NOP comes back as a NopStep with the permission and pane given when it was
			// registered.
			Assert.True(back.GetStepAt(2) is NopStep && !back.GetStepAt(2).IsPermitted && back.GetStepAt(2).DataPane == "NopPane");
			// The NOP's status was never set, and the overall result is expected as Fail although
			// the coil passed.
			Assert.Equal(TestResultState.Fail, back.OverallResult());

			// a file of another layout version is refused
			Assert.False(new TestPlan(plan.Filename, factory) { PartCode = "A259A600", LayoutVersion = "1.00" }.Load());
		}
		finally { Directory.Delete(dir, true); }
	}

	[Fact]
	public void SessionsRunStepsInOrderWithTheirEvents()
	{
		StepFactory factory = new StepFactory();
		factory.Register<CoilStep>("Coil", "", true);
		factory.Register<NopStep>("NOP", "", false);
		TestPlan plan = new TestPlan("unused.xml", factory);
		foreach (string id in new[] { "Coil", "NOP", "Coil" })
		{
			ITestStep step = factory.Create(id);
			// Length is read before each append, so the names are Coil1, NOP2 and Coil3.
			step.StepName = id + (plan.Length + 1);
			plan.AppendStep(step);
		}

		List<string> log = CoilStep.Log;
		log.Clear();
		AutoSession auto = new AutoSession();
		auto.onStepSelected += (s, n) => log.Add("select " + n);
		auto.onStepCompleted += (s, n) => log.Add("done " + n);
		auto.onTestStarted += s => log.Add("test");
		auto.onTestCompleted += s => log.Add("end");
		auto.Register(plan);
		// The first usable step is 1.
		Assert.Equal(1, auto.FirstUsable());
		Assert.True(auto.Run());
		// Each onStepComplete call plays the part of a finished step and moves the session on,
		// until TestActive turns false.
		while (auto.TestActive)
			auto.onStepComplete();
		// The unpermitted NOP2 is neither selected nor run, and "test" is logged after the first
		// step's run.
		Assert.Equal(new[] { "select 1", "run Coil1", "test", "done 1", "select 3", "run Coil3", "done 3", "end" }, log);
		Assert.Equal(100f, auto.TestProgress);
		// Automatic sessions do not support Next.
		Assert.Throws<NotImplementedException>(() => auto.Next());

		log.Clear();
		ManualSession manual = new ManualSession();
		manual.Register(plan);
		// Selecting step 3 and applying it runs Coil3 only.
		Assert.True(manual.Select(3) && manual.Apply());
		// Moving back is refused while the step is active.
		Assert.False(manual.Previous());
		Assert.Equal(aTestSession.SessionStatus.StepActive, manual.LastStatus);
		manual.onStepComplete();
		// After completion Previous succeeds, but Apply on the step it reaches runs nothing, so
		// the log holds a single run.
		Assert.True(manual.Previous() && !manual.Apply());
		Assert.Equal(new[] { "run Coil3" }, log);
		Assert.Throws<NotImplementedException>(() => manual.Run());

		FullSession full = new FullSession();
		full.Register(plan);
		// The plan has three steps, so step 4 fails with OutOfRange.
		Assert.False(full.Select(4));
		Assert.Equal(aTestSession.SessionStatus.OutOfRange, full.LastStatus);
		// Last then Run starts the final step, and one completion ends the test.
		Assert.True(full.Last() && full.Run());
		full.onStepComplete();
		Assert.False(full.TestActive);
	}
}
