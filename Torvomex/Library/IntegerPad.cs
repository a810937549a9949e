/*
 * Runs a dialogue that hosts a number pad set up for whole numbers, with Number used to pass the
 * value both in and out. When the form loads, Number and KeypadLayout are copied to the pad, so
 * the caller must set them before showing it. When the pad reports that it has finished, Number is
 * updated only for an OK result, and the dialogue sets its DialogResult and hides. The range, zero
 * and PIN settings are passed straight through to the pad.
 */
using System;
using System.Windows.Forms;

namespace Torvomex.Library
{
  public class IntegerPad : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private NumberPad dspPad;
    #region dtor
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion dtor
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.dspPad = new Torvomex.Library.NumberPad();
      this.SuspendLayout();
      // 
      // dspPad
      // 
      this.dspPad.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right))));
      this.dspPad.BackColor = System.Drawing.Color.Silver;
      this.dspPad.DecimalPlaces = -1;
      this.dspPad.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dspPad.Location = new System.Drawing.Point(-1, -1);
      this.dspPad.Maximum = 0;
      this.dspPad.Minimum = 0;
      this.dspPad.Name = "dspPad";
      this.dspPad.NumberFloat = 0;
      this.dspPad.NumberInt = 0;
      this.dspPad.NumPadLayout = Torvomex.Library.NumberPad.PadLayout.Calculator;
      this.dspPad.PINentry = false;
      this.dspPad.Size = new System.Drawing.Size(239, 314);
      this.dspPad.TabIndex = 0;
      this.dspPad.UseFloat = false;
      // 
      // IntegerPad
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(237, 312);
      this.Controls.Add(this.dspPad);
      this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "IntegerPad";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Load += new System.EventHandler(this.dlgIntegerNumber_Load);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IntegerPad_KeyPress);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IntegerPad_KeyDown);
      this.ResumeLayout(false);

    }
    #endregion

    private float m_ScaleBy = 1.0f;// Display is suitable for 6.5 inch VGA.

    /// <summary>
    /// Both the field and the pad start at zero. OnFinish is hooked here so that the pad's own keys
    /// can end the dialogue.
    /// </summary>
    public IntegerPad()
    {
      InitializeComponent();
      Number = 0;
      dspPad.NumberInt = 0;
      dspPad.OnFinish += new NumberPad.OnEnterBtnFn(dspPad_OnFinish);
      KeyPreview = true;
    }
    #region Properties
    [System.ComponentModel.Description("Get, set the title of the dialogue.")]
    public string Title
    {
      get { return Text; }
      set { Text = value; }
    }// string Title

    [System.ComponentModel.Description("Get, set the use of obfuscated (PIN code) entry.")]
    public bool PINentry
    {
      get { return dspPad.PINentry; }
      set { dspPad.PINentry = value; }
    }// bool PINentry

    /// <summary>
    /// Scale multiplies the current size, so repeated sets compound: 2 and then 0.5 return the
    /// dialogue to its designed size.
    /// </summary>
    [System.ComponentModel.Description("Gets the lst used visual scale factor; sets the visual scale factor and redraws the keypad.")]
    public float ScaleSizeBy
    {
      get { return m_ScaleBy; }
      set
      {
        m_ScaleBy = value;
        System.Drawing.SizeF sz = new System.Drawing.SizeF();
        sz.Height = m_ScaleBy; sz.Width = m_ScaleBy;
        Scale(sz);
      }
    }// float ScaleSizeBy
    
    [System.ComponentModel.Description("Gets, sets the maximum value entry permitted.")]
    public Double Maximum
    {
      set { dspPad.Maximum = value; }
      get { return dspPad.Maximum; }
    }// double Maximum

    [System.ComponentModel.Description("Gets, sets the minimum value entry permitted.")]
    public Double Minimum
    {
      set { dspPad.Minimum = value; }
      get { return dspPad.Minimum; }
    }// double Minimum
    [System.ComponentModel.Description("Gets, sets whether zero is accepted as in-range when Minimum > 0.")]
    public bool AllowZero
    {
      set { dspPad.AllowZero = value; }
      get { return dspPad.AllowZero; }
    }
    #endregion Properties
    #region Event handling
    /// <summary>
    /// Assigns KeypadLayout to the pad, replacing the Calculator layout set at design time. If
    /// KeypadLayout was never assigned, the pad gets the enum's default value.
    /// </summary>
    private void dlgIntegerNumber_Load(object sender, System.EventArgs e)
    {
      dspPad.NumberInt = Number;
      dspPad.NumPadLayout = KeypadLayout;
    }

    /// <summary>
    /// When the result is not OK, Number keeps the value it had before the dialogue was shown.
    /// </summary>
    private void dspPad_OnFinish(DialogResult result)
    {
      if (result == DialogResult.OK)
        Number = dspPad.NumberInt;
      DialogResult = result;
      Hide();
    }
    #endregion Event handling

    private void IntegerPad_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
    {
      dspPad.HandleKeyPress(e);
    }

    /// <summary>
    /// Delete is turned into a backspace character and sent down the KeyPress path. That way it is
    /// handled by the same code as an on-screen backspace.
    /// </summary>
    private void IntegerPad_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
    {
      if( e.KeyCode == Keys.Delete )
      {
        System.Windows.Forms.KeyPressEventArgs kev = new KeyPressEventArgs('\b');
        dspPad.HandleKeyPress(kev);
      }
    }
    /// <summary>
    /// Read by the Load handler and written on an OK finish, so it has to be set before the
    /// dialogue is shown and read after it closes.
    /// </summary>
    public int Number;        // Determines and is set by the passed/returned number.
    public NumberPad.PadLayout KeypadLayout;
  }// public class IntegerPad : System.Windows.Forms.Form
}
