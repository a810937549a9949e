/*
 * Collects file paths and writes the existing ones into a zip archive with DotNetZip. Paths come
 * from literal names, wildcard patterns, or a selection text file of patterns. Add and SelectFrom
 * append to one shared list. SelectFrom also remembers the selection file's full path, which
 * WriteTo stores at the archive root. The parameterless WriteTo first asks for a target name
 * through a save dialog that opens in OutputFolder.
 */
namespace Torvomex.Library
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Windows.Forms;
    using Ionic.Zip;

    /// <summary>
    ///     Encapsulate all archive internals
    /// </summary>
    public class ArchiveFileSet
    {
        private string m_SpecFile;
        private string m_OutputFolder;
        private ArrayList m_FullNameSet;

        public ArchiveFileSet()
        {
            // The list starts empty, so Number is 0 and NameList returns an empty array until
            // something is added.
            m_FullNameSet = new ArrayList();
        }

        public int Number
        {
            get { return m_FullNameSet.Count; }
        }

        public string[] NameList
        {
            get
            {
                // NameList builds a new array on each call, so changing the returned array leaves
                // the set unchanged.
                string[] l = new string[m_FullNameSet.Count];
                int i = 0;
                foreach (string n in m_FullNameSet)
                {
                    l[i++] = n;
                }
                return l;
            }
        }

        public string OutputFolder
        {
            get { return m_OutputFolder; }
            set { m_OutputFolder = value; }
        }

        public void Add(string filename)
        {
            // A name containing * or ? is expanded as a pattern in its own folder only, without
            // recursion. Any other name is stored as given, even if the file does not exist,
            // because WriteTo skips missing files.
            if (filename.Contains("*") || filename.Contains("?"))
            {
                Add(filename, false);
                return;
            }
            m_FullNameSet.Add(filename);
        }

        public void Add(string filespec, bool recurseAll)
        {
            // For example, C:\data\*.log splits into the pattern *.log and the folder C:\data. If
            // that folder does not exist, nothing is added and no error is raised.
            string filePart = Path.GetFileName(filespec);
            string pathOnly = Path.GetDirectoryName(filespec);
            if (Directory.Exists(pathOnly))
            {
                // When recurseAll is true, the pattern is also matched in every subfolder.
                string[] nl = Directory.GetFiles(pathOnly, filePart,
                              recurseAll ? SearchOption.AllDirectories
                                             : SearchOption.TopDirectoryOnly);
                foreach (string n in nl)
                {
                    m_FullNameSet.Add(n);
                }
            }
        }

        public void SelectFrom(string SpecFile)
        {
            // The full path is kept even when the file does not exist; WriteTo stores it in the
            // archive only if it exists then.
            m_SpecFile = Path.GetFullPath(SpecFile);
            if (File.Exists(SpecFile))
            {
                using (FileStream fs = File.OpenRead(SpecFile))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        while (!sr.EndOfStream)
                        {
                            string l = sr.ReadLine();
                            // Lines starting with ';' and empty lines are skipped. Every other
                            // line is a folder plus a file pattern, matched in that folder only.
                            if (!l.StartsWith(";") && l.Length > 0)
                            {
                                string sfname = Path.GetFileName(l);
                                string spath = Path.GetDirectoryName(l);
                                // A line naming a folder that does not exist adds nothing.
                                if (Directory.Exists(spath))
                                {
                                    string[] nl = Directory.GetFiles(spath, sfname);
                                    foreach (string n in nl)
                                    {
                                        m_FullNameSet.Add(n);
                                    }
                                }
                            }
                        }
                        sr.Close();
                        fs.Close();
                    }
                }
            }
        }

        public void WriteTo(string ZipName)
        {
            using (ZipFile zip = new ZipFile())
            {
                if (m_SpecFile != null && m_SpecFile.Length > 0 && File.Exists(m_SpecFile))
                {
                    // The "\\" directory path puts the selection file at the top level of the
                    // archive.
                    zip.AddFile(m_SpecFile, "\\");  // Selection text as ROOT file
                }
                foreach (string fs in m_FullNameSet)
                {
                    // Files deleted after being collected are skipped instead of stopping the
                    // save.
                    if (File.Exists(fs))
                    {
                        zip.AddFile(fs);
                    }
                }
                zip.Save(ZipName);
            }
        }

        public void WriteTo()
        {
            SaveFileDialog sfil = new SaveFileDialog();
            sfil.InitialDirectory = m_OutputFolder;
            sfil.CheckPathExists = true;
            sfil.Title = "Save";
            sfil.DefaultExt = "zip";
            sfil.Filter = "Archive files (*.zip)|*.zip|All files (*.*)|*.*";
            sfil.FilterIndex = 1;
            // The dialog result is ignored. On a new dialog that is cancelled, FileName stays
            // empty, so the check below writes nothing.
            sfil.ShowDialog();
            string savename = sfil.FileName;
            if (savename.Length > 0)
            {
                WriteTo(savename);
            }
        }
    }
}
