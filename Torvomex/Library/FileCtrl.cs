namespace Torvomex.Library
{
    using System;
    using System.IO;

    /// <summary>
    /// Helper class to use as 'calling class' for File operations like delete
    /// </summary>
    public class FileCtrl
    {
        /// <summary>
        /// Delete all files older than the requested age.
        /// </summary>
        /// <param name="folder">Folder to search</param>
        /// <param name="pattern">File selection pattern, e.g. *.zip</param>
        /// <param name="age">Age threshold, value in days</param>
        /// <returns>Number of files deleted</returns>
        public static int DeleteAged(string folder, string pattern, int age)
        {
            int count = 0;  // Nothing deleted in case of wrong parameters
            // A folder path of five characters or fewer is refused, which keeps short roots such
            // as "C:\" from being swept.
            if (folder != null && pattern != null && age > 0 && folder.Length > 5 && pattern.Length > 0)
            {
                // File system entries include folders; a folder fails File.Delete and is skipped
                // by the catch.
                string[] fsList = Directory.GetFileSystemEntries(folder, pattern);
                foreach (string fs in fsList)
                {
                    // Truncating to whole days means a file must be at least one full day past the
                    // threshold; with age 7, a file 7.9 days old stays.
                    if ((int)FileCtrl.AgeOf(fs) > age)
                    {
                        try
                        {
                            File.Delete(fs);
                            ++count;
                        }
                        catch
                        {
                            // Ignore errors
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Return the number of days since the last modification time of
        /// the file in question.
        /// </summary>
        /// <param name="filename">Name of file to check</param>
        /// <returns>Time in days</returns>
        public static double AgeOf(string filename)
        {
            // This is the last write time, not the creation time, in local time.
            DateTime creation = File.GetLastWriteTime(filename);
            TimeSpan age = DateTime.Now - creation;
            return age.TotalDays;
        }
    }
}
