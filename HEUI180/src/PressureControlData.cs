using System;
using System.Threading;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Torvomex.Library;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
	/// <summary>
	/// This handles the storage of the data used to concntrol the pressure generation form the pump
	/// especially the different values used by the Pressure Control Valve 
	/// </summary>

	public static class PressureControlData
	{
		const string defaultLanguage = "EN";

		/// <summary>
		/// Written as the header version by StoreData; LoadData does not compare it.
		/// </summary>
		const string XMLFILEVER = "1.00";
		
		/// <summary>
		/// Passed to SignatureOK when loading and stored as Header.Category when saving, so a file
		/// written with another category fails the load check.
		/// </summary>
		const string N_FileTypeID	  = "Pressure Control File";
		/// <summary>
		/// These strings are the element names in the file. Renaming a property is harmless, but
		/// changing a string stops existing files from supplying that value, so its default is
		/// used.
		/// </summary>
		const string N_MaxMotorCurrent = "MaxMotorCurrent";
		const string N_VCVPTerm   = "VCVPTerm";
		const string N_VCVITerm   = "VCVITerm";
		const string N_PCVPTerm	  = "PCVPTerm";
		const string N_PCVITerm   = "PCVITerm";

		const string N_MotorCurrentMax = "VCVMotorCurrentMax";
		const string N_MotorCurrentMin = "VCVMotorCurrentMin";
		const string N_VCVPolarity    = "VCVPolarity";
		const string N_VCVCurrentMax   = "VCVCurrentMax";
		const string N_VCVCurrentMin   = "VCVCurrentMin";
		const string N_VCVCurrent2000BarStep   = "VCVCurrent2000BarStep";
		const string N_VCVCurrent0BarStep      = "VCVCurrent0BarStep";
		
		const string N_PumpControlMode   = "PumpControlMode";
		const string N_LowPressureThreshold = "LowPressureThreshold"; 
		const string N_LowPressureVCVCurrent = "LowPressureVCVCurrent";
		const string N_MaxPCVCurrent         = "MaxPCVCurrent";
		
		/// <summary>
		/// Runs before the first access to any member, so the properties are filled before anything
		/// reads them.
		/// </summary>
		static PressureControlData()
		{
			LoadData();
			// Hooks the application-exit event; the handler body is empty.
			Application.ApplicationExit += new EventHandler(SaveOnApplicationExit);
		}

		#region Public Data
		
		/// <summary>
		/// Each property keeps its value only in memory and reaches the file only when StoreData is
		/// called.
		/// </summary>
		public static Current MaxMotorCurrent { get; set; }
		public static double  VCVPTerm   { get; set; }
		public static double  VCVITerm   { get; set; }
		public static double  PCVPTerm   { get; set; }
		public static double  PCVITerm   { get; set; }
		
		public static Fraction MotorCurrentMax   { get; set; }
		public static Fraction MotorCurrentMin   { get; set; }
		public static uint    VCVPolarity    { get; set; }
		public static Current VCVCurrentMax   { get; set; }
		public static Current VCVCurrentMin   { get; set; }		
		public static Current VCVCurrent2000BarStep  { get; set; }		
		public static Current VCVCurrent0BarStep     { get; set; }	
		
		public static uint PumpControlMode  {get;set;}
		public static Pressure LowPressThreshold { get; set; }
		public static Current  VCVCurrentLowPress{ get; set; }
		public static Current  MaxPCVCurrent     { get; set; }
		
		#endregion Public Data
		
		/// <summary>
		/// Read the data in that is specific to Pressure Control
		/// </summary>
		public static bool LoadData()
		{
			// Saved so the finally block can put back the caller's culture whatever path the load
			// takes.
			CultureInfo TempCulture = Thread.CurrentThread.CurrentCulture;
			bool     Status = false;

			try
			{
				XmlCfgFile  CfgFile = new XmlCfgFile (ProgEnviron.PressureControlFile);
				XmlHeader   Header  = new XmlHeader();

				if (Header.Load( CfgFile ))
				{
					// Switches to the culture for the header's language, so any culture-dependent
					// parsing in the reads below follows the file.
					Thread.CurrentThread.CurrentCulture = new CultureInfo(XmlHeader.GetCulturecode(Header.CurrentLang));
					// The same part code and category are written by StoreData, so a file produced
					// by StoreData passes this check.
					if (Header.SignatureOK("A259A600", N_FileTypeID))
					{
						// When the signature fails or an exception is thrown, all properties
						// keep their previous values and false is returned.
						MaxMotorCurrent  = CfgFile.GetValue<Current>(N_MaxMotorCurrent, new Current(4.7));
						// These literal keys have the same text as N_PCVPTerm, N_PCVITerm,
						// N_VCVPTerm and N_VCVITerm, so they match what StoreData writes.
						PCVPTerm   = CfgFile.GetValue<double>("PCVPTerm", 1);
						PCVITerm   = CfgFile.GetValue<double>("PCVITerm", 0.01);
						VCVPTerm   = CfgFile.GetValue<double>("VCVPTerm", 1);
						VCVITerm   = CfgFile.GetValue<double>("VCVITerm", 0.01);
						
						MotorCurrentMax		 = CfgFile.GetValue<Fraction>(N_MotorCurrentMax, new Fraction(100, Fraction.Units.percentage));
						MotorCurrentMin		 = CfgFile.GetValue<Fraction>(N_MotorCurrentMin, new Fraction(90, Fraction.Units.percentage));
						VCVPolarity			 = CfgFile.GetValue<uint>(N_VCVPolarity,0);
						VCVCurrentMax	     = CfgFile.GetValue<Current>(N_VCVCurrentMax, new Current(0.8));
						VCVCurrentMin		 = CfgFile.GetValue<Current>(N_VCVCurrentMin, new Current(0.55));
						VCVCurrent2000BarStep = CfgFile.GetValue<Current>(N_VCVCurrent2000BarStep, new Current(0.002));
						VCVCurrent0BarStep    = CfgFile.GetValue<Current>(N_VCVCurrent0BarStep, new Current(0.003));
						
						// The second argument of each GetValue is the value used when that element
						// is absent; these must stay equal to the defaults in the no-header
						// branch.
						PumpControlMode		= CfgFile.GetValue<uint>(N_PumpControlMode, 5);
						LowPressThreshold	= CfgFile.GetValue<Pressure>(N_LowPressureThreshold, new Pressure(35));
						VCVCurrentLowPress  = CfgFile.GetValue<Current>(N_LowPressureVCVCurrent, new Current(0.65));
						MaxPCVCurrent	    = CfgFile.GetValue<Current>(N_MaxPCVCurrent, new Current(1.5));
						
						// True is returned only when the header loaded and the signature matched.
						Status = true;
					}
					else
					{
						// Shown modally, so loading (and the static constructor, on first use)
						// waits until the user dismisses it.
						ThAlertMessage Message = new ThAlertMessage(Localise.Translate("@XMLMachineSignError"), Localise.Translate("@FileError") + " : " + ProgEnviron.PressureControlFile);
						Message.BringToFront();
						Message.ShowDialog();
					}
				}
				else
				{
					// No readable header: the defaults are used and false is returned.
					MaxMotorCurrent       = new Current(4.7);
					// Same defaults as the GetValue calls above; change both places together.
					PCVPTerm              = 1;
					PCVITerm              = 0.01;
					VCVPTerm              = 1;
					VCVITerm              = 0.01;
					MotorCurrentMax       = new Fraction(100, Fraction.Units.percentage);
					MotorCurrentMin       = new Fraction(90, Fraction.Units.percentage);
					VCVPolarity           = 0;
					VCVCurrentMax         = new Current(0.8);
					VCVCurrentMin         = new Current(0.55);
					VCVCurrent2000BarStep = new Current(0.002);
					VCVCurrent0BarStep    = new Current(0.003);
					PumpControlMode       = 5;
					LowPressThreshold     = new Pressure(35);
					VCVCurrentLowPress    = new Current(0.65);
					MaxPCVCurrent         = new Current(1.5);
				}
			}
			catch (Exception e)
			{
				// Any exception from opening or reading the file is shown here, and false is
				// returned.
				ThAlertMessage Message = new ThAlertMessage(e.Message, Localise.Translate("@FileError") + " : " + ProgEnviron.PressureControlFile);
				Message.BringToFront();
				Message.ShowDialog();
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = TempCulture;
			}

			return Status;
		}
		
		/// <summary>
		/// Write the data for the Pressure Control data
		/// </summary>
		public static void StoreData()
		{
			CultureInfo TempCulture = Thread.CurrentThread.CurrentCulture;
			// With en-GB, a double such as 0.01 is written as "0.01" and never as "0,01", whatever
			// the machine's culture is.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");

			try
			{
				// plan is to write all upper and lower limits here so be read by calibration and testing
				if (File.Exists(ProgEnviron.PressureControlFile))
					File.Delete(ProgEnviron.PressureControlFile);
					
				// The file was deleted above, so this starts from an empty document instead of
				// merging with old contents.
				XmlCfgFile  CfgFile =  new XmlCfgFile (ProgEnviron.PressureControlFile);
				
				// The root element name for the new document.
				CfgFile.CreateNewDocument("Pressure_Control");	

				// header for the .xml configuration, stored after the values
				XmlHeader Header = new XmlHeader();
				// Same part code that LoadData passes to SignatureOK.
				Header.PartCode = "A259A600";
				Header.Category = N_FileTypeID;
				Header.Version  = XMLFILEVER;

				// Values with units go through ToStringTagId, and plain numbers and uints go
				// through ToString.
				CfgFile.SetValue(N_MaxMotorCurrent, MaxMotorCurrent.ToStringTagId());
				CfgFile.SetValue(N_PCVPTerm, PCVPTerm.ToString());
				CfgFile.SetValue(N_PCVITerm, PCVITerm.ToString());
				CfgFile.SetValue(N_VCVPTerm, VCVPTerm.ToString());
				CfgFile.SetValue(N_VCVITerm, VCVITerm.ToString());
				
				CfgFile.SetValue(N_MotorCurrentMax, MotorCurrentMax.ToStringTagId());
				CfgFile.SetValue(N_MotorCurrentMin, MotorCurrentMin.ToStringTagId());
				CfgFile.SetValue(N_VCVPolarity,     VCVPolarity.ToString());
				CfgFile.SetValue(N_VCVCurrentMax,    VCVCurrentMax.ToStringTagId());
				CfgFile.SetValue(N_VCVCurrentMin,    VCVCurrentMin.ToStringTagId());
				CfgFile.SetValue(N_VCVCurrent2000BarStep, VCVCurrent2000BarStep.ToStringTagId());
				CfgFile.SetValue(N_VCVCurrent0BarStep,    VCVCurrent0BarStep.ToStringTagId());
				CfgFile.SetValue(N_PumpControlMode, PumpControlMode.ToString());
				CfgFile.SetValue(N_LowPressureThreshold, LowPressThreshold.ToStringTagId());
				CfgFile.SetValue(N_LowPressureVCVCurrent, VCVCurrentLowPress.ToStringTagId());
				CfgFile.SetValue(N_MaxPCVCurrent, MaxPCVCurrent.ToStringTagId());
				
				// The header is written after all the values have been set.
				Header.Store(CfgFile);
			}
			catch (Exception e)
			{
				// Write errors are shown to the user and not passed on to the caller.
				ThAlertMessage Message = new ThAlertMessage(e.Message, Localise.Translate("@MachineFileWrtError") + " : " + ProgEnviron.PressureControlFile);
				Message.BringToFront();
				Message.ShowDialog();
			}
			finally
			{
				// Puts back the culture captured before it was forced to en-GB.
				Thread.CurrentThread.CurrentCulture = TempCulture;
			}
		}
		
		/// <summary>
		/// Declared to be called on exit, currently stores nothing
		/// </summary>
		private static void SaveOnApplicationExit(object sender, EventArgs e)
		{
		}

	}
}
