/*
 * Command-line entry that reads a folder path and up to two flags, passes them to
 * ConverterTask.ConvertAll with Report subscribed, and returns its code as the exit code: 0
 * success, 1 conversion failed, 2 backup failed, 3 folder missing, 4 no arguments. Any nonzero
 * code also prints the usage text.
 */
using System;
using HEUI180;
using HEUI180.TestPlanA259.v2;
using HEUI180.TestPlanA259;

namespace A259ConvertAll
{
    class Program
    {
        /// <summary>
        /// Static so that the static Report handler can read it.
        /// </summary>
        static bool doVerbose = false;
        static bool keepHart = false;
        static int Main(string[] args)
        {
            int retVal = 999;
            string theirPath = String.Empty;

            if (args.Length > 0)
            {
                theirPath = args[0];
                if (args.Length > 1)
                {
                    // The comparison ignores case, so "-V" sets doVerbose; an unrecognised second
                    // argument leaves both flags false.
                    doVerbose = (args[1].ToLower() == "-v");
                    keepHart = (args[1].ToLower() == "-nodelete");
                }
                if (args.Length > 2)
                {
                    // A third argument adds its flag to the one given second, in either order.
                    doVerbose = doVerbose || (args[2].ToLower() == "-v");
                    keepHart = keepHart || (args[2].ToLower() == "-nodelete");
                }

                ConverterTask ct = new ConverterTask();
                ct.Report += new ConverterTask.MsgReportFn(Report);

                retVal = ct.ConvertAll(theirPath, doVerbose, keepHart);
            }
            else
            {
                Report("Error, no folder specified on command-line.");
                retVal = 4;
            }

            if (retVal != 0)
            {
                ShowUsage();
            }

            return retVal;
        }

        /// <summary>
        /// Messages print only in verbose mode, so without -v even error reports stay silent and
        /// only the usage text appears.
        /// </summary>
        static void Report(string msg)
        {
            if (doVerbose == true)
            {
                Console.WriteLine(msg);
            }
        }

        static void ShowUsage()
        {
            Console.WriteLine("Usage:\n\tConvertAll TestPlanFolder [-v] [-nodelete]");
            Console.WriteLine("where:\n\tTestPlanFolder : is the full path to the test-plan folder,");
            Console.WriteLine("\n\t-v : is verbose output, showing all files handled,");
            Console.WriteLine("\n\t-nodelete : converts and does not delete any _hart test plan files.");

        }
    }
}
