using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Xsl;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
	/// <summary>
	/// Summary description for PdfConversion.
	/// </summary>
	internal class PdfConversion
	{

		private PdfConversion()
		{}

		/// <summary>
		/// The second null check inside the lock keeps two threads that both saw null from each
		/// creating an instance. The volatile field makes the new instance visible to the other
		/// threads.
		/// </summary>
		public static PdfConversion Instance()
		{
			if (instance == null)
			{
				lock (syncRoot)
				{
					if (instance == null)
					{
						instance = new PdfConversion();
					}
				}
			}

			return instance;
		}

		///<summary>Create all the PDF files from the results (XML) files</summary>
		public void createPDFFiles()
		{
			// Create & Open the PDF files
			System.Threading.ThreadPool.QueueUserWorkItem(o =>
			{
				// This runs on a thread-pool thread, so the call returns before any PDF exists.
				// SourcePath and StyleSheetsPath must be set before calling.
				ConvertToPdf();
			});
		}

		///<summary>Converts the results xml file to PDF</summary>
		private void ConvertToPdf()
		{
			// Create the results file
			if (Directory.Exists(ProgEnviron.ResultsPath))
			{
				// Loop through any files in the documents folder..
				foreach (string Filename in Directory.GetFiles(m_SourcePath))
				{
					//..looking for the results xml files..
					if (Filename.Contains(".xml"))
					{
						//..and they are not PDF files
						if (!Filename.Contains(".pdf"))
						{
							// Any file whose path contains ".xml" but not ".pdf" is converted.
							// Only its base name is passed, and the .xml and .pdf paths are
							// rebuilt from it in SourcePath.
							WritePDFFile(Path.GetFileNameWithoutExtension(Filename));
						}
					}
				}
			}
		}

		///<summary>Writes the given Results file to PDF</summary>
		private void WritePDFFile(string ResultsFile)
		{
			string strPdfFilename = Path.GetFileNameWithoutExtension(ResultsFile);

			//Does the PDF files exist? If so, do nothing (otherwise we re-create the file every test)
			string strPdfFilepath = Path.Combine(m_SourcePath, strPdfFilename + ".pdf");

			// An existing PDF is never rebuilt, even after the result or stylesheet changes.
			// Delete it to get a new one.
			if (!File.Exists(strPdfFilepath))
			{
				string xmlFilepath = Path.Combine(m_SourcePath, strPdfFilename + ".xml");

				// Create a temp HTML file for us to test first
				string strHtmlFilepath = Path.Combine(m_SourcePath, "Temp.html");

				// Every file uses the same Temp.html, so the files in one pass are converted one
				// after another.
				try
				{

					// Get rid of any (stale) Html file
					if (File.Exists(strHtmlFilepath))
					{
						File.Delete(strHtmlFilepath);
					}

					// Create the XSLT Compiletransform object
					XslCompiledTransform xslt = new XslCompiledTransform();
					string xsltFilepath = Path.Combine(m_StyleSheetsPath, "Resultsv2.xsl");
					xslt.Load(xsltFilepath);
					xslt.Transform(xmlFilepath, strHtmlFilepath);

					// Convert the test result HTML file to a PDF file

					Size s = new Size(200, 290);

					var input = new StreamReader(strHtmlFilepath);
					Stream output = File.Open(strPdfFilepath, FileMode.Create);
					// Set the default page size

					bool created = Printer.GeneratePdf("", input, output, s);
					bool empty = output.Length == 0;
					output.Close();
					input.Close();
					if (!created || empty)
					{
						File.Delete(strPdfFilepath);
					}

					// Delete the temp. HTML file
					File.Delete(strHtmlFilepath);
				}
				catch
				{
					// This runs on the worker thread. The modal alert holds up the rest of the
					// pass until it is closed, then the next file is tried.
					ThAlertMessage alert = new ThAlertMessage(Localise.Translate("@ResultsFileError") + "\n" + strHtmlFilepath, Localise.Translate("@ResultsFileError"));
					alert.BringToFront();
					alert.ShowDialog();
				}
			}
		}


		private static volatile PdfConversion instance;
		private static object syncRoot = new Object();

		///<summary>Contains the current document path</summary>
		private string m_SourcePath;
		public string SourcePath
		{
			set { m_SourcePath = value; }
		}

		///<summary>Contains the XSLT stylesheet path</summary>
		private string m_StyleSheetsPath;
		public string StyleSheetsPath
		{
			set { m_StyleSheetsPath = value; }
		}


		// Handles the Html to PDF convertion
		private static class Printer
		{
			#region Const
			private const string HtmlToPdfExePath = "wkhtmltopdf.exe";
			#endregion


			public static bool GeneratePdf(string commandLocation, StreamReader html, Stream pdf, Size pageSize)
			{
				System.Diagnostics.Process result;

				// Determine the settings
				var info = new System.Diagnostics.ProcessStartInfo();
				try
				{
					info.FileName = Path.Combine(commandLocation, HtmlToPdfExePath);
					info.WorkingDirectory = Path.GetDirectoryName(info.FileName);
					info.UseShellExecute = false;
					info.CreateNoWindow = true;
					info.RedirectStandardInput = true;
					info.RedirectStandardOutput = true;
					info.RedirectStandardError = true;
					info.StandardOutputEncoding = Encoding.UTF8;
					info.StandardErrorEncoding = Encoding.UTF8;
					// With the 200 x 290 size passed in, this adds "--page-width 200mm
					// --page-height 290mm". An empty size leaves the converter's default page.
					info.Arguments =
					  "-q -n" // Faster
					  + " --zoom " + UserSettings.ResultsPrintPercentScale.ToString()
					  + " --disable-smart-shrinking"
					  + " " + (pageSize.IsEmpty ? "" : "--page-width " + pageSize.Width + "mm --page-height " + pageSize.Height + "mm")
					  + " -" // From standard input
					  + " -"; // To standard output

					// Start the process
					result = System.Diagnostics.Process.Start(info);
				}
				catch
				{
					ThAlertMessage alert = new ThAlertMessage(@Localise.Translate("@HTMLToPDFError") + "\n" + pdf, Localise.Translate("@ResultsFileError"));
					alert.BringToFront();
					alert.ShowDialog();
					return false;
				}

				// Write the standard input
				try
				{
					// The writer is disposed after writing, which closes standard input so the
					// converter sees the end of the HTML.
					StreamWriter streamIn
					  = new StreamWriter(result.StandardInput.BaseStream, Encoding.UTF8) { AutoFlush = true };
					streamIn.Write(html.ReadToEnd());
					streamIn.Dispose();

					// Read the standard output
					CopyStream(result.StandardOutput.BaseStream, pdf);
					result.StandardOutput.Close();
					// This needs a seekable stream, which the file stream is.
					pdf.Position = 0;

					// Output has already been read to its end, so this waits at most 10000 ms for
					// exit. True is returned whether or not the process exited in that time.
					result.WaitForExit(10000);

					return true;
				}
				catch
				{
					ThAlertMessage alert = new ThAlertMessage(Localise.Translate("@PDFCreationError") + "\n" + pdf, Localise.Translate("@ResultsFileError"));
					alert.BringToFront();
					alert.ShowDialog();
					return false;
				}
				finally
				{
					result.Dispose();
				}
			}

			private static void CopyStream(Stream input, Stream output)
			{
				var buffer = new byte[32768];
				int read;
				while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
				{
					output.Write(buffer, 0, read);
				}
			}
		}
	}
}
