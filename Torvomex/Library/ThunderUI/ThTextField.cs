using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch text field. Touching it (unless ReadOnly) opens the AlphaNumKeys pad on the present
	/// text; text confirmed there is cut to the field's rules and taken, and OnFinish then reports
	/// how the pad was closed.
	/// </summary>
	public class ThTextField : UserControl
	{
		public delegate void OnEnterKeyFn(DialogResult result);
		public event OnEnterKeyFn OnFinish;

		private uint m_MaxLength;
		private bool m_AllowDot = true;
		private bool m_AllowPathChars = true;
		private bool m_FilenameEntry;
		private bool m_PasswordEntry;
		private bool m_ReadOnly;

		public ThTextField()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
			ForeColor = Color.Black;
			Font = new Font("Arial", 14.25F);
		}

		#region Properties
		/// <summary>The entered text.</summary>
		[Browsable(true)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; Invalidate(); }
		}

		/// <summary>The text as shown: stars in place of a password.</summary>
		public string GetDisplayedText
		{
			get { return m_PasswordEntry ? new string('*', Text.Length) : Text; }
		}

		/// <summary>Most characters accepted; 0 for no limit.</summary>
		public uint MaxLength
		{
			get { return m_MaxLength; }
			set { m_MaxLength = value; }
		}

		public bool AllowDot
		{
			get { return m_AllowDot; }
			set { m_AllowDot = value; }
		}

		/// <summary>Whether folder separators and the drive colon are accepted.</summary>
		public bool AllowPathChars
		{
			get { return m_AllowPathChars; }
			set { m_AllowPathChars = value; }
		}

		/// <summary>Whether the text names a file, so that characters invalid in file names are dropped.</summary>
		public bool FilenameEntry
		{
			get { return m_FilenameEntry; }
			set { m_FilenameEntry = value; }
		}

		public bool PasswordEntry
		{
			get { return m_PasswordEntry; }
			set { m_PasswordEntry = value; Invalidate(); }
		}

		public bool ReadOnly
		{
			get { return m_ReadOnly; }
			set { m_ReadOnly = value; }
		}
		#endregion

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (m_ReadOnly)
				return;

			DialogResult result;
			using (AlphaNumKeys pad = new AlphaNumKeys())
			{
				pad.TextEntry = Text;
				pad.MaxLength = m_MaxLength;
				pad.PasswordEntry = m_PasswordEntry;
				result = pad.ShowDialog();
				if (result == DialogResult.OK)
					Text = Allowed(pad.TextEntry);
			}
			if (OnFinish != null)
				OnFinish(result);
		}

		/// <summary>The entry with the characters that the field's rules exclude taken out.</summary>
		private string Allowed(string entry)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in entry)
			{
				if ((c == '.' && !m_AllowDot) ||
					((c == '\\' || c == '/' || c == ':') && !m_AllowPathChars) ||
					(m_FilenameEntry && Array.IndexOf(Path.GetInvalidFileNameChars(), c) >= 0))
					continue;
				sb.Append(c);
			}
			string text = sb.ToString();
			if (m_MaxLength > 0 && text.Length > m_MaxLength)
				text = text.Substring(0, (int)m_MaxLength);
			return text;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle area = new Rectangle(6, 0, Width - 12, Height);
			TextRenderer.DrawText(e.Graphics, GetDisplayedText, Font, area, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}
}
