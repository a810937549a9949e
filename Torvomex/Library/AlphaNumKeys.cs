/*
 * Wraps an alphanumeric on-screen keypad control in a resizable tool-window dialogue. The dialogue
 * stores no text of its own: its properties read and write the hosted pad directly. Key previewing
 * sends physical keystrokes through the form to the pad, so a hardware keyboard and the on-screen
 * keys edit the same text. When the pad reports that entry is finished, the dialogue records the
 * result and hides itself, and the caller can then read TextEntry.
 */
using System;
using System.Windows.Forms;
using Torvomex.Library;

namespace Torvomex.Library
{
	/// <summary>
	/// Dialogue hosting an alphanumeric on-screen keypad.
	/// </summary>
	public  class AlphaNumKeys : System.Windows.Forms.Form
	{
    #region Component designer generated code
    private System.ComponentModel.IContainer components;
    private AphaNumPad keyPad;
    #region Dispose
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion Dispose

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.keyPad = new Torvomex.Library.AphaNumPad();
      this.SuspendLayout();
      // 
      // keyPad
      // 
      this.keyPad.AlphaLowerSet = "qwertyuiopasdfghjklzxcvbnm";
      this.keyPad.AlphaUpperSet = "QWERTYUIOPASDFGHJKLZXCVBNM";
      this.keyPad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.keyPad.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.keyPad.Location = new System.Drawing.Point(-1, 0);
      this.keyPad.MaxLength = 0;
      this.keyPad.Name = "keyPad";
      this.keyPad.NumberSymbolSet = "0123456789.,?$£/-_+=@:()*%";
      this.keyPad.PasswordEntry = false;
      this.keyPad.ShiftToLowerLabel = "abc";
      this.keyPad.ShiftToNumberLabel = "123";
      this.keyPad.ShiftToUpperLabel = "ABC";
      this.keyPad.Size = new System.Drawing.Size(681, 251);
      this.keyPad.TabIndex = 0;
      this.keyPad.TextEntry = "";
      // 
      // AlphaNumKeys
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(676, 250);
      this.Controls.Add(this.keyPad);
      this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AlphaNumKeys";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AlphaNumKeys_KeyPress);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AlphaNumKeys_KeyDown);
      this.ResumeLayout(false);

    }
    #endregion
    #endregion Component designer generated code

    /// <summary>
    /// Subscribing to OnFinish is what lets the pad's own keys end the dialogue. KeyPreview is set
    /// again here so the form's key handlers run before the pad sees the keystrokes.
    /// </summary>
    public AlphaNumKeys()
		{
      InitializeComponent();
      TextEntry = "";
      keyPad.TextEntry = TextEntry;
      keyPad.OnFinish += new AphaNumPad.OnEnterBtnFn(keyPad_OnFinish);
      KeyPreview = true;
      ToDefault();
		}
    #region Properties
    /// <summary>
    /// Reads come straight from the pad, so the value includes edits made before the user confirmed
    /// them.
    /// </summary>
    [System.ComponentModel.Description("Get, set the text string on show.")]
    public string TextEntry
    {
      get { return keyPad.TextEntry; }
      set { keyPad.TextEntry = value; }
    }
    [System.ComponentModel.Description("Get, set the title of the dialogue.")]
    public string Title
    {
      get { return Text; }
      set { Text = value; }
    }// string Title

