using System;
using Torvomex.Library;
using Torvomex.Library.TestControl;

using HTDRWlib;
using HEUI180.TestControl;
using System.Printing;

namespace HEUI180.TestPlanA259.v1
{
    /// <summary>
    /// TestPlan header class deriving from fields in the test plan file.
    /// </summary>
    public class TestHeader : ITestHeader
    {
        #region Public Properties
        /// <summary>
        /// Returns the block name for this header.
        /// </summary>
        public string BlockID { get { return BlockName.TestHeader; } }

        #endregion

        #region Fields
        // identifier fields
        /// <summary>
        /// Identifies the plan filename/testplan
        /// </summary>
        SingleItem<string> m_planName =
            new SingleItem<string>("TestPlan");

        /// <summary>
        /// Identifies the intended device manufacturer.
        /// </summary>
        SingleItem<string> m_manufacturer =
            new SingleItem<string>("Manufacturer");

        /// <summary>
        /// Identifies the intended device technology.
        /// </summary>
        SingleItem<string> m_technology =
            new SingleItem<string>("InjectorType");


        /// <summary>
        /// Load does not read this field, so it keeps the constructor value of 1 unless it is set
        /// through IssueNo.
        /// </summary>
        private uint m_IssueNo;                 // Issue Number

        private string m_deviceType;            // Description


        private bool m_torvomexFile;



        private bool m_resultsPresent;


        private int m_totalSteps;

        #endregion

        #region Class Properties

        /// <summary>
        /// PlanName, Manufacturer and Technology wrap the items keyed "TestPlan", "Manufacturer"
        /// and "InjectorType". They are the only properties that Load fills.
        /// </summary>
        public string PlanName
        {
            get { return m_planName.Value; } 
            set { m_planName.Value = value; }
        }

        public string Manufacturer
        {
            get { return m_manufacturer.Value; } 
            set { m_manufacturer.Value=value; }
        }

        public string Technology
        {
            get { return m_technology.Value; }
            set { m_technology.Value = value; }
        }

        public uint IssueNo { get { return m_IssueNo; } set { m_IssueNo = value; } }


        public string DeviceType
        {
            get { return m_deviceType; } 
            set { m_deviceType = value; }
        }

        public bool TorvomexFile
        {
            get { return m_torvomexFile; }
            set { m_torvomexFile = value; }
        }

        public bool ResultsPresent { get { return m_resultsPresent; } set { m_resultsPresent = value; } }

        public int TotalSteps { get { return m_totalSteps; } set { m_totalSteps = value; } }

        #endregion

        /// <summary>
        /// TestPlan Header Constructor
        /// </summary>
        public TestHeader()
        {
            // set identifier fields:
            m_planName.Value = String.Empty;
            m_manufacturer.Value = String.Empty;
            m_technology.Value = String.Empty;

            // Defaults for the fields Load does not read. They stay as set here unless assigned
            // through the properties. TotalSteps starts at 6.
            m_IssueNo = 1;
            m_deviceType = "Injector";
            m_torvomexFile = false;
            m_resultsPresent = false;
            m_totalSteps = 6;
        }

        /// <summary>
        /// Loads the <see cref="TestHeader"/> object from the input <paramref name="xfile"/>.
        /// </summary>
        /// <returns>True if successful, false if not.</returns>
        public bool Load(XmlDatFile xfile, string segAddr)
        {
            // Only the three identifier items are read. True is returned whenever these three
            // loads return without throwing.
            m_planName.Load(xfile, segAddr);
            m_manufacturer.Load(xfile, segAddr);
            m_technology.Load(xfile, segAddr);
            return true;
        }

        /// <summary>
        /// Stores the <see cref="TestHeader"/> object to the destination file <paramref name="xfile"/>.
        /// </summary>
        /// <returns>True if successful, false if not.</returns>
        public bool Store(XmlDatFile xfile, string segAddr)
        {
            // Headers of this version can be read but not written. Any store attempt throws rather
            // than returning false.
            throw new NotSupportedException("Writing of v1 files is not supported.");
        }
    }
}
