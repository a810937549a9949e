using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Torvomex.Library
{
    /// <summary>
    /// Override for the NumericUpDown control
    /// </summary>
    public class HNumericUpDown : NumericUpDown
    {
        private bool limitRange = true;
        private decimal overRangeValue;
        private string textvaluemask = "#0.00";
        /// <summary>
        /// Guards against re-entry, because setting Text inside these handlers raises OnTextChanged
        /// and ValidateEditText again.
        /// </summary>
        private bool updatingValue;
        private string InitialText;

        ///<summary>
        ///Forces typed values to stay within the Minimum and Maximum range.  If range exceeded then value set to OverRangeValue
        ///</summary>
        [System.ComponentModel.Description("Forces typed values to stay within the Minimum and Maximum range.  If range exceeded then value set to OverRangeValue")]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(true)]
        public bool LimitToRange
        {
            get { return limitRange; }
            set { limitRange = value; }
        }

        ///<summary>
        ///Value used when user types a value that exceeds the Minimum and Maximum range
        ///</summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Value used when user types a value that exceeds the Minimum and Maximum range")]
        [System.ComponentModel.DefaultValue(0)]
        public decimal OverRangeValue
        {
            get { return overRangeValue; }
            set { overRangeValue = value; }
        }

        [System.ComponentModel.Description("Value used to format the numeric value for display"), System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue("#0.00")]
        public string FormatString
        {
            get { return textvaluemask; }
            set { textvaluemask = value; }
        }


        protected override void OnTextChanged(EventArgs e)
        {
            //Ignore all changes to Text that is not entered by the user
            if (UserEdit && !updatingValue)
            {
                // Set before any Text assignment below, so the revert does not re-enter this
                // handler.
                updatingValue = true;
                //If we now have a value, proceed with parisng
                if (this.Text.Length > 0)
                {
                    //Check if this is a valid number yet
                    decimal result;
                    // Decimal text and a lone negative sign pass; other text is replaced by the
                    // current Value and TextChanged is not raised for it. Empty text is left as
                    // is and raises nothing.
                    if (decimal.TryParse(Text, out result) || Text == NumberFormatInfo.CurrentInfo.NegativeSign)
                    {
                        //A valid number so go on to raise the event
                        base.OnTextChanged(e); ;
                    }
                    else
                    {
                        //Revert to existing value until valid
                        this.Text = Value.ToString();
                    }
                }
                updatingValue = false;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            CancelEventArgs cancel = new CancelEventArgs();

            if (e.KeyData == Keys.Escape)
            {
                // Escape restores the text captured on focus and validates it at once. Handled
                // keeps the base control from processing the key.
                this.Text = InitialText;
                OnValidating(cancel);
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (this.Text.Length == 0)
            {
                // Empty text becomes "0" so the range check and the base control always have a
                // number to parse.
                this.Text = "0";
            }
            if (!isInRange(this.Text))
            {
                if (limitRange)
                {
                    // With LimitToRange the out-of-range text goes back to the current Value;
                    // otherwise it goes back to the text captured on focus.
                    this.Text = Value.ToString();
                }
                else
                {
                    this.Text = InitialText;
                }
            }
            base.OnValidating(e);
        }

        protected override void ValidateEditText()
        {
            //If any characters are typed in to the edit box, or a new Focus is gained, or there is a value change to Value, then
            //provided it is a user edit then check if we are limiting to a range
            //If so, and the range is exceeded, then replace with OverRange value.
            //This must be down in ValidateEditText to handle a left and right arrow click on the up/down control buttons and we 
            //don't see single clicks that causes the Value to be updated straight away
            if (this.UserEdit)
            {
                // An empty FormatString turns off the OverRangeValue substitution entirely.
                if (limitRange && !updatingValue && textvaluemask.Length > 0)
                {
                    updatingValue = true;
                    try
                    {
                        if (!isInRange(this.Text))
                        {
                            // With Minimum 0, Maximum 10, OverRangeValue 0 and the default mask,
                            // typing 15 shows "0.00".
                            this.Text = OverRangeValue.ToString(textvaluemask);
                        }
                    }
                    finally
                    {
                        // Cleared in finally so the flag is reset even if parsing in isInRange
                        // throws.
                        updatingValue = false;
                    }
                }
                base.ValidateEditText();
            }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            // Snapshot used by Escape and by the revert in OnValidating when LimitToRange is off.
            InitialText = Value.ToString();
            // Selects up to the first 10 characters so typing replaces the value; longer text is
            // only partly selected.
            this.Select(0, 10);
            base.OnGotFocus(e);
        }

        private bool isInRange(string V)
        {
            // Text that does not parse, such as empty text or a lone negative sign, counts as 0.
            decimal val;
            decimal.TryParse(V, out val);
            return ((val >= Minimum) && (val <= Maximum));
        }
    }
}
