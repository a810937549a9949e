using System;
using System.Windows.Forms;

using Torvomex.Library;
using Torvomex.Library.ThunderUI;
using Torvomex.Library.ThunderUI.IconSets;

namespace HEUI180
{
    /// <summary>
    /// Title       : Calibration.cs
    /// 
    /// Description : Runs the calibrations of the bench. The two-point calibration of rail pressure,
    ///               tank level and back-leak pressure (CalibrationSeq) is stepped on each refresh:
    ///               its messages show here and OK answers them, with the value entered for each
    ///               point. The back-leak flow calibration (BKLeakCalSequence) runs on its own, and
    ///               a successful run stores its spill flow in the back-leak calibration file. Save
    ///               stores the cable-resistance offsets (ElectricalCal).
    /// </summary>
    public partial class Calibration : TouchPage
    {
        private const int Btn_Previous = 1;
        private const int Btn_Start = 2;
        private const int Btn_Stop = 3;
        private const int Btn_OK = 6;
        private const int Btn_Save = 7;

        /// <summary>
        /// The two-point calibrations in the order of dspCalType. Its last entry is the back-leak
        /// flow calibration.
        /// </summary>
        private static readonly CalibrationSeq.CalDevice[] m_Devices = { CalibrationSeq.CalDevice.RailPressure, CalibrationSeq.CalDevice.Tank, CalibrationSeq.CalDevice.BKLeakPressure };

        /// <summary>
        /// The point whose value the sequence last asked for. OK answers it with txtCalValue.
        /// </summary>
        private enum Entry { None, Lower, Upper }

        private CalibrationSeq m_CalSeq = CalibrationSeq.Instance();
        private BKLeakCalSequence m_BKLeakCalSeq = new BKLeakCalSequence();
        private bool m_CalRunning;
        private bool m_BKLeakCalShown;
        private Entry m_Entry = Entry.None;

        #region Constructor

        public Calibration()
        {
            InitializeComponent();

            PageName = "Calibration";
            PageLabel = Localise.Translate("@Calibration");
            this.Enabled = false;
            this.EnabledChanged += new EventHandler(Page_EnabledChanged);

            IntialisePagecontent();
        }

        private void IntialisePagecontent()
        {
            foreach (string name in new string[] { "@RailPressure", "@TankLevel", "@BackLeakPressure", "@BackLeakFlow" })
            {
                dspCalType.Items.Add(Localise.Translate(name));
            }
            dspCalType.SelectedIndex = 0;

            m_CalSeq.SendMesssageEvent += CalSeq_SendMessage;
            m_CalSeq.GetLowerEvent += CalSeq_GetLower;
            m_CalSeq.GetUpperEvent += CalSeq_GetUpper;
            m_CalSeq.CleanUpEvent += CalSeq_CleanUp;
            m_BKLeakCalSeq.BKLeakCalComplete += BKLeakCal_Complete;
        }

        #endregion Constructor

        #region Overrides

        private void Page_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
            {
                IconFnKeys.UndefineAll();
                IconFnKeys.DefineKey(Btn_Previous, BackIcon.CmdSet, IconFnKeys.State.Enabled, PrevScreenAction);
                IconFnKeys.DefineKey(Btn_Start, StartIcon.CmdSet, IconFnKeys.State.Enabled, StartAction);
                IconFnKeys.DefineKey(Btn_Stop, StopIcon.CmdSet, IconFnKeys.State.Disabled, StopAction);
                IconFnKeys.DefineKey(Btn_OK, NextIcon.CmdSet, IconFnKeys.State.Disabled, OKAction);
                IconFnKeys.DefineKey(Btn_Save, SaveIcon.CmdSet, IconFnKeys.State.Enabled, SaveAction);

                txtCableOffset0.Text = ElectricalCal.CableOffset(0).ToStringTagId();
                txtCableOffset1.Text = ElectricalCal.CableOffset(1).ToStringTagId();
                SetPageState();
            }
        }

