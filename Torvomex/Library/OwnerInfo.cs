/*
 * Keeps an owner's contact and address details as named string values in one file, OwnerInfo.dat,
 * under a given root directory. The constructor builds that path and creates an XmlCfgFile on it.
 * Each property then reads its value under a key equal to its own name, with an empty string as
 * the default, and writes through a cast of the same object to XmlFile.
 */
using System.IO;

namespace Torvomex.Library
{
    public class OwnerInfo : IOwnerInfo
    {

        /// <summary>
        /// Shared by all thirteen properties, so every read and write on one OwnerInfo instance
        /// goes to the same file.
        /// </summary>
        private XmlCfgFile CF;

        private string m_InfoFilePath;
        private string m_InfoFilename = "OwnerInfo.dat";

        /// <summary>
        /// For a configRoot of Settings, Path.Combine gives Settings\OwnerInfo.dat on Windows. The
        /// XmlCfgFile is created here, once, before any property is used.
        /// </summary>
        public OwnerInfo(string configRoot)
        {
            m_InfoFilePath = Path.Combine(configRoot, m_InfoFilename); // user config filepath
            CF = new XmlCfgFile(m_InfoFilePath);
        }


        #region IOwnerInfo Members

        public string ContactName
        {
            get { return CF.GetValue("ContactName", ""); }
            // Keys are literal strings, so renaming one leaves any value saved under the old key
            // unread, and the getter returns its default.
            set { ((XmlFile)CF).SetValue("ContactName", value); }
        }

        public string CustRefNo
        {
            get { return CF.GetValue("CustRefNo", ""); }
            set { ((XmlFile)CF).SetValue("CustRefNo", value); }
        }

        public string Company
        {
            get { return CF.GetValue("Company", ""); }
            set { ((XmlFile)CF).SetValue("Company", value); }
        }

        public string Building
        {
            get { return CF.GetValue("Building", ""); }
            set { ((XmlFile)CF).SetValue("Building", value); }
        }

        public string Street
        {
            get { return CF.GetValue("Street", ""); }
            set { ((XmlFile)CF).SetValue("Street", value); }
        }

        public string Town
        {
            get { return CF.GetValue("Town", ""); }
            set { ((XmlFile)CF).SetValue("Town", value); }
        }

        public string Region
        {
            get { return CF.GetValue("Region", ""); }
            set { ((XmlFile)CF).SetValue("Region", value); }
        }

        public string Country
        {
            get { return CF.GetValue("Country", ""); }
            set { ((XmlFile)CF).SetValue("Country", value); }
        }

        public string Postcode
        {
            get { return CF.GetValue("Postcode", ""); }
            set { ((XmlFile)CF).SetValue("Postcode", value); }
        }

        public string TelephoneNo
        {
            get { return CF.GetValue("TelephoneNo", ""); }
            set { ((XmlFile)CF).SetValue("TelephoneNo", value); }
        }

        public string FaxNo
        {
            get { return CF.GetValue("FaxNo", ""); }
            set { ((XmlFile)CF).SetValue("FaxNo", value); }
        }

        public string EmailAddress
        {
            get { return CF.GetValue("EmailAddress", ""); }
            set { ((XmlFile)CF).SetValue("EmailAddress", value); }
        }

        public string WebAddress
        {
            get { return CF.GetValue("WebAddress", ""); }
            set { ((XmlFile)CF).SetValue("WebAddress", value); }
        }

        #endregion
    }
}
