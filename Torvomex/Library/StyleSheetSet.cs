/*
 * Copies every .xsl file from the language's subfolder of rootPath up into rootPath itself,
 * overwriting files with the same name.
 */
using System;
using System.IO;


namespace Torvomex.Library
{
    public class StyleSheetSet
    {
        public static bool ToLanguage(string rootPath, string langName)
        {
            bool success = false;
            string fullname = System.IO.Path.Combine(rootPath, langName);
            try
            {
                if (Directory.Exists(fullname))
                {
                    // Replace files in output directory
                    string[] files = Directory.GetFiles(fullname, "*.xsl");
                    // An existing folder with no .xsl files also returns false, so callers can't
                    // tell it apart from a missing folder.
                    if (files.Length > 0)
                    {
                        foreach (string f in files)
                        {
                            string fname = Path.GetFileName(f);
                            File.Copy(f, Path.Combine(rootPath, fname), true);
                        }
                        success = true;
                    }
                }
            }
            catch (Exception)
            {
                // A failed copy returns false, but files copied before it stay replaced.
                success = false;
            }
            return success;
        }
    }
}
