/*
 * Runs the application's results viewing, PDF conversion, printing and help viewer end to end,
 * using files in the program's results, stylesheet and document folders. SaveResults writes a
 * small two-step results file and returns the PDF path expected for it. WaitFor pumps messages
 * while conversion runs on a worker thread. CloseAlerts closes alert boxes from a thread-pool
 * timer and gathers their titles and messages in the static Alerts string, so modal alerts do not
 * stall a test and their text can still be checked. PDF contents are read with the external
 * pdftotext tool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using HEUI180;
using HEUI180.TestPlanA259;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using Xunit;

public class ViewResultsTests
{
	/// <summary>While the timer lives, the alerts shown modally (also on worker threads) are closed and kept in Alerts.</summary>
	static string Alerts;
	/// <summary>
	/// The timer first fires after 300 ms and again every 300 ms; disposing the returned timer
	/// stops the collecting. Alerts is cleared on each call, so it holds only the alerts seen
	/// during the current test.
	/// </summary>
	static IDisposable CloseAlerts()
	{
		Alerts = "";
		return new System.Threading.Timer(delegate
		{
			// ToArray copies the open alerts before any of them is closed, and only alerts that
			// have a window handle can take BeginInvoke.
			foreach (ThAlertMessage alert in Application.OpenForms.OfType<ThAlertMessage>().Where(a => a.IsHandleCreated).ToArray())
			{
				Alerts += alert.Text + ": " + alert.Controls["lblMessage"].Text + "\n";
				// The timer callback runs on a pool thread, so Close is posted to the thread that
				// owns the alert.
				alert.BeginInvoke((MethodInvoker)alert.Close);
			}
		}, null, 300, 300);
	}

	static string SaveResults(string name, string serial)
	{
		AppDat.ResFileAndDateName = Path.Combine(ProgEnviron.ResultsPath, name + ".xml");
		TestPlanA259v2 plan = new TestPlanA259v2(AppDat.ResFileAndDateName);
		plan.AppendStep(HEUI180.TestPlanA259.v2.StepDefn.Factory.Create("Coil"));
		plan.AppendStep(HEUI180.TestPlanA259.v2.StepDefn.Factory.Create("Delivery"));
		plan.ResultsInfo.InjectorSerial = serial;
		plan.TestHeader.ResultsPresent = true;
		Assert.True(plan.StoreAs(AppDat.ResFileAndDateName));
		// The PDF is expected beside the results file under the same name, for example
		// Run_SN4711.xml gives Run_SN4711.pdf.
		return Path.ChangeExtension(AppDat.ResFileAndDateName, ".pdf");
	}

	static string PdfText(string pdf)
	{
		// The trailing "-" makes pdftotext write the text to standard output, and the quotes keep
		// a path with spaces as one argument.
		Process text = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
		// Output is read to the end before waiting, so the child cannot stall on a full output
		// pipe.
		string read = text.StandardOutput.ReadToEnd();
		text.WaitForExit();
		return read;
	}

	static void WaitFor(Func<bool> done)
	{
		// Gives up after 600 rounds of about 100 ms each, roughly a minute, without failing; the
		// assertions that follow decide the result.
		for (int i = 0; i < 600 && !done(); i++)
		{
			Application.DoEvents();
			Thread.Sleep(100);
		}
	}

	[Fact]
	public void ViewingSavedResultsMakesTheirPdfFromTheShippedStyleSheet()
	{
		using (MainForm form = AppPages.Build())
		{
			string pdf = SaveResults("Run_SN4711", "SN-4711");
			BasePage.SetActivePage("ViewAndPrint");
			// the PDF is written on a worker thread: its text is read until the conversion has finished
			string text = "";
			// File.Exists is checked before pdftotext is run, and the text is read again on each
			// round until it contains the serial.
			WaitFor(() => File.Exists(pdf) && (text = PdfText(pdf)).Contains("SN-4711"));
			Assert.Contains("SN-4711", text);
			// No default print queue on this machine: Print stays disabled though the PDF exists.
			BasePage.GetActivePage().RefreshData();
			Assert.Equal(IconFnKeys.State.Disabled, IconFnKeys.GetState(3));
		}
	}

	[Fact]
	public void AResultsFileThatIsNotXmlShowsTheConversionError()
	{
		string bad = Path.Combine(ProgEnviron.ResultsPath, "Broken.xml");
		File.WriteAllText(bad, "not a results file");
		using (CloseAlerts())
		{
			PdfConversion conversion = PdfConversion.Instance();
			conversion.SourcePath = ProgEnviron.ResultsPath;
			conversion.StyleSheetsPath = ProgEnviron.StylesheetPath;
			conversion.createPDFFiles();
			// The error alert names the Temp.html file, which shows that this pass has reported
			// its failure.
			WaitFor(() => Alerts.Contains("Temp.html"));
		}
		File.Delete(bad);
		Assert.Contains(Localise.Translate("@ResultsFileError"), Alerts);
		// No PDF is produced from the unreadable file.
		Assert.False(File.Exists(Path.ChangeExtension(bad, ".pdf")));
	}

	[Fact]
	public void WithoutTheConverterNoEmptyPdfIsLeftThatWouldNeverBeRebuilt()
	{
		// the results file alone in its folder, so that this pass converts nothing else
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		AppPages.Licences();
		// The PDF path is moved into the new folder under the same file name, and the results file
		// written to the results folder is moved beside it.
		string pdf = Path.Combine(dir, Path.GetFileName(SaveResults("Run_NoConverter", "SN-0815")));
		File.Move(AppDat.ResFileAndDateName, Path.ChangeExtension(pdf, ".xml"));
		// Renaming the converter in the working directory leaves the conversion nothing to start;
		// the finally block restores the name.
		File.Move("wkhtmltopdf.exe", "wkhtmltopdf.off");
		try
		{
			using (CloseAlerts())
			{
				PdfConversion conversion = PdfConversion.Instance();
				conversion.SourcePath = dir;
				conversion.StyleSheetsPath = ProgEnviron.StylesheetPath;
				conversion.createPDFFiles();
				// the pass has ended once its alert is closed and its Temp.html removed
				WaitFor(() => Alerts.Contains(Localise.Translate("@HTMLToPDFError")) && !File.Exists(Path.Combine(dir, "Temp.html")));
			}
		}
		finally
		{
			File.Move("wkhtmltopdf.off", "wkhtmltopdf.exe");
		}
		Assert.Contains(Localise.Translate("@HTMLToPDFError"), Alerts);
		Assert.False(File.Exists(pdf));
	}

	[Fact]
	public void APrintRunsAgainAfterAnAbort()
	{
		RunProcess print = new RunProcess();
		using (CloseAlerts())
		for (int run = 0; run < 2; run++)
		{
			// A 30-second sleep keeps the process running long enough to be aborted.
			print.Start("/bin/sleep", "30");
			WaitFor(() => print.InProcess);
			Thread.Sleep(300);
			print.AbortPrinting = true;
			WaitFor(() => !print.InProcess);
		}
		// Neither run raised an alert, so the second start was not refused after the first abort.
		Assert.Equal("", Alerts);
	}

	[Fact]
	public void PdfViewerPagesThroughTheHelpDocument()
	{
		// A minimal PDF with three page objects and a page count of 3.
		File.WriteAllText(Path.Combine(ProgEnviron.DocFilesPath, "TB251_1.pdf"), "%PDF-1.4\n1 0 obj <</Type /Pages /Count 3>> endobj\n"
			+ "2 0 obj <</Type /Page>> endobj\n3 0 obj <</Type /Page>> endobj\n4 0 obj <</Type /Page>> endobj\n%%EOF\n");
		using (MainForm form = AppPages.Build())
		{
			// A last plan that loads: a failed load alerts on each enable, and Mono's modal re-enables the page.
			UserSettings.LastTestPlan = Path.Combine(ProgEnviron.TestPlanPath, "Maker", "TP_1.xml");
			Directory.CreateDirectory(Path.GetDirectoryName(UserSettings.LastTestPlan));
			new TestPlanA259v2(UserSettings.LastTestPlan).StoreAs(UserSettings.LastTestPlan);
			BasePage.SetActivePage("TestPlanSelect");
			AppPages.Key(2);
			BasePage viewer = BasePage.GetActivePage();
			Assert.Equal("PdfViewer", viewer.PageName);
			AxXpdfViewer.AxXpdfViewer pdf = viewer.Controls.OfType<AxXpdfViewer.AxXpdfViewer>().Single();
			// The viewer opens on page 1 of 3; key 6 then moves to page 2 and key 7 to page 3,
			// where key 6 is disabled.
			Assert.Equal(new[] { 1, 3 }, new[] { pdf.currentPage, pdf.numPages });
			AppPages.Key(6);
			Assert.Equal(2, pdf.currentPage);
			AppPages.Key(7);
			Assert.Equal(3, pdf.currentPage);
			Assert.Equal(IconFnKeys.State.Disabled, IconFnKeys.GetState(6));
			AppPages.Key(5);
			AppPages.Key(4);
			Assert.Equal(1, pdf.currentPage);
			AppPages.Key(1);
			Assert.Equal("TestPlanSelect", BasePage.GetActivePage().PageName);
		}
	}
}
