/*
 * Holds application-wide min/max bounds for machine and calibration parameters in static
 * properties, and moves them to and from an XML limits file. LoadData reads each Max/Min pair
 * through XPaths built by XPathMaxTag and XPathMinTag, under the culture named in the file header,
 * and assigns the properties only after the header loads and its signature matches. StoreData
 * writes the same pairs back under the en-GB culture into a new document with a fresh header. The
 * properties are shared static state, so they must be assigned, normally by a successful LoadData,
 * before StoreData reads them. Both methods restore the caller's thread culture and report
 * failures through a modal alert.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using Torvomex.Library;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
    /// <summary>
    /// A static class to contain data for for Limits
    /// This data is stored in an XmlFile <see cref="Torvomex.Library.XmlCfgFile"/>
    /// 
    /// This class is used to limit certain parameter ranges
    /// </summary>
    public static class MachineLimits
    {
        /// <summary>
        /// File version
        /// </summary>
        const string N_XMLFILEVER = "1.00";
        /// <summary>
        /// File type ID
        /// </summary>
        const string N_FileTypeID = "Limits File";

        /// <summary>
        /// Used twice in LoadData: as the fallback upper pressure-demand bound, and as a ceiling
        /// that any larger upper bound read from the file is pulled down to.
        /// </summary>
        const double MaxPressDnmd = 285.0;

        #region Public data
        /// <summary>Property for Maximum MotorCurrent</summary>
        public static SIBounds<Current> MotorCurrentLimits { get; set; }
        /// <summary>Property for Maximum PressureDmnd</summary>
        public static SIBounds<Pressure> PressureDmndLimits { get; set; }
        /// <summary>Property for Maximum Speed</summary>
        public static SIBounds<EventRate> SpeedLimits { get; set; }
        /// <summary>Property for Maximum PulseWidth</summary>
        public static SIBounds<Time> PulseWidthLimits { get; set; }
        /// <summary>Property for Maximum Duration</summary>
        public static SIBounds<Time> DurationLimits { get; set; }
        /// <summary>Property for Maximum Pressure</summary>
        public static SIBounds<Pressure> PressureLimits { get; set; }
        /// <summary>Property for Maximum Response</summary>
        public static SIBounds<Time> ResponseLimits { get; set; }
        /// <summary>Property for Maximum Resistance</summary>
        public static SIBounds<Resistance> ResistanceLimits { get; set; }
        /// <summary>Property for Maximum Inductance</summary>
        public static SIBounds<Inductance> InductanceLimits { get; set; }
        /// <summary>Property for Maximum Capacitance</summary>
        public static SIBounds<Capacitance> CapacitanceLimits { get; set; }
        /// <summary>Property for Maximum Quantity</summary>
        public static SIBounds<Delivery> QuantityLimits { get; set; }
        /// <summary>Property for Maximum BackLeakFlow</summary>
        public static SIBounds<Flow> BKLeakFlowLimits { get; set; }
        /// <summary>Property for Maximum Tank</summary>
        public static SIBounds<Volume> TankLimits { get; set; }
        /// <summary>Property for Maximum BackLeakFlow Calibration reading</summary>
        public static SIBounds<Pressure> BKLeakFlowCalLimits { get; set; }
        /// <summary>Property for Maximum Rail Pressure for calibration</summary>
        public static SIBounds<Pressure> RailPressureCalLimits { get; set; }           
        
        /// <summary>Property for Maximum DAQ count</summary>
        public static SIBounds<Natural> DAQCountLimits { get; set; }
        /// <summary>Property for Maximum threshold to force iArt pressure = 0</summary>
        public static SIBounds<Current> PCVZeroThresholdLimits { get; set; }       
        /// <summary>Property for Maximum iArt offset cal limits</summary>
        public static SIBounds<Pressure> iArtOffsetCalLimits { get; set; }
        /// <summary>Property for Maximum iArt slope cal limits</summary>
        public static SIBounds<double> iArtSlopeCalLimits { get; set; }   

        /// <summary>Property for Maximum PressureGainCal</summary>
        public static SIBounds<double> PressureGainCal { get; set; }
        /// <summary>Property for Maximum PressureOffsetCal</summary>
        public static SIBounds<Pressure> PressureOffsetCal { get; set; }
        /// <summary>Property for Maximum PumpOutput flow calibration limits</summary>
        public static SIBounds<Flow> PumpOutputFlowCal { get; set; }
        /// <summary>Property for Maximum TankGainCal</summary>
        public static SIBounds<double> TankGainCal { get; set; }
        /// <summary>Property for Maximum TankOffsetCal</summary>
        public static SIBounds<Volume> TankOffsetCal { get; set; } 
        #endregion        

        #region Fields for display resolution control
        /// <summary>
        /// Each of these is passed to ToStringTagId when the matching bound is written in
        /// StoreData; both Max and Min of a pair use the same constant. Changing one alters only
        /// the written text for that quantity, not the value held in memory.
        /// </summary>
        const int DPresDP = 0;
        const int SpeedDP = 0;
        const int PWDP = 0;
        const int DurDP = 0;
        const int PWidthDP = 0;
        const int PressDP = 0;
        const int RespDP = 0;
        /// <summary>
        /// Resistance, inductance, capacitance, quantity, back-leak flow and tank values are
        /// written with 2, while pressures, speeds and times use 0.
        /// </summary>
        const int ResisDP = 2;
        const int IndDP = 2;
        const int CapDP = 2;
        const int QuanDP = 2;
        const int BLeakDP = 2;
        const int TankDP = 2;
        const int BkLeakFlowCalDP = 2;
        /// <summary>
        /// Rail pressure calibration uses 0 like the other pressures, whereas back-leak flow
        /// calibration, also a Pressure, uses 2.
        /// </summary>
        const int RailPressureCalDP = 0;
        const int MotorLimitsDP = 2;
        const int DAQCountDP = 0;
        /// <summary>
        /// PCV zero threshold is the only bound written with 3; its fallback upper bound of 0.12 A
        /// would not survive a coarser setting.
        /// </summary>
        const int PCVThDP = 3;
        /// <summary>
        /// The iArt offset is written with this constant through ToStringTagId, while the iArt
        /// slope is a plain double and is formatted with its own format string in StoreData
        /// instead.
        /// </summary>
        const int iArtOffsetCalDP = 0;
        const int iArtSlopeCalDP = 0; 
        #endregion

        #region Constants for the XML tags
        /// <summary>
        /// Tag constants are joined into XPath expressions by XPathMaxTag and XPathMinTag; every
        /// parameter tag must be unique under Limits, since the same string is used for both
        /// reading and writing its pair.
        /// </summary>
        const string N_RootTag = "//MachineLimits";
        /// <summary>
        /// Starts with a slash, and the builders also insert one before it, so the joined path
        /// contains a double slash at this point.
        /// </summary>
        const string N_LimitsTag = "/Limits";
        /// <summary>
        /// Max and Min are the leaf element names holding the upper and lower bound of each
        /// parameter.
        /// </summary>
        const string N_MaxTag = "/Max";
        const string N_MinTag = "/Min";
        const string N_PressureDmnd = "/PressureDmnd";
        const string N_InjSpeed = "/InjSpeed";
        const string N_PulseWidth = "/PulseWidth";
        const string N_Duration = "/Duration";
        const string N_Resistance = "/Resistance";
        const string N_Inductance = "/Inductance";
        const string N_Capacitance = "/Capacitance";
        const string N_Pressure = "/Pressure";
        const string N_Response = "/Response";
        const string N_Quantity = "/Quantity";
        const string N_BKLeakFlow = "/BKLeakFlow";
        const string N_TankLevel = "/TankLevel";
        /// <summary>
        /// The calibration tag names differ from their property names, so a renamed tag would stop
        /// LoadData finding values written by an earlier StoreData.
        /// </summary>
        const string N_BKLeakFlowCal = "/BackLeakFlowCalibration";
        const string N_RailPressureCal= "/RailPressureCalibration";
        const string N_MotorCurrent = "/MotorCurrent";
        const string N_DAQCount = "/DAQCount";
        const string N_PCVZeroThreshold = "/PCVZeroThreshold";
        const string N_iArtSlope = "/iArtSlope";
        const string N_iArtOffset = "/iArtOffset";
        const string N_PressureGainCal = "/PressureGainCal";
        const string N_PressureOffsetCal = "/PressureOffsetCal";
        const string N_PumpOutputFlowCal = "/PumpOutputFlowCal";
        const string N_TankGainCal = "/TankGainCal";
        const string N_TankOffsetCal = "/TankOffsetCal"; 
        #endregion    

        /// <summary>
        /// Registers the application exit handler
        /// </summary>
        static MachineLimits()
        {
            // Hooks the application's exit event once, when the class is first touched, since a
            // static constructor runs a single time per application domain.
            Application.ApplicationExit += new EventHandler(SaveOnApplicationExit);
        }

        /// <summary>
        ///  Loads Data Inspector Limits from an XML file.
        /// </summary>
        public static bool LoadData()
        {
            // Saves the thread's culture before anything changes it, so the finally block can put
            // it back on every path, including an exception.
            CultureInfo NewLocale = Thread.CurrentThread.CurrentCulture;
            // Remains false on every path except the one that assigns all properties, so the
            // caller can tell a full load from any failure.
            bool OK = false;
            try
            {
                // Reads from ProgEnviron.LimitsFile, the same path StoreData writes to, so a store
                // followed by a load round-trips the values.
                XmlCfgFile FCfg = new XmlCfgFile(ProgEnviron.LimitsFile);
                XmlHeader hdrDataInspect = new XmlHeader();
                // If the header cannot be loaded, the whole block is skipped: no property is
                // assigned, no alert is shown, and LoadData returns false.
                if (hdrDataInspect.Load(FCfg))
                {
                    // Switches the thread culture to the language recorded in the header, so
                    // numbers in the file are parsed with that culture's separators; an unknown
                    // culture name makes the CultureInfo constructor throw, which the catch block
                    // reports.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(XmlHeader.GetCulturecode(hdrDataInspect.CurrentLang));

                    // The same part-code literal and file type ID are written by StoreData, so
                    // only files with that pair are accepted. Each bound below is built as
                    // SIBounds(upper, lower), the upper bound from the Max tag and the lower from
                    // Min, with a literal fallback passed to GetValue; for example, motor current
                    // gets 7.1 A over 0 A. An exception part way through leaves earlier properties
                    // assigned and later ones holding their previous values.
                    if (hdrDataInspect.SignatureOK("A259A600", N_FileTypeID))
                    {
                        //Motor current limits
                        MotorCurrentLimits = new SIBounds<Current>(FCfg.GetValue<Current>(XPathMaxTag(N_MotorCurrent), new Current(7.1, Current.Units.Amps)), FCfg.GetValue<Current>(XPathMinTag(N_MotorCurrent), new Current(0, Current.Units.Amps)));

                        //Pressure Demand limits
                        PressureDmndLimits = new SIBounds<Pressure>(FCfg.GetValue<Pressure>(XPathMaxTag(N_PressureDmnd), new Pressure(MaxPressDnmd, Pressure.Units.bar)), FCfg.GetValue<Pressure>(XPathMinTag(N_PressureDmnd), new Pressure(0, Pressure.Units.bar)));
                        // The comparison is made in bar, so an upper bound stored in another
                        // pressure unit is converted first. For example, a file value of 300 bar
                        // exceeds 285 and is set to 285 bar, while 250 bar is kept as read.
                        if (PressureDmndLimits.Upper.GetValueAs(Pressure.Units.bar) > MaxPressDnmd)
                        {
                            // Only the upper bound is capped; the lower bound is taken from the
                            // file as read.
                            PressureDmndLimits.Upper.SetValueTo(MaxPressDnmd, Pressure.Units.bar);
                        }
                        
                        //Speed(inj speed) limits
                        SpeedLimits = new SIBounds<EventRate>(FCfg.GetValue<EventRate>(XPathMaxTag(N_InjSpeed), new EventRate(1300, EventRate.Units.ipm)), FCfg.GetValue<EventRate>(XPathMinTag(N_InjSpeed), new EventRate(120, EventRate.Units.ipm)));

                        //Pulse width limits
                        PulseWidthLimits = new SIBounds<Time>(FCfg.GetValue<Time>(XPathMaxTag(N_PulseWidth), new Time(4000, Time.Units.MicroSeconds)), FCfg.GetValue<Time>(XPathMinTag(N_PulseWidth), new Time(100, Time.Units.MicroSeconds)));

                        //Duration Limits
                        DurationLimits = new SIBounds<Time>(FCfg.GetValue<Time>(XPathMaxTag(N_Duration), new Time(99999, Time.Units.Milliseconds)), FCfg.GetValue<Time>(XPathMinTag(N_Duration), new Time(0, Time.Units.Milliseconds)));

                        //Resistance Limits
                        ResistanceLimits = new SIBounds<Resistance>(FCfg.GetValue<Resistance>(XPathMaxTag(N_Resistance), new Resistance(5, Resistance.Units.ohms)), FCfg.GetValue<Resistance>(XPathMinTag(N_Resistance), new Resistance(0, Resistance.Units.ohms)));

                        //Inductance Limits
                        InductanceLimits = new SIBounds<Inductance>(FCfg.GetValue<Inductance>(XPathMaxTag(N_Inductance), new Inductance(50, Inductance.Units.milliHenry)), FCfg.GetValue<Inductance>(XPathMinTag(N_Inductance), new Inductance(0, Inductance.Units.milliHenry)));

                        //Capacitance Limits
                        CapacitanceLimits = new SIBounds<Capacitance>(FCfg.GetValue<Capacitance>(XPathMaxTag(N_Capacitance), new Capacitance(1000, Capacitance.Units.microFarad)), FCfg.GetValue<Capacitance>(XPathMinTag(N_Capacitance), new Capacitance(0, Capacitance.Units.microFarad)));

                        //Pressure Limits
                        PressureLimits = new SIBounds<Pressure>(FCfg.GetValue<Pressure>(XPathMaxTag(N_Pressure), new Pressure(2000, Pressure.Units.bar)), FCfg.GetValue<Pressure>(XPathMinTag(N_Pressure), new Pressure(0, Pressure.Units.bar)));

                        //Response Limits
                        ResponseLimits = new SIBounds<Time>(FCfg.GetValue<Time>(XPathMaxTag(N_Response), new Time(99999, Time.Units.MicroSeconds)), FCfg.GetValue<Time>(XPathMinTag(N_Response), new Time(0, Time.Units.MicroSeconds)));

                        //Quantity Limits
                        QuantityLimits = new SIBounds<Delivery>(FCfg.GetValue<Delivery>(XPathMaxTag(N_Quantity), new Delivery(400, 0, Delivery.Units.mm3perst)), FCfg.GetValue<Delivery>(XPathMinTag(N_Quantity), new Delivery(0, 0, Delivery.Units.mm3perst)));

                        //B/K Leak Flow Limits
                        BKLeakFlowLimits = new SIBounds<Flow>(FCfg.GetValue<Flow>(XPathMaxTag(N_BKLeakFlow), new Flow(150, 0, Flow.Units.ccperMin)), FCfg.GetValue<Flow>(XPathMinTag(N_BKLeakFlow), new Flow(0, 0, Flow.Units.ccperMin)));

                        //Tank Limits
                        TankLimits = new SIBounds<Volume>(FCfg.GetValue<Volume>(XPathMaxTag(N_TankLevel), new Volume(9.5, Volume.Units.Litre)), FCfg.GetValue<Volume>(XPathMinTag(N_TankLevel), new Volume(5, Volume.Units.Litre)));
                        
                        //B/K Leak Flow Calibration limits
                        BKLeakFlowCalLimits = new SIBounds<Pressure>(FCfg.GetValue<Pressure>(XPathMaxTag(N_BKLeakFlowCal), new Pressure(25.020, Pressure.Units.mbar)), FCfg.GetValue<Pressure>(XPathMinTag(N_BKLeakFlowCal), new Pressure(0, Pressure.Units.mbar)));

                        //Rail pressure calibration limits
                        RailPressureCalLimits = new SIBounds<Pressure>(FCfg.GetValue<Pressure>(XPathMaxTag(N_RailPressureCal), new Pressure(230, Pressure.Units.bar)), FCfg.GetValue<Pressure>(XPathMinTag(N_RailPressureCal), new Pressure(60, Pressure.Units.bar)));

                        //DAQCount Limits
                        DAQCountLimits = new SIBounds<Natural>(FCfg.GetValue<Natural>(XPathMaxTag(N_DAQCount), new Natural(1000, Natural.Units.count)), FCfg.GetValue<Natural>(XPathMinTag(N_DAQCount), new Natural(1, Natural.Units.count)));

                        //PCV Zero Threshold Limits
                        PCVZeroThresholdLimits = new SIBounds<Current>(FCfg.GetValue<Current>(XPathMaxTag(N_PCVZeroThreshold), new Current(0.12, Current.Units.Amps)), FCfg.GetValue<Current>(XPathMinTag(N_PCVZeroThreshold), new Current(0, Current.Units.Amps)));
                        
                        //iArt Offset Calibration Limits
                        iArtOffsetCalLimits = new SIBounds<Pressure>(FCfg.GetValue<Pressure>(XPathMaxTag(N_iArtOffset), new Pressure(2000, Pressure.Units.bar)), FCfg.GetValue<Pressure>(XPathMinTag(N_iArtOffset), new Pressure(0, Pressure.Units.bar)));

                        //iArt Slope Calibration Limits
                        iArtSlopeCalLimits = new SIBounds<double>(FCfg.GetValue<double>(XPathMaxTag(N_iArtSlope), 2000), FCfg.GetValue<double>(XPathMinTag(N_iArtSlope), 1));

                        //Pressure Gain Calibration Limits
                        PressureGainCal = new SIBounds<double>(FCfg.GetValue<double>(XPathMaxTag(N_PressureGainCal), 135), FCfg.GetValue<double>(XPathMinTag(N_PressureGainCal), 131));

                        //Pressure Offset Calibration Limits
                        PressureOffsetCal = new SIBounds<Pressure>(FCfg.GetValue<Pressure>(XPathMaxTag(N_PressureOffsetCal), new Pressure(1.250, Pressure.Units.bar)), FCfg.GetValue<Pressure>(XPathMinTag(N_PressureOffsetCal), new Pressure(0.750, Pressure.Units.bar)));
                        
                        //Pump Output flow Calibration limits
                        PumpOutputFlowCal = new SIBounds<Flow>(FCfg.GetValue<Flow>(XPathMaxTag(N_PumpOutputFlowCal), new Flow(2010, 0, Flow.Units.mm3perS)), FCfg.GetValue<Flow>(XPathMinTag(N_PumpOutputFlowCal), new Flow(1930, 0, Flow.Units.mm3perS)));

                        //Tank Gain Calibration
                        TankGainCal = new SIBounds<double>(FCfg.GetValue<double>(XPathMaxTag(N_TankGainCal), -35), FCfg.GetValue<double>(XPathMinTag(N_TankGainCal), -45));

                        //Tank Offset Limits
                        TankOffsetCal = new SIBounds<Volume>(FCfg.GetValue<Volume>(XPathMaxTag(N_TankOffsetCal), new Volume(1.250, Volume.Units.Litre)), FCfg.GetValue<Volume>(XPathMinTag(N_TankOffsetCal), new Volume(1.0, Volume.Units.Litre)));
                        
                        // Reached only after every property has been assigned, making this the
                        // single path that returns true.
                        OK = true;
                    }
                    else
                    {
                        // A signature mismatch shows a modal alert with the translated signature
                        // error; ShowDialog blocks until it is closed, then LoadData returns false
                        // with no property changed.
                        ThAlertMessage AlertMessage = new ThAlertMessage(Localise.Translate("@XMLMachineSignError"), Localise.Translate("@FileError") + " : " + ProgEnviron.MachineFile);
                        AlertMessage.BringToFront();
                        AlertMessage.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while reading or parsing is shown as its message in a modal
                // alert instead of reaching the caller, who sees only the false result.
                ThAlertMessage AlertMessage = new ThAlertMessage(ex.Message, Localise.Translate("@FileError") + " : " + ProgEnviron.MachineFile);
                AlertMessage.BringToFront();
                AlertMessage.ShowDialog();
            }
            finally
            {
                // Restores the saved culture whether the load succeeded, failed the signature
                // check or threw, since the culture change is thread-wide and would otherwise
                // affect later formatting on this thread.
                Thread.CurrentThread.CurrentCulture = NewLocale;
            }
            // True only when the header loaded, the signature matched and all properties were
            // assigned without an exception.
            return OK;
        }

        /// <summary>
        /// Stores Machine Limits to an XML file
        /// </summary>
        public static void StoreData()
        {
            // Keeps the caller's culture so the finally block can restore it after the forced
            // en-GB formatting below.
            CultureInfo NewLocale = Thread.CurrentThread.CurrentCulture;
            // Forcing en-GB makes every value below use a dot as the decimal separator, whatever
            // the user's locale; the culture recorded in the header at load time decides how those
            // strings are parsed back.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                XmlCfgFile FCfg = new XmlCfgFile(ProgEnviron.LimitsFile);
                // Starts a fresh document with a MachineLimits root, so nothing from the existing
                // file is carried over; every tag must be written again below.
                FCfg.CreateNewDocument("MachineLimits");
                XmlHeader hdrDataInspect = new XmlHeader();
                // These header fields must match what LoadData checks in SignatureOK, or the saved
                // file will be rejected on the next load.
                hdrDataInspect.PartCode = "A259A600";
                hdrDataInspect.Category = N_FileTypeID;
                hdrDataInspect.Version = N_XMLFILEVER;
     
                // Every pair writes Upper to the Max tag and Lower to the Min tag. If a property
                // has not been assigned, reading Upper throws, the catch block shows an alert, and
                // the remaining tags are not written.
                FCfg.SetValue(XPathMaxTag(N_MotorCurrent), MotorCurrentLimits.Upper.ToStringTagId(MotorLimitsDP));
                FCfg.SetValue(XPathMinTag(N_MotorCurrent), MotorCurrentLimits.Lower.ToStringTagId(MotorLimitsDP));

                // Pressure demand uses PressDP rather than DPresDP, so both pressure pairs are
                // written with the same setting.
                FCfg.SetValue(XPathMaxTag(N_PressureDmnd), PressureDmndLimits.Upper.ToStringTagId(PressDP));
                FCfg.SetValue(XPathMinTag(N_PressureDmnd), PressureDmndLimits.Lower.ToStringTagId(PressDP));

                FCfg.SetValue(XPathMaxTag(N_InjSpeed), SpeedLimits.Upper.ToStringTagId(SpeedDP));
                FCfg.SetValue(XPathMinTag(N_InjSpeed), SpeedLimits.Lower.ToStringTagId(SpeedDP));

                FCfg.SetValue(XPathMaxTag(N_PulseWidth), PulseWidthLimits.Upper.ToStringTagId(PWDP));
                FCfg.SetValue(XPathMinTag(N_PulseWidth), PulseWidthLimits.Lower.ToStringTagId(PWDP));

                FCfg.SetValue(XPathMaxTag(N_Duration), DurationLimits.Upper.ToStringTagId(DurDP));
                FCfg.SetValue(XPathMinTag(N_Duration), DurationLimits.Lower.ToStringTagId(DurDP));

                FCfg.SetValue(XPathMaxTag(N_Resistance), ResistanceLimits.Upper.ToStringTagId(ResisDP));
                FCfg.SetValue(XPathMinTag(N_Resistance), ResistanceLimits.Lower.ToStringTagId(ResisDP));

                FCfg.SetValue(XPathMaxTag(N_Inductance), InductanceLimits.Upper.ToStringTagId(IndDP));
                FCfg.SetValue(XPathMinTag(N_Inductance), InductanceLimits.Lower.ToStringTagId(IndDP));

                FCfg.SetValue(XPathMaxTag(N_Capacitance), CapacitanceLimits.Upper.ToStringTagId(CapDP));
                FCfg.SetValue(XPathMinTag(N_Capacitance), CapacitanceLimits.Lower.ToStringTagId(CapDP));
                
                // Shares PressDP with pressure demand, so changing that constant affects both the
                // demand and general pressure limits.
                FCfg.SetValue(XPathMaxTag(N_Pressure), PressureLimits.Upper.ToStringTagId(PressDP));
                FCfg.SetValue(XPathMinTag(N_Pressure), PressureLimits.Lower.ToStringTagId(PressDP));

                FCfg.SetValue(XPathMaxTag(N_Response), ResponseLimits.Upper.ToStringTagId(RespDP));
                FCfg.SetValue(XPathMinTag(N_Response), ResponseLimits.Lower.ToStringTagId(RespDP));

                FCfg.SetValue(XPathMaxTag(N_Quantity), QuantityLimits.Upper.ToStringTagId(QuanDP));
                FCfg.SetValue(XPathMinTag(N_Quantity), QuantityLimits.Lower.ToStringTagId(QuanDP));

                FCfg.SetValue(XPathMaxTag(N_BKLeakFlow), BKLeakFlowLimits.Upper.ToStringTagId(BLeakDP));
                FCfg.SetValue(XPathMinTag(N_BKLeakFlow), BKLeakFlowLimits.Lower.ToStringTagId(BLeakDP));
                
                FCfg.SetValue(XPathMaxTag(N_TankLevel), TankLimits.Upper.ToStringTagId(TankDP));
                FCfg.SetValue(XPathMinTag(N_TankLevel), TankLimits.Lower.ToStringTagId(TankDP));

                FCfg.SetValue(XPathMaxTag(N_BKLeakFlowCal), BKLeakFlowCalLimits.Upper.ToStringTagId(BkLeakFlowCalDP));
                FCfg.SetValue(XPathMinTag(N_BKLeakFlowCal), BKLeakFlowCalLimits.Lower.ToStringTagId(BkLeakFlowCalDP));
                
                FCfg.SetValue(XPathMaxTag(N_RailPressureCal), RailPressureCalLimits.Upper.ToStringTagId(RailPressureCalDP));
                FCfg.SetValue(XPathMinTag(N_RailPressureCal), RailPressureCalLimits.Lower.ToStringTagId(RailPressureCalDP));

                FCfg.SetValue(XPathMaxTag(N_DAQCount), DAQCountLimits.Upper.ToStringTagId(DAQCountDP));
                FCfg.SetValue(XPathMinTag(N_DAQCount), DAQCountLimits.Lower.ToStringTagId(DAQCountDP));

                FCfg.SetValue(XPathMaxTag(N_PCVZeroThreshold), PCVZeroThresholdLimits.Upper.ToStringTagId(PCVThDP));
                FCfg.SetValue(XPathMinTag(N_PCVZeroThreshold), PCVZeroThresholdLimits.Lower.ToStringTagId(PCVThDP));

                FCfg.SetValue(XPathMaxTag(N_iArtOffset), iArtOffsetCalLimits.Upper.ToStringTagId(iArtOffsetCalDP));
                FCfg.SetValue(XPathMinTag(N_iArtOffset), iArtOffsetCalLimits.Lower.ToStringTagId(iArtOffsetCalDP));

                // iArt slope bounds are plain doubles formatted with at least one and at most four
                // decimals; for example, the fallback 2000 becomes "2000.0" and 1.23456 becomes
                // "1.2346".
                FCfg.SetValue(XPathMaxTag(N_iArtSlope), iArtSlopeCalLimits.Upper.ToString("#0.0###"));
                FCfg.SetValue(XPathMinTag(N_iArtSlope), iArtSlopeCalLimits.Lower.ToString("#0.0###"));
                   

                // Gain bounds are doubles written with one or two decimals; for example, 131
                // becomes "131.0" and 134.567 becomes "134.57".
                FCfg.SetValue(XPathMaxTag(N_PressureGainCal), PressureGainCal.Upper.ToString("#0.0#"));
                FCfg.SetValue(XPathMinTag(N_PressureGainCal), PressureGainCal.Lower.ToString("#0.0#"));

                // The same format string is handed to the Pressure quantity's own ToString, so the
                // written text depends on how that type formats its value.
                FCfg.SetValue(XPathMaxTag(N_PressureOffsetCal), PressureOffsetCal.Upper.ToString("#0.0#"));
                FCfg.SetValue(XPathMinTag(N_PressureOffsetCal), PressureOffsetCal.Lower.ToString("#0.0#"));

                // The format string goes to the Flow quantity's ToString; for the double-based
                // pairs, "#0" would give whole numbers, e.g. 1930.4 as "1930".
                FCfg.SetValue(XPathMaxTag(N_PumpOutputFlowCal), PumpOutputFlowCal.Upper.ToString("#0"));
                FCfg.SetValue(XPathMinTag(N_PumpOutputFlowCal), PumpOutputFlowCal.Lower.ToString("#0"));

                // Tank gain bounds are negative by default; for example, -35 becomes "-35.0" and
                // -45 becomes "-45.0", and Upper (-35) stays the larger of the pair.
                FCfg.SetValue(XPathMaxTag(N_TankGainCal), TankGainCal.Upper.ToString("#0.0#"));
                FCfg.SetValue(XPathMinTag(N_TankGainCal), TankGainCal.Lower.ToString("#0.0#"));

                FCfg.SetValue(XPathMaxTag(N_TankOffsetCal), TankOffsetCal.Upper.ToString("#0.0#"));
                FCfg.SetValue(XPathMinTag(N_TankOffsetCal), TankOffsetCal.Lower.ToString("#0.0#"));
                
                // Adds the header with the part code, category and version set above to the
                // document, and it is the last step in the try block, after all the value tags.
                hdrDataInspect.Store(FCfg);
            }
            
            catch (Exception ex)
            {
                // Any exception, including a property that has not been assigned, is shown as its
                // message in a modal alert; StoreData returns normally, so the caller is not told
                // that the write stopped.
                ThAlertMessage AlertMessage = new ThAlertMessage(ex.Message, Localise.Translate("@MachineFileWrtError") + " : " + ProgEnviron.MachineFile);
                AlertMessage.BringToFront();
                AlertMessage.ShowDialog();
            }
            finally
            {
                // Restores the caller's culture on every path, so the forced en-GB setting never
                // outlives the store.
                Thread.CurrentThread.CurrentCulture = NewLocale;
            }
        }

        /// <summary>
        /// Gets XPath Name for Max Tag
        /// </summary>
        /// <param name="ParamTag">Machine Parameter</param>
        /// <returns>Max Tag</returns>
        static string XPathMaxTag(string ParamTag)
        {
            // Example: for N_MotorCurrent this returns
            // "//MachineLimits//Limits/MotorCurrent[1]/Max". In XPath the leading double slash
            // finds a MachineLimits element at any depth, and [1] picks the first element of that
            // name under each Limits.
            return (N_RootTag + "/" + N_LimitsTag + ParamTag + "[1]" + N_MaxTag);
        }

        /// <summary>
        /// Gets XPath Name for Min Tag
        /// </summary>
        /// <param name="ParamTag">Machine Parameter</param>
        /// <returns>Min Tag</returns>
        static string XPathMinTag(string ParamTag)
        {
            // Mirrors XPathMaxTag except for the last step; for N_TankLevel this returns
            // "//MachineLimits//Limits/TankLevel[1]/Min".
            return (N_RootTag + "/" + N_LimitsTag + ParamTag + "[1]" + N_MinTag);
        }

        /// <summary>
        /// Handler for program exit; does nothing
        /// </summary>
        static void SaveOnApplicationExit(object sender, EventArgs e)
        {
        }
    }
}
