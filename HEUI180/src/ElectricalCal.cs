/*
 * Holds two cable resistance offsets, for channels 0 and 1, in a static array that is kept in an
 * XML calibration file. The static constructor zeroes both offsets and then loads them from the
 * file. It also registers a handler that writes them back when the application exits. Loading and
 * storing follow a fixed pattern: header and signature check, parsing in the file's language
 * culture, writing under en-GB, and restoring the caller's culture in a finally block.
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
    /// <summary>
    /// Encapsulate the electrical calibration settings (cable resistance offsets).
    /// </summary>
    public static class ElectricalCal
    {
        const string defaultLanguage = "EN";
        const string XMLFILEVER = "1.00";
        const string N_SoftwarePartNumber = "A259A600";
        const string N_FileTypeID = "Electrical Calibration File";
        const string N_CableOffset = "CableOffset";
        const string N_CableOffset1 = "CableOffset1";

        /// <summary>
        /// Always has two entries. Index 0 is stored under the CableOffset tag and index 1 under
        /// CableOffset1.
        /// </summary>
        static Resistance[] m_CableOffset;         


        /// <summary>
        /// Channel must be 0 or 1. Any other index throws IndexOutOfRangeException, in both this
        /// getter and the setter overload below.
        /// </summary>
        public static Resistance CableOffset(int Channel)
        {
            return m_CableOffset[Channel];            
        }

        public static void CableOffset(int Channel, Resistance Value)
        {
            m_CableOffset[Channel] = Value;            
        }


        static ElectricalCal()
        {
            // The array is created and zeroed before LoadData runs, because LoadData writes into
            // it. If the load fails or the signature is rejected, both channels keep 0 mΩ.
            m_CableOffset = new Resistance[2];
            m_CableOffset[0] = new Resistance(0, Resistance.Units.milliohms);
            m_CableOffset[1] = new Resistance(0, Resistance.Units.milliohms);                      

            LoadData();
            Application.ApplicationExit += new EventHandler(SaveOnApplicationExit);
        }

        /// <summary>
        /// Returns true only when the header loads, the signature matches and both offsets are
        /// read. Errors are reported in a dialog rather than thrown.
        /// </summary>
        public static bool LoadData()
        {
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            bool rc = false;
            try
            {
                XmlCfgFile cfgFile =
                    new XmlCfgFile(ProgEnviron.ElectricalCalFile);
                XmlHeader header =
                        new XmlHeader();

                if (header.Load(cfgFile))
                {
                    // Parses in the culture of the file's stated language, so decimal separators
                    // match how the values were written. The caller's culture is restored in the
                    // finally block.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(XmlHeader.GetCulturecode(header.CurrentLang));
                    if (header.SignatureOK(N_SoftwarePartNumber,N_FileTypeID))
                    {
                        // Each read falls back to 0 mΩ, passed as the second argument.
                        m_CableOffset[0] = cfgFile.GetValue<Resistance>(N_CableOffset, new Resistance(0, Resistance.Units.milliohms));
                        m_CableOffset[1] = cfgFile.GetValue<Resistance>(N_CableOffset1, new Resistance(0, Resistance.Units.milliohms));                        
                        rc = true;
                    }
                    else
                    {
                        ThAlertMessage messageForm
                            = new ThAlertMessage
                            (
                                Localise.Translate("@XMLMachineSignError"),
                                Localise.Translate("@FileError") + " : " + ProgEnviron.ElectricalCalFile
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
                        Localise.Translate("@FileError") + " : " + ProgEnviron.ElectricalCalFile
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
        /// Save Cal date to cal file along with XML standard header.
        /// </summary>
        public static void StoreData()
        {

            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            // Writes under a fixed en-GB culture so that stored numbers use one format regardless
            // of the user's settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {


                XmlCfgFile CalFile =
                        new XmlCfgFile(ProgEnviron.ElectricalCalFile);

                CalFile.CreateNewDocument("CalData");

                XmlHeader header =
                    new XmlHeader();

                // These must match the part code and category that LoadData checks with
                // SignatureOK, or the saved file is rejected when it is next loaded.
                header.PartCode = N_SoftwarePartNumber;
                header.Category = N_FileTypeID;

                CalFile.SetValue(N_CableOffset, m_CableOffset[0].ToStringTagId());
                CalFile.SetValue(N_CableOffset1, m_CableOffset[1].ToStringTagId());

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

        /// <summary>
        /// Save calibration data on application exit.
        /// </summary>
        static void SaveOnApplicationExit(object sender, EventArgs e)
        {
            // Whatever offsets are held at exit are written back, including the zero defaults left
            // after a failed load.
            StoreData();
        }
    }
}
