/*
 * Exercises the storage classes end to end against files in a temporary folder, which the
 * constructor creates and Dispose deletes with its contents. The XML test writes a settings file
 * through XmlCfgFile under a signed XmlHeader. It reads that file back through a second XmlCfgFile
 * and through XmlDatFile, then checks attribute writes, a new file, a malformed file and a file in
 * a missing folder. The calibration test stores two calibration kinds into one file, reopening it
 * after each, and then round-trips a keyed binary header with data after it. The registry test
 * writes under a per-run key in the current user's hive and deletes that key whatever the outcome.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Torvomex.Library;
using Xunit;

public class LibraryDataTests : IDisposable
{
	/// <summary>
	/// A random folder name for each instance, so separate runs do not share files.
	/// </summary>
	private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public LibraryDataTests() { Directory.CreateDirectory(m_dir); }

	public void Dispose() { Directory.Delete(m_dir, true); }

	/// <summary>
	/// F gives the path of a named file inside the temporary folder.
	/// </summary>
	private string F(string name) { return Path.Combine(m_dir, name); }

	[Fact]
	public void XmlFilesKeepValuesUnderASignedHeader()
	{
		XmlCfgFile cfg = new XmlCfgFile(F("Machine.dat"));
		cfg.CreateNewDocument("MachineSettings");
		XmlHeader hdr = new XmlHeader { PartCode = "A259A600", Category = "Settings File", Version = "2.00" };
		Assert.True(hdr.Store(cfg));
		string step = BlockAddr.Single("Steps/", "Step");
		// ItemRef on the Single address renders as "Steps/Step[1]/Rail/Max", as asserted below;
		// the pressure is written in its raw string form.
		cfg.SetValue(BlockAddr.ItemRef(step + "Rail", "Max"), new Pressure(1500, Pressure.Units.bar).ToStringRaw());
		cfg.SetValue("NetPort", "10001");
		// a new child joins the elements of its path that already stand
		cfg.SetValue("Steps/Step/Rail/Min", "0");

		XmlCfgFile back = new XmlCfgFile(F("Machine.dat"));
		XmlHeader read = new XmlHeader();
		Assert.True(read.Load(back));
		Assert.True(read.SignatureOK("A259A600", "Settings File"));
		Assert.Equal("2.00", read.Version);
		Assert.Equal("Steps/Step[1]/Rail/Max", BlockAddr.ItemRef(step + "Rail", "Max"));
		Assert.Equal(new Pressure(1500, Pressure.Units.bar), back.GetValue(BlockAddr.ItemRef(step + "Rail", "Max"), new Pressure()));
		Assert.Equal(10001, back.GetValue("NetPort", 0));
		// A value absent from the file returns the supplied default and sets DefaultUsed, checked
		// on the next line.
		Assert.Equal("192.168.0.1", back.GetValue("IPAddress", "192.168.0.1"));
		Assert.True(back.DefaultUsed);
		// One Rail node is expected although Min was written after Max, so the later write joined
		// the existing Rail element rather than adding a second one.
		Assert.Equal(1, back.NumberOfNodes("Rail"));

		XmlDatFile dat = new XmlDatFile(F("Machine.dat"));
		Assert.Equal(10001, dat.GetValue<int>("NetPort"));
		// The typed GetValue throws on a missing path, while GetOptionalValue returns the supplied
		// fallback.
		Assert.Throws<NullReferenceException>(() => dat.GetValue<int>("Missing"));
		Assert.Equal(5, dat.GetOptionalValue("Missing", 5));
		// attributes: one set on an element is a change, one on a path is created
		dat.SetValue("NetPort", "kind", "plain");
		Assert.True(dat.Changed);
		dat.SetValue("NetPort/@unit", "tcp");
		// Commit writes both attribute changes so that the fresh XmlCfgFile below can read them.
		dat.Commit();
		XmlCfgFile again = new XmlCfgFile(F("Machine.dat"));
		Assert.Equal("plain", again.GetValue("NetPort", "kind", ""));
		Assert.Equal("tcp", again.GetValue("NetPort", "unit", ""));

		// a one-step name on a new data file names its root
		XmlDatFile fresh = new XmlDatFile(F("fresh.dat"));
		fresh.SetValue("Count", "3");
		// The XPath "//Count" matches the element wherever it sits below the root.
		Assert.Equal(3, fresh.GetValue<int>("//Count"));

		// a file that is not XML is an error; one in a missing folder reads the defaults
		File.WriteAllText(F("bad.dat"), "<MachineSettings><NetPort>");
		// The exception for a malformed file is expected to name that file in its message.
		Assert.Contains("bad.dat", Assert.Throws<Exception>(() => new XmlCfgFile(F("bad.dat"))).Message);
		Assert.Equal(7, new XmlCfgFile(F(Path.Combine("none", "x.dat"))).GetValue("NetPort", 7));
	}

	[Fact]
	public void CalibrationIsStoredLoadedAndApplied()
	{
		CalibData<Pressure> cal = new CalibData<Pressure>(F("rail.cal"));
		// Raw 0.5 maps to 4 bar and raw 2.5 to 20 bar, giving slope (20 − 4) / (2.5 − 0.5) = 8 and
		// offset 4 − 8 × 0.5 = 0, so after reloading, raw 1.5 reads 8 × 1.5 = 12 bar.
		cal.SetCalibTo(0.5, 4.0, 2.5, 20.0, Pressure.Units.bar);
		CalibData<Pressure> two = new CalibData<Pressure>(F("rail.cal"));
		Assert.Equal(CalibMethod.CalibOffsetSlope, two.Method);
		Assert.Equal(8.0, two.Slope, 9);
		Assert.Equal(0.0, two.Offset, 9);
		Assert.Equal(12.0, two.FromRawValue<Pressure>(1.5).GetValueAs(Pressure.Units.bar), 9);
		Assert.True(CalibID.IsCalibFile(F("rail.cal")));

		// A raw-against-calibrated table, read by interpolating between neighbours: raw 1 lies a
		// quarter of the way from 0 to 4, giving 10 + 0.25 × 20 = 15; raw 6 lies halfway from 4 to
		// 8, giving 30 + 0.5 × 8 = 34.
		cal.SetCalibTo(new double[] { 0, 4, 8 }, new double[] { 10, 30, 38 }, Pressure.Units.bar);
		CalibData<Pressure> table = new CalibData<Pressure>(F("rail.cal"));
		Assert.Equal(CalibMethod.CalibRawVsCal, table.Method);
		Assert.Equal(15.0, table.FromRawValue<Pressure>(1).GetValueAs(Pressure.Units.bar), 9);
		Assert.Equal(34.0, table.FromRawValue<Pressure>(6).GetValueAs(Pressure.Units.bar), 9);
		// Reopening the pressure calibration file as a Current calibration is refused with an
		// IOException.
		Assert.Throws<IOException>(() => new CalibData<Current>(F("rail.cal")));

		// The key given here must match the reader's; a reader opened with 43 instead rejects the
		// file with InvalidDataException.
		BinStore store = new BinStore(F("h.bin"), 42);
		BinHeader hdr = new BinHeader { PartCode = "A259", Category = "Cal data", Version = "1.50" };
		Assert.True(hdr.Store(store));
		// The integer written after the header must come back first once the header has been read,
		// so header and data share one stream.
		store.Write(-7);
		store.Close();
		BinLoad load = new BinLoad(F("h.bin"), 42);
		BinHeader back = new BinHeader();
		Assert.True(back.Load(load));
		Assert.True(back.SignatureOK("A259", "Cal data"));
		Assert.Equal("1.50", back.Version);
		Assert.Equal(-7, load.ReadInt32());
		load.Close();
		Assert.Throws<InvalidDataException>(() => new BinLoad(F("h.bin"), 43));
	}

	[Fact]
	public void RegistryDataReadsBackWhatItStored()
	{
		// The key name carries the temporary folder's random name, so each run writes its own key.
		string key = @"Software\HEUI180Tests_" + Path.GetFileName(m_dir);
		RegistryData data = new RegistryData(Registry.CurrentUser, key);
		try
		{
			data.SetValue("Cycles", 42);
			// A value above the Int32 range checks that longs are stored and read back at full
			// width.
			data.SetValue("Hours", 5000000000L);
			data.SetValue("Owner", "Acme Diesel");
			Assert.Equal(42, data.GetValue("Cycles", 0));
			Assert.Equal(5000000000L, data.GetValue("Hours", 0L));
			Assert.Equal("Acme Diesel", data.GetValue("Owner", ""));
		}
		finally { Registry.CurrentUser.DeleteSubKeyTree(key); }
	}
}
