/*
 * Holds the header record of a binary file: a version number, a signature packing a part code and
 * a category, the installed and current culture, and the write time. Load reads these fields from
 * a BinLoad in a fixed order and then splits the signature into PartCode and Category. Store joins
 * PartCode and Category into the signature, refreshes the culture strings and timestamp, and
 * writes the fields in the same order. Both methods must keep that field order, or reading a
 * stored header misaligns every later value.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace Torvomex.Library
{
    public class BinHeader
    {
        private const float C_defaultVersion = (float)0.0;
        private const string C_Undefined = "Undefined";

        private float m_version;
        private string m_signature;

        private string m_installedLang;
        private string m_currentLang;
        private DateTime m_dateWritten;

        private string m_partCode;
        private string m_category;

        // construction with default values.
        public BinHeader()
        {
            m_signature = C_Undefined;
            m_version = C_defaultVersion;
            // DateWritten stays at DateTime.MinValue until Load or Store runs.
            m_dateWritten = new DateTime();
            PrepareCultureValues();
        }

        #region Public properties
        [Description("Gets, sets the file structure version. US N.mm format expected.")]
        public string Version
        {
            // Rounds to two decimals and formats without culture, so a stored 1.5 reads back as
            // "1.50".
            get{return (Math.Round(m_version,2)).ToString("0.00", CultureInfo.InvariantCulture);}

            set
            {
                // en-GB uses '.' as the decimal separator, so "1.05" parses to 1.05 whatever the
                // thread culture is.
                CultureInfo usInfo = new CultureInfo("en-GB");
                m_version = float.Parse(value, System.Globalization.NumberStyles.Float, usInfo);
            }
        }

        [Description("Gets, sets the Torvomex part-code for the application which uses this file.")]
        public string PartCode
        {
            get { return m_partCode; }
            set { m_partCode = value; }
        }

        [Description("Gets, sets the category for this file, e.g. test-plan, configuration etc.")]
        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        [Description("Gets, the signature test, as a single piece.")]
        public string Signature
        {
            get { return m_signature; }
        }

        [Description("Gets the culture code and language ID number of the OS when the file was written.")]
        public string InstalledLang
        {
            get { return m_installedLang; }
        }

        [Description("Gets the culture code and language ID number active when the file was written.")]
        public string CurrentLang
        {
            get { return m_currentLang; }
        }

        [Description("Gets the date and time the file was written.")]
        public DateTime DateWritten
        {
            get { return m_dateWritten; }
        }
        #endregion

        // loads and extracts header details from the input file.
        public bool Load(BinLoad binfile)
        {
            // get bytes from binary file
            // extract values and prepare for use
            this.m_version      = binfile.ReadFloat();
            // The read order here mirrors the write order in Store.
            this.m_signature    = binfile.ReadString();
            this.m_installedLang= binfile.ReadString();
            this.m_currentLang  = binfile.ReadString();
            this.m_dateWritten  = binfile.ReadDateTime();

            // extract our field values from the signature.
            bool ok = ExtractSignature();

            // This is false when the signature has fewer than two space-separated parts, though
            // the other fields are still loaded.
            return ok;
        }

        // prepares and writes header details to the output file
        public bool Store(BinStore binfile)
        {
            // PartCode and Category must both be set first, since they start out null. The part
            // code must also contain no space, or reloading will split the signature differently.
            bool ok = PrepareSignature();
            if (ok)
            {
                // Replaces any loaded culture values and time with those of the current
                // environment.
                PrepareCultureValues();
                m_dateWritten = DateTime.Now;

                // write values to file
                binfile.Write(this.m_version);
                binfile.Write(this.m_signature);
                binfile.Write(this.m_installedLang);
                binfile.Write(this.m_currentLang);
                binfile.Write(this.m_dateWritten);
            }

            // When this is false nothing is written, but m_signature has already been overwritten.
            return ok;
        }

        public bool SignatureOK(string partNo, string categoryID)
        {
            // This is an ordinal, case-sensitive comparison of both fields.
            return (partNo == this.m_partCode) && (categoryID == m_category);
        }

        public static string GetCulturecode(string langValue)
        {
            // This expects the "name LCID" form built by PrepareCultureValues, e.g. "en-GB 2057"
            // gives "en-GB".
            string[] parts = langValue.Split(' ');
            return parts[0];
        }
        public static string GetLanguageID(string langValue)
        {
            string[] parts = langValue.Split(' ');
            // Throws if the value contains no space, because index 1 would not exist.
            return parts[1];
        }

        private bool ExtractSignature()
        {
            string[] cats = {" "};
            // Empty entries are dropped, so runs of spaces collapse to one when the category is
            // rebuilt.
            string[] parts = m_signature.Split(cats, StringSplitOptions.RemoveEmptyEntries);
            m_partCode = string.Empty;
            m_category = string.Empty;

            if(parts.Length > 0)
            {
                m_partCode = parts[0];
            }
            if(parts.Length > 1)
            {
                m_category = parts[1];
            }
            if(parts.Length > 2)
            {
                // join all parts to get the rest of the category string:
                for (int i = 2; i < parts.Length; i++)
                {
                    // "AB12 test  plan" gives part code "AB12" and category "test plan".
                    m_category += " " + parts[i];
                }
            }

            return (parts.Length >= 2);
        }

        private bool PrepareSignature()
        {
            // join our file fields together with a space between each one
            this.m_signature = m_partCode + " " + this.m_category;

            // check that we have prepared both fields
            return (this.m_partCode.Length > 0 && this.m_category.Length > 0);
        }

        // insert culture details for the current environment
        public void PrepareCultureValues()
        {
            m_installedLang = CultureInfo.InstalledUICulture.Name + " " + CultureInfo.InstalledUICulture.LCID;
            m_currentLang = CultureInfo.CurrentCulture.Name + " " + CultureInfo.CurrentCulture.LCID;
        }
    }
}
