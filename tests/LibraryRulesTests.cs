/*
 * Checks three library rules: a CRC16 over an ACB2-style frame catches a one-bit change, a
 * pressure renders with the requested decimal places and its translated unit, and a StatusItem's
 * result state round-trips through an XML data file.
 */
using System.IO;
using System.Text;
using Torvomex.Library;
using Torvomex.Library.TestControl;
using Xunit;

public class LibraryRulesTests
{
	[Fact]
	public void Crc16ChecksAnAcb2FrameAndFindsACorruptedOne()
	{
		// <FrameBegin> "12,Rail Pressure;" <CR>, as ACB2.ConstructFrame covers it with the CRC
		byte[] frame = Encoding.ASCII.GetBytes("<12,Rail Pressure;\r");
		ushort crc = CRC16.Calculate(frame, frame.Length);
		Assert.True(CRC16.Verify(crc, frame, frame.Length));
		// Flipping the low bit of one byte must change the CRC, as a CRC16 detects every
		// single-bit error.
		frame[5] ^= 0x01;
		Assert.False(CRC16.Verify(crc, frame, frame.Length));
	}

	[Fact]
	public void RenderGivesAnSiValueItsDecimalPlaces()
	{
		Pressure p = new Pressure(12.345, Pressure.Units.bar);
		// 12.345 bar gives 12.35 to two places and 12 to none; building the expectation with F2
		// follows the current culture's decimal separator.
		Assert.Equal((12.35).ToString("F2") + " " + Localise.Translate("@bar"), p.ToString(2));
		Assert.Equal("12 " + Localise.Translate("@bar"), p.ToString(0));
	}

	[Fact]
	public void TestResultStateSurvivesStoreAndLoadThroughStatusItem()
	{
		string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
		try
		{
			XmlDatFile xfile = new XmlDatFile(file);
			xfile.CreateNewDocument("Plan");
			StatusItem failed = new StatusItem("StepStatus") { Value = TestResultState.Failed };
			StatusItem passed = new StatusItem("Other") { Value = TestResultState.Pass };
			// Both items share the "Step1/" prefix and are kept apart by their names.
			failed.Store(xfile, "Step1/");
			passed.Store(xfile, "Step1/");
			xfile.Commit();

			XmlDatFile reread = new XmlDatFile(file);
			StatusItem back = new StatusItem("StepStatus");
			StatusItem back2 = new StatusItem("Other");
			back.Load(reread, "Step1/");
			back2.Load(reread, "Step1/");
			Assert.Equal(TestResultState.Failed, back.Value);
			// Pass was stored, yet Passed is read back, so loading maps Pass onto Passed.
			Assert.Equal(TestResultState.Passed, back2.Value);
		}
		finally
		{
			File.Delete(file);
		}
	}
}
