/*
 * Starts the Windows Forms application with MainForm, guarded by a named mutex so only one
 * instance runs.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace HEUI180
{
	static class Program
	{
		private static Mutex m_Mutex;
		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			bool allow_multiple_instances = false;

			// The out value is true only when this call created the mutex; a second instance gets
			// false and exits.
			m_Mutex = new Mutex(true, "HEUI180Mutex", out allow_multiple_instances);

			if(allow_multiple_instances)
			{
				Application.Run(new MainForm());
			}
		}
	}
}
