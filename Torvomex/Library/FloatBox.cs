/*
 * A TextBox that holds only numeric text in the current culture. Key presses are limited to
 * digits, minus, control keys and a single decimal separator. Each text change is checked by
 * parsing, and unparseable text falls back to the text held when focus arrived. That fallback,
 * InitialText, is captured on Enter, restored on Escape and replaced by the normalised value on
 * Validated. Subclasses can set m_selectAllOnFocus so that the first mouse click after entering
 * selects the whole text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace Torvomex.Library
{
    public class FloatBox : TextBox
    {
        private string InitialText;
        private bool IsChanging;
        /// <summary>
        /// First character of the culture's decimal separator, read once in the constructor; a
        /// later culture change on the thread is not picked up.
        /// </summary>
        private char dpc;
        protected bool m_selectAllOnFocus;
        /// <summary>
        /// Set after the first select-all so that later clicks in the same visit can place the
        /// caret; OnLeave clears it.
        /// </summary>
        private bool selectAllDone;
        private System.ComponentModel.IContainer components;

        public FloatBox()
        {
            InitializeComponent();

        	InitialText = "0";
	        Text = "0";

            NumberFormatInfo fInfo = Thread.CurrentThread.CurrentCulture.NumberFormat;
            dpc = fInfo.NumberDecimalSeparator.ToCharArray()[0];

	        IsChanging = false;
        }

        protected override void OnEnter(EventArgs e)
        {
            InitialText = Text;
            base.OnEnter (e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_selectAllOnFocus && !selectAllDone && SelectionLength == 0 && !ReadOnly)
            {
                selectAllDone = true;
                SelectAll();
            }

            base.OnMouseUp (e);
        }

        protected override void OnLeave(EventArgs e)
        {
            selectAllDone = false;
            base.OnLeave (e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint (pe);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char key = e.KeyChar;
            if (Char.IsControl(key) || Char.IsDigit(key) || key == dpc || key == '-') 
            {
                if (key == dpc) 
                {
                    // A second separator is refused unless the whole text is selected, since
                    // typing then replaces it; with "." as separator, typing "." into "1.5" is
                    // swallowed.
                    int pi = Text.IndexOf(dpc, 0);
                    if ((pi == -1) || (SelectionLength == Text.Length))
                    {
                        base.OnKeyPress (e);
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    base.OnKeyPress (e);
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            CancelEventArgs cee = new CancelEventArgs();
            if (e.KeyData == Keys.Escape)
            {
                // Escape restores the value held on entry and runs validation as if focus were
                // leaving.
                Text = InitialText;
                OnValidating(cee);
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown (e);
            }
        }

        protected override void OnValidated(EventArgs e)
        {
            // Empty text or a lone minus becomes "0" so that the parse below does not throw.
            if (Text.Length == 0 || Text == "-")
            {
                Text = "0";
            }

            double d = double.Parse(Text);
            // Reformats through double, so with "." as separator "007.50" becomes "7.5", and that
            // text becomes the new fallback.
            Text = d.ToString();

            InitialText = Text;
            base.OnValidated (e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            double result;

            string dtxt = Text;

            // Assigning Text below raises TextChanged again; the flag makes that nested call do
            // nothing.
            if (!IsChanging)
            {
        	    IsChanging = true;

                if (dtxt.Length > 0)
                {
                    if (Text == ".")
                    {
                        Text = "0.";
                        // The caret goes to the end so typing continues after "0.".
                        Select(Text.Length, 0);
                        dtxt = Text;
                    }
                    if (dtxt != "-" && !double.TryParse(dtxt, out result)) 
                    {
                        // Text that cannot be parsed is replaced by the value on entry, so the box
                        // holds only numeric text or a lone minus that starts a negative number.
                        Text = InitialText;
                    }

                    // Empty text does not reach the base handler, so no TextChanged event is
                    // raised for it.
                    base.OnTextChanged (e);
                }
        	    IsChanging = false;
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
