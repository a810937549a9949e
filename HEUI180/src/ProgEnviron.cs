/*
 * Builds the full paths of the folders and files the application uses, once per process, when the
 * static constructor first runs. Each name comes from Environ.Load, whose second argument here
 * always repeats the key, and then goes through one of the Make helpers. Configuration, language,
 * stylesheet, licence and calibration folders sit under Environ.ConfigRoot, while results, test
 * plan, log and document folders sit under DataRootPath. File paths join one of those folders to a
 * loaded name plus an extension constant. The folders must therefore be assigned before the files
 * that use them, and every value is read-only afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Torvomex.Library;

namespace HEUI180
{
	/// <summary>
	/// Localises the environment for the computer programs, <see cref="MainForm"/>
	/// </summary>
	public static class ProgEnviron
	{
		private static string m_ProgramPath;
		private static string m_DataRootPath;
		private static string m_CfgPath;
		private static string m_CalibrationPath;
		private static string m_LangPath;
		private static string m_ResultsPath;
		private static string m_TestPlanPath;
		private static string m_DocFilesPath;
		private static string m_LogFilesPath;
		private static string m_StylesheetPath;
		private static string m_LicenseFilePath;
		private static string m_LicenceTermsPath;
		/// <summary>
		/// Unlike the other paths, the licence application path is a fixed literal and is not read
		/// through Environ.
		/// </summary>
		private static string m_LicenceApplication = @"C:\Torvomex\Applications\SlaApp\SlaApp.exe";

		private static string m_OwnerInfoFile;
		private static string m_MachineFile;
		private static string m_PressControlFile;
		private static string m_LimitsFile;
		private static string m_CommsMonFile;
		private static string m_ACB3LogFile;
		private static string m_TraceLogFile;
		private static string m_ScreenSaver;
		private static string m_ServicePeriod;
		private static string m_VCVCalFile;
		private static string m_BkLeakCalFile;
		private static string m_ElectricalCalFile;

		/// <summary>
		/// Constant Software Part Number for this piece of Software
		/// </summary>
		public const string SoftwarePartNumber		= "A259A600";

		/// <summary>
		/// These extensions are appended by the Make helpers; cfgext and resext hold the same
		/// value, so the folder is what tells a configuration file from a results file.
		/// </summary>
		public const string cfgext = ".dat";
		public const string resext = ".dat";
		public const string tpext = ".cpf";
		public const string calext = ".cal";
		public const string Logext = ".log";
		public const string Aviext = ".avi";
		public const string pdfext = ".pdf";

		public static String OwnerInfoFile
		{
			get { return m_OwnerInfoFile; }
		}

		public static String MachineFile
		{
			get { return m_MachineFile; }
		}

		public static String PressureControlFile
		{
			get { return m_PressControlFile; }
		}

		public static String CommsMonFile
		{
			get { return m_CommsMonFile; }
		}

		public static String LimitsFile
		{
			get { return m_LimitsFile; }
		}

		public static String VCVCalFile
		{
			get { return m_VCVCalFile; }
		}

		public static String BkLeakCalFile
		{
			get { return m_BkLeakCalFile; }
		}

		public static String ElectricalCalFile
		{
			get { return m_ElectricalCalFile; }
		}

		public static String DataRootPath
		{
			get
			{
				return m_DataRootPath;
			}
		}

		public static string LangPath
		{
			get
			{
				return m_LangPath;
			}
		}

		public static string CfgPath
		{
			get
			{
				return m_CfgPath;
			}
		}

		public static string ResultsPath
		{
			get
			{
				return m_ResultsPath;
			}
		}

		public static string TestPlanPath
		{
			get
			{
				return m_TestPlanPath;
			}
		}

		public static string DocFilesPath
		{
			get
			{
				return m_DocFilesPath;
			}
		}

		public static string StylesheetPath
		{
			get
			{
				return m_StylesheetPath;
			}
		}

		public static string LicenseFilePath
		{
			get
			{
				return m_LicenseFilePath;
			}
		}
		public static string LicenceTermsPath
		{
			get
			{
				return m_LicenceTermsPath;
			}
		}
		public static string CalibrationPath
		{
			get
			{
				return m_CalibrationPath;
			}
		}

		public static string LogFilesPath
		{
			get
			{
				return m_LogFilesPath;
			}
		}


		public static string ACB3LogFile
		{
			get
			{
				return m_ACB3LogFile;
			}
		}

		public static string TraceLogFile
		{
			get
			{
				return m_TraceLogFile;
			}
		}

		public static string ScreenSaver
		{
			get
			{
				return m_ScreenSaver;
			}
		}

		public static string ServicePeriod
		{
			get
			{
				return m_ServicePeriod;
			}
		}

		public static string LicenceApplication
		{
			get
			{
				return m_LicenceApplication;
			}
		} 

		/// <summary>
		/// The static constructor runs before the first use of any member, so callers always see
		/// filled-in paths; an exception from Environ.Load would surface as a
		/// TypeInitializationException.
		/// </summary>
		static ProgEnviron()
		{
            //Load the installed environment
			InitialiseValues();
		}

		private static void InitialiseValues()
		{
			m_ProgramPath = Application.StartupPath;

			//Retrieve data root path and sub-folder names for Config files
			m_DataRootPath	= Environ.Load<string>("DataRoot", Environ.ConfigRoot);
			// For example, if Load returns "Config", CfgPath becomes ConfigRoot\Config, and the
			// MakeCfgFile calls below depend on it already being set.
			m_CfgPath		= MakeConfigFolder(Environ.Load<string>("Config", "Config"));
			m_LangPath		= MakeConfigFolder(Environ.Load<string>("Languages", "Languages"));
			m_StylesheetPath = MakeConfigFolder(Environ.Load<string>("Stylesheets", "Stylesheets"));
			m_LicenseFilePath = MakeConfigFolder(Environ.Load<string>("License", "License"));
			m_LicenceTermsPath = MakeConfigFolder(Environ.Load<string>("LicenseTerms", "LicenseTerms"));
			// CalibrationPath must be set here, before the MakeCalFile calls further down read it.
			m_CalibrationPath =MakeConfigFolder(Environ.Load<string>("Calibration", "Calibration"));

			//Retrieve sub-folder names for Data Files
			m_ResultsPath	= MakeDataFolder(Environ.Load<string>("Results", "Results"));
            // MakeDataFolder reads the DataRootPath property, so m_DataRootPath must be loaded
            // first; "TestPlans" gives DataRoot\TestPlans.
            m_TestPlanPath	= MakeDataFolder(Environ.Load<string>("TestPlans", "TestPlans"));
			m_LogFilesPath  = MakeDataFolder(Environ.Load<string>("Logs", "Logs"));
			m_DocFilesPath	= MakeDataFolder(Environ.Load<string>("Docs", "Docs"));

			//Retrieve sub-folder names & names for Configuration Files
			m_MachineFile		= MakeCfgFile(Environ.Load<string>("Machine", "Machine"));
			// Files are built from CfgPath, for example "PressureControl" becomes
			// CfgPath\PressureControl.dat; the ServicePeriod property also holds a file path of
			// this kind.
			m_PressControlFile	= MakeCfgFile(Environ.Load<string>("PressureControl", "PressureControl"));
			m_OwnerInfoFile		= MakeCfgFile(Environ.Load<string>("OwnerInfo", "OwnerInfo"));
			m_CommsMonFile		= MakeCfgFile(Environ.Load<string>("CommsMon", "CommsMon"));
			m_LimitsFile		= MakeCfgFile(Environ.Load<string>("Limits", "Limits"));
			m_ServicePeriod		= MakeCfgFile(Environ.Load<string>("ServiceTimer", "ServiceTimer"));
			// Calibration files go into CalibrationPath with the .cal extension, for example
			// CalibrationPath\VCVCalibration.cal.
			m_VCVCalFile		= MakeCalFile(Environ.Load<string>("VCVCalibration", "VCVCalibration"));
			m_BkLeakCalFile		= MakeCalFile(Environ.Load<string>("BkLeakCalibration", "BkLeakCalibration"));
			m_ElectricalCalFile = MakeCalFile(Environ.Load<string>("ElectricalCal", "ElectricalCal"));

			//Retrieve sub-folder names & names for Log Files
			m_ACB3LogFile		= MakeLogFile(Environ.Load<string>("ACB3", "ACB3"));
			// Log file paths need LogFilesPath, which is set in the data folder step above.
			m_TraceLogFile		= MakeLogFile(Environ.Load<string>("Trace", "Trace"));

			//Retrieve sub-folder names & names for Media Files
			m_ScreenSaver = MakeScreenSaverFile(Environ.Load<string>("ScreenSaver", "ScreenSaver"));

		}

		/*
		 * The 'Make' functions are intended to form the complete path names 
		 * from the data values.
		 */

		private static string MakeConfigFolder(string foldername)
		{
			// Path.Combine returns foldername unchanged when it is a rooted path, so an absolute
			// folder name from the configuration replaces ConfigRoot entirely.
			return Path.Combine(Environ.ConfigRoot,foldername);
		}

		private static String MakeDataFolder(string foldername)
		{
			return Path.Combine(DataRootPath, foldername);
		}

		private static string MakeDocFolder(string foldername)
		{
			return Path.Combine(DataRootPath, foldername);
		}

		private static string MakeCfgFile(string file)
		{
			// The extension is always appended, so a loaded name that already ends in ".dat" ends
			// up with ".dat.dat".
			return Path.Combine(CfgPath, file + cfgext);
		}

		private static string MakeCalFile(string file)
		{
			return Path.Combine(CalibrationPath, file + calext);
		}

		private static string MakeTIBFile(string file)
		{
			return Path.Combine(DocFilesPath, file + pdfext);
		}

		private static string MakeLogFile(string file)
		{
			return Path.Combine(LogFilesPath, file + Logext);
		}


		private static string MakeScreenSaverFile(string file)
		{
			// The screen saver video sits in the configuration folder, not in a data folder, with
			// the .avi extension.
			return Path.Combine(CfgPath, file + Aviext);
		}
	}
}
