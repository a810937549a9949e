/*
 * Runs an external program with arguments on a thread-pool thread and waits until it exits, a
 * timeout passes or an abort is requested. Callers set the path and arguments through the
 * write-only properties or the two-argument Start, then poll InProcess to see whether a run is
 * under way. Run waits in 100 ms steps, kills a process still running when the wait ends, and
 * shows an alert if starting or waiting throws.
 */
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
   /// <summary>
   /// Summary description for RunProcess.
   /// </summary>
   class RunProcess
   {
		private Process PrintProcess = new Process();
      private string m_ProcessAndPath;
      private string m_Arguments;
      private bool m_AbortPrinting;
      private bool m_InProcess;
      private uint m_TimeOut = 100;

      //Defaults
      public RunProcess()
      {
      }

      public string ProcessAndPath     { set { m_ProcessAndPath = value; } }
      public string Arguments          { set { m_Arguments = value; } }
      public bool AbortPrinting        { set { m_AbortPrinting = value; } }
      /// <summary>
      /// Counts 100 ms waits, so the default of 100 allows about ten seconds before the process is
      /// killed.
      /// </summary>
      public uint TimeOut              { set { m_TimeOut = value; } }

      public bool InProcess
      {
         get
         {
            return (m_InProcess);
         }
      }

      public bool Start()
      {
         bool Result = true;

			// Ensure we have something to run
			if ((m_Arguments == null) || (m_ProcessAndPath == null))
			{
				return false;
			}

         System.Threading.ThreadPool.QueueUserWorkItem(o =>
         {
            Run();
         });
         // Returns true once the run is queued; it does not report whether the program ran or
         // succeeded.
         return Result;
      }

      public bool Start(string ProcessFile, string Args)
      {
         m_ProcessAndPath = ProcessFile;
         m_Arguments = Args;
         return Start();
      }


      private bool Run()
      {
         bool Result=true;
         try
         {
            m_InProcess = true;
            // A killed process is disposed, so each run starts a new one and clears an earlier abort.
            PrintProcess = new Process();
            m_AbortPrinting = false;

            PrintProcess.StartInfo.FileName = m_ProcessAndPath;
            PrintProcess.StartInfo.UseShellExecute = false;
            PrintProcess.StartInfo.RedirectStandardOutput = true;
            PrintProcess.StartInfo.UseShellExecute = false;
            PrintProcess.StartInfo.Arguments = m_Arguments;

            PrintProcess.Start();

            int tickCount = 0;
            // Example: with TimeOut 3 the loop sleeps at most three times, about 300 ms, before
            // falling through.
            while (!PrintProcess.HasExited && !m_AbortPrinting && tickCount++ < m_TimeOut)
            {
               Thread.Sleep(100);
            }
            if (!PrintProcess.HasExited)
            {
               PrintProcess.Kill();
               PrintProcess.Dispose();
            }
            PrintProcess.Close();
				m_InProcess = false;
			}
			catch
         {
            ThAlertMessage alert = new ThAlertMessage(Localise.Translate("@ResultsFilePrintFail") + "\n" + m_ProcessAndPath + "\n" + m_Arguments, Localise.Translate("@ResultsFileError"));
            alert.BringToFront();
				alert.ShowDialog();
				Result = false;
			}
			finally
			{
				// Clears the flag even after an exception, so InProcess reads false once Run has
				// ended.
				m_InProcess = false;
			}

         return Result;
      }

   }
}
