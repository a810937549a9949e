/*
 * Holds the back leak calibration settings as static properties and keeps them in an XML
 * calibration file. The static constructor fills them from the file on first use of the class.
 * LoadData reads the file only after its header signature matches this file type. It parses values
 * in the culture of the file's language and then restores the caller's culture. StoreData writes
 * them back under a fixed en-GB culture. Each time a back leak calibration is prepared, the
 * sequence copies StabilisationTime, AverageSamples and MinimumFlowLimit from here into its
 * working data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Torvomex.Library;
using System.Threading;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
    
    public static class BKLeakCalibration
    {
        const string defaultLanguage = "EN";
        const string XMLFILEVER = "1.00";
        const string N_SoftwarePartNumber = "A259A600";
        const string N_FileTypeID = "Back Leak Calibration File";
        const string N_StabilisationTime = "StabilisationTime";
        const string N_MinimumFlowLimit = "MinimumFlowLimit";
        const string N_AverageSamples = "AverageSamples";
        const string N_MaxSpillFlowValue = "MaxSpillFlowValue";


        static public Time StabilisationTime { get; set; }
        static public Flow MinimumFlowLimit { get; set; }
        static public Flow MaxSpillFlowValue { get; set; }
        static public Natural AverageSamples { get; set; }

        
        /// <summary>
        /// Runs once, the first time any member of the class is touched, so the properties are
        /// loaded before the sequence reads them. LoadData catches its own exceptions and shows a
        /// dialog instead, so a bad or missing file does not stop the type from initialising.
        /// </summary>
        static BKLeakCalibration()
        {

            LoadData();
            Application.ApplicationExit += new EventHandler(SaveOnApplicationExit);
        }

        /// <summary>
        /// Returns true only when the header loads, its signature matches and all four values are
        /// read. If the header fails to load, or the signature is rejected, none of the properties
        /// are assigned here.
        /// </summary>
        public static bool LoadData()
        {
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            bool rc = false;
            try
            {
                XmlCfgFile cfgFile =
                    new XmlCfgFile(ProgEnviron.BkLeakCalFile);
                XmlHeader header =
                        new XmlHeader();

                if (header.Load(cfgFile))
                {
                    // Switches the thread culture to the one for the file's stated language, so
                    // numbers are parsed in the format they were written in, for example with a
                    // decimal comma. The finally block restores the original culture even when an
                    // exception is thrown.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(XmlHeader.GetCulturecode(header.CurrentLang));
                    if (header.SignatureOK(N_SoftwarePartNumber,N_FileTypeID))
                    {
                        // Each read passes a fallback: 10 seconds of stabilisation, 10 mm³/s
                        // minimum flow, 10 averaged samples and 2000 mm³/s maximum spill flow.
                        StabilisationTime = cfgFile.GetValue<Time>(N_StabilisationTime, new Time(10, Time.Units.Seconds));
                        MinimumFlowLimit = cfgFile.GetValue<Flow>(N_MinimumFlowLimit, new Flow(10, 0, Flow.Units.mm3perS));
                        AverageSamples = cfgFile.GetValue<Natural>(N_AverageSamples, new Natural(10, Natural.Units.count));
                        MaxSpillFlowValue = cfgFile.GetValue<Flow>(N_MaxSpillFlowValue, new Flow(2000, 0, Flow.Units.mm3perS));                        
                        rc = true;
                    }
                    else
                    {
                        ThAlertMessage messageForm
                            = new ThAlertMessage
                            (
                                Localise.Translate("@XMLMachineSignError"),
                                Localise.Translate("@FileError") + " : " + ProgEnviron.BkLeakCalFile
                            );
                        messageForm.BringToFront();
                        messageForm.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {

                ThAlertMessage messageForm =
                    new ThAlertMessage
                    (
                        e.Message,
                        Localise.Translate("@FileError") + " : " + ProgEnviron.BkLeakCalFile
                        );
                messageForm.BringToFront();
                messageForm.ShowDialog();

            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ci;
            }

            return rc;
        }

        /// <summary>
        /// Save machine file date to sml file along with XML standard header.
        /// </summary>
        public static void StoreData()
        {

            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            // A fixed culture is used so that the stored numbers are written in one format,
            // whatever the user's regional settings are.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {


                XmlCfgFile CalFile =
                        new XmlCfgFile(ProgEnviron.BkLeakCalFile);

                // Starts a new document with a CalData root, so the file is rebuilt from the
                // current property values rather than edited in place.
                CalFile.CreateNewDocument("CalData");

                XmlHeader header =
                    new XmlHeader();

                // The part code and category must match the pair that LoadData checks with
                // SignatureOK, or the saved file would be rejected when it is next loaded.
                header.PartCode = N_SoftwarePartNumber;
                header.Category = N_FileTypeID;

                CalFile.SetValue(N_StabilisationTime, StabilisationTime.ToStringTagId());
                CalFile.SetValue(N_MinimumFlowLimit, MinimumFlowLimit.ToStringTagId(1));
                CalFile.SetValue(N_AverageSamples, AverageSamples.ToStringTagId());
                CalFile.SetValue(N_MaxSpillFlowValue, MaxSpillFlowValue.ToStringTagId(2));
                                
                    

                header.Store(CalFile);
            }
            catch (Exception e)
            {

                ThAlertMessage messageForm =
                    new ThAlertMessage
                    (
                        e.Message,
                        Localise.Translate("@MachineFileWrtError") + " : " + ProgEnviron.MachineFile
                        );
                messageForm.BringToFront();
                messageForm.ShowDialog();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ci;
            }
        }
  
        static void SaveOnApplicationExit(object sender, EventArgs e)
        {
        }

    }

}
