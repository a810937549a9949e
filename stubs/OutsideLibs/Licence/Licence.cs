// Stand-in for the maker's licence library (LicenceCore, LicenceMaintenance, LicenceFeature,
// LicenceFns, LicenceTerms, LicenceTermsException), which can't be had. Own code, written from
// its callers in HEUI180 and A259ConvertAll. It never grants a licence: no file, setting, date or
// argument makes IsPermitted true. It tells the message sink why: NoLicenceFile when the licence
// file is absent, NotAuthorised otherwise.
using System;
using System.IO;

namespace Torvomex.Library
{
	/// <summary>
	/// A licensed feature kept in one licence file.
	/// </summary>
	public class LicenceFeature
	{
		private string m_LicenceFile;
		private ILicenceMsgInterface m_MsgHandler;

		public LicenceFeature(string licenceFilePath, string licenceFileName, ILicenceMsgInterface msgHandler)
		{
			m_LicenceFile = Path.Combine(licenceFilePath, licenceFileName);
			m_MsgHandler = msgHandler;
			Reload();
		}

		public bool IsPermitted
		{
			get { return false; }
		}

		/// <summary>
		/// Checks the licence file again and reports the refusal to the message sink.
		/// </summary>
		public void Reload()
		{
			if (m_MsgHandler != null)
				m_MsgHandler.LicenceWarningMsg(Path.GetFileNameWithoutExtension(m_LicenceFile),
					File.Exists(m_LicenceFile) ? LicenceMsgType.NotAuthorised : LicenceMsgType.NoLicenceFile);
		}
	}

	/// <summary>
	/// The core program licence.
	/// </summary>
	public class LicenceCore : LicenceFeature
	{
		public LicenceCore(string licenceFilePath, string licenceFileName, ILicenceMsgInterface msgHandler)
			: base(licenceFilePath, licenceFileName, msgHandler)
		{
		}
	}

	/// <summary>
	/// The maintenance licence.
	/// </summary>
	public class LicenceMaintenance : LicenceFeature
	{
		public LicenceMaintenance(string licenceFilePath, string licenceFileName, ILicenceMsgInterface msgHandler)
			: base(licenceFilePath, licenceFileName, msgHandler)
		{
		}
	}

	public static class LicenceFns
	{
		/// <summary>
		/// No licence manager runs in the stand-in, so there is nothing to stop.
		/// </summary>
		public static void StopLicenseManager()
		{
		}
	}

	/// <summary>
	/// The licence terms dialog. The stand-in has no terms to show, so no agreement is given.
	/// </summary>
	public class LicenceTerms
	{
		public string OkText { get; set; }
		public string AcceptText { get; set; }
		public string DeclineText { get; set; }

		public bool GetAgreement(string termsPath, string featureName, string languageName)
		{
			return false;
		}
	}

	public class LicenceTermsException : Exception
	{
		private string m_ErrorMsg;
		private string m_Filename;

		public LicenceTermsException(string errorMsg, string filename) : base(errorMsg)
		{
			m_ErrorMsg = errorMsg;
			m_Filename = filename;
		}

		public string ErrorMsg
		{
			get { return m_ErrorMsg; }
		}

		public string Filename
		{
			get { return m_Filename; }
		}
	}
}
