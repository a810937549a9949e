using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Torvomex.Library
{
    /// <summary>
    /// On-screen number key-pad with a display, as hosted by FloatPad and IntegerPad. Enter accepts
    /// the typed number only when it parses and lies in Minimum..Maximum (zero too when AllowZero);
    /// otherwise the entry is refused and shown red. Maximum not above Minimum means no limits.
    /// </summary>
    public class NumberPad : UserControl
    {
        public delegate void OnEnterBtnFn(DialogResult result);
        public event OnEnterBtnFn OnFinish;

        public enum PadLayout { Calculator }

        // key characters in Calculator order: BS = delete one, C = clear, ESC = cancel, CR = enter
        private const string C_Keys = "789\b456C123\x1b-0.\r";
        private Label dspEntry;
        private Button[] m_Keys;
        private string m_Entry = "";
        private bool m_Fresh = true;	// display shows the value, the next key starts a new entry
        private double m_Value;
        private int m_DecimalPlaces = -1;
        private bool m_PINentry;
        private char m_dpc = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

        public NumberPad()
        {
            SuspendLayout();
            Font keyFont = new Font("Arial", 14F, FontStyle.Bold);
            dspEntry = new Label();
            dspEntry.Font = keyFont;
            dspEntry.BackColor = Color.White;
            dspEntry.BorderStyle = BorderStyle.Fixed3D;
            dspEntry.TextAlign = ContentAlignment.MiddleRight;
            Controls.Add(dspEntry);
            m_Keys = new Button[C_Keys.Length];
            for (int i = 0; i < C_Keys.Length; ++i)
            {
                char key = C_Keys[i];
                m_Keys[i] = new Button();
                m_Keys[i].Text = (key == '\b') ? "<-" : (key == '\x1b') ? "Esc" : (key == '\r') ? "Enter" : (key == '.') ? m_dpc.ToString() : key.ToString();
                m_Keys[i].Font = keyFont;
                m_Keys[i].TabStop = false;
                m_Keys[i].Click += delegate { Press(key); };
                Controls.Add(m_Keys[i]);
            }
            ShowEntry();
            ResumeLayout(false);
        }

        #region Properties
        public double Maximum { get; set; }
        public double Minimum { get; set; }
        public bool AllowZero { get; set; }
        public bool UseFloat { get; set; }
        public PadLayout NumPadLayout { get; set; }

        public int DecimalPlaces
        {
            get { return m_DecimalPlaces; }
            set { m_DecimalPlaces = value; ShowEntry(); }
        }

        public bool PINentry
        {
            get { return m_PINentry; }
            set { m_PINentry = value; ShowEntry(); }
        }

        public double NumberFloat
        {
            get { return m_Value; }
            set { m_Value = value; m_Fresh = true; ShowEntry(); }
        }

        public int NumberInt
        {
            get { return (int)m_Value; }
            set { NumberFloat = value; }
        }
        #endregion Properties

        /// <summary>
        /// Keyboard entry forwarded by the hosting dialogue: digits, decimal point, '-', Backspace,
        /// Enter and Escape act as the keys of the pad.
        /// </summary>
        public void HandleKeyPress(KeyPressEventArgs e)
        {
            Press(e.KeyChar == '.' ? m_dpc : Char.ToUpper(e.KeyChar));
            e.Handled = true;
        }

        private void Press(char key)
        {
            dspEntry.ForeColor = Color.Black;
            if (key == '\r')
            {
                double value = m_Value;
                bool ok = m_Fresh || (double.TryParse(m_Entry, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                    && (UseFloat || (value >= int.MinValue && value <= int.MaxValue)));
                ok = ok && (Maximum <= Minimum || (value >= Minimum && value <= Maximum) || (AllowZero && value == 0));
                if (!ok)
                {
                    dspEntry.ForeColor = Color.Red;
                    return;
                }
                NumberFloat = value;
                if (OnFinish != null)
                    OnFinish(DialogResult.OK);
                return;
            }
            if (key == '\x1b')
            {
                NumberFloat = m_Value;
                if (OnFinish != null)
                    OnFinish(DialogResult.Cancel);
                return;
            }
            if (!(Char.IsDigit(key) || key == '\b' || key == 'C' || key == '-' || (key == m_dpc && UseFloat)))
                return;
            if (m_Fresh || key == 'C')
                m_Entry = "";
            m_Fresh = false;
            if (key == '\b' && m_Entry.Length > 0)
                m_Entry = m_Entry.Substring(0, m_Entry.Length - 1);
            else if (key == '-')
                m_Entry = m_Entry.StartsWith("-") ? m_Entry.Substring(1) : "-" + m_Entry;
            else if (Char.IsDigit(key) || (key == m_dpc && m_Entry.IndexOf(m_dpc) < 0))
                m_Entry += key;
            ShowEntry();
        }

        private void ShowEntry()
        {
            string text = m_Fresh ? m_Value.ToString(m_DecimalPlaces >= 0 ? "F" + m_DecimalPlaces : "G") : m_Entry;
            dspEntry.Text = m_PINentry ? new string('*', m_Fresh ? 0 : text.Length) : text;
        }

        /// <summary>
        /// The display takes the top row, the keys a 4 x 4 grid below it.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int w = ClientSize.Width / 4, h = ClientSize.Height / 5;
            dspEntry.SetBounds(2, 2, 4 * w - 4, h - 4);
            for (int i = 0; i < m_Keys.Length; ++i)
                m_Keys[i].SetBounds((i % 4) * w + 2, (i / 4 + 1) * h + 2, w - 4, h - 4);
        }
    }
}
