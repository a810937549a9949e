using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    /// <summary>
    /// On-screen text key-pad with a display, as hosted by AlphaNumKeys. Three key sets (lower case,
    /// upper case, numbers and symbols) share the character keys; the two shift keys show the labels
    /// of the other two sets and switch to them. ReDraw applies changed sets and labels.
    /// </summary>
    public class AphaNumPad : UserControl
    {
        public delegate void OnEnterBtnFn(DialogResult result);
        public event OnEnterBtnFn OnFinish;

        private static readonly int[] C_RowLength = { 10, 9, 7 };	// character keys per row
        private Label dspEntry;
        private Button[] m_CharKeys = new Button[26];
        private Button[] m_ShiftKeys = new Button[2];
        private Button[] m_CmdKeys = new Button[4];
        private int m_Set;	// 0 lower case, 1 upper case, 2 numbers and symbols
        private string m_Text = "";
        private bool m_PasswordEntry;

        public AphaNumPad()
        {
            SuspendLayout();
            Font keyFont = new Font("Arial", 14F, FontStyle.Bold);
            dspEntry = new Label();
            dspEntry.Font = keyFont;
            dspEntry.BackColor = Color.White;
            dspEntry.BorderStyle = BorderStyle.Fixed3D;
            dspEntry.TextAlign = ContentAlignment.MiddleLeft;
            Controls.Add(dspEntry);
            for (int i = 0; i < m_CharKeys.Length; ++i)
            {
                int index = i;
                m_CharKeys[i] = NewKey(keyFont, "", delegate { if (index < KeySet().Length) Press(KeySet()[index]); });
            }
            for (int i = 0; i < m_ShiftKeys.Length; ++i)
            {
                int shift = i + 1;
                m_ShiftKeys[i] = NewKey(keyFont, "", delegate { m_Set = (m_Set + shift) % 3; ReDraw(); });
            }
            m_CmdKeys[0] = NewKey(keyFont, " ", delegate { Press(' '); });
            m_CmdKeys[1] = NewKey(keyFont, "<-", delegate { Press('\b'); });
            m_CmdKeys[2] = NewKey(keyFont, "Esc", delegate { Press('\x1b'); });
            m_CmdKeys[3] = NewKey(keyFont, "Enter", delegate { Press('\r'); });
            ToDefault();
            ResumeLayout(false);
        }

        #region Properties
        public string AlphaLowerSet { get; set; } = "";
        public string AlphaUpperSet { get; set; } = "";
        public string NumberSymbolSet { get; set; } = "";
        public string ShiftToLowerLabel { get; set; } = "";
        public string ShiftToUpperLabel { get; set; } = "";
        public string ShiftToNumberLabel { get; set; } = "";
        /// <summary>
        /// Most characters accepted; 0 for no limit.
        /// </summary>
        public uint MaxLength { get; set; }

        public bool PasswordEntry
        {
            get { return m_PasswordEntry; }
            set { m_PasswordEntry = value; ShowEntry(); }
        }

        public string TextEntry
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; ShowEntry(); }
        }
        #endregion Properties

        /// <summary>
        /// Back to the lower-case set.
        /// </summary>
        public void ToDefault()
        {
            m_Set = 0;
            ReDraw();
        }

        /// <summary>
        /// Labels the keys from the current set and the shift labels.
        /// </summary>
        public void ReDraw()
        {
            string[] labels = { ShiftToLowerLabel, ShiftToUpperLabel, ShiftToNumberLabel };
            for (int i = 0; i < m_CharKeys.Length; ++i)
                m_CharKeys[i].Text = (i < KeySet().Length) ? KeySet()[i].ToString() : "";
            for (int i = 0; i < m_ShiftKeys.Length; ++i)
                m_ShiftKeys[i].Text = labels[(m_Set + i + 1) % 3];
            ShowEntry();
        }

        /// <summary>
        /// Keyboard entry forwarded by the hosting dialogue: printable characters, Backspace, Enter
        /// and Escape.
        /// </summary>
        public void HandleKeyPress(KeyPressEventArgs e)
        {
            Press(e.KeyChar);
            e.Handled = true;
        }

        /// <summary>
        /// Delete gives no KeyPress; it deletes one character like Backspace.
        /// </summary>
        public void HandleKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                Press('\b');
        }

        private void Press(char key)
        {
            if (key == '\r' || key == '\x1b')
            {
                if (OnFinish != null)
                    OnFinish(key == '\r' ? DialogResult.OK : DialogResult.Cancel);
                return;
            }
            if (key == '\b' && m_Text.Length > 0)
                m_Text = m_Text.Substring(0, m_Text.Length - 1);
            else if (!Char.IsControl(key) && (MaxLength == 0 || m_Text.Length < MaxLength))
                m_Text += key;
            ShowEntry();
        }

        private string KeySet()
        {
            return (m_Set == 0) ? AlphaLowerSet : (m_Set == 1) ? AlphaUpperSet : NumberSymbolSet;
        }

        private Button NewKey(Font keyFont, string text, EventHandler onClick)
        {
            Button key = new Button();
            key.Font = keyFont;
            key.Text = text;
            key.TabStop = false;
            key.Click += onClick;
            Controls.Add(key);
            return key;
        }

        private void ShowEntry()
        {
            dspEntry.Text = m_PasswordEntry ? new string('*', m_Text.Length) : m_Text;
        }

        /// <summary>
        /// Display on top, three rows of character keys, then shift, space, delete, Esc and Enter.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int w = ClientSize.Width / 10, h = ClientSize.Height / 5, k = 0;
            dspEntry.SetBounds(2, 2, 10 * w - 4, h - 4);
            for (int row = 0; row < C_RowLength.Length; ++row)
                for (int i = 0; i < C_RowLength[row]; ++i, ++k)
                    m_CharKeys[k].SetBounds((10 - C_RowLength[row]) * w / 2 + i * w + 2, (row + 1) * h + 2, w - 4, h - 4);
            int[] widths = { 1, 1, 4, 1, 1, 2 };	// shift, shift, space, delete, Esc, Enter
            Button[] bottom = { m_ShiftKeys[0], m_ShiftKeys[1], m_CmdKeys[0], m_CmdKeys[1], m_CmdKeys[2], m_CmdKeys[3] };
            for (int i = 0, x = 0; i < bottom.Length; x += widths[i] * w, ++i)
                bottom[i].SetBounds(x + 2, 4 * h + 2, widths[i] * w - 4, h - 4);
        }
    }
}
