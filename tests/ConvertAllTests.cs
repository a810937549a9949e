/*
 * Runs A259ConvertAll's Main in-process on a version-1 plan folder built in a temporary directory.
 * It checks the exit code, the console report, the files left behind and the backup zip.
 * MakeV1Folder writes the folder from the Lim and Step builders, and Run calls Main by reflection
 * with Console.Out captured. The theory then loads a converted plan as HEUI180 would and checks
 * that its steps, limits and settings came across.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using A259ConvertAll;
using HEUI180;
using HEUI180.TestPlanA259;
using Ionic.Zip;
using Xunit;

public class ConvertAllTests
{
	static string Lim(string id, string unit)
	{
		// Each limit is Max 2, Min 1 and tolerance 5 in the given unit tag, so a converted limit
		// reads 2 as its upper and 1 as its lower bound.
		return "<" + id + "><Max>2 " + unit + "</Max><Min>1 " + unit + "</Min><Tolerance>5</Tolerance></" + id + ">";
	}

	/// <summary>A version-1 step as TestStepData_v1 loads it: type tag in Name, limits, then settings.</summary>
	static string Step(string type, int secs)
	{
		return "<TestStep><Name>@" + type + "</Name><Limits>" + Lim("Resistance", "@ohms") + Lim("Inductance", "@microHenry")
			+ Lim("Resistance2", "@ohms") + Lim("Inductance2", "@microHenry") + Lim("Pressure", "@bar") + Lim("ResponseTime", "@mSecs")
			+ Lim("BackLeakFlow", "@ccper10s") + Lim("Quantity", "@mm3perst") + "</Limits><Settings><Speed>1000 @ipm</Speed>"
			+ "<PulseWidth>1.5 @mSecs</PulseWidth><Pressure>120 @bar</Pressure><Duration>" + secs + " @Secs</Duration></Settings></TestStep>";
	}

	/// <summary>A version-1 folder: customer Cust with technologies Coil and Dual_Coil, one _hart plan.</summary>
	static string MakeV1Folder()
	{
		// Plans sits one level below a fresh random folder, so the backup zip written beside Plans
		// is the only one there.
		string root = Path.Combine(Path.GetTempPath(), "ConvertAll_" + Path.GetRandomFileName(), "Plans");
		// Each of the six steps has its own duration (Electrical 2 s up to Torque 6 s, Idle 0 s),
		// so a converted step can be traced back by its duration.
		string plan = "<TestPlan><FileHeader><Version>1.00</Version><Signature>A259A600 Test Plan File</Signature>"
			+ "<InstalledLang>en-GB 2057</InstalledLang><CurrentLang>en-GB 2057</CurrentLang></FileHeader>"
			+ "<TestPlan>P1</TestPlan><Manufacturer>Maker</Manufacturer><InjectorType>HEUI</InjectorType>"
			+ Step("Electrical", 2) + Step("Purge", 3) + Step("Rate", 4) + Step("MidLoad", 5) + Step("Torque", 6) + Step("Idle", 0) + "</TestPlan>";
		foreach (string tech in new[] { "Coil", "Dual_Coil" })
		{
			string dir = Path.Combine(root, "Cust", tech);
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "plan.xml"), plan);
			File.WriteAllText(Path.Combine(dir, "manufacturer.inf.xml"), "<Manufacturer><Injector><ManuType>Maker</ManuType>"
				+ "<SelectType>" + tech + "</SelectType><TypeID>1</TypeID><Type>HEUI</Type><CableID>2</CableID><ParamSource>v1</ParamSource>"
				+ "<MaxSysPressure>200 @bar</MaxSysPressure><SupplyVoltage>48 @Volts</SupplyVoltage><PeakCurrent>10 @Amps</PeakCurrent>"
				+ "<HoldCurrent>4 @Amps</HoldCurrent><MaxPullInWidth>2 @mSecs</MaxPullInWidth><ResponseMin>1 @mSecs</ResponseMin>"
				+ "<ResponseSD>0.5</ResponseSD><ResponseThreshold>5 @Volts</ResponseThreshold></Injector></Manufacturer>");
		}
		// Only Coil gets the _hart plan, so the backup holds it once.
		File.WriteAllText(Path.Combine(root, "Cust", "Coil", "p_hart.xml"), plan);
		return root;
	}

	/// <summary>Runs A259ConvertAll's Main as the program does; returns its exit code and console output.</summary>
	static int Run(out string output, params string[] args)
	{
		MethodInfo main = typeof(ConverterTask).Assembly.GetType("A259ConvertAll.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		TextWriter was = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		// a fresh process has no plan loaded (another test may have left one)
		HEUI180.AppDat.TestPlan = null;
		// Main is found by name and returns the exit code; output is read in finally, so it is set
		// even when Main throws.
		try { return (int)main.Invoke(null, new object[] { args }); }
		finally { Console.SetOut(was); output = sw.ToString(); }
	}

	[Theory]
	[InlineData(false, "-v")]
	[InlineData(true, "-v", "-nodelete")]
	[InlineData(true, "-nodelete", "-v")]
	public void AVersion1FolderConvertsAndIsBackedUp(bool noDelete, params string[] flags)
	{
		string root = MakeV1Folder();
		string cust = Path.Combine(root, "Cust");
		string output;
		Assert.Equal(0, Run(out output, new[] { root }.Concat(flags).ToArray()));
		Assert.Contains("plan.xml [Success]", output);
		// Without -nodelete the _hart plan is removed; with it, in either flag order, the plan is
		// converted and kept.
		Assert.Contains("p_hart.xml [" + (noDelete ? "Success]" : "Removed]"), output);
		Assert.DoesNotContain("Usage", output);
		Assert.Equal(noDelete, File.Exists(Path.Combine(cust, "p_hart.xml")));
		// The technology folders are gone after conversion; the converted plans sit in Customer,
		// as the Dual_Coil_plan.xml path below shows.
		Assert.False(Directory.Exists(Path.Combine(cust, "Coil")));

		// As HEUI180 loads a plan: machine limits read, the plan made the application's plan.
		MachineLimits.LoadData();
		TestPlanA259v2 v2 = AppDat.TestPlan = new TestPlanA259v2(Path.Combine(cust, "Customer", "Dual_Coil_plan.xml"));
		Assert.True(v2.Load());
		// Cleared again so that no later test finds this plan loaded.
		AppDat.TestPlan = null;
		// Six version-1 steps give five: a Coil step, then four Delivery steps. Step 3 carries
		// Rate's 4 s duration, so the source order is kept.
		Assert.Equal(new[] { "Coil", "Delivery", "Delivery", "Delivery", "Delivery" }, Enumerable.Range(1, v2.Length).Select(i => v2.GetStepAt(i).StepTypeID));
		Assert.Equal("Dual_Coil", v2.TestHeader.Technology);
		var coil = (HEUI180.TestPlanA259.v2.CoilStep)v2.GetStepAt(1);
		// Max 2 ohms from Lim becomes the upper resistance limit, and keeps its unit tag.
		Assert.Equal("2 @ohms", coil.ResistanceLimit(0).Limits.Upper.ToStringTagId());
		var rate = (HEUI180.TestPlanA259.v2.DeliveryStep)v2.GetStepAt(3);
		Assert.Equal("4 @Secs", rate.DurationDemand.ToStringTagId());
		Assert.Equal("120 @bar", rate.PressureDemand.ToStringTagId());
		Assert.Equal("1.5 @mSecs", rate.PulseWidthDemand.ToStringTagId());
		Assert.Equal("1 @mm3perst", rate.QuantityLimit.Limits.Lower.ToStringTagId());

		// Single fails unless exactly one backup was made.
		string zip = Directory.GetFiles(Path.GetDirectoryName(root), "Plans_Backup_*.zip").Single();
		using (ZipFile z = ZipFile.Read(zip))
			Assert.Equal(new[] { "manufacturer.inf.xml", "manufacturer.inf.xml", "p_hart.xml", "plan.xml", "plan.xml" },
				z.Entries.Select(e => Path.GetFileName(e.FileName)).OrderBy(n => n, StringComparer.Ordinal));
	}

	[Fact]
	public void AMissingFolderGives3AndTheUsage()
	{
		string output;
		// A random name under the temp folder, so the folder does not exist.
		Assert.Equal(3, Run(out output, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())));
		Assert.Contains("Usage:", output);
	}

	[Fact]
	public void NoArgumentGives4AndTheUsage()
	{
		string output;
		Assert.Equal(4, Run(out output));
		Assert.Contains("Usage:", output);
	}
}
