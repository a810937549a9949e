/*
 * Shows a value and its units in a read-only box with no title, limits or range colouring. Value
 * splits its text on spaces as RangeViewBox does, and setting UnitsRatio or changing the control's
 * Font rescales the units font against the value font.
 */
using System;
using System.Runtime.InteropServices;

namespace Torvomex.Library
{
    public partial class ValueViewBox
    {

        [DllImport("User32", EntryPoint = "HideCaret")]
        private static extern bool HideCaret(IntPtr hWnd);

        float m_UnitsRatio = 0.6f;
        System.Drawing.Color m_ValueBackColor = System.Drawing.Color.FromArgb(197, 216, 218);


        public ValueViewBox()
        {
            InitializeComponent();
            // The background is set once here; no property changes it later.
            dspValue.BackColor = m_ValueBackColor;
        }


        [System.ComponentModel.Description("Sets or gets the value to display.")]
        public string Value
        {
            set
            {
                string[] words = value.Split(' ');
                dspValue.Text = words[0];
                if (words.Length > 1)
                {
                    dspUnits.Text = words[1];
                }
                else
                {
                    dspUnits.Text = "";
                }
            }
            get
            {
                return dspValue.Text + " " + dspUnits.Text;
            }
        }


        [System.ComponentModel.Description("Sets or gets the fraction of value font size to use for the units field font.")]
        public float UnitsRatio
        {
            get { return m_UnitsRatio; }
            set
            {
                m_UnitsRatio = value;
                Me_FontChanged(null, null);
            }
        }


        /// <summary>
        /// The value takes the control's full point size and the units that size times UnitsRatio,
        /// so an 8.25pt control font gives 4.95pt units at the default 0.6.
        /// </summary>
        private void Me_FontChanged(object sender, EventArgs e)
        {
            System.Drawing.Font ctrlFont = this.Font;
            System.Drawing.Font valueFont = dspValue.Font;
            dspValue.Font = new System.Drawing.Font(valueFont.Name, ctrlFont.SizeInPoints, valueFont.Style);
            valueFont = dspUnits.Font;
            dspUnits.Font = new System.Drawing.Font(valueFont.Name, ctrlFont.SizeInPoints * m_UnitsRatio, valueFont.Style);

        }

        private void dspValue_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clears the selection and hides the caret while the mouse moves over the value box;
            // the handle check avoids creating the handle just for this.
            dspValue.SelectionStart = 0;
            dspValue.SelectionLength = 0;
            if (dspValue.IsHandleCreated) HideCaret(dspValue.Handle);
        }
    }
}
