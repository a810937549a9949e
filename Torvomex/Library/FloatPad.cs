using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
	/// <summary>
	/// Summary description for FloatPad.
	/// </summary>
	public class FloatPad : Form
	{
		private System.ComponentModel.IContainer components;
        private NumberPad dspPad;
        /// <summary>
        /// Floating point value entered.
        /// </summary>
        public double Number;
        /// <summary>
        /// Keypad layout applied when the dialogue is loaded.
        /// </summary>
        public NumberPad.PadLayout KeypadLayout;

        private float m_ScaleBy = 1.00F;
        /// <summary>
        /// Initialise the number-pad with value and keypad layout.
        /// </summary>
		public FloatPad()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            Number = 0;
            dspPad.NumberFloat = 0;
            // This overrides the designer's UseFloat = false so the pad accepts decimals.
            dspPad.UseFloat = true;
            dspPad.OnFinish += new NumberPad.OnEnterBtnFn(dspPad_OnFinish);
            // KeyPreview sends keys to the form before the focused pad, so they reach
            // HandleKeyPress once.
            KeyPreview = true;
		}
        /// <summary>
        /// Get, set the title of the dialogue.
        /// </summary>
        [Description("Get, set the title of the dialogue.")]
        public string Title
        {
          get { return Text; }
          set { Text = value; }
        }
        /// <summary>
        /// Gets or sets the number of decimal places for display rendering.
        /// </summary>
        [Description("Gets or sets the number of decimal places for display rendering.")]
        public int DecimalPlaces
        {
          get { return dspPad.DecimalPlaces; }
          set { dspPad.DecimalPlaces = value; }
        }
        /// <summary>
        /// Gets the lst used visual scale factor; sets the visual scale factor and redraws the keypad.
        /// </summary>
        [Description("Gets the lst used visual scale factor; sets the visual scale factor and redraws the keypad.")]
        public float ScaleSizeBy
        {
          get { return m_ScaleBy; }
          set 
          { 
            m_ScaleBy = value;
            SizeF theSize = new SizeF();
            theSize.Height = m_ScaleBy;
            theSize.Width = m_ScaleBy;
            // Scale is relative to the current size, so each assignment compounds: setting 1.5
            // twice makes the 238 x 312 pad about 536 x 702, while the getter still returns 1.5.
            Scale(theSize);
          }
        }
        /// <summary>
        /// Gets, sets the maximum value entry permitted.
        /// </summary>
        [Description("Gets, sets the maximum value entry permitted.")]
        public double Maximum
        {
          get { return dspPad.Maximum; }
          set { dspPad.Maximum = value; }
        }
        /// <summary>
        /// Gets, sets the minimum value entry permitted.
        /// </summary>
        [Description("Gets, sets the minimum value entry permitted.")]
        public double Minimum
        {
          get { return dspPad.Minimum; }
          set { dspPad.Minimum = value; }
        }
        /// <summary>
        /// Gets, sets whether zero is accepted as in-range when Minimum > 0.
        /// </summary>
        [Description("Gets, sets whether zero is accepted as in-range when Minimum > 0.")]
        public bool AllowZero
        {
          get { return dspPad.AllowZero; }
          set { dspPad.AllowZero = value; }
        }
        /// <summary>
        /// Transfer the requested value to the pad in order to show it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void dlgFloatPad_Load(object sender, System.EventArgs e)
		{
            // Number and KeypadLayout must be set before the dialogue is shown; later changes do
            // not reach the pad.
            dspPad.NumberFloat = Number;
            dspPad.NumPadLayout = KeypadLayout;
		}
        /// <summary>
        /// Copy the new value selected from the keypad and close the dialogue with the given result.
        /// </summary>
        /// <param name="result"></param>
        private void dspPad_OnFinish(System.Windows.Forms.DialogResult result)
        {
            // On any result other than OK, Number keeps the starting value, so a cancelled
            // dialogue returns what it was given.
            if (result == DialogResult.OK)
            {
                Number = dspPad.NumberFloat;
            }
            DialogResult = result;
            // The form is only hidden, so Number can still be read after ShowDialog returns.
            Hide();
        }
        private void FloatPad_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            dspPad.HandleKeyPress(e);
        }

        private void FloatPad_KeyDown(object sender, KeyEventArgs e)
        {
          if (e.KeyCode == Keys.Delete)
          {
            // Delete produces no KeyPress, so it is turned into a backspace character here and the
            // pad treats it as deleting one character.
            KeyPressEventArgs key = new KeyPressEventArgs((char)0x08);
            dspPad.HandleKeyPress(key);
          }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
          this.dspPad = new Torvomex.Library.NumberPad();
          this.SuspendLayout();
          // 
          // dspPad
          // 
          this.dspPad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
          this.dspPad.BackColor = System.Drawing.Color.Silver;
          this.dspPad.DecimalPlaces = -1;
          this.dspPad.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.dspPad.Location = new System.Drawing.Point(-1, 0);
          this.dspPad.Maximum = 0;
          this.dspPad.Minimum = 0;
          this.dspPad.Name = "dspPad";
          this.dspPad.NumberFloat = 0;
          this.dspPad.NumberInt = 0;
          this.dspPad.NumPadLayout = Torvomex.Library.NumberPad.PadLayout.Calculator;
          this.dspPad.PINentry = false;
          this.dspPad.Size = new System.Drawing.Size(238, 312);
          this.dspPad.TabIndex = 0;
          this.dspPad.UseFloat = false;
          // 
          // FloatPad
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(235, 310);
          this.Controls.Add(this.dspPad);
          this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
          this.KeyPreview = true;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "FloatPad";
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Load += new System.EventHandler(this.dlgFloatPad_Load);
          this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FloatPad_KeyPress);
          this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FloatPad_KeyDown);
          this.ResumeLayout(false);
        }
    }
}
