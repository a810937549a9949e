/*
 * A text box that accepts only whole numbers. Typed keys are filtered to digits, '-' and control
 * characters, and any text that does not parse as a long, apart from a lone "-", is replaced by
 * InitialText, the last accepted value. Escape restores that value. On validation the text becomes
 * an int, with empty text becoming "0", and InitialText is updated.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Torvomex.Library
{
	public class IntegerBox : System.Windows.Forms.TextBox
	{
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Last accepted value; it is the target of both the Escape restore and the revert in
        /// OnTextChanged.
        /// </summary>
        private string InitialText;
        /// <summary>
        /// Set while OnTextChanged runs, so that its own Text assignment, which re-enters it, is
        /// ignored.
        /// </summary>
        private bool IsChanging;

	    
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		
		
		public IntegerBox() 
		{
            InitializeComponent();
            InitialText = "";
            base.Text = "";
            IsChanging = false;
		}		
				
		protected override void OnGotFocus(System.EventArgs e) 
		{
          if (InitialText.Length == 0)
            InitialText = this.Text;
          base.OnGotFocus(e);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}
		

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			char k = e.KeyChar;

            // Control characters let Backspace and shortcuts through. A '-' is accepted in any
            // position here; a misplaced one is caught later when OnTextChanged parses the text.
            if (char.IsControl(k) || char.IsDigit(k) || k == '-')
            {
                base.OnKeyPress(e);
           }
            else
            {
                e.Handled = true;
            }
		}
		
		
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            CancelEventArgs ex = new CancelEventArgs();
            if (e.KeyData == Keys.Escape)
            {
                this.Text = InitialText;
                this.OnValidating(ex);
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnValidated(System.EventArgs e)
        {
            if (this.Text.Length == 0)
            {
                this.Text = "0";
            }

            int t;
            // Text within long range but not int range, such as "3000000000", fails here and
            // becomes "0".
            if (!int.TryParse(this.Text, out t))
                t = 0;

            // Normalizes the text, so "007" becomes "7".
            this.Text = t.ToString();
            InitialText = this.Text;

            base.OnValidated(e);
		}

        protected override void OnTextChanged(System.EventArgs e)
        {
            long k;
            string t = this.Text;
            // Empty text and reverted text do not pass this change on to base.OnTextChanged.
            if (IsChanging == false)
            {
                IsChanging=true;
                if (t.Length > 0)
                {
                    if (long.TryParse(t, out k) == true)
                    {
                      base.OnTextChanged(e);
                     }
                    else if (t != "-")
                    {
                        // A non-numeric entry such as "1-2" is replaced by the last accepted
                        // value; a lone "-" is kept so that a negative number can be typed.
                        this.Text = InitialText;
                    }
                }
                IsChanging = false;
                
            }
        }
 
    
	}
}
