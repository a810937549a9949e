/*
 * A numeric text box whose range, decimal places and editability come from a LimitFloatBoxCnt.
 * Every property change on that object fires its update event, which runs UpdateCnt here to
 * refresh ReadOnly, visibility, colour and the displayed text. While the user is editing
 * (DataEntry, set on Enter) the text is left alone. On Leave, on the Enter key and on Validated it
 * is rounded and formatted to the object's decimal places. Validation is cancelled when the value
 * is out of range unless the object ignores limits on input, and FloatBox supplies the key
 * filtering and the Escape fallback.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Torvomex.Library
{
    public class LimitFloatBox : FloatBox
    {
        /// <summary>
        /// True between an editable Enter and Leave; it stops UpdateCnt from rewriting the text
        /// while the user is typing.
        /// </summary>
        private bool DataEntry;
        private LimitFloatBoxCnt m_Cnt = new LimitFloatBoxCnt();
        private System.Drawing.Color m_InRangeColour = System.Drawing.Color.Green;
        private System.Drawing.Color m_OutOfRangeColour = System.Drawing.Color.Red;
        private System.Drawing.Color m_EntryInRangeColour = System.Drawing.Color.SteelBlue;
        private System.Drawing.Color m_EntryOutOfRangeColour = System.Drawing.Color.Red;
        private System.Drawing.Color m_DisabledColour = System.Drawing.Color.LightGray;
        private System.ComponentModel.IContainer components;

        public LimitFloatBox() : base()
        {
            InitializeComponent();

            // Subscribing here means every setter on the shared data object refreshes this control
            // at once.
            m_Cnt.OnCntnUpdated += UpdateCnt;

            AcceptsReturn = false;
            Multiline = false;

            m_selectAllOnFocus = true;
        }

        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color InRangeColour
        {
            get
            {
                return m_InRangeColour;
            }
            set
            {
                m_InRangeColour = value;
                // Repaints with the new colour at once; the other colour setters do the same.
                UpdateCnt();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color OutOfRangeColour
        {
            get
            {
                return m_OutOfRangeColour;
            }
            set
            {
                m_OutOfRangeColour = value;
                UpdateCnt();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color EntryInRangeColour
        {
            get
            {
                return m_EntryInRangeColour;
            }
            set
            {
                m_EntryInRangeColour = value;
                UpdateCnt();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color EntryOutOfRangeColour
        {
            get
            {
                return m_EntryOutOfRangeColour;
            }
            set
            {
                m_EntryOutOfRangeColour = value;
                UpdateCnt();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color DisabledColour
        {
            get
            {
                return m_DisabledColour;
            }
            set
            {
                m_DisabledColour = value;
                UpdateCnt();
            }
        }

        [System.ComponentModel.Category("Behaviour")]
        public bool SelectAllOnFocus
        {
            get
            {
                return m_selectAllOnFocus;
            }
            set
            {
                m_selectAllOnFocus = value;
            }
        }

        public LimitFloatBoxCnt Data
        {
            get
            {
                return m_Cnt;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            // A read-only or disabled box skips the base Enter handling, so InitialText is not
            // captured and no Enter event is raised.
            if (!m_Cnt.ReadOnly && !m_Cnt.Disabled)
            {
                DataEntry = true;
                base.OnEnter (e);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint (pe);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // When the last FormatValue call clamped a negative value to zero, FloatBox's parse
            // check and the TextChanged event are skipped.
            if (!m_Cnt.ValueClamped)
            {
                base.OnTextChanged (e);
            }
            UpdateCnt();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Read-only or disabled boxes swallow every key; keys other than Escape and Enter are
            // not passed to the base handler.
            if (m_Cnt.ReadOnly || m_Cnt.Disabled) 
            {
                e.Handled = true;
            }
            else if (e.KeyData == Keys.Escape) 
            {
                base.OnKeyDown (e);
            }
            else if (((e.KeyData == Keys.Enter) | (e.KeyData == Keys.Return)))
            {
                // Enter commits the value without leaving the box: validation runs only when the
                // value is acceptable, and Validated then formats it.
                e.Handled = true;
                if (m_Cnt.ValueOK(Text))
                {
                    OnValidating(new CancelEventArgs());
                    OnValidated(new EventArgs());
                }
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (m_Cnt.InValidInput(Text)) 
            {
                e.Cancel = true;
            }
            base.OnValidating (e);
        }

        protected override void OnValidated(EventArgs e)
        {
            // Rounds to DecimalPlaces and formats with the string from Render.ToDecPlaces;
            // FloatBox's handler then reparses the text and keeps it as the Escape fallback.
            Text = m_Cnt.FormatValue(Text).ToString(Render.ToDecPlaces((m_Cnt.DecimalPlaces)));
            UpdateCnt();
            base.OnValidated (e);
        }

        protected override void OnLeave(EventArgs e)
        {
            DataEntry = false;
            Text = m_Cnt.FormatValue(Text).ToString(Render.ToDecPlaces((m_Cnt.DecimalPlaces)));
            UpdateCnt();
            base.OnLeave (e);
        }

        private void ChkLimitsUpdateColours()
        {
            // Disabled takes precedence, then read-only uses the in/out-of-range pair and editable
            // uses the entry pair; e.g. editable, limits 1 to 10 and text "12" give
            // EntryOutOfRangeColour, red by default.
            bool ok = m_Cnt.LimitsOK(Text);
            this.BackColor = this.BackColor;
            if (m_Cnt.Disabled) 
            {
                ForeColor = m_DisabledColour;
            }
            else if (ReadOnly)
            {
                ForeColor = ok ? m_InRangeColour : m_OutOfRangeColour;
            }
            else
            {
                ForeColor = ok ? m_EntryInRangeColour : m_EntryOutOfRangeColour;
            }
        }

        private void UpdateCnt()
        {
            // Either flag on the data object makes the box read-only.
            ReadOnly = m_Cnt.ReadOnly || m_Cnt.Disabled;
            this.ReadOnly = this.ReadOnly;
            if (m_Cnt.Hidden) 
            {
                Hide();
            }
            else
            {
                Show();
            }
            ChkLimitsUpdateColours();
            // Outside data entry the text is normalised, e.g. 3.14159 with 2 decimal places is
            // rounded to 3.14 before formatting.
            if (!DataEntry)
            {
                Text = m_Cnt.FormatValue(Text).ToString(Render.ToDecPlaces((m_Cnt.DecimalPlaces)));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