        /// <summary>
        /// Steps the two-point calibration until its clean-up, and shows the report of the back-leak
        /// flow calibration, which reports from the DAQ and one-second events.
        /// </summary>
        public override void RefreshData()
        {
            if (m_CalRunning)
            {
                m_CalSeq.CalSequencer();
            }
            if (m_BKLeakCalShown)
            {
                dspMessage.Text = Localise.Translate(m_BKLeakCalSeq.Message) + Environment.NewLine +
                                  m_BKLeakCalSeq.StateName + " : " + m_BKLeakCalSeq.SpillFlow.ToString();
                // The message of the finished run stays on show.
                m_BKLeakCalShown = m_BKLeakCalSeq.IsActive;
            }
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

        private void StartAction()
        {
            m_Entry = Entry.None;
            if (dspCalType.SelectedIndex < m_Devices.Length)
            {
                // The sequence starts on the next CalSequencer call.
                m_CalSeq.CalibrationDevice = m_Devices[dspCalType.SelectedIndex];
                m_CalRunning = true;
            }
            else
            {
                m_BKLeakCalSeq.StartSeq();
                m_BKLeakCalShown = true;
            }
            SetPageState();
        }

        private void StopAction()
        {
            if (m_CalRunning)
            {
                m_CalSeq.AbortCal = true;
            }
            else if (m_BKLeakCalSeq.IsActive)
            {
                m_BKLeakCalSeq.StopSeq();
            }
        }

        /// <summary>
        /// Answers the message on show. When a point's value was asked for, the entered value goes
        /// with it.
        /// </summary>
        private void OKAction()
        {
            if (m_Entry != Entry.None)
            {
                double value;
                if (!double.TryParse(txtCalValue.Text, out value))
                {
                    ThAlertMessage Message = new ThAlertMessage(Localise.Translate("@InvalidValue") + "\n" + txtCalValue.Text, Localise.Translate("@Calibration"));
                    Message.BringToFront();
                    Message.ShowDialog();
                    return;
                }
                if (m_Entry == Entry.Lower)
                {
                    m_CalSeq.LowerValue = value;
                }
                else
                {
                    m_CalSeq.UpperValue = value;
                }
                m_Entry = Entry.None;
            }
            m_CalSeq.NextState = true;
        }

        /// <summary>
        /// Stores both cable offsets. DAQ subtracts them from the injector resistances.
        /// </summary>
        private void SaveAction()
        {
            try
            {
                Resistance offset0 = SIGeneric.ParseType<Resistance>(txtCableOffset0.Text, ElectricalCal.CableOffset(0));
                Resistance offset1 = SIGeneric.ParseType<Resistance>(txtCableOffset1.Text, ElectricalCal.CableOffset(1));
                ElectricalCal.CableOffset(0, offset0);
                ElectricalCal.CableOffset(1, offset1);
                ElectricalCal.StoreData();
            }
            catch (Exception ex)
            {
                ThAlertMessage Message = new ThAlertMessage(ex.Message, Localise.Translate("@InvalidValue"));
                Message.BringToFront();
                Message.ShowDialog();
            }
        }

        #endregion Button Actions

        #region Sequence events

        private void CalSeq_SendMessage(object sender, CalibrationSeq.MessageArgs e)
        {
            dspMessage.Text = e.Message;
        }

        private void CalSeq_GetLower(object sender, EventArgs e)
        {
            m_Entry = Entry.Lower;
        }

        private void CalSeq_GetUpper(object sender, EventArgs e)
        {
            m_Entry = Entry.Upper;
        }

        private void CalSeq_CleanUp(object sender, EventArgs e)
        {
            m_CalRunning = false;
            m_Entry = Entry.None;
        }

        /// <summary>
        /// Raised from the DAQ or one-second events, so no control is touched here. On success the
        /// calibrated spill flow is kept; DAQ sends it to the board when it sets up the controls.
        /// </summary>
        private void BKLeakCal_Complete()
        {
            if (m_BKLeakCalSeq.ErrorNumber == 0)
            {
                BKLeakCalibration.MaxSpillFlowValue = m_BKLeakCalSeq.SpillFlow;
                BKLeakCalibration.StoreData();
            }
        }

        #endregion Sequence events

        #region Non-Interactive methods

        private void SetPageState()
        {
            bool running = m_CalRunning || m_BKLeakCalSeq.IsActive;
            IconFnKeys.SetKeyState(Btn_Start, running ? IconFnKeys.State.Disabled : IconFnKeys.State.Enabled);
            IconFnKeys.SetKeyState(Btn_Stop, running ? IconFnKeys.State.Enabled : IconFnKeys.State.Disabled);
            IconFnKeys.SetKeyState(Btn_OK, m_CalRunning ? IconFnKeys.State.Enabled : IconFnKeys.State.Disabled);
            IconFnKeys.SetKeyState(Btn_Save, running ? IconFnKeys.State.Disabled : IconFnKeys.State.Enabled);
            dspCalType.Enabled = !running;
        }

        #endregion Non-Interactive methods
    }
}
