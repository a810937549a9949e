/*
 * Holds the owner details and user preferences as static properties and keeps them in the owner
 * settings file named by ProgEnviron.OwnerInfoFile. The static constructor loads the file the
 * first time any member is touched and hooks application exit so the values are written back.
 * LoadData checks the file's signature, then reads each key with a default for missing entries,
 * parsing under the culture of the file's language. StoreData rebuilds the file from scratch under
 * a fixed en-GB culture. Both restore the thread's culture and report errors in a message box
 * rather than throwing.
 */
using System;
using System.Windows.Forms;

using Torvomex.Library;



namespace HEUI180
{
    /// <summary>
    /// Collection of information typically needed when printing out results.
    /// </summary>
    public static class UserSettings
    {
        /// <summary>
        /// Written into the file header by StoreData; LoadData does not check it.
        /// </summary>
        const string XMLFILEVER = "1.00";

        /// <summary>
        /// Used both in the signature check when loading and in the header when saving.
        /// </summary>
        const string FILETYPEID = "Settings File";

        /// <summary>
        /// These key names are shared by LoadData and StoreData, so renaming one stops existing
        /// files from loading that value.
        /// </summary>
        const string N_OwnerName = "OwnerName";
        const string N_AddressNumber = "AddressNumber";
        const string N_Street = "Street";
        const string N_Town = "Town";
        /// <summary>
        /// The "County" key holds the OwnersCountry property in both directions.
        /// </summary>
        const string N_County = "County";
        const string N_PostCode = "PostCode";
        const string N_TelephoneNum = "TelephoneNum";
        const string N_FaxNum = "FaxNum";
        const string N_EmailAddress = "EmailAddress";
        const string N_ResultsViewScale = "ResultsViewScale";
        const string N_ResultsPrintScale = "ResultsPrintScale";
        const string N_IsManufacturer = "IsManufacturer";
        const string N_IsCustomer = "IsCustomer";
        const string N_LastTestPlan = "LastTestPlan";
        const string N_TPlanIndex = "TestPlanIndex";
        const string N_ManufIndex = "ManufIndex";
        const string N_PrefixIndex = "PrefixIndex";
        const string N_Pattern = "Pattern";
        const string N_InjRef = "InjRef";
        const string N_AbortOnFailure = "AbortOnFailure";
        const string N_AutoTest = "Autotest";
        const string N_EnduranceTest = "EnduranceTest";
        const string N_AllowEndurance = "AllowEndurance";
        const string N_LanguageID = "LanguageID";

        

        public static string OwnersName { get; set; }
        public static string OwnersTelNum { get; set; }
        public static string OwnersFaxNum { get; set; }
        public static string OwnersEMail { get; set; }
        public static string OwnersAddNum { get; set; }
        public static string OwnersStreet { get; set; }
        public static string OwnersTown { get; set; }
        public static string OwnersPostCode { get; set; }
        public static string OwnersCountry { get; set; }
        public static bool AllowEndurance { get; set; }
        public static bool EnduranceTest { get; set; }
        public static bool AutoTest { get; set; }

        public static string LastTestPlan { get; set; }
        public static string Language { get; set; }

        /// <summary>
        /// The view scale defaults to 140.0 and the print scale to 0.8 when their keys are missing.
        /// </summary>
        public static double ResultsViewPercentScale { get; set; }
        public static double ResultsPrintPercentScale { get; set; }
        public static int TPlanIndex { get; set; }
        public static int ManufIndex { get; set; }
        public static int PrefixIndex { get; set; }
        public static string Pattern { get; set; }
        public static string InjRef { get; set; }
        public static bool IsManufacturer { get; set; }
        public static bool IsCustomer { get; set; }
        public static bool AbortOnFailure { get; set; }
        

        /// <summary>
        /// If loading fails, the properties keep their type defaults (null strings, false, 0). The
        /// exit handler is attached either way, so the file is rewritten on exit from whatever the
        /// properties then hold.
        /// </summary>
        static UserSettings()
        {
            LoadData();
            Application.ApplicationExit += new EventHandler(SaveOnApplicationExit);
        }

