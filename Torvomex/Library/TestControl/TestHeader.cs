using System;

namespace Torvomex.Library.TestControl
{
    /// <summary>
    /// Manage the contnet, input and output of the header for a test file.
    /// </summary>
    public class TestHeader : ITestHeader, IDataBlock
    {
        /// <summary>
        /// These item names become value names in the file, so renaming one changes the file format
        /// and breaks reading older files.
        /// </summary>
        private SingleItem<String> m_planName = new SingleItem<String>("PlanName");
        private SingleItem<uint> m_IssueNo = new SingleItem<uint>("IssueNo");
        private SingleItem<String> m_manufacturer = new SingleItem<String>("Manufacturer");
        private SingleItem<String> m_deviceType = new SingleItem<String>("DeviceType");
        private SingleItem<String> m_technology = new SingleItem<string>("Technology");
        private SingleItem<bool> m_torvomexFile = new SingleItem<bool>("TorvomexFile");
        private SingleItem<bool> m_resultsPresent = new SingleItem<bool>("ResultsPresent");
        private SingleItem<int> m_totalSteps = new SingleItem<int>("TotalSteps");

        /// <summary>
        /// Constructs a blank file header.
        /// </summary>
        public TestHeader()
        {
            // Every field is given a blank value so that Store writes all eight entries even
            // before anything is set.
            m_planName.Value = String.Empty;
            m_IssueNo.Value = 0;
            m_manufacturer.Value = String.Empty;
            m_deviceType.Value = String.Empty;
            m_technology.Value = String.Empty;
            m_torvomexFile.Value = false;
            m_resultsPresent.Value = false;
            m_totalSteps.Value = 0;
        }

        /// <summary>
        /// Constant identity for this block.
        /// </summary>
        public string BlockID
        {
            get { return BlockName.TestHeader; }
        }

        /// <summary>
        /// Test Plan name
        /// </summary>
        public String PlanName
        {
            set { m_planName.Value = value; }
            get { return m_planName.Value; }
        }

        /// <summary>
        /// Test Plan Issue Number
        /// </summary>
        public uint IssueNo
        {
            set { m_IssueNo.Value = value; }
            get { return m_IssueNo.Value; }
        }

        /// <summary>
        /// Device manufacturer name.
        /// </summary>
        public String Manufacturer
        {
            set { m_manufacturer.Value = value; }
            get { return m_manufacturer.Value; }
        }

        /// <summary>
        /// The device type manufacturer
        /// </summary>
        public String DeviceType
        {
            set { m_deviceType.Value = value; }
            get { return m_deviceType.Value; }
        }

        /// <summary>
        /// The technology description.
        /// </summary>
        public String Technology
        {
            set { m_technology.Value = value; }
            get { return m_technology.Value; }
        }

        /// <summary>
        /// Flags this file as one using a Torvomex testplan.
        /// </summary>
        public bool TorvomexFile
        {
            set { m_torvomexFile.Value = value; }
            get { return m_torvomexFile.Value; }
        }

        /// <summary>
        /// Flags the the results section of the file has been written.
        /// </summary>
        public bool ResultsPresent
        {
            set { m_resultsPresent.Value = value; }
            get { return m_resultsPresent.Value; }
        }

        /// <summary>
        /// The total number of steps in this test plan.
        /// </summary>
        public int TotalSteps
        {
            set { m_totalSteps.Value = value; }
            get { return m_totalSteps.Value; }
        }

        /// <summary>
        /// Loads all header data to the given xml file.
        /// </summary>
        /// <param name="xfile">File to access.</param>
        /// <param name="segAddr">Segment base address.</param>
        /// <returns>True if the file was loaded.</returns>
        public bool Load(XmlDatFile xfile, String segAddr)
        {
            // All header items share one address built from the segment and this block's identity.
            String fullAdd = BlockAddr.Single(segAddr, BlockID);

            // Items load in the same order Store writes them. This method returns true whatever
            // the item Load calls return.
            m_planName.Load(xfile, fullAdd);
            m_IssueNo.Load(xfile, fullAdd);
            m_manufacturer.Load(xfile, fullAdd);
            m_deviceType.Load(xfile, fullAdd);
            m_technology.Load(xfile, fullAdd);
            m_torvomexFile.Load(xfile, fullAdd);
            m_resultsPresent.Load(xfile, fullAdd);
            // The stored step total is read as written; it is not checked against any plan.
            m_totalSteps.Load(xfile, fullAdd);

            return true;
        }

        /// <summary>
        /// Stores all header data to the given xml file.
        /// </summary>
        /// <param name="xfile">File to access.</param>
        /// <param name="segAddr">Segment base address.</param>
        /// <returns>True if the file was saved.</returns>
        public bool Store(XmlDatFile xfile, String segAddr)
        {
            // Uses the same address rule as Load, so a stored header reads back at the same place.
            String fullAdd = BlockAddr.Single(segAddr, BlockID);

            m_planName.Store(xfile, fullAdd);
            m_IssueNo.Store(xfile, fullAdd);
            m_manufacturer.Store(xfile, fullAdd);
            m_deviceType.Store(xfile, fullAdd);
            m_technology.Store(xfile, fullAdd);
            m_torvomexFile.Store(xfile, fullAdd);
            m_resultsPresent.Store(xfile, fullAdd);
            m_totalSteps.Store(xfile, fullAdd);

            return true;
        }
    }
}
