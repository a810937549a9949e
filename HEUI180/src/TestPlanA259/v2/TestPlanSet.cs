using HEUI180.TestPlanA259.v1;
using Torvomex.Library;
using System;

// Namespace is version 2 so that conversion code does not need different names to user code
namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// Class to manage the upgrade from one test plan version to another
    /// </summary>
    public class TestPlanSet
    {
        public enum FeedbackStatus { Failed, Success, Removed };

        public event FeedbackFn FeedbackMsg;
        public delegate void FeedbackFn(string file, FeedbackStatus fbStatus);

        string[] m_technologies = { "Coil", "Dual_Coil" };
        string m_ManFileName = "manufacturer.inf.xml";
        string m_planFilePattern = @"*.xml";
        string m_customerFolder = "Customer";
        string m_HartPattern = "_hart";

        /// <summary>
        /// Backup all the test plans and manufacturer files in the directory 
        /// (and its sub-directories) to the supplied archive file.
        /// 
        /// It is wise to create a backup before converting.
        /// </summary>
        /// <param name="rootFolder">The directory where the files are located.</param>
        /// <param name="outFilename">The name of the XML-file to create.</param>
        /// <returns>Indicate whether the backup was a success.</returns>
        public bool Backup(string rootFolder, string outFilename)
        {
            // Any exception becomes false, and the exception detail is lost.
            bool retVal = false;
            ArchiveFileSet files = new ArchiveFileSet();
            try
            {
                files.OutputFolder = rootFolder;
                files.Add(System.IO.Path.Combine(rootFolder, "*.*"), true);
                files.WriteTo(outFilename);
                retVal = true;
            }
            catch
            {
                // Number of things can go wrong. But we could only unambigiosly determine that
                // the Backup function failed.
                retVal = false;
            }
            return retVal;
        }


        /// <summary>
        /// Converts a whole range of version 1 test plans in the supplied directories
        /// to the new version 2 format.
        /// </summary>
        /// <param name="rootFolder">Directory that identifies the level where we upgrade test plans.</param>
        /// <param name="keepHart">Indicate whether to keep or to drop hart tests.</param>
        /// <returns>Indicate the success of the conversion process.</returns>
        public bool Convert(string rootFolder, bool keepHart)
        {
            // The expected layout is rootFolder\customer\technology\*.xml. Files lying directly in
            // rootFolder or in a customer folder are not converted.
            bool allSucceed = true;
            bool setSucceed = true;
            bool currentSucceed = false;
            string folderName = string.Empty;
            string ManFilename = string.Empty;
            string customerPlansFolder = string.Empty;

            // A source plan is deleted only after it converts, or after it is skipped as a hart
            // plan. The manufacturer file and folder are deleted only when every plan in that
            // folder did the same.
            foreach (string cust in System.IO.Directory.GetDirectories(rootFolder, @"*", System.IO.SearchOption.TopDirectoryOnly))
            {
                foreach (string tech in System.IO.Directory.GetDirectories(cust, @"*", System.IO.SearchOption.TopDirectoryOnly))
                {
                    setSucceed = true;
                    folderName = tech;
                    if (System.IO.Directory.Exists(folderName))
                    {
                        // This is the last segment of the technology folder path. Its dots become
                        // underscores and it prefixes the file name, so folder "A.B" with
                        // "plan.xml" gives Customer\A_B_plan.xml.
                        string localCustomer = System.IO.Path.GetFileName(tech);
                        ManFilename = System.IO.Path.Combine(folderName, m_ManFileName);
                        // Create also non-HArt test plans in another folder, such that we can do executions.
                        customerPlansFolder = System.IO.Path.Combine(cust, m_customerFolder);
                        // The Customer folder is created under every customer folder, even one
                        // with no plans to put in it.
                        if (!System.IO.Directory.Exists(customerPlansFolder))
                        {
                            System.IO.Directory.CreateDirectory(customerPlansFolder);
                        }                        
                        // Get hold of all plans
                        foreach (string eachFile in System.IO.Directory.GetFiles(folderName, m_planFilePattern))
                        {
                            // Only manipulate the files that are not manufacturer files.
                            if (!eachFile.ToLower().EndsWith(m_ManFileName))
                            {
                                FeedbackStatus fbStatus = FeedbackStatus.Failed;    // assume the worse
                                string newFile = System.IO.Path.GetFileName(eachFile);
                                string saveTo = string.Empty;
                                bool isHartTest = false;
                                // sort out whether these are hart tests and if to be duplicated.
                                if (eachFile.ToLower().Contains(m_HartPattern))
                                {
                                    isHartTest = true;
                                    // Hart plans go straight into the customer folder under their
                                    // own name. Same-named plans from different technology folders
                                    // then clash, and the single-file Convert adds a _1, _2
                                    // suffix.
                                    saveTo = System.IO.Path.Combine(cust, newFile);
                                }
                                else
                                {
                                    saveTo = System.IO.Path.Combine(customerPlansFolder, (localCustomer.Replace('.', '_') + "_" + newFile));
                                }
                                //
                                // Only convert hart tests if the user requires it
                                if ((isHartTest && keepHart) || !isHartTest)
                                {
                                    currentSucceed = Convert(eachFile, ManFilename, saveTo);
                                    if (currentSucceed)
                                    {
                                        fbStatus = FeedbackStatus.Success;
                                    }
                                }
                                else
                                {
                                    // A skipped hart plan counts as success, so it is deleted and
                                    // does not stop the folder from being removed.
                                    currentSucceed = true;
                                    fbStatus = FeedbackStatus.Removed;
                                }
                                //
                                setSucceed &= currentSucceed;
                                allSucceed &= currentSucceed;
                                if (currentSucceed)
                                {
                                    System.IO.File.Delete(eachFile);
                                }
                                if (FeedbackMsg != null)
                                {
                                    FeedbackMsg(eachFile, fbStatus);
                                }

                            }// if (!eachFile.ToLower().EndsWith(m_ManFileName))
                            
                        }// foreach (string eachFile in System.IO.Directory.GetFiles(folderName, m_planFilePattern))

                        // Only delete if successful!
                        if (setSucceed)
                        {
                            // File.Delete does not throw if the file is missing. Directory.Delete
                            // without recursion only removes an empty folder.
                            System.IO.File.Delete(ManFilename);
                            // Delete directory
                            try
                            {
                                System.IO.Directory.Delete(folderName);
                            }
                            catch 
                            {
                                // Ignore this, since it might not be empty if the Execute test-possibilities have been stored there.
                            }
                        }

                    }// if (System.IO.Directory.Exists(folderName))
                }
            }

            return allSucceed;
        }

        /// <summary>
        /// Method to convert from version v1 to version v2.
        /// </summary>
        /// <param name="v1Filename">Filename of the version 1 test plan.</param>
        /// <param name="manDataFile">Filename of the version 1 manufacturer data.</param> 
        /// <param name="v2Filename">Filename of the version 2 test plan.</param>
        /// <returns>Flag indicating the success of the conversion.</returns>
        public bool Convert(string v1Filename, string manDataFile, string v2Filename)
        {
            // Convert
            bool retVal = false;
            // If the v1 plan fails to load, nothing is written and the method returns false.
            TestPlanA259v1 v1File = new TestPlanA259v1(v1Filename);


            if (v1File.Load())
            {
                int cnt = 1;
                string postPend = "";
                string tryAgain = v2Filename;
                // Existing files are never overwritten. If "x.xml" exists the name becomes
                // "x_1.xml", then "x_2.xml", and so on.
                while (System.IO.File.Exists(tryAgain))
                {
                    postPend = "_" + (cnt++).ToString();
                    tryAgain = v2Filename.Insert(v2Filename.LastIndexOf(".xml", StringComparison.OrdinalIgnoreCase), postPend);
                }
                v2Filename = tryAgain;

                TestPlanA259v2 v2File = new TestPlanA259v2(v2Filename);
                v1.ManInfoFile manInfo = new v1.ManInfoFile(manDataFile);
                v2File.Import(v1File);
                v2File.Import(manInfo);
                // A converted plan carries no results. Its technology is taken from the
                // manufacturer file, not from the folder name.
                v2File.TestHeader.ResultsPresent = false;
                v2File.TestHeader.Technology = manInfo.SelectType;
                retVal = v2File.Store();
            }
            return retVal;

        }


    }
}
