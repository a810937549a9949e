using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// Finds manufacturers and matching injectors or pumps for the screen, then maps a list index
    /// to its test-plan file, instruction document and family.
    /// </summary>
    public class TestplanLookup
    {
        private string m_docsFolder; // Manual/Instructions Folder
        private string m_rootFolder; //!< Root folder for testplans
        private string m_manufacturer; //!< Manufacturer name
        private string m_testplanFileExt; //!< Files extension (excludes '.')
        private string m_prefix; //!< Fuel Injector/Pump Prefix/Range identifier.
        private string m_pattern; //!< character pattern used in range selection
        private bool m_manufacturerSearch; // Sets whether to search in the manufacturer's folder
        private bool m_customerSearch; // Sets whether to search in the customer's (secret) folder

        private string[] m_rangeLines;
        private string[] m_tpLines;

        private string[] m_manufacturerList; //!< List of folders found (in the defined master folder //! for testplans).
		private string[] m_injectorList; //!< List of Fuel Injectors/Pumps found that match prefix and pattern (in defined folder).
		private bool[] m_CustomerInjList; //!< A matching list of  bool, TRUE if injector or pump is from a customer test-plan file.
        private string[] m_rangeList; //! List of ranges prefixes so user can select one along - with manufacturer

        private FileMatch m_Match;

        private InjectorTable m_injtable;

        #region Constructor
        public TestplanLookup()
        {
        m_docsFolder = string.Empty;
        m_rootFolder = string.Empty;
        m_manufacturer = string.Empty;
        m_testplanFileExt = string.Empty;
        m_prefix = string.Empty;
        m_pattern = "";
        m_rangeLines = new string[0];
        m_tpLines = new string[0];
        m_manufacturerList = new string[0];
        m_injectorList = new string[0];
        m_CustomerInjList = new bool[0];
        m_rangeList = new string[0];
        m_manufacturerSearch = true;
        m_customerSearch = false;
        m_Match = new FileMatch();
        m_injtable = new InjectorTable();
        }
        #endregion
        #region Property methods
        [Description("Gets, sets the root folder to the test-plan folder hierarchy.")]
        public string RootFolder
        {
        get { return m_rootFolder; }
        set { m_rootFolder = value; }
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

        [Description("Gets the list of folders found in the main folder.")]
        public string[] ManufacturerList
        {
            get { return m_manufacturerList; }
        }
        [Description("Gets the list of injectors found in the manufacturer folder.")]
        public string[] InjectorList
        {
            get { return m_injectorList; }
        }
        [Description("Gets the matching list of injector categories (Customer/Torvomex) for injectors in the manufacturer folder.")]
        public bool[] IsCustomerList
        {
        get { return m_CustomerInjList; }
        }

        [Description("Gets the list of search ranges found in the manufacturer folder.")]
        public string[] RangeList
        {
            get { return m_rangeList; }
        }
        #endregion
        #region Business methods
        public int GetRange()
            {
            MatchGroup mg = new MatchGroup(m_rootFolder);
            m_rangeList = mg.LabelList;
            return (mg.LabelList.Length);
            }
        // 
        // Return a count of the number of file names that match the pattern 
        // In the defined folder for specified file extension.
        //
        public int Match()
            {
			int found = 0;
			var fl = new string[0];

		    // Check whether the Main test-plan Folder sitution or the Manufacturers folder is presented

            if (m_rootFolder.EndsWith("Testplans") || m_rootFolder.EndsWith("Testplans" + Path.DirectorySeparatorChar))
                {
                m_docsFolder = string.Empty;
                // The docs folder is a sibling of the last path element, e.g. "C:\Data\Testplans"
                // gives "C:\Data\Docs\". A trailing delimiter leaves an empty last element, so
                // "C:\Data\Testplans\" gives "C:\Data\Testplans\Docs\".
                string[] sl = m_rootFolder.Split(Path.DirectorySeparatorChar); // extract folder name string
                for (int i = 0; i < sl.Length - 1; i++)
                    {
                    m_docsFolder += sl[i];  // ignore last element
                    m_docsFolder += Path.DirectorySeparatorChar;   // add back the delimiter
                    }
                m_docsFolder += "Docs"; // Complete the Manuals/Docs folder name
                m_docsFolder += Path.DirectorySeparatorChar;

                m_injectorList = fl;

                m_Match.FolderName = m_rootFolder;
                m_Match.FileExt = m_testplanFileExt;
                m_Match.Pattern = m_pattern;
                m_Match.Prefix = m_prefix;
                found = m_Match.Match();

                m_manufacturerList = m_Match.FolderList;
                m_injectorList = m_Match.FilenameList;
                // This branch does not run the injector table: the files found here are none of
                // them from a customer folder.
                m_CustomerInjList = new bool[m_injectorList.Length];
                }
            else
                {
                MatchGroup mg = new MatchGroup(m_rootFolder);
                // In this branch Prefix holds a range label such as "@All", which is turned into
                // the real prefix before the table search.
                mg.GetPrefix(m_prefix);
                m_injtable.SearchFolder = m_rootFolder;
                m_injtable.TestplanFileExt = m_testplanFileExt;
                m_injtable.Pattern = m_pattern;
                m_injtable.Prefix = mg.Prefix;
                m_injtable.ManufacturerSearch = m_manufacturerSearch;
                m_injtable.CustomerSearch = m_customerSearch;
                found = m_injtable.Match();
                m_injectorList = m_injtable.InjectorList;
                m_CustomerInjList = m_injtable.InjCustomerList;
                }


            // In the manufacturer branch the count comes only from the lookup file; customer
            // matches are listed but not counted.
            return (found);
            }
        //
        // Returns the Test-plan filename for the specified list entry
        //
        public string TestplanFor(int index)
        {
        // The index refers to InjectorList from the last Match call, which is sorted by name. After
        // a Match on the top "Testplans" folder that list holds the files found in it.
        if (m_injectorList == m_Match.FilenameList)
            return (Path.GetFullPath(Path.Combine(m_rootFolder, m_injectorList[index])));
        return (Path.GetFullPath(m_injtable.TestplanFor(index)));
        }
        //
        // returns the instruction filename or a string of zero-length
        //
        public string InstructionsFor(int index)
        {
        // The instructions name is joined to the docs folder, which is only set when Match last
        // ran on the top "Testplans" folder. The files found in that folder have none.
        string fr = string.Empty;
        if (m_injectorList != m_Match.FilenameList && m_injtable.InstructionsFor(index) != string.Empty)
            {
            fr = m_docsFolder;
            fr += m_injtable.InstructionsFor(index);
            }
        return(fr);
        }
        //
        //returns the list of injector names sharing the test-plan of the selected entry
        //
        public List<string> InjFamilyListFor(int index)
        {
        return(m_injtable.InjFamilyListFor(index));
        }
        #endregion
    }
}
