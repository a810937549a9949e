/*
 * Lets the operator copy saved results to removable media or to a folder. Each time the page
 * becomes enabled it rebuilds its function keys, lists every .xml in ProgEnviron.ResultsPath by
 * base name and every ready removable drive, and clears the report. RefreshData then keeps the
 * Store key in step with the ticked items and the destination text. StoreAction copies each ticked
 * result's .xml and .pdf into the destination and writes the names of the copied files into
 * dspReport.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Torvomex.Library;
using Torvomex.Library.ThunderUI.IconSets;

namespace HEUI180
{
    /// <summary>
    /// Title       : StoreResults.cs
    /// 
    /// Description : Copies the chosen results files (each .xml with its .pdf) from the results
    ///               folder to a removable drive or a folder the operator enters, and lists what
    ///               was copied. Store stays disabled until a result and an existing destination
    ///               are chosen.
    /// </summary>
    public partial class StoreResults : TouchPage
    {
        private const int Btn_Previous = 1;
        private const int Btn_Store = 5;

        #region Constructor

        public StoreResults()
        {
            InitializeComponent();

            PageName = "StoreResults";
            PageLabel = Localise.Translate("@StoreResults");
            // Because the page starts disabled, enabling it raises EnabledChanged, and the handler
            // does the setup each time the page is enabled.
            this.Enabled = false;
            this.EnabledChanged += new EventHandler(Page_EnabledChanged);
        }

        #endregion Constructor

        #region Overrides

        private void Page_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                IconFnKeys.UndefineAll();
                IconFnKeys.DefineKey(Btn_Previous, BackIcon.CmdSet, IconFnKeys.State.Enabled, PrevScreenAction);
                // Store is defined disabled, and SetPageState below enables it at once if a result
                // is already ticked and the destination exists.
                IconFnKeys.DefineKey(Btn_Store, USBExportIcon.CmdSet, IconFnKeys.State.Disabled, StoreAction);

                PopulateResultsSelect();
                PopulateDestinations();
                dspReport.Text = "";
                SetPageState();
            }
        }

        public override void RefreshData()
        {
            // Called regularly, so ticking a result or typing a path turns Store on or off without
            // any other event.
            SetPageState();
        }

        #endregion Overrides

        #region Button Actions

        private void PrevScreenAction()
        {
            if (GetActivePage() != PreviousPage)
            {
                BackToPreviousPage();
            }
        }

        private void StoreAction()
        {
            string destination = dspDestination.Text;
            // The key state comes from the last refresh, so both conditions are checked again at
            // the moment of the press, and either failure shows the same message.
            if ((ResultsSelect.CheckedItems.Count == 0) || !Directory.Exists(destination))
            {
                dspReport.Text = Localise.Translate("@NoResultsSelected");
                return;
            }

            string report = Localise.Translate("@FilesCopied") + Environment.NewLine;
            try
            {
                // The try covers the whole loop, so the first failing copy ends the copying of
                // every file after it.
                foreach (object result in ResultsSelect.CheckedItems)
                {
                    foreach (string extension in new string[] { ".xml", ".pdf" })
                    {
                        // The list holds base names, so an item "R1" is looked for as R1.xml and
                        // then R1.pdf in ResultsPath.
                        string source = Path.Combine(ProgEnviron.ResultsPath, result.ToString() + extension);
                        // A result whose PDF is not made yet is copied without it.
                        if (File.Exists(source))
                        {
                            // Only the file name is kept at the destination, and a file of the
                            // same name there is overwritten.
                            File.Copy(source, Path.Combine(destination, Path.GetFileName(source)), true);
                            report += Path.GetFileName(source) + Environment.NewLine;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A drive pulled out part way shows what was copied before the failure.
                report += ex.Message;
            }
            dspReport.Text = report;
        }

        #endregion Button Actions

        #region Non-Interactive methods

        private void PopulateResultsSelect()
        {
            ResultsSelect.Items.Clear();
            if (Directory.Exists(ProgEnviron.ResultsPath))
            {
                foreach (string file in Directory.GetFiles(ProgEnviron.ResultsPath, "*.xml"))
                {
                    // Only .xml files make a result, so a .pdf without its .xml is never listed.
                    ResultsSelect.Items.Add(Path.GetFileNameWithoutExtension(file));
                }
            }
        }

        /// <summary>
        /// Lists the removable drives that are ready, and selects the first one.
        /// </summary>
        private void PopulateDestinations()
        {
            dspDestination.Items.Clear();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if ((drive.DriveType == DriveType.Removable) && drive.IsReady)
                {
                    dspDestination.Items.Add(drive.RootDirectory.FullName);
                }
            }
            // With no ready drive the box stays empty with nothing selected; its DropDown style
            // still lets the operator type a folder.
            if (dspDestination.Items.Count > 0)
            {
                dspDestination.SelectedIndex = 0;
            }
        }

        private void SetPageState()
        {
            // The destination must exist exactly as typed or selected; a ticked result alone does
            // not enable Store.
            if ((ResultsSelect.CheckedItems.Count > 0) && Directory.Exists(dspDestination.Text))
            {
                IconFnKeys.SetKeyState(Btn_Store, IconFnKeys.State.Enabled);
            }
            else
            {
                IconFnKeys.SetKeyState(Btn_Store, IconFnKeys.State.Disabled);
            }
        }

        #endregion Non-Interactive methods
    }
}
