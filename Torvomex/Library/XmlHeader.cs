/*
 * Keeps the header fields of an XML document: version, a signature made of part code and category,
 * the installed and active culture codes, and a write timestamp. It moves them to and from a
 * FileHeader element through the XmlDatFile or XmlCfgFile getters and the XmlFile setters. Load
 * reads the fields, decodes the timestamp and splits the signature. Store rebuilds the signature,
 * refreshes the culture values and writes them back. PreserveTimeStamp must be set again before
 * each Store that should keep DateWritten, because Store clears it.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Torvomex.Library
{
	/// <summary>
	/// XmlHeader: Used to read/write header data from a Xml Document
	/// </summary>
	public class XmlHeader
	{
		private const string C_defaultVersion = "0.00";

		private const string C_Undefined = "Undefined";
		private const string C_DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
		// Element names that appear at each Block level
		private const string N_segmentID = "FileHeader[1]/";	// Xml XPath STARTING at _1_;   
		private const string N_versionID = "Version";			// File version
		private const string N_signatureID = "Signature";		// File title line
		private const string N_installedLangID = "InstalledLang";
		private const string N_currentLangID = "CurrentLang";
		private const string N_dateWrittenID = "DateWritten";
		private const string N_dateStampOldID = "DateTime";		// File is 'time-stamped' with this - get it if there.

		private string m_version;
		private string m_signature;
		private string m_installedLang;
		private string m_currentLang;
		private DateTime m_dateWritten;
		private string m_partCode;
		private string m_category;

		private bool m_preserveTmestamp;

		#region constructor

		public XmlHeader()
		{
			m_signature = C_Undefined;
			m_version = C_defaultVersion;
			m_dateWritten = new DateTime();
			m_preserveTmestamp = false;
			// fill in the rest..
			PrepareCultureValues();
		}
		#endregion

		#region public properties
	
		[Description("Gets, sets the file structure version. N.mm format expected.")]
		public string Version
		{
			get	{ return m_version; }
			set { m_version = value; }
		}

		[Description("Gets, sets the Torvomex part-code for the application which uses this file.")]
		public string PartCode
		{
			get	{ return m_partCode; }
			set { m_partCode = value; }
		}
		[Description("Gets, sets the category for this file, e.g. test-plan, configuration etc.")]
		public string Category
		{
			get	{ return m_category; }
			set { m_category = value; }
		}

		[Description("Gets, the signature test, as a single piece.")]
		public string Signature
		{
			get	{ return m_signature; }
		}

		[Description("Gets the culture code and language ID number of the OS when the file was written.")]
		public string InstalledLang
		{
			get	{ return m_installedLang; }
		}

		[Description("Gets the culture code and language ID number active when the file was written.")]
		public string CurrentLang
		{
			get	{ return m_currentLang; }
		}

		[Description("Gets the date and time the file was written.")]
		public DateTime DateWritten
		{
			get	{ return m_dateWritten; }
			// The value is dropped unless PreserveTimeStamp is already true, so set that flag
			// first.
			set 
			{ 
				if (m_preserveTmestamp) 
					m_dateWritten = value; 
			}
		}

		[Description("Gets, sets if the the date and time is left unchanged when the file is written.")]
		public bool PreserveTimeStamp
		{
			get	{ return m_preserveTmestamp; }
			set { m_preserveTmestamp = value; }
		}
		#endregion

		#region Read/Write file header

		public bool Load(XmlDatFile xfile)
		{
			bool status = false;
			string localtime = string.Empty;
			m_dateWritten = new DateTime();

			// XmlDatFile.GetValue throws when an element is missing. A header without Version,
			// Signature or either language entry therefore makes Load throw instead of returning
			// false.
			m_version = xfile.GetValue<string>(N_segmentID + N_versionID);
			m_signature = xfile.GetValue<string>(N_segmentID + N_signatureID);
			m_installedLang = xfile.GetValue<string>(N_segmentID + N_installedLangID);
			m_currentLang = xfile.GetValue<string>(N_segmentID + N_currentLangID);
			try
			{
				localtime = xfile.GetValue<string>(N_segmentID + N_dateWrittenID);
				status = true;
			}
			catch
			{
				// Falls back to a DateTime element directly under the root. If neither element
				// exists, status stays false and the stamp keeps its default value.
				try
				{
					localtime = xfile.GetValue<string>(N_dateStampOldID);
					status = true;
				}
				catch
				{
				}
			}

			if (status)
			{
				if (!DecodeTimeStamp(localtime))
				{
					m_dateWritten = new DateTime();
				}
			}

			// The return value only reports whether the signature holds at least two words; a
			// failed timestamp decode does not affect it.
			status = ExtractSignature();
			return status;
		}
		
		public bool Load(XmlCfgFile xfile)
		{
			m_version = xfile.GetValue<string>(N_segmentID + N_versionID, C_defaultVersion);
			m_signature = xfile.GetValue<string>(N_segmentID + N_signatureID, "Unknown File");
			m_installedLang = xfile.GetValue<string>(N_segmentID + N_installedLangID, m_installedLang);
			m_currentLang = xfile.GetValue<string>(N_segmentID + N_currentLangID, m_currentLang);

			string localtime;
			// If the element is missing, the current stamp is formatted and then decoded again.
			// The decode result is ignored, so a failed parse leaves the default DateTime.
			localtime = xfile.GetValue<string>(N_segmentID + N_dateWrittenID, m_dateWritten.ToString(C_DateTimeFormat));
			m_dateWritten = new DateTime();
			DecodeTimeStamp(localtime);

			bool status = ExtractSignature();
			return status;
		}

		public bool Store(XmlFile xfile)
		{
			// Nothing is written when the part code, category or version is empty, and the result
			// is false.
			bool status = PrepareSignature() && CheckVersion();
			if (status)
			{
				// Make sure the culture data is up to date
				PrepareCultureValues();

				if (!m_preserveTmestamp)
					m_dateWritten = DateTime.Now;
				// need to reset this after every save, so any explicit set to preserve will be respected
				m_preserveTmestamp = false;

				// Each SetValue commits at once when the target has AutoSave on, which XmlCfgFile
				// sets by default, so one Store can save the file five times.
				xfile.SetValue(N_segmentID + N_dateWrittenID, m_dateWritten.ToString(C_DateTimeFormat));	// The date/time written
				xfile.SetValue(N_segmentID + N_versionID, m_version);					// the Version of File
				xfile.SetValue(N_segmentID + N_signatureID, m_signature);				// identifies the file name, software name
				xfile.SetValue(N_segmentID + N_installedLangID, m_installedLang);				// the culture data
				xfile.SetValue(N_segmentID + N_currentLangID, m_currentLang);					// the culture data
			}
			return status;
		}
		#endregion

		#region public Methods

		public bool SignatureOK(string partNo, string categoryID)
		{
			return partNo == m_partCode && categoryID == m_category;
		}

		public static string GetCulturecode (string langValue)
		{
			// Expects the "Name LCID" form built by PrepareCultureValues, for example "en-GB 2057"
			// gives "en-GB". GetLanguageID throws when the text has no space.
			return langValue.Split(' ')[0];
		}
		public static string GetLanguageID (string langValue)
		{
			return langValue.Split(' ')[1];
		}
		#endregion

		#region Helpers
		private bool ExtractSignature ()
		{
			string[] signatureparts;
			// Example: "P123  test plan" gives part code "P123" and category "test plan". Empty
			// entries are removed, so runs of spaces fold into a single space.
			signatureparts = m_signature.Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);
			m_partCode = string.Empty;
			m_category = string.Empty;
			if (signatureparts.Length > 0)
				m_partCode = signatureparts[0];
			if (signatureparts.Length > 1)
				m_category = signatureparts[1];
			if (signatureparts.Length > 2)
			{
				for (int sid = 2; sid < signatureparts.Length; sid++)
					m_category += " " + signatureparts[sid];
			}
			return signatureparts.Length >= 2;
		}

		private bool PrepareSignature()
		{
			m_signature = m_partCode + " " + m_category;
			return (m_partCode.Length > 0 && m_category.Length > 0);
		}

		public void PrepareCultureValues()
		{
            m_installedLang = CultureInfo.InstalledUICulture.Name + " " + CultureInfo.InstalledUICulture.LCID;
            m_currentLang = CultureInfo.CurrentCulture.Name + " " + CultureInfo.CurrentCulture.LCID;
		}

		private bool CheckVersion()
		{
			return !string.IsNullOrEmpty(m_version); 
		}

		/// <summary>
		/// Tries en-GB first, because its day/month order matches C_DateTimeFormat, then the
		/// culture recorded in CurrentLang. AssumeLocal reads the zone-less text as local time.
		/// </summary>
		private bool DecodeTimeStamp(string strdatetime)
		{
			bool status;
			CultureInfo B_Enc_format = new CultureInfo("en-GB");
			status = DateTime.TryParse(strdatetime, B_Enc_format, DateTimeStyles.AssumeLocal, out m_dateWritten);
			if (!status)
			{
				string currentculure = GetCulturecode(m_currentLang);
				B_Enc_format = new CultureInfo(currentculure);
				status = DateTime.TryParse(strdatetime, B_Enc_format, DateTimeStyles.AssumeLocal, out m_dateWritten);
			}
			return status;
		}

		#endregion
	}
}
