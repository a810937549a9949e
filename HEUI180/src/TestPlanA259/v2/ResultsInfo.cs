using System;
using Torvomex.Library.TestControl;
using Torvomex.Library;

namespace HEUI180.TestPlanA259.v2
{
    /// <summary>
    /// This holds the "TestDetails" block. It has no plan settings, so Load and Store do nothing
    /// and every field travels only with the results.
    /// </summary>
    public class ResultsInfo : ICustomBlock
    {
        // Results
        SingleItem<string> m_injectorSerial = new SingleItem<string>("InjectorSN");
        SingleItem<string> m_injectorPart = new SingleItem<string>("InjectorPN");
        SingleItem<string> m_comment = new SingleItem<string>("Comment");
        SingleItem<string> m_operatorName = new SingleItem<string>("Operator");
        StatusItem m_testStatus = new StatusItem("TestStatus");
        SingleItem<bool> m_AutoTest = new SingleItem<bool>("AutoTest");

		/// <summary>
		/// These contact fields are saved with every results file. They are read back only by
		/// LoadResults.
		/// </summary>
		SingleItem<string> m_ownerName = new SingleItem<string>("OwnerName");
        SingleItem<string> m_houseNumber = new SingleItem<string>("HouseNumber");
        SingleItem<string> m_street = new SingleItem<string>("Street");
        SingleItem<string> m_town = new SingleItem<string>("Town");
        SingleItem<string> m_county = new SingleItem<string>("County");
        SingleItem<string> m_postCode = new SingleItem<string>("PostCode");
        SingleItem<string> m_telephone = new SingleItem<string>("TelephoneNum");
        SingleItem<string> m_fax = new SingleItem<string>("FaxNum");
        SingleItem<string> m_email = new SingleItem<string>("EmailAddress");

		#region IDataBlock Members
        /// <summary>
        /// BlockID forms part of the stored address. Changing it means existing results files no
        /// longer load these fields.
        /// </summary>
        public string BlockID { get { return "TestDetails"; } }
		public string InjectorSerial
		{ 
			get {return m_injectorSerial.Value; } 
			set { m_injectorSerial.Value = value; } 
		}
        /// <summary>
        /// Get or Set the Injector Part Number
        /// </summary>
        public string InjectorPart
        {
            get { return m_injectorPart.Value; }
            set { m_injectorPart.Value = value; }
        }

        /// <summary>
        /// Get or Set the Worker Comment
        /// </summary>
        public string Comment
        {
            get { return m_comment.Value; }
            set { m_comment.Value = value; }
        }
		
        /// <summary>
        /// Get or Set the Operator name filed
        /// </summary>
        public string OeratorName
        {
            get { return m_operatorName.Value; }
            set { m_operatorName.Value = value; }
        }
		
        /// <summary>
        /// Get or Set the Test Status
        /// </summary>
        public TestResultState TestStatus
        {
            get { return m_testStatus.Value; }
            set { m_testStatus.Value = value; }
        }

        /// <summary>
        /// Get or Set the Boolean indentifying if the test is an auto test
        /// </summary>
        public bool AutoTest
        {
            get { return m_AutoTest.Value; }
            set { m_AutoTest.Value = value; }
        }

        /// <summary>
        /// Get or Set the Owner Name filed
        /// </summary>
		public string OwnerName
		{
		    get { return m_ownerName.Value; }
		    set { m_ownerName.Value = value; }
		}
        /// <summary>
        /// Get or Set the House Number filed
        /// </summary>
		public string HouseNumber
		{
		    get { return m_houseNumber.Value; }
		    set { m_houseNumber.Value = value; }
		}
        /// <summary>
        /// Get or Set the Street filed
        /// </summary>
		public string Street
		{
		    get { return m_street.Value; }
		    set { m_street.Value = value; }
		}
        /// <summary>
        /// Get or Set the Town filed
        /// </summary>
        public string Town
		{
		    get { return m_town.Value; }
		    set { m_town.Value = value; }
		}
        /// <summary>
        /// Get or Set the County filed
        /// </summary>
        public string County
		{
		    get { return m_county.Value; }
		    set { m_county.Value = value; }
		}
        /// <summary>
        /// Get or Set the Post Code filed
        /// </summary>
        public string PostCode
		{
		    get { return m_postCode.Value; }
		    set { m_postCode.Value = value; }
		}
        /// <summary>
        /// Get or Set the Tel Num filed
        /// </summary>
        public string TelephoneNum
		{
		    get { return m_telephone.Value; }
		    set { m_telephone.Value = value; }
		}
        /// <summary>
        /// Get or Set the Fax num filed
        /// </summary>
        public string FaxNum
		{
		    get { return m_fax.Value; }
		    set { m_fax.Value = value; }
		}
        /// <summary>
        /// Get or Set the email filed
        /// </summary>
        public string EmailAddress
		{
		    get { return m_email.Value; }
		    set { m_email.Value = value; }
		}


        /// <summary>
        /// There is nothing to read here because the details exist only in results. It always
        /// returns true.
        /// </summary>
        public bool Load(XmlDatFile xfile, string segAddr)
        {
            return true;
        }

        public bool Store(XmlDatFile xfile, string segAddr)
        {
            return true;
        }

        /// <summary>
        /// This must load the same items as StoreResults stores. An item missing from either method
        /// will not survive a save and reload. It always returns true, whatever each item's Load
        /// does.
        /// </summary>
        public bool LoadResults(XmlDatFile xfile, string segAddr)
        {
            string addr = BlockAddr.Single(segAddr, BlockID);
            m_injectorSerial.Load(xfile, addr);
            m_injectorPart.Load(xfile, addr);
            m_comment.Load(xfile, addr);
            m_operatorName.Load(xfile, addr);
            m_testStatus.Load(xfile, addr);
            m_AutoTest.Load(xfile, addr);
			m_ownerName.Load(xfile, addr);
			m_houseNumber.Load(xfile, addr);
			m_street.Load(xfile, addr);
			m_town.Load(xfile, addr);
			m_county.Load(xfile, addr);
			m_postCode.Load(xfile, addr);
			m_telephone.Load(xfile, addr);
			m_fax.Load(xfile, addr);
			m_email.Load(xfile, addr);

            return true;
        }

        /// <summary>
        /// Each item is stored under the "TestDetails" address built from segAddr.
        /// </summary>
        public bool StoreResults(XmlDatFile xfile, string segAddr)
        {
            string addr = BlockAddr.Single(segAddr, BlockID);
            m_injectorSerial.Store(xfile, addr);
            m_injectorPart.Store(xfile, addr);
            m_comment.Store(xfile, addr);
            m_operatorName.Store(xfile, addr);
            m_testStatus.Store(xfile, addr);
            m_AutoTest.Store(xfile, addr);
			m_ownerName.Store(xfile, addr);
			m_houseNumber.Store(xfile, addr);
			m_street.Store(xfile, addr);
			m_town.Store(xfile, addr);
			m_county.Store(xfile, addr);
			m_postCode.Store(xfile, addr);
			m_telephone.Store(xfile, addr);
			m_fax.Store(xfile, addr);
			m_email.Store(xfile, addr);

            return true;
        }

		#endregion
	}
}