        public static bool LoadData()
        {
            // The caller's culture is saved so the finally block can restore it whatever happens
            // below.
            System.Globalization.CultureInfo currCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            bool fLoadedOk = false;

            try
            {
                XmlCfgFile xmlOwnerSettingsFile = new XmlCfgFile(ProgEnviron.OwnerInfoFile);
                XmlHeader xmlOwner = new XmlHeader();
                // When the header does not load, the method returns false with no message.
                if (xmlOwner.Load(xmlOwnerSettingsFile))
                {
                    // The thread culture follows the file's language during the reads, so any
                    // culture-dependent parsing in GetValue uses it.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(XmlHeader.GetCulturecode(xmlOwner.CurrentLang));
                    // Only the part code and category are checked; the layout version is not.
                    if (xmlOwner.SignatureOK("A259A600",FILETYPEID))
                    {
                        OwnersName = xmlOwnerSettingsFile.GetValue(N_OwnerName, "");
                        OwnersAddNum = xmlOwnerSettingsFile.GetValue(N_AddressNumber, "");
                        OwnersStreet = xmlOwnerSettingsFile.GetValue(N_Street, "");
                        OwnersTown = xmlOwnerSettingsFile.GetValue(N_Town, "");
                        OwnersCountry = xmlOwnerSettingsFile.GetValue(N_County, "");
                        OwnersPostCode = xmlOwnerSettingsFile.GetValue(N_PostCode, "");
                        OwnersTelNum = xmlOwnerSettingsFile.GetValue(N_TelephoneNum, "");
                        OwnersFaxNum = xmlOwnerSettingsFile.GetValue(N_FaxNum, "");
                        OwnersEMail = xmlOwnerSettingsFile.GetValue(N_EmailAddress, "");
                        // Missing boolean keys default to true for AutoTest, IsManufacturer and
                        // IsCustomer, and to false for the others.
                        AutoTest = xmlOwnerSettingsFile.GetValue<bool>(N_AutoTest, true);
                        EnduranceTest = xmlOwnerSettingsFile.GetValue<bool>(N_EnduranceTest, false);
                        AllowEndurance = xmlOwnerSettingsFile.GetValue<bool>(N_AllowEndurance, false);
                        Language = xmlOwnerSettingsFile.GetValue(N_LanguageID, "EN");
                        ResultsViewPercentScale = xmlOwnerSettingsFile.GetValue<double>(N_ResultsViewScale, 140.0);
                        ResultsPrintPercentScale = xmlOwnerSettingsFile.GetValue<double>(N_ResultsPrintScale, 0.8);
                        LastTestPlan = xmlOwnerSettingsFile.GetValue(N_LastTestPlan, "");
                        // The int overload is chosen by the default of 0.
                        TPlanIndex = xmlOwnerSettingsFile.GetValue(N_TPlanIndex, 0);
                        ManufIndex = xmlOwnerSettingsFile.GetValue(N_ManufIndex, 0);
                        PrefixIndex = xmlOwnerSettingsFile.GetValue(N_PrefixIndex, 0);
                        Pattern = xmlOwnerSettingsFile.GetValue(N_Pattern, "");
                        InjRef = xmlOwnerSettingsFile.GetValue(N_InjRef, "");
                        IsManufacturer = xmlOwnerSettingsFile.GetValue<bool>(N_IsManufacturer, true);
                        IsCustomer = xmlOwnerSettingsFile.GetValue<bool>(N_IsCustomer, true);
                        AbortOnFailure = xmlOwnerSettingsFile.GetValue<bool>(N_AbortOnFailure, false);
                        
                        
                        fLoadedOk = true;
                    }
                    else
                    {
                        // A signature mismatch is reported and leaves every property unchanged, so
                        // the method returns false.
                        Narrative.Message(Localise.Translate("@XMLOwnerSignError"));
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is shown to the user and swallowed, and the method returns false.
                MessageBox.Show(e.Message,Localise.Translate("@OwnerFileError"),MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currCulture;
            }
            return fLoadedOk;
        }

        public static void StoreData()
        {
            System.Globalization.CultureInfo currCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // A fixed culture keeps number formats stable, so 140.0 is written as "140" and 0.8 as
            // "0.8" with a dot separator.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            try
            {
                XmlCfgFile xMake = new XmlCfgFile(ProgEnviron.OwnerInfoFile);
                // A new document replaces the old content, so only the keys listed below survive a
                // save.
                xMake.CreateNewDocument("UserSettings");
                XmlHeader xmlData = new XmlHeader();
                // These header values match what LoadData's SignatureOK call checks, so a saved
                // file passes it on the next load.
                xmlData.PartCode = "A259A600";
                xmlData.Category = FILETYPEID;
                xmlData.Version = XMLFILEVER;

                xMake.SetValue(N_OwnerName, OwnersName);
                xMake.SetValue(N_AddressNumber, OwnersAddNum);
                xMake.SetValue(N_Street, OwnersStreet);
                xMake.SetValue(N_Town, OwnersTown);
                xMake.SetValue(N_County, OwnersCountry);
                xMake.SetValue(N_PostCode, OwnersPostCode);
                xMake.SetValue(N_TelephoneNum, OwnersTelNum);
                xMake.SetValue(N_FaxNum, OwnersFaxNum);
                xMake.SetValue(N_EmailAddress, OwnersEMail);
                xMake.SetValue(N_AutoTest, AutoTest.ToString());
                xMake.SetValue(N_EnduranceTest, EnduranceTest.ToString());
                xMake.SetValue(N_AllowEndurance, AllowEndurance.ToString());
                xMake.SetValue(N_LanguageID, Language);
                xMake.SetValue(N_ResultsViewScale, ResultsViewPercentScale.ToString());
                xMake.SetValue(N_ResultsPrintScale, ResultsPrintPercentScale.ToString());
                xMake.SetValue(N_LastTestPlan, LastTestPlan);
                xMake.SetValue(N_TPlanIndex, TPlanIndex.ToString());
                xMake.SetValue(N_ManufIndex, ManufIndex.ToString());
                xMake.SetValue(N_PrefixIndex, PrefixIndex.ToString());
                xMake.SetValue(N_Pattern, Pattern);
                xMake.SetValue(N_InjRef, InjRef);
                xMake.SetValue(N_IsManufacturer, IsManufacturer.ToString());
                xMake.SetValue(N_IsCustomer, IsCustomer.ToString());
                xMake.SetValue(N_AbortOnFailure, AbortOnFailure.ToString());
                
                
                xmlData.Store(xMake);
                
            }
            catch (Exception e)
            {
                // Write errors are shown as a warning and swallowed; the method returns nothing,
                // so callers cannot tell a save failed.
                MessageBox.Show(e.Message, Localise.Translate("@OwnerFileWrtError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currCulture;
            }
        }

        /// <summary>
        /// Runs on Application.ApplicationExit, hooked in the static constructor.
        /// </summary>
        static void SaveOnApplicationExit(object sender, EventArgs e)
        {
            StoreData();
        }
    }
}
