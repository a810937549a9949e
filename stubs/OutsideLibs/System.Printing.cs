// Stand-in for the Windows-only System.Printing assembly (WPF printing), which Mono lacks.
// Own code, written from its caller ViewAndPrint: the default print queue comes from this
// machine's printing system (CUPS, "lpstat -d"); without one it is not available.
using System.Diagnostics;

namespace System.Printing
{
	public class LocalPrintServer
	{
		public static PrintQueue GetDefaultPrintQueue()
		{
			string name = null;
			try
			{
				ProcessStartInfo psi = new ProcessStartInfo("lpstat", "-d");
				psi.UseShellExecute = false;
				psi.RedirectStandardOutput = true;
				psi.RedirectStandardError = true;
				using (Process p = Process.Start(psi))
				{
					string output = p.StandardOutput.ReadToEnd();
					p.WaitForExit();
					// "system default destination: NAME", or "no system default destination"
					int colon = output.IndexOf(':');
					if (p.ExitCode == 0 && colon >= 0)
						name = output.Substring(colon + 1).Trim();
				}
			}
			catch (Exception)
			{
				// no printing system on this machine
			}
			return new PrintQueue(name);
		}
	}

	public class PrintQueue
	{
		private string m_Name;

		internal PrintQueue(string name)
		{
			m_Name = name;
		}

		public bool IsNotAvailable
		{
			get { return string.IsNullOrEmpty(m_Name); }
		}
	}
}
