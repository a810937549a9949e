/*
 * Holds the machine-wide settings as static properties, filled from the machine XML file by the
 * static constructor before any of them is first used. LoadData reads the file only after the
 * header's part number and file type match the constants here, and falls back to a default for
 * each key that is absent. StoreData writes every property back under the same key names, with the
 * header fields LoadData checks. Both methods switch the thread culture while they run and restore
 * it in finally. Failures appear as modal warning dialogs instead of exceptions.
 */
using System;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;

namespace HEUI180
{
    public static class Machineinfo
    {
        /// <summary>
        /// Not referenced by the shown code.
        /// </summary>
        private const string defaultLanguage = "EN";
        private const string N_XMLFILEVER    = "1.00";
        private const string N_SoftwarePartNumber = "A259A600";

        /// <summary>
        /// Together with N_SoftwarePartNumber this forms the signature that LoadData requires and
        /// StoreData writes.
        /// </summary>
        private const string N_FileTypeID  = "Settings File";
        
        /// <summary>
        /// Key names shared by LoadData and StoreData, so renaming one changes both the read and
        /// the write.
        /// </summary>
        private const string N_IPAddress   = "IPAddress";
        private const string N_NetPort     = "NetPort";
        private const string N_LogACB3     = "ACB3Logging";     // Determines whether comms are logged by default
        private const string N_ElectricalDuration   = "ElectricalTestTime"; // Time for which Electrical Test is run
        private const string N_ServicePeriod = "ServicePeriod";
        private const string N_RollingAvDeliveryPoints = "RollingAvDeliveryPoints";
        private const string N_RollingAvBKLeakPoints = "RollingAvBKLeakPoints";
        private const string N_RollingAvResponsePoints = "RollingAvResponsePoints";
        private const string N_RollingAvPressurePoints = "RollingAvPressurePoints";
        
        public static string IPAddress    { get; set; }
        public static int    NetPort      { get; set; }
        public static bool   LogACB3Coms  { get; set; }
        public static Time   ElectricalDuration { get; set; }
        public static Time   ServicePeriod { get; set; }
        public static int    RollingAvDeliveryPoints { get; set; }
        public static int    RollingAvBKLeakPoints { get; set; }
        public static int    RollingAvResponsePoints { get; set; }
        public static int    RollingAvPressurePoints { get; set; }
        
        //-------------------------------------------------
        static Machineinfo()
        {
            // Runs on first access to any member, so a missing or bad file can pop up a dialog at
            // that moment.
            LoadData();
            System.Windows.Forms.Application.ApplicationExit += new EventHandler(SaveOnApplicationExit);
        }
        
