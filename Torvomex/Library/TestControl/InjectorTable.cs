using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// Merges matches from the manufacturer lookup file with test-plan files in the "Customer"
    /// subfolder into one list sorted by injector name.
    /// </summary>
    internal class InjectorTable
    {
        private static readonly string kLookupName = "_TestplanLookup.dat";
        private static readonly string kInstructSuffix = ".pdf";

        private string m_searchFolder; //!< Main search folder for test-plans
        private string m_manufacturer;//!< Manufacturer name
        private string m_prefix; //!< Fuel Injector/Pump Prefix/Range identifier.
        private string m_pattern; //!< character pattern used in range selection
        private bool m_manufacturerSearch; // Sets whether to search in the manufacturer's folder
        private bool m_customerSearch; // Sets whether to search in the customer's (secret) folder

        private string m_testplanFileExt; //!< Files extension (excludes '.')

        private string[] m_injectorList; //!< List of Fuel Injectors/Pumps found that match prefix and pattern (in defined folder).
        private bool[] m_isCustomerInjectorList; //!< List corresponding to injector list to show whether injector or pump is from a Torvomex or Customer test-plan file
        private string[] m_tpLines;

        private FileMatch m_Match;

        private struct InjectorTableEntry
        {
            public string m_injname;
            public string m_tpname;
            public string m_infoname;
            public bool m_customer;
        }

        private List<InjectorTableEntry> m_injlist = new List<InjectorTableEntry>();

        public InjectorTable()
        {
        m_searchFolder = string.Empty;
        m_manufacturer = string.Empty;
        m_prefix = string.Empty;
        m_pattern = string.Empty;
        m_testplanFileExt = string.Empty;
        m_injectorList = new string[0];
        m_isCustomerInjectorList = new bool[0];
        m_tpLines = new string[0];
        m_injlist = new List<InjectorTableEntry>();
        m_Match = new FileMatch();
        m_manufacturerSearch = true;
        m_customerSearch = false;
        }

        [Description("Gets, Sets the root folder for searching.")]
        public string SearchFolder
        {
        get { return m_searchFolder; }
        set { m_searchFolder = value; }
        }

        [Description("Gets, sets character sequence used to select filenames.")]
        public string Pattern
        {
        get { return m_pattern; }
        set { m_pattern = value; }
        }

        [Description("Gets, sets the file extension used in selecting files.")]
        public string TestplanFileExt
        {
        get { return m_testplanFileExt; }
        set { m_testplanFileExt = value; }
        }

        [Description("Gets, sets the file prefix used in selecting files.")]
        public string Prefix
        {
        get { return m_prefix; }
        set { m_prefix = value; }
        }

        [Description("Gets the matching list of injectors found in the testplan lookup file.")]
        public string[] InjectorList
        {
        get { return m_injectorList; }
        }

        [Description("Gets the matching list of file categories (Torvomex/Customer) for the InjectorList entries.")]
        public bool[] InjCustomerList
        {
        get { return m_isCustomerInjectorList; }
        }

        [Description("Gets, sets the manufacturer search location.")]
        public bool ManufacturerSearch
        {
        get { return m_manufacturerSearch; }
        set { m_manufacturerSearch = value; }
        }

        [Description("Gets, sets the customer search location.")]
        public bool CustomerSearch
        {
        get { return m_customerSearch; }
        set { m_customerSearch = value; }
        }

        public int Match()
        {
        int a = 0, b = 0;
        m_injlist = new List<InjectorTableEntry>();
        if (m_manufacturerSearch)
            {
            string fl = Path.Combine(m_searchFolder, kLookupName);
            if (File.Exists(fl))
                {
                m_tpLines = File.ReadAllLines(fl);  //throw away the first line as this is just the creation date
                // The first line of the lookup file is skipped; each later line is read as
                // "injector,testplan,instructions".
                var temp = new string[m_tpLines.Length - 1];
                Array.Copy(m_tpLines, 1, temp, 0, m_tpLines.Length - 1);
                m_tpLines = temp;
                int n = m_tpLines.Length;
                a = 0; int i = 0;
                for (i = 0; i < n; i++)
                    {
                    InjectorTableEntry itEntry = new InjectorTableEntry();
                    string[] zz = m_tpLines[i].Split(',');
                    // A line is kept when its name starts with the prefix (case-sensitive) and
                    // contains the pattern (case-insensitive). An empty prefix and pattern keep
                    // every line.
                    if (zz[0].Length >= m_prefix.Length && zz[0].Substring(0, m_prefix.Length) == m_prefix && zz[0].ToLower().Contains(m_pattern.ToLower()))
                        {
                        itEntry.m_injname = zz[0];  // just fill in what is required ...
                        itEntry.m_tpname = zz[1];
                        itEntry.m_infoname = zz[2];
                        itEntry.m_customer = false;
                        m_injlist.Add(itEntry);
                        a++;
                        }
                    }
                b = a;
                }
            else
                {
                m_injectorList = new string[0];
                }
            }
        else
            {
            m_injectorList = new string[0];
            }

        if (m_customerSearch)
            {
            m_Match.FolderName = Path.Combine(m_searchFolder, "Customer");
            m_Match.FileExt = m_testplanFileExt;
            m_Match.Pattern = m_pattern;
            m_Match.Prefix = m_prefix;
            // b counts customer matches, but only a is returned.
            b += m_Match.Match();
            //
            // Repeat as for Manufacturer search but simple file list
            // 
            for (int n = 0; n < m_Match.FilenameList.Length; n++)
                {
                string fn = Path.GetFileNameWithoutExtension(m_Match.FilenameList[n]);
                InjectorTableEntry itEntry = new InjectorTableEntry();
                itEntry.m_injname = fn;
                // A customer file is its own test plan, named after the file without its
                // extension, and has no instructions.
                itEntry.m_tpname = fn;
                itEntry.m_infoname = string.Empty;
                itEntry.m_customer = true;
                m_injlist.Add(itEntry);
                }
            }

        //Now sort the list and extract the local objects
        var n_list = from o in m_injlist orderby o.m_injname select o;
        m_injlist = n_list.ToList();

        m_injectorList = new string[m_injlist.Count];
        m_isCustomerInjectorList = new bool[m_injlist.Count];
        for (int i=0; i<m_injlist.Count; i++)
            {
            m_injectorList[i] = m_injlist[i].m_injname;
            m_isCustomerInjectorList[i] = m_injlist[i].m_customer;
            }
        return (a);
        }

        public string TestplanFor( int index )
        {
            string fl = m_searchFolder;
            // An entry with an empty test-plan name gives only the suffix, e.g. "_HART.xml", with
            // no folder.
            if (m_injlist[index].m_tpname == string.Empty)
                {
                fl = string.Empty;
                }
            else if (m_injlist[index].m_customer) //if it is a customer file use the secret folder
                {
                fl = Path.Combine(fl, "Customer") + Path.DirectorySeparatorChar;
                }
            else
                {
                fl += Path.DirectorySeparatorChar;
                }
            fl += m_injlist[index].m_tpname;
            // Lookup-file entries get "_HART.xml" unless the name already ends with it, ignoring
            // case; customer entries always get ".xml".
            if (!m_injlist[index].m_customer) //if it is a Torvomex file, add the _HART.xml suffix
                {
                // but check it's not already there or the grenades will be blooming all day!
                if (!m_injlist[index].m_tpname.ToUpper().EndsWith("_HART.XML"))
                    {
                    fl += "_HART.xml";
                    }
                }
            else //if customer file just add the .xml suffix
                {
                fl += ".xml";
                }
        return fl;
        }

        public string InstructionsFor( int index )
        {
        string fl = string.Empty;
        // Only lookup-file entries have instructions; the result is a bare file name with ".pdf"
        // added unless it is already there.
        if (!m_injlist[index].m_customer)
            {
            if (m_injlist[index].m_infoname != string.Empty)
                {
                fl = m_injlist[index].m_infoname;
                // But first check it's not already there or the sinkers will be swimming all day here too!
                if (!m_injlist[index].m_infoname.ToUpper().EndsWith(kInstructSuffix.ToUpper()))
                    {
                    fl += kInstructSuffix;
                    }
                }
            }
        return fl;
        }

        public List<string> InjFamilyListFor(int index)
        {
        List<string> fl = new List<string>();
        // Returns every entry sharing this entry's test plan, including the entry itself, or null
        // when its test-plan name is empty.
        if (m_injlist[index].m_tpname != string.Empty)
            {
            for (int i = 0; i < m_injlist.Count(); i++)
                {
                if (m_injlist[index].m_tpname == m_injlist[i].m_tpname)
                    {
                    fl.Add(m_injlist[i].m_injname);
                    }
                }
            }
        else
            {
            fl = null;
            }
        return fl;
        }
    }
}
