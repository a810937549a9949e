using System;
using Torvomex.Library.TestControl;
using HEUI180.TestPlanA259;

namespace HEUI180
{
	/// <summary>
	/// This class holds information on HEUI companion software item for:
	/// - A general status for steering of test control
	/// - A set of objects describing the Test Plan and the Results
	/// - A set of properties for file Identity descriptions
	/// </summary>
	/// <remarks>
	/// Only one instance of the class is required in order to control all of the applications test data provided
	/// the object is located in the "root" of the run-time environment.
	/// </remarks>
	public static class AppDat
	{
		/// <summary>
		/// Null until a test plan is assigned, whereas TestSession starts with a new FullSession.
		/// </summary>
		private static TestPlanA259v2	m_Tp;
		private static FullSession		m_TestSession = new FullSession();
		private static bool				m_TPEdited = false;
		private static bool				m_ResultsAvailable = false;

		private static string	m_TPPathName = String.Empty;
		private static string	m_InjPath = String.Empty;
        private static string	m_ResFileAndDateName = String.Empty;		//This is basically the name for a Results file
		/// <summary>
		/// Starts null, unlike the other name strings, which start as String.Empty.
		/// </summary>
		private static string	m_TestPlanOrPartNumber;
		private static string	m_InjRef = String.Empty;

		public static bool TPEdited
		{
			get { return m_TPEdited; }
			set { m_TPEdited = value; }
		}

		public static bool ResultsAvailable
		{
			get { return m_ResultsAvailable; }
			set { m_ResultsAvailable = value; }
		}

		public static FullSession TestSession
		{
			set
			{
				m_TestSession = value;
			}
			get
			{
				return m_TestSession;
			}
		}

		public static TestPlanA259v2 TestPlan
		{
			set
			{
				m_Tp = value;
			}
			get
			{
				return m_Tp;
			}
		}

		/// <summary>
		/// Determines whether the test coil is a Dual Coil type or a single coil
		/// </summary>
		/// <returns>Returns true if Dual Coil else returns false.</returns>
		public static bool DualCoil
        {
			get
			{
				// Requires TestPlan to be set, because m_Tp is read without a null check.
				// Underscores are removed first, so Dual_Coil and DualCoil both match, but the
				// comparison is case-sensitive.
				return m_Tp.TestHeader.Technology.Replace("_", "") == "DualCoil";
			}
		}

		public static int NumOfCoils
		{
			get
			{
				// With no test plan loaded this reports 2. Only a Technology of "coil" in any
				// letter case gives 1; every other value, including DualCoil, gives 2.
				if (TestPlan != null && TestPlan.TestHeader.Technology.ToUpper() == "COIL")
				{ 
					return 1;       
                }
				else
				{ 
					return 2;
				}
			}
		}


		public static string TPName
		{
			get
			{
				return m_TPPathName;
			}
			set
			{
				m_TPPathName = value;
			}
		}

		public static string TestPlanOrPartNumber
		{
			get
			{
				return m_TestPlanOrPartNumber;
			}
			set
			{
				m_TestPlanOrPartNumber = value;
			}
		}

		public static string ResFileAndDateName
		{
			get
			{
				return m_ResFileAndDateName;
			}
			set
			{
				m_ResFileAndDateName = value;
			}
		}


		/// <summary>
		/// Indicates whether Media is being viewed or paused
		/// </summary>
		public static bool MediaPlaying { get; internal set; }



		/// <summary>
		/// Indicates the test status 
		/// </summary>
		public enum TestStatus
		{
			/// <summary>
			/// NotRun is the first member, value 0, so an unassigned TestStatus field reads as
			/// NotRun.
			/// </summary>
			NotRun,
			Selected,
			Setup,
			InProgress,
			Pass,
			Fail,
			NotRequired
		}

        public static String PdfFile
        {
            get;
            internal set;
        }
	}
}