        //-------------------------------------------------
        public static bool LoadData()
        {
            // Captured first so the finally block can put it back whatever path the method leaves
            // by.
            System.Globalization.CultureInfo currCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            bool    initialised = false;

            try
            {
                XmlCfgFile doc = new XmlCfgFile(ProgEnviron.MachineFile);

                XmlHeader fileDetails = new XmlHeader();
                // If the header does not load, no dialog is shown, false is returned and the
                // properties are left unchanged.
                if (fileDetails.Load(doc))
                {
                    // Configure to appropriate language code
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(XmlHeader.GetCulturecode(fileDetails.CurrentLang));

                    // A file whose part number or file type differs is rejected whole; no key from
                    // it is read.
                    if (fileDetails.SignatureOK(N_SoftwarePartNumber, N_FileTypeID))
                    {
                        IPAddress = doc.GetValue<string>(N_IPAddress, "192.168.42.16");

                        NetPort        = doc.GetValue<int>(N_NetPort, 10001);
                        LogACB3Coms    = doc.GetValue<bool>(N_LogACB3, true);
                        ElectricalDuration   = doc.GetValue<Time>(N_ElectricalDuration, new Time(15, Time.Units.Minutes));
                        // A stored duration of zero or less, for example 0 or -5 minutes, is
                        // replaced by the 15 minute default; a missing key already yields 15
                        // minutes.
                        if(ElectricalDuration <= new Time(0, Time.Units.Minutes))
                        {
                            ElectricalDuration = new Time(15, Time.Units.Minutes);
                        }
                        // Same guard as above: a non-positive period becomes 500 hours.
                        ServicePeriod = doc.GetValue<Time>(N_ServicePeriod, new Time(500, Time.Units.Hours));
                        if(ServicePeriod <= new Time(0, Time.Units.Hours))
                        {
                            ServicePeriod = new Time(500, Time.Units.Hours);
                        }
                        // The rolling-average counts are not range-checked, so a zero or negative
                        // value in the file is kept as is.
                        RollingAvDeliveryPoints = doc.GetValue<int>(N_RollingAvDeliveryPoints, 5);
                        RollingAvBKLeakPoints  = doc.GetValue<int>(N_RollingAvBKLeakPoints, 10);
                        RollingAvResponsePoints = doc.GetValue<int>(N_RollingAvResponsePoints, 10);
                        RollingAvPressurePoints = doc.GetValue<int>(N_RollingAvPressurePoints, 10);
                        
                        // Reached only when every value above was read without an exception.
                        initialised = true;
                    }
                    else
                    {
                        ThAlertMessage msg = new ThAlertMessage(Localise.Translate("@XMLMachineSignError"),
                            Localise.Translate("@FileError") + " : " + ProgEnviron.MachineFile, null, 0, ThAlertMessage.MessageIcon.Warning);
                        msg.BringToFront();
                        msg.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the load with false, but properties assigned before the
                // failing read keep their new values.
                ThAlertMessage msg = new ThAlertMessage(ex.Message,
                                                    Localise.Translate("@FileError") + " : " + ProgEnviron.MachineFile,
                                                    null, 0, ThAlertMessage.MessageIcon.Warning);
                msg.BringToFront();
                msg.ShowDialog();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currCulture;
            }
            return initialised;
        }

        //-------------------------------------------------
        public static void StoreData()
        {
            System.Globalization.CultureInfo currCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // A fixed culture makes the written text independent of the culture active when
            // StoreData is called.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");

            try
            {
                XmlCfgFile doc = new XmlCfgFile(ProgEnviron.MachineFile);
                // Starts a fresh document, so only the keys set below end up in it.
                doc.CreateNewDocument("MachineSettings");

                XmlHeader fileDetails = new XmlHeader();
                // These header values are the ones SignatureOK checks in LoadData, so a file
                // written here passes that check.
                fileDetails.PartCode = N_SoftwarePartNumber;
                fileDetails.Category = N_FileTypeID;
                fileDetails.Version = N_XMLFILEVER;

                doc.SetValue(N_IPAddress,      IPAddress);
                doc.SetValue(N_NetPort,        NetPort.ToString());
                doc.SetValue(N_LogACB3,        LogACB3Coms.ToString());
                // Time values are written with ToStringTagId, which is the form GetValue<Time>
                // reads back in LoadData.
                doc.SetValue(N_ElectricalDuration,   ElectricalDuration.ToStringTagId());
                doc.SetValue(N_ServicePeriod, ServicePeriod.ToStringTagId());
                doc.SetValue(N_RollingAvDeliveryPoints, RollingAvDeliveryPoints.ToString());
                doc.SetValue(N_RollingAvBKLeakPoints, RollingAvBKLeakPoints.ToString());
                doc.SetValue(N_RollingAvResponsePoints, RollingAvResponsePoints.ToString());
                doc.SetValue(N_RollingAvPressurePoints, RollingAvPressurePoints.ToString());
                
                fileDetails.Store(doc);
            }
            catch (Exception ex)
            {
                // The error is only shown; StoreData returns void, so the caller cannot tell that
                // the write failed.
                ThAlertMessage msg = new ThAlertMessage(ex.Message,
                                        Localise.Translate("@MachineFileWrtError") + " : " + ProgEnviron.MachineFile, null, 0, ThAlertMessage.MessageIcon.Warning);
                msg.BringToFront();
                msg.ShowDialog();
            }
            finally
            {
                // Restores the caller's culture even when the store threw.
                System.Threading.Thread.CurrentThread.CurrentCulture = currCulture;
            }
        }

        //-------------------------------------------------
        static void SaveOnApplicationExit(object sender, EventArgs e)
        {
        }
    }
}
