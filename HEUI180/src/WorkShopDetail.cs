/*
 * Shows the workshop owner's details and the language choice on a touch page, in a four-column
 * grid where columns 0 and 2 hold translated labels and columns 1 and 3 hold values taken from
 * UserSettings. Each time the page is enabled, the grid is rebuilt from UserSettings and the Back,
 * Home and Save function keys are defined. Clicking any cell or changing the language marks the
 * page edited, which enables Save. Save opens a confirmation dialog, and its callback copies fixed
 * grid cells back into UserSettings, stores them and converts the chosen language name into an
 * identifier. Leaving by Back while edited opens the same save prompt first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.IO.Ports;
using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using IconSets = Torvomex.Library.ThunderUI.IconSets;
namespace HEUI180
{
    /// <summary>
    /// Title       : WorkShopDetail.cs
    /// 
    /// Description : Display and edit the workshop owner details. 
    /// 
    /// </summary>

    public partial class WorkShopDetail : Torvomex.Library.TouchPage
    {
        /// Page local constants
        private const int Btn_Back = 1;
        /// <summary>
        /// These values are the function key positions passed to IconFnKeys; SetPageState uses
        /// Btn_Save to switch the save key on or off.
        /// </summary>
        private const int Btn_Home = 2;
        private const int Btn_Save = 7;
        private string m_LangIdent = "EN";
        /// <summary>
        /// Set by any grid cell click or language change, and cleared when the grid is rebuilt or a
        /// save is confirmed; it drives the Save key and the save prompt on Back.
        /// </summary>
        private bool m_DisplayEdited;

        /// <summary>
        /// Constructor
        /// </summary>
        public  WorkShopDetail()
		{
		    InitializeComponent();
            PageName = this.GetType().Name;
            PageLabel = Localise.Translate("@OwnerDetails");
            // Enabled is set before the handler is attached, so the grid is not built during
            // construction but when the page is later enabled.
            this.Enabled = false;
            this.EnabledChanged += Page_EnabledChanged;
            IntialisePagecontent();
            // With IntegralHeight off, the drop-down height is not rounded to whole items, and it
            // shows at most ten languages before scrolling.
            this.dspLanguage.IntegralHeight = false;
            this.dspLanguage.MaxDropDownItems = 10;
		}


        private void IntialisePagecontent()
        {
            SetPageState();
            SetDataFields();
        }

        /// <summary>
        /// Select previous screen (state if changed?)
        /// </summary>
        private void Page_EnabledChanged(object sender, System.EventArgs e) 
        {
            BasePage thisPage = BasePage.FromParent;
            BasePage thatPage = BasePage.FromChild;

            if (Enabled == true)
            {
                LanguageText.Text = Localise.Translate("@Language");

                // Clearing all keys first stops keys defined by the previous page from staying
                // active here.
                IconFnKeys.UndefineAll();
                IconFnKeys.DefineKey(Btn_Back, IconSets.BackIcon.CmdSet, IconFnKeys.State.Enabled, PrevScreenAction);
                IconFnKeys.DefineKey(Btn_Home, IconSets.HomeIcon.CmdSet, IconFnKeys.State.Enabled, HomeAction);
                IconFnKeys.DefineKey(Btn_Save, IconSets.SaveIcon.CmdSet, IconFnKeys.State.Disabled, SaveAction);

                // Rebuilding from UserSettings each time the page is enabled discards any unsaved
                // edits from an earlier visit.
                WSDetails.Rows.Clear();
                WSDetails.Refresh();
                WSDetails.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                WSDetails.RowsDefaultCellStyle.BackColor = Color.AliceBlue;
                WSDetails.RowsDefaultCellStyle.Font = new Font("Ariel", 22);
                // Mono sizes no row by AutoSizeRowsMode and draws no text in a row lower than its
                // line, so the rows start tall enough for the font.
                WSDetails.RowTemplate.Height = 50;

                // Each row is label, value, label, value; SaveOwerDetailsCallBack reads the values
                // back by these same row and column positions, so the two must change together.
                string[] row0 = { Localise.Translate("@OwnerName"), UserSettings.OwnersName, Localise.Translate("@BuildingName"), UserSettings.OwnersAddNum };
                WSDetails.Rows.Add(row0);

                string[] row1 = { Localise.Translate("@TelephoneNo"), UserSettings.OwnersTelNum, Localise.Translate("@Street"), UserSettings.OwnersStreet };
                WSDetails.Rows.Add(row1);

                string[] row2 = { Localise.Translate("@FaxNumber"), UserSettings.OwnersFaxNum, Localise.Translate("@Town"), UserSettings.OwnersTown};
                WSDetails.Rows.Add(row2);

                string[] row3 = { Localise.Translate("@EmailAddress"), UserSettings.OwnersEMail, Localise.Translate("@CountyCity"), UserSettings.OwnersCountry };
                WSDetails.Rows.Add(row3);

                // Row 4 has no left-hand field; its blank value cell is styled as a label below
                // and is never saved.
                string[] row4 = { " ", " ", Localise.Translate("@PostCode"), UserSettings.OwnersPostCode };
                WSDetails.Rows.Add(row4);

                // Only the value columns 1 and 3 are editable; label columns 0 and 2 are
                // read-only.
                foreach (DataGridViewColumn column in WSDetails.Columns)
                {
                    if (column.Index.Equals(0)|| column.Index.Equals(2))
                    {
                        column.ReadOnly = true;
                    }
                    else
                    {
                        column.ReadOnly = false;
                    }
                }

                foreach (DataGridViewRow row in WSDetails.Rows)
                {
                    // Selection colours equal to the normal colours stop a label cell from showing
                    // as highlighted when it is clicked.
                    row.Cells[0].Style = new DataGridViewCellStyle
                    {
                        ForeColor = Color.SteelBlue,
                        BackColor = Color.AliceBlue,
                        Alignment = DataGridViewContentAlignment.MiddleRight,
                        SelectionBackColor = Color.AliceBlue,
                        SelectionForeColor = Color.SteelBlue
                    };
                    row.Cells[2].Style = new DataGridViewCellStyle
                    {
                        ForeColor = Color.SteelBlue,
                        BackColor = Color.AliceBlue,
                        Alignment = DataGridViewContentAlignment.MiddleRight,
                        SelectionBackColor = Color.AliceBlue,
                        SelectionForeColor = Color.SteelBlue
                    };
                    if (row.Index.Equals(4))
                    {
                        row.Cells[1].Style = new DataGridViewCellStyle
                        {
                            ForeColor = Color.SteelBlue,
                            BackColor = Color.AliceBlue,
                            Alignment = DataGridViewContentAlignment.MiddleRight,
                            SelectionBackColor = Color.AliceBlue,
                            SelectionForeColor = Color.SteelBlue
                        };
                    }
                }
                // Clearing the flag after the rebuild makes the SetPageState call that follows
                // disable Save.
                m_DisplayEdited = false;
            }
            SetPageState();
        }

        public override void RefreshData()
        {
            // Consumes the flag set by COMs.ACBImageFeedback; this page shows no board readings,
            // so there is nothing to redraw.
            if (COMs.ImageUpdate)
            {
                COMs.ImageUpdate = false;
            }
        }

        /// <summary>
        /// Select previous screen
        /// </summary>
        private void PrevScreenAction()
        {
            if (m_DisplayEdited)
            {
                // The dialog opened by SaveAction is modal, so the user answers it before
                // navigation; the page is left whatever the answer.
                SaveAction(); // NB no checks to see if changed - just does it
            }
            if (BasePage.GetActivePage() != BasePage.PreviousPage)
            {
                BasePage.BackToPreviousPage();
            }
        }

        private void HomeAction()
        {
            // The Home key returns to the test plan page when AppDat.TPEdited is set, and
            // otherwise to the test plan selection page.
            if (AppDat.TPEdited)
            {
                BasePage.SetActivePage("TestPlan");
            }
            else
            {
                BasePage.SetActivePage("TestPlanSelect");
            }
        }

        private void SaveAction()
        {
            // ShowDialog is modal, and the result is delivered to SaveOwerDetailsCallBack.
            ThAlertMessage alertBox = new ThAlertMessage(Localise.Translate("@SavingOverwiteODFileMsg"), Localise.Translate("@SavingFileMsg"), SaveOwerDetailsCallBack, ThAlertMessage.Mode.OkCancel, ThAlertMessage.MessageIcon.Question);
            alertBox.BringToFront();
            alertBox.ShowDialog();
        }

        /// <summary>
        /// Save the owner details
        /// 
        /// </summary>
        private void SaveOwerDetailsCallBack(ThAlertMessage box, DialogResult formResult)
        {
            // For any other result only the key state is refreshed, so the edits and the enabled
            // Save key are kept.
            if (formResult == DialogResult.Yes)
            {
                // An emptied cell has a null Value, so it is replaced with a single space so that
                // ToString below does not fail and the cleared field is stored as " ".
                for (int loop1 = 0; loop1 < WSDetails.RowCount; loop1++)
                {
                    for (int loop2 = 0; loop2 < WSDetails.ColumnCount; loop2++)
                    {
                        if (WSDetails.Rows[loop1].Cells[loop2].Value == null)
                        {
                            WSDetails.Rows[loop1].Cells[loop2].Value = " ";
                        }
                    }
                }
                UserSettings.OwnersName = WSDetails.Rows[0].Cells[1].Value.ToString();
                UserSettings.OwnersAddNum = WSDetails.Rows[0].Cells[3].Value.ToString(); ;
                UserSettings.OwnersTelNum = WSDetails.Rows[1].Cells[1].Value.ToString();
                UserSettings.OwnersStreet = WSDetails.Rows[1].Cells[3].Value.ToString();
                UserSettings.OwnersFaxNum = WSDetails.Rows[2].Cells[1].Value.ToString();
                UserSettings.OwnersTown = WSDetails.Rows[2].Cells[3].Value.ToString();
                UserSettings.OwnersEMail = WSDetails.Rows[3].Cells[1].Value.ToString();
                UserSettings.OwnersCountry = WSDetails.Rows[3].Cells[3].Value.ToString();
                UserSettings.OwnersPostCode = WSDetails.Rows[4].Cells[3].Value.ToString();

                // The details are stored first; GetDataFields then writes the language identifier
                // for the name shown in the drop-down.
                UserSettings.StoreData();
                GetDataFields();
                m_DisplayEdited = false;
            }

            SetPageState();
        }

        /// <summary>
        /// Setup the page and any buttons, etc.
        /// </summary>
        private void SetPageState()
        {
            if (m_DisplayEdited)
            {
                IconFnKeys.SetKeyState(Btn_Save, IconFnKeys.State.Enabled);
            }
            else
            {
                IconFnKeys.SetKeyState(Btn_Save, IconFnKeys.State.Disabled);
            }
        }

        /// <summary>
        /// Set up Any Data field values
        /// </summary>
        private void SetDataFields()
        {
            // ShowLanguages overwrites this text with the current language name from Localise.
            dspLanguage.Text = UserSettings.Language;
            ShowLanguages();
            this.m_LangIdent = Localise.LangID;
        }

        /// <summary>
        /// Get/Store page data fields.
        /// </summary>
        private void GetDataFields()
        {
            // The drop-down holds language names; IDforLanguage turns the selected name into the
            // identifier kept in UserSettings.
            UserSettings.Language = Localise.IDforLanguage(dspLanguage.Text);
        }

        private void dspLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox dropdown = (ComboBox)sender;
            SetPageState();
        }

        private void dspLanguage_DropDown(object sender, EventArgs e)
        {
            ShowLanguages();
        }

        private void ShowLanguages()
        {
            // Populate dspLanguage list
            string[] langs = Localise.LanguageList();
            string current = Localise.LanguageName;
            // Starting at 0 means the first language is selected when the current name is not in
            // the list.
            int idx = 0;
            // Add and Scan item
            dspLanguage.Items.Clear();
            dspLanguage.Text = current;
            for (int loop = 0; loop < langs.Length; loop++)
            {
                dspLanguage.Items.Add(langs[loop]);
                if (langs[loop] == current)
                {
                    idx = loop;
                }
            }
            // Set the selection
            if (idx >= 0)
            {
                // Items.Clear resets the selection to -1, so this assignment changes it and raises
                // SelectedIndexChanged, whose wired handler marks the page edited.
                dspLanguage.SelectedIndex = idx;
            }
        }

        private void WSDetails_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Any cell click counts as an edit, including clicks on read-only label cells.
            m_DisplayEdited = true;
            SetPageState();
        }

        private void dspLanguage_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // This is the handler wired to the language drop-down, so any change to the selection
            // enables Save.
            m_DisplayEdited = true;
            SetPageState();
        }

    }

}
