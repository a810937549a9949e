/*
 * Shows a reading as a large value with its units, a title, and high and low limit labels, and
 * colours the value by where it lies against the limits. The setters for the value, the limits,
 * the colours and the overrides each store their field and then re-run SetValueColour, so the
 * display reflects the latest combination in whatever order they are set. ShowUpdate and
 * UpdateColor drive the title colour separately through SetUpdateColour. The ratio properties and
 * the control's FontChanged event rescale every child font from the control's own Font.
 */
using System;
using System.Runtime.InteropServices;

namespace Torvomex.Library
{
    public partial class RangeViewBox
    {

        /// <summary>
        /// Win32 call that hides the text caret of the given window handle, so the value box never
        /// shows an insertion point.
        /// </summary>
        [DllImport("User32", EntryPoint = "HideCaret")]
        private static extern bool HideCaret(IntPtr hWnd);

        /// <summary>
        /// Multipliers on the control's font size that Me_FontChanged uses for the limit labels,
        /// the units and the title; the value itself always takes the full size.
        /// </summary>
        float m_LimitsRatio = 0.5f;
        float m_UnitsRatio = 0.6f;
        float m_TitleRatio = 0.7f;

        /// <summary>
        /// Numeric part of the last Value, kept apart from the units so SetValueColour can parse
        /// it; it starts as "0" to match the designer text.
        /// </summary>
        string m_Magnitude = "0";
        double m_HighLimit;
        double m_LowLimit;
        bool m_IsUpdate;

        System.Drawing.Color m_OutOfRangeColor = System.Drawing.Color.Red;
        System.Drawing.Color m_InRangeColor = System.Drawing.Color.Black;
        System.Drawing.Color m_UpdateColor = System.Drawing.Color.Blue;
        System.Drawing.Color m_StdForeColor;
        System.Drawing.Color m_ValueBackColor = System.Drawing.Color.FromArgb(197, 216, 218);
        /// <summary>
        /// -1 means the limits are shown with default double formatting and compared at 6 decimal
        /// places in SetValueColour.
        /// </summary>
        int m_DecimalPlaces = -1;
        bool m_DisableColour = false;
        /// <summary>
        /// Forces range colouring even when DisableColour is set or both limits are zero.
        /// </summary>
        bool m_AlwaysColour = false;


        public RangeViewBox()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since dspTitle exists only after it; it records the
            // designer's title colour so SetUpdateColour can restore it.
            m_StdForeColor = dspTitle.ForeColor;
        }


        [System.ComponentModel.Description("Sets or gets the descriptive title for the data value.")]
        public string Title
        {
            set
            {
                dspTitle.Text = value;
            }
            get
            {
                return dspTitle.Text;
            }
        }


        [System.ComponentModel.Description("Sets or gets the value to display.")]
        public string Value
        {
            set
            {
                // Splits on every space: "12.5 mm" shows 12.5 with units mm, a word after a second
                // space is dropped, and text with no space clears the units.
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
                m_Magnitude = words[0];
                SetValueColour();
            }
            get
            {
                // With empty units this returns the number plus a trailing space, which the setter
                // splits back into the same number and empty units.
                return dspValue.Text + " " + dspUnits.Text;
            }
        }



        [System.ComponentModel.Description("Sets or gets the decimal places used to display the limits values; -1 means no formatting.")]
        public int LimitsDP
        {
            // Changing this neither reformats limit labels already shown nor recolours the value,
            // so set it before HighLimit and LowLimit for it to apply to them.
            get { return m_DecimalPlaces; }
            set { m_DecimalPlaces = value; }
        }

        [System.ComponentModel.Description("Sets or gets the upper limiting value for an in-range value.")]
        public double HighLimit
        {
            set
            {
                m_HighLimit = value;
                if (m_DecimalPlaces >= 0)
                {
                    dspHighLimit.Text = m_HighLimit.ToString(Render.ToDecPlaces(m_DecimalPlaces));
                }
                else
                {
                    dspHighLimit.Text = m_HighLimit.ToString();
                }
                SetValueColour();
            }
            get
            {
                return m_HighLimit;
            }
        }

        [System.ComponentModel.Description("Sets or gets the lower limiting value for an in-range value.")]
        public double LowLimit
        {
            set
            {
                m_LowLimit = value;
                if (m_DecimalPlaces >= 0)
                {
                    dspLowLimit.Text = m_LowLimit.ToString(Render.ToDecPlaces(m_DecimalPlaces));
                }
                else
                {
                    dspLowLimit.Text = m_LowLimit.ToString();
                }
                SetValueColour();
            }
            get
            {
                return m_LowLimit;
            }
        }


        [System.ComponentModel.Description("Sets or gets the update state of the value.")]
        public bool ShowUpdate
        {
            set
            {
                m_IsUpdate = value;
                SetUpdateColour();
            }
        }


        [System.ComponentModel.Description("Sets or gets the fraction of display size to use for the title font.")]
        public float TitleRatio
        {
            get { return m_TitleRatio; }
            set
            {
                m_TitleRatio = value;
                // Passing nulls is enough because Me_FontChanged ignores its arguments and reads
                // only the control's Font and the ratios.
                Me_FontChanged(null, null);
            }
        }


        [System.ComponentModel.Description("Sets or gets the fraction of display size to use for the limit values font.")]
        public float LimitsRatio
        {
            get { return m_LimitsRatio; }
            set
            {
                m_LimitsRatio = value;
                Me_FontChanged(null, null);
            }
        }


        [System.ComponentModel.Description("Sets or gets the fraction of display size to use for the units field font.")]
        public float UnitsRatio
        {
            get { return m_UnitsRatio; }
            set
            {
                m_UnitsRatio = value;
                Me_FontChanged(null, null);
            }
        }