    [ System.ComponentModel.Description( "Get, set the string for lowercase alpha keys." ) ]
    public string AlphaLowerSet
    {
      get { return keyPad.AlphaLowerSet; }
      set { keyPad.AlphaLowerSet = value; }
   }// string AlphaLowerSet
    [ System.ComponentModel.Description( "Get, set the string for uppercase alpha keys." ) ]
    public string AlphaUpperSet
    {
      get { return keyPad.AlphaUpperSet; }
      set { keyPad.AlphaUpperSet = value; }
    }// string AlphaUpperSet
    [ System.ComponentModel.Description( "Get, set the string for number & symbol keys." ) ]
    public string NumberSymbolSet
    {
      get { return keyPad.NumberSymbolSet; }
      set { keyPad.NumberSymbolSet = value; }
    }// string NumberSymbolSet
    [ System.ComponentModel.Description( "Get, set the string for labelling the shift-to-uppercase key." ) ]
    public string ShiftToUpperLabel
    {
      get { return keyPad.ShiftToUpperLabel; }
      set { keyPad.ShiftToUpperLabel = value; }
    }// string ShiftToUpperLabel
    [ System.ComponentModel.Description( "Get, set the string for labelling the shift-to-lowercase key." ) ]
    public string ShiftToLowerLabel
    {
      get { return keyPad.ShiftToLowerLabel; }
      set { keyPad.ShiftToLowerLabel = value; }
    }// string ShiftToLowerLabel
    [ System.ComponentModel.Description( "Get, set the string for labelling the shift-to-number key." ) ]
    public string ShiftToNumberLabel
    {
      get { return keyPad.ShiftToNumberLabel; }
      set { keyPad.ShiftToNumberLabel = value; }
    }// string ShiftToNumberLabel
    [System.ComponentModel.Description( "Get, set entry handling for passwords, characters replaced with * to hide them." )]
    public bool PasswordEntry
    {
      get { return keyPad.PasswordEntry; }
      set { keyPad.PasswordEntry = value; }
    }// bool PasswordEntry
    [System.ComponentModel.Description( "Get, set the maximum number of characters that are permitted at entry." )]
    public uint MaxLength
    {
      get { return keyPad.MaxLength; }
      set { keyPad.MaxLength = value; }
    }// uint MaxLength

    /// <summary>
    /// Records the factor last passed to ScaleSizeBy and is not reapplied anywhere else.
    /// </summary>
    private float m_ScaleBy = 1.0f;// Display is suitable for 6.5 inch VGA.
    [System.ComponentModel.Description( "Gets the lst used visual scale factor; sets the visual scale factor and redraws the keypad." )]
    public float ScaleSizeBy
    {
      get { return m_ScaleBy; }
      // Scale multiplies the current size, so factors compound. Setting 1.5 twice gives 2.25 times
      // the designed size, yet the property still reads 1.5.
      set
      {
        m_ScaleBy = value;
        System.Drawing.SizeF sz = new System.Drawing.SizeF();
        sz.Height = m_ScaleBy; sz.Width = m_ScaleBy;
        Scale( sz );
      }
    }// float ScaleSizeBy
    #endregion Properties
    public void ToDefault()
    {
      keyPad.ToDefault();
    }

    public void ReDraw()
    {
      keyPad.ReDraw();
    }
    
    #region Event handling
    private void dlgIntegerNumber_Load(object sender, System.EventArgs e)
    {
      keyPad.TextEntry  = TextEntry;
    }

    /// <summary>
    /// The result comes from the pad. Setting DialogResult and hiding the form, rather than closing
    /// it, ends a modal show while keeping the pad and its text available to the caller.
    /// </summary>
    private void keyPad_OnFinish( DialogResult result )
    {
      if (result == DialogResult.OK)
        TextEntry = keyPad.TextEntry;
      DialogResult = result;
      Hide();
    }
    #endregion Event handling

    /// <summary>
    /// Typed characters go to the pad's own key handling, so they follow the same rules as
    /// on-screen presses.
    /// </summary>
    private void AlphaNumKeys_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
    {
      keyPad.HandleKeyPress(e);
    }

    /// <summary>
    /// Delete produces no KeyPress character, so it has to be forwarded from KeyDown. Other keys
    /// are left to the KeyPress path so they are not handled twice.
    /// </summary>
    private void AlphaNumKeys_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
    {
      if( e.KeyCode == Keys.Delete )
        keyPad.HandleKeyDown(e);      
    }
  }// AlphaNumKeys
}
