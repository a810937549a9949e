using System;
using System.Windows.Forms;

using Torvomex.ACB3A259;
using Torvomex.Library;
using Torvomex.Library.ThunderUI.IconSets;

namespace HEUI180
{
    /// <summary>
    /// Title       : DiagnosticsPage.cs
    /// 
    /// Description : Shows the live state of the bench: the DAQ readings, the digital inputs and the
    ///               status bits of the ACB3 (by the names of ErrorHandler.Interlock and
    ///               ErrorHandler.Mask) and its firmware. Clears the latched status bits, and leads
    ///               to the Options, Calibration and owner details pages.
    /// </summary>
    public partial class DiagnosticsPage : TouchPage
    {
        private const int Btn_Previous = 1;
        private const int Btn_ResetStatus = 2;
        private const int Btn_Options = 6;
        private const int Btn_Calibration = 7;
        private const int Btn_WorkShop = 8;

        /// <summary>
        /// Captions of the rows of dspValues, in the order RefreshData fills them.
        /// </summary>
        private static readonly string[] m_ValueNames = { "@RailPressure", "@TankTemperature", "@PCVCurrent", "@VCVCurrent", "@MotorCurrent",
                                                          "@BackLeakFlow", "@SpillFlow", "@Quantity", "@FirmwareRef", "@FirmwareVersion" };

        private DAQ m_Daq = DAQ.Instance();

        #region Constructor

        public DiagnosticsPage()
        {
            InitializeComponent();

            PageName = "Diagnostics";
            PageLabel = Localise.Translate("@Diagnostics");
            // The page starts disabled, and the keys are defined each time it is enabled.
            this.Enabled = false;
            this.EnabledChanged += new EventHandler(Page_EnabledChanged);

            IntialisePagecontent();
        }

        /// <summary>
        /// One row for each reading, then one for each input and each status bit. RefreshData only
        /// fills in the values.
        /// </summary>
        private void IntialisePagecontent()
        {
            foreach (string name in m_ValueNames)
            {
                dspValues.Rows.Add(Localise.Translate(name), "");
            }
            for (ErrorHandler.Interlock input = ErrorHandler.Interlock.TankLevel; input < ErrorHandler.Interlock.NoFault; input++)
            {
                dspInputs.Rows.Add(input.ToString(), "");
            }
            foreach (ErrorHandler.Mask bit in Enum.GetValues(typeof(ErrorHandler.Mask)))
            {
                dspInputs.Rows.Add(bit.ToString(), "");
            }
        }

        #endregion Constructor

        #region Overrides

        private void Page_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                IconFnKeys.UndefineAll();
                IconFnKeys.DefineKey(Btn_Previous, BackIcon.CmdSet, IconFnKeys.State.Enabled, PrevScreenAction);
                IconFnKeys.DefineKey(Btn_ResetStatus, CancelIcon.CmdSet, IconFnKeys.State.Enabled, ResetStatusAction);
                IconFnKeys.DefineKey(Btn_Options, DAQIcon.CmdSet, IconFnKeys.State.Enabled, OptionsAction);
                IconFnKeys.DefineKey(Btn_Calibration, RailPressureIcon.CmdSet, IconFnKeys.State.Enabled, CalibrationAction);
                IconFnKeys.DefineKey(Btn_WorkShop, NextIcon.CmdSet, IconFnKeys.State.Enabled, WorkShopAction);

                RefreshData();
            }
        }

        /// <summary>
        /// Shows the readings of the last DAQ update and the inputs and status of the last
        /// feedback image. Without a board the input, status and firmware cells stay blank; the
        /// firmware version also until the board's first feedback image gives it.
        /// </summary>
        public override void RefreshData()
        {
            ACB3_A259 acb = COMs.ACB;

            object[] values = { m_Daq.AvRailPressure, m_Daq.TankTemp, m_Daq.PCVCurrent, m_Daq.VCVCurrent, m_Daq.MotorCurrent,
                                m_Daq.AvBkLeakFlow, m_Daq.AvSpillFlow, m_Daq.AvQuantity,
                                m_Daq.InitialiseComplete ? m_Daq.FirmwareRef : "", m_Daq.FirmwareVersion ?? "" };
            for (int row = 0; row < values.Length; row++)
            {
                dspValues.Rows[row].Cells[1].Value = values[row].ToString();
            }

            int line = 0;
            for (ErrorHandler.Interlock input = ErrorHandler.Interlock.TankLevel; input < ErrorHandler.Interlock.NoFault; input++)
            {
                dspInputs.Rows[line++].Cells[1].Value = (acb != null) ? OnOff(acb.IO.DigitalIn[(int)input]) : "";
            }
            foreach (ErrorHandler.Mask bit in Enum.GetValues(typeof(ErrorHandler.Mask)))
            {
                dspInputs.Rows[line++].Cells[1].Value = (acb != null) ? OnOff((acb.Status.StatusWord & (uint)bit) != 0) : "";
            }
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

        private void ResetStatusAction()
        {
            ErrorHandler.Instance().ResetLatchedStatus();
            RefreshData();
        }

        private void OptionsAction()
        {
            SetActivePage("Options");
        }

        private void CalibrationAction()
        {
            SetActivePage("Calibration");
        }

        private void WorkShopAction()
        {
            SetActivePage("WorkShopDetail");
        }

        #endregion Button Actions

        private static string OnOff(bool state)
        {
            return Localise.Translate(state ? "@On" : "@Off");
        }
    }
}