        [System.ComponentModel.Description("Sets or gets the colour used for an out-of-range data value.")]
        public System.Drawing.Color OutOfRangeColor
        {
            set
            {
                m_OutOfRangeColor = value;
                SetValueColour();
            }
            get
            {
                return m_OutOfRangeColor;
            }
        }


        [System.ComponentModel.Description("Sets or gets the colour used for an in-range data value.")]
        public System.Drawing.Color InRangeColor
        {
            set
            {
                m_InRangeColor = value;
                SetValueColour();
            }
            get
            {
                return m_InRangeColor;
            }
        }


        [System.ComponentModel.Description("Sets or gets the colour used for background to the data value.")]
        public System.Drawing.Color ValueBackColor
        {
            set
            {
                m_ValueBackColor = value;
                SetValueColour();
            }
            get
            {
                return m_ValueBackColor;
            }
        }


        [System.ComponentModel.Description("Sets or gets the colour used for the title when an update is set.")]
        public System.Drawing.Color UpdateColor
        {
            set
            {
                m_UpdateColor = value;
                SetUpdateColour();
            }
            get
            {
                return m_UpdateColor;
            }
        }


        [System.ComponentModel.Description("Sets or gets the override that turns off range colouring, regardless of limits values.")]
        public bool DisableColour
        {
            set
            {
                m_DisableColour = value;
                SetValueColour();
            }
            get
            {
                return m_DisableColour;
            }
        }


        [System.ComponentModel.Description("Sets or gets the override that forces range colouring, regardless of limits values; this overrides DisableColour")]
        public bool AlwaysColour
        {
            set
            {
                m_AlwaysColour = value;
                SetValueColour();
            }
            get
            {
                return m_AlwaysColour;
            }
        }


        /// <summary>
        /// Rebuilds each child font from the control's point size, keeping each child's own family
        /// and style; with the default ratios a 12pt control font gives a 12pt value, 7.2pt units,
        /// an 8.4pt title and 6pt limits. The designer attaches this handler after assigning Font,
        /// so the designer sizes stand until the Font changes or a ratio is set.
        /// </summary>
        private void Me_FontChanged(object sender, EventArgs e)
        {

            System.Drawing.Font ctrlFont = this.Font;
            System.Drawing.Font valueFont = dspValue.Font;
            dspValue.Font = new System.Drawing.Font(valueFont.Name, ctrlFont.SizeInPoints, valueFont.Style);
            valueFont = dspUnits.Font;
            dspUnits.Font = new System.Drawing.Font(valueFont.Name, ctrlFont.SizeInPoints * m_UnitsRatio, valueFont.Style);
            valueFont = dspTitle.Font;
            dspTitle.Font = new System.Drawing.Font(valueFont.Name, ctrlFont.SizeInPoints * m_TitleRatio, valueFont.Style);
            valueFont = dspHighLimit.Font;
            dspHighLimit.Font = new System.Drawing.Font(valueFont.Name, ctrlFont.SizeInPoints * m_LimitsRatio, valueFont.Style);
            valueFont = dspLowLimit.Font;
            dspLowLimit.Font = new System.Drawing.Font(valueFont.Name, ctrlFont.SizeInPoints * m_LimitsRatio, valueFont.Style);

        }


        private void Me_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Marks every key press as handled so typed characters never reach the value box,
            // which the designer leaves editable; the text changes only through Value.
            e.Handled = true;

        }

        private void dspValue_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Collapses any selection on mouse movement; the handle check avoids creating the
            // window handle just to hide the caret.
            dspValue.SelectionStart = 0;
            dspValue.SelectionLength = 0;
            if (dspValue.IsHandleCreated) HideCaret(dspValue.Handle);
        }


        /// <summary>
        /// Picks the value colours: no ranging gives in-range text on the normal background unless
        /// AlwaysColour overrides it, and a magnitude that does not parse as a double gets in-range
        /// text on an OutOfRangeColor background.
        /// </summary>
        void SetValueColour()
        {
            int dp = m_DecimalPlaces == -1 ? 6 : m_DecimalPlaces;
            // && binds tighter than ||, so this reads as (both limits round to zero) or
            // DisableColour; at 6 places, limits 0.0000001 and 0 both round to 0 and count as no
            // limits.
            if ((Math.Round(m_HighLimit, dp) == Math.Round(m_LowLimit, dp)) && Math.Round(m_HighLimit, dp) == 0 || m_DisableColour)
            {                // no ranging applied
                if (!m_AlwaysColour)
                {                                        // unless colour is overridden
                    dspValue.ForeColor = m_InRangeColor;            // in range state
                    dspValue.BackColor = m_ValueBackColor;          // normal background
                                                                    // and bail out - no more checking
                    return;
                }
            }
            double mag = 0;
            if (Double.TryParse(m_Magnitude, out mag))
            {
                bool normal;
                // Low at or below high is an inclusive band: with 10 to 20, both 10 and 20 are in
                // range and 20.1 is not.
                if (m_LowLimit <= m_HighLimit)
                {
                    normal = mag >= m_LowLimit && mag <= m_HighLimit;
                }
                else
                {
                    // Low above high is a wrapped band: with low 350 and high 10, both 355 and 5
                    // are in range and 100 is out.
                    normal = mag <= m_HighLimit || mag >= m_LowLimit;
                }
                dspValue.ForeColor = normal ? m_InRangeColor : m_OutOfRangeColor;
                dspValue.BackColor = m_ValueBackColor;
            }
            else
            {
                dspValue.ForeColor = m_InRangeColor;
                dspValue.BackColor = m_OutOfRangeColor;
            }
        }


        void SetUpdateColour()
        {
            dspTitle.ForeColor = m_IsUpdate ? m_UpdateColor : m_StdForeColor;
        }
    }
}
