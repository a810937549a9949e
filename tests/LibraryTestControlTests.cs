using System.IO;
using Torvomex.Library.TestControl;
using Xunit;

public class LibraryTestControlTests
{
	[Fact]
	public void TestplanLookupMatchesInjectorsToPlansAndDocs()
	{
		string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Testplans");
		string maker = Path.Combine(root, "Maker");
		Directory.CreateDirectory(Path.Combine(maker, "Customer"));
		try
		{
			File.WriteAllLines(Path.Combine(maker, "_TestplanLookup.dat"), new[] { "2024-01-01", "HX100,PlanA,TB1", "HX200,PlanA,", "QZ9,PlanQ_HART.xml,TB2.pdf" });
			File.WriteAllLines(Path.Combine(maker, "_RangeLookup.dat"), new[] { "ranges", "HX range,HX", "QZ range,QZ" });
			File.WriteAllText(Path.Combine(maker, "Customer", "HXmine.xml"), "<TestPlan/>");

			TestplanLookup top = new TestplanLookup { RootFolder = root };
			top.Match();
			Assert.Equal(new[] { "Maker" }, top.ManufacturerList);

			TestplanLookup look = new TestplanLookup { RootFolder = maker, CustomerSearch = true };
			Assert.Equal(3, look.GetRange());
			Assert.Equal(new[] { "@All", "HX range", "QZ range" }, look.RangeList);
			look.Prefix = "HX range";
			Assert.Equal(2, look.Match());
			Assert.Equal(new[] { "HX100", "HX200", "HXmine" }, look.InjectorList);
			Assert.Equal(new[] { false, false, true }, look.IsCustomerList);
			Assert.Equal(Path.Combine(maker, "PlanA_HART.xml"), look.TestplanFor(0));
			Assert.Equal(Path.Combine(maker, "Customer", "HXmine.xml"), look.TestplanFor(2));
			Assert.Equal(new[] { "HX100", "HX200" }, look.InjFamilyListFor(1).ToArray());
			Assert.Equal("", look.InstructionsFor(1));

			// the docs folder found from the Testplans folder sits beside it
			top.RootFolder = maker;
			top.Prefix = "QZ range";
			Assert.Equal(1, top.Match());
			Assert.Equal(Path.Combine(maker, "PlanQ_HART.xml"), top.TestplanFor(0));
			Assert.Equal(Path.Combine(Path.GetDirectoryName(root), "Docs", "TB2.pdf"), top.InstructionsFor(0));
		}
		finally { Directory.Delete(Path.GetDirectoryName(root), true); }
	}
}
