/*
 * Maps range labels to filename prefixes, using a comma-separated range lookup file in a
 * manufacturer folder. The constructor fills two parallel arrays, labels and prefixes, once.
 * GetPrefix then looks a label up and stores its prefix, which the Prefix property returns. Prefix
 * is therefore null until GetPrefix has been called. Index 0 holds "@All" with an empty prefix,
 * except when the lookup file exists but has no lines.
 */
using System;
using System.IO;

namespace Torvomex.Library.TestControl
{
    public class MatchGroup
    {
        private static readonly string kRangeName = "_RangeLookup.dat";
        private string m_rootFolder; //!< Manufacturer's Data Folder
        private string[] m_LabelList; //!< Fuel Injector/Pump Prefix/Range identifier 'name' list.
        private string[] m_PrefixList; //!< Fuel Injector/Pump Prefix/Range identifier list.
        private string m_Prefix; //!< Fuel Injector/Pump Prefix/Range identifier.

        private string[] m_rangeLines;

        public MatchGroup(string rootFolder)
        {
            m_rootFolder = string.Empty;
            m_rangeLines = new string[0];
            m_LabelList = new string[1];
            m_PrefixList = new string[1];
            m_LabelList[0] = "@All";
            m_PrefixList[0] = string.Empty;
            // If the root folder ends at a manufacturer's folder, attempt to open a _Range file if present
            if (!rootFolder.EndsWith("Testplans"))
            {
                // This only runs when the given folder name does not end in "Testplans". Otherwise
                // the single "@All" entry set above is kept.
                string fl = Path.Combine(rootFolder, kRangeName);
                if (File.Exists(fl))
                {
                    m_rangeLines = File.ReadAllLines(fl);
                    m_LabelList = new string[m_rangeLines.Length];
                    m_PrefixList = new string[m_rangeLines.Length];
                    int i = 0;
                    foreach (string ss in m_rangeLines)
                    {
                        // The first line of the file is replaced by "@All". A file of three lines
                        // therefore gives "@All" plus the labels from lines two and three. Every
                        // later line needs at least two comma-separated fields, or zz[1] throws
                        // IndexOutOfRangeException.
                        string[] zz = ss.Split(',');
                        if (i == 0)
                        {
                            m_LabelList[i] = "@All";
                            m_PrefixList[i] = string.Empty;
                        }
                        else
                        {
                            m_LabelList[i] = zz[0];
                            m_PrefixList[i] = zz[1];
                        }
                        i++;
                    }
                }
            }
        }
        //Method GetPrefix(), returns the prefix that matches the label 'name'
        public void GetPrefix(string Label)
        {
        int j = 0;
        m_Prefix = string.Empty;
        // The loop does not stop at the first match, so with duplicate labels the last one wins.
        // An unknown label leaves Prefix empty.
        foreach (string s in m_LabelList)
            {
            if (s == Label)
                {
                m_Prefix = m_PrefixList[j];
                }
            j++;
            }
        }

        [System.ComponentModel.Description("Gets the list of prefix labels found in the manufacturer folder.")]
        public string[] LabelList
        {
            get { return m_LabelList; }
        }

        [System.ComponentModel.Description("Gets the prefix which matches a prefix label.")]
        public string Prefix
        {
            get { return m_Prefix; }
        }

    }


}
