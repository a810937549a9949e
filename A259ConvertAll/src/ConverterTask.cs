using System;
using System.IO;
using HEUI180;
using HEUI180.TestPlanA259.v2;

namespace A259ConvertAll
{
    /// <summary>
    /// Runs one backup-then-convert pass over a test-plan folder and reports progress through the
    /// Report event.
    /// </summary>
    public class ConverterTask
    {
        /// <summary>
        /// Delegate for message report function.
        /// </summary>
        /// <param name="msg">The message.</param>
        public delegate void MsgReportFn(String msg);
        /// <summary>
        /// Report event.
        /// </summary>
        public event MsgReportFn Report;
        /// <summary>
        /// Convert all files from the specified folder to CAResults format.
        /// </summary>
        /// <param name="rootDir">The folder that contains the Test Plans.</param>
        /// <param name="doVerbose">True for verbose, so show all activity.</param>
        /// <param name="keepHart">True to keep the hart* format Test Plans.</param>
        /// <returns>0 when OK.</returns>
        public int ConvertAll(String rootDir, bool doVerbose, bool keepHart)
        {
            string path =rootDir;
            string savePath = String.Empty;
            string backupPath = String.Empty;
            // Every branch below overwrites this, so 999 is never returned.
            int retVal = 999;
            LicenceSet.AdvancedFn = new Torvomex.Library.LicenceFeature(ProgEnviron.LicenseFilePath, LicenceSet.LicenseFilename.AdvancedFn, null);

            if (Directory.Exists(path))
            {                
                string trimmedPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                string fromTitle = Path.GetFileName(trimmedPath);
                if (String.IsNullOrEmpty(fromTitle))
                {
                    fromTitle = trimmedPath.Replace(":", String.Empty);
                }
                string parentDir = Path.GetDirectoryName(trimmedPath);
                if (String.IsNullOrEmpty(parentDir))
                {
                    parentDir = Path.GetTempPath();
                }
                // The archive goes beside the folder, not inside it (a drive root has no parent, so
                // the temp folder is used). For "C:\Plans" at 2024-01-02
                // 03:04:05 local time the path is "C:\Plans_Backup_20240102030405.zip".
                backupPath = Path.Combine(parentDir, fromTitle + "_Backup_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip");

                TestPlanSet tps = new TestPlanSet();
                if (doVerbose == true)
                {
                    // Per-file feedback is hooked only when verbose, so a quiet run never lists
                    // files.
                    tps.FeedbackMsg += new TestPlanSet.FeedbackFn(tpt_FeedbackMsg);
                }

                if (Report != null)
                {
                    Report(@"Backing up to: " + backupPath);
                }
                // Conversion runs only after a successful backup, so a failed backup leaves the
                // plans untouched.
                if (tps.Backup(path, backupPath) == true)
                {
                    //Convert all:
                    if (doVerbose == true)
                    {
                        // This writes straight to the console instead of going through Report.
                        Console.WriteLine("Converting: ");
                    }

                    // Exit codes are 0 for success, 1 for a failed conversion, 2 for a failed
                    // backup and 3 for a missing folder.
                    if (tps.Convert(path,keepHart) == true)
                    {
                        if (doVerbose == true && Report != null)
                        {
                            Report("Completed OK.");
                        }
                        retVal = 0;
                    }
                    else
                    {
                        if (Report != null)
                        {
                            Report("Failed to convert all testplans.");
                        }
                        retVal = 1;
                    }

                }
                else
                {
                    if (Report != null)
                    {
                        Report("Failed backup, conversion not done.");
                    }
                    retVal = 2;
                }

            }
            else
            {
                if (Report != null)
                {
                    Report("Error, specified folder does not exist.");
                }
                retVal = 3;
            }
            return retVal;
        }

        /// <summary>
        /// Reports only the file name plus status, for example "plan1.xml [status]".
        /// </summary>
        private void tpt_FeedbackMsg(string file, TestPlanSet.FeedbackStatus status)
        {
            string fileTitle = Path.GetFileName(file);
            if (Report != null)
            {
                Report(fileTitle  + " [" + status.ToString() + "]");
            }
        }

    }
}
