/*
 * Shows digits in a text box split into fixed-size groups, such as "123 456 7", while the Text
 * property reads and writes the plain run of digits. A nested formatter does both conversions: it
 * strips delimiters to recover the value and regroups it for display. Each change to the inner
 * text box passes back through the formatter, moves the caret to the end and is then passed on to
 * subscribers of the control's own TextChanged. Keyboard input is limited to digits and control
 * characters. ReadOnly and the two colour properties decide together whether editing is allowed
 * and which background is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Torvomex.Library;

namespace Torvomex.Library
{
	/// <summary>
	/// Text entry control that shows digits in delimited groups.
	/// </summary>
	public class DelimitedDigitsUI : System.Windows.Forms.UserControl
	{
    #region Component Designer generated code
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.TextBox dspTextBox;

    #region Dispose override
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion Dispose override
    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.dspTextBox = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // dspTextBox
      // 
      this.dspTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dspTextBox.Font = new System.Drawing.Font("Trebuchet MS", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dspTextBox.Location = new System.Drawing.Point(3, 3);
      this.dspTextBox.MaxLength = 64;
      this.dspTextBox.Multiline = true;
      this.dspTextBox.Name = "dspTextBox";
      this.dspTextBox.Size = new System.Drawing.Size(460, 37);
      this.dspTextBox.TabIndex = 2;
      this.dspTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.dspTextBox.WordWrap = false;
      this.dspTextBox.TextChanged += new System.EventHandler(this.dspTextBox_TextChanged);
      this.dspTextBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DigitField_MouseMove);
      this.dspTextBox.Click += new System.EventHandler(this.dspTextBox_Click);
      this.dspTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DigitField_KeyPress);
      // 
      // DelimitedDigitsUI
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.dspTextBox);
      this.Name = "DelimitedDigitsUI";
      this.Size = new System.Drawing.Size(466, 43);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    #endregion Component Designer generated code
    
    #region Dll declarations
    [DllImport("User32", EntryPoint="HideCaret")]
    private static extern System.Boolean HideCaret 
      (System.IntPtr hWnd
      );
#endregion

    /// <summary>
    /// One formatter instance is shared by the Text property, the GroupSize setter and the
    /// text-change handler, so they all use the same delimiter and group size.
    /// </summary>
    private SegmentedValue m_SegValue = new SegmentedValue();

		public DelimitedDigitsUI()
		{
			InitializeComponent();
      SetupUI();
    }// public DelimitedDigitsUI()
    #region SegmentedValue
    /// <summary>
    /// Groups are counted from the left, not from the right as in thousands separators.
    /// </summary>
    private class SegmentedValue
    {
      /// <summary>
      /// Held as a one-element array because String.Split takes the separators as a string array.
      /// The Delimiter property reads and writes element 0.
      /// </summary>
      private string[] m_delimiter;
      private int m_GroupSize = 3;

      internal SegmentedValue()
      {
        m_delimiter = new string[] { " " };
        m_GroupSize = 3;
      }
      #region Internal properties
      internal int GroupSize
      {
        get {return (m_GroupSize);}
        set { m_GroupSize = value; }
      }// int GroupSize

      internal string Delimiter
      {
        get { return m_delimiter[0]; }
        set { m_delimiter[0] = value; }
      }// string Delimiter
      #endregion Internal properties

      /// <summary>
      /// Removes every occurrence of the delimiter and joins what is left. For example, "123 456 7"
      /// splits into "123", "456" and "7", which join to "1234567". RemoveEmptyEntries drops the
      /// empty pieces left by doubled delimiters, and the final Trim removes surrounding white
      /// space when the delimiter is not a space.
      /// </summary>
      internal string Value( string spacedDigits )
      {
        string strNum = string.Empty;
        string[] items;

        items = spacedDigits.Split( m_delimiter, StringSplitOptions.RemoveEmptyEntries );
        for (int i=0; i < items.Length; ++i)
          strNum += items[i];
        return( strNum.Trim() );
      }// internal string Value( string spacedDigits )

      /// <summary>
      /// Takes GroupSize characters at a time and puts the delimiter only between groups. With size
      /// 3 and "1234567" the loop gives "123 ", then "456 ", then "7", so the result is "123 456
      /// 7". An empty input returns an empty string. Characters are not checked to be digits.
      /// </summary>
      internal string Delimited( string digits )
      {
        string number = string.Empty;
        while( digits.Length > 0 )
        {
          int chunk = Math.Min( m_GroupSize, digits.Length );
          number += digits.Substring( 0, chunk );
          // A short chunk can only be the last one, so the input is cleared to end the loop.
          // Otherwise the loop continues with the remaining characters.
          if( chunk < m_GroupSize )
            digits = string.Empty;
          else
            digits = digits.Substring( chunk );
          if( digits.Length > 0 )
            number += m_delimiter[0];
        }// while( digits.Length > 0 )
        return (number);
      }// internal string Delimited( string digits )
    }// private class SegmentedValue
    #endregion SegmentedValue

    #region Events
    /// <summary>
    /// These private events hold the subscribers of the public TextChanged and Click events
    /// declared with new, so the base Control events are not raised for them.
    /// </summary>
    private event EventHandler TextChangedEvent;
    private event EventHandler ClickEvent;
    #endregion Events
    #region Properties
    #region Properties - Framework
    /// <summary>
    /// Subscribers are told only after the text has been regrouped. The sender they receive is the
    /// inner TextBox, not this control.
    /// </summary>
    [Bindable(true)]
    [Description("Raised whenever the numeric content changes.")]
    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new event System.EventHandler TextChanged
    {
      add { TextChangedEvent += value; }
      remove { TextChangedEvent -= value; }
    }

    [Bindable(true)]
    [Description("Raised whenever the numeric content changes.")]
    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public new event System.EventHandler Click
    {
      add { ClickEvent += value; }
      remove { ClickEvent -= value; }
    }
    
    /// <summary>
    /// Setting the text groups it and writes it to the inner box, which runs the text-change
    /// handler and raises TextChanged. Reading strips the delimiters again.
    /// </summary>
    [Description("Get, set the string value to show.")]
    [Bindable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public override string Text
    {
      set { SplitValue( value ); }
      get { return( FetchValue() ); }
    }// public override string Text
    #endregion Properties - Framework

    private bool m_readOnly;
    [Category("Appearance")]
    public bool ReadOnly
    {
      get { return m_readOnly; }
      set
      {
        m_readOnly = value;
        ShowReadOnly();
      }
    }// public bool ReadOnly
    
    [Category("Appearance")]
    [Description("Gets or sets the delimiter for spacing the presented number")]
    public string Delimiter
    {
      get { return m_SegValue.Delimiter; }
      set { m_SegValue.Delimiter = value; }
    }// public string Delimiter

    [Category("Appearance")]
    [Description("Gets or sets the number of digits in each delimited group.")]
    public int GroupSize
    {
      get { return m_SegValue.GroupSize; }
      set
      {
        // Values of zero or less are ignored. A group size of 0 would never shorten the input in
        // Delimited, so that loop would not end. After a change, the displayed value is regrouped:
        // "123 456" with size 2 becomes "12 34 56".
        if (value > 0)
        {
          m_SegValue.GroupSize = value;
          SplitValue (FetchValue());
        }
      }
    }// public int GroupSize

    #region Appearance
    /// <summary>
    /// The font is also copied to the inner text box, because that is the control that actually
    /// shows the text.
    /// </summary>
    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), Bindable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Category("Appearance")]
    [Description("Gets or sets the font to use for the text display (if used).")]
    public override System.Drawing.Font Font
    {
      get { return base.Font; }
      set
      {
        base.Font = value;
        dspTextBox.Font = value;
      }
    }// public Font Font

    private Color m_ReadOnlyColour = Color.Yellow;
    [Category("Appearance")]
    [Description("Gets or sets the colour related to read-only state.")]
    public Color ReadOnlyColour
    {
      get { return m_ReadOnlyColour; }
      set { m_ReadOnlyColour = value; ShowReadOnly(); }
    }// public Color ReadOnlyColour

    private Color m_DataEntryColour = Color.White;
    [Description("Gets or sets the colour related to editable state.")]
    [Category("Appearance")]
    public Color DataEntryColour
    {
      get { return m_DataEntryColour; }
      set
      {
        m_DataEntryColour = value;
        ShowReadOnly();
      }
    }// public Color DataEntryColour
    #endregion Appearance
    #endregion Properties
    private void SetupUI()
    {
      m_SegValue.Delimiter = " ";
    }// private void SetupUI()
    #region Supporting methods
    private string FetchValue()
    {
      return( m_SegValue.Value( dspTextBox.Text ));
    }// private string FetchValue()
    
    private void SplitValue( string number )
    {
      dspTextBox.Text = m_SegValue.Delimited( number );
    }// private void SplitValue( string number )
    
    #endregion Supporting methods

    #region Event handling
    #region Keyboard event handling
    /// <summary>
    /// In read-only mode every key is swallowed. Otherwise only control characters, such as
    /// backspace, and digits get through. Text assigned in code bypasses this filter.
    /// </summary>
    private void DigitField_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
      char ch = e.KeyChar;
      if( m_readOnly )
        e.Handled = true;
      else
        e.Handled = !( Char.IsControl( ch ) || Char.IsDigit( ch ));
    }
    #endregion Keyboard event handling

    #region Text/Click event handling
    /// <summary>
    /// Each edit is normalised by stripping and then regrouping, so a digit typed into the middle
    /// of "123 456" shifts the groups that follow it.
    /// </summary>
    private void dspTextBox_TextChanged( object sender, System.EventArgs e )
    {
      dspTextBox.Text = m_SegValue.Delimited( m_SegValue.Value( dspTextBox.Text ));
      // Rewriting Text moves the caret, so it is put back at the end to let typing carry on after
      // the last digit.
      dspTextBox.SelectionStart = dspTextBox.Text.Length;
      if( TextChangedEvent != null )
        TextChangedEvent( sender, e );
    }// private void dspTextBox_TextChanged( object sender, System.EventArgs e )
    
    private void dspTextBox_Click( object sender, EventArgs e )
    {
      if( ClickEvent != null )
        ClickEvent( sender, e );
    }// private void dspTextBox_Click( object sender, EventArgs e )
    #endregion Text/Click event handling

    /// <summary>
    /// Called by each of the ReadOnly and colour setters, so a change to any of them shows at once.
    /// </summary>
    private void ShowReadOnly()
    {
      dspTextBox.ReadOnly = m_readOnly;
      if( m_readOnly )
        dspTextBox.BackColor = m_ReadOnlyColour;
      else
        dspTextBox.BackColor = m_DataEntryColour;
    }// private void ShowReadOnly()

    /// <summary>
    /// Clears any selection on a read-only box while the mouse moves over it. The cast relies on
    /// this handler being wired only to the inner TextBox.
    /// </summary>
    private void DigitField_MouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
    {
      TextBox obj = sender as TextBox;
      if( obj.ReadOnly )
      {
        obj.SelectionStart = 0;
        obj.SelectionLength = 0;
      }
    }// private void DigitField_MouseMove(...)
    #endregion Event handling
  }// public class DelimitedDigitsUI : UserControl
}
