using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch "save as" dialogue: asks for a file name for FolderPath and FileExtension. OK refuses
	/// an empty name, one with characters invalid in a file name, one with a dot unless AllowDot,
	/// and one containing HART when ExcludeHART; it asks before replacing an existing file. On
	/// DialogResult.OK, Filename is the full path and InitialName the name entered.
	/// </summary>
	public class ThFileSaveAsDlg : Form
	{
		private Label lblInstructions;
		private ThTextField txtName;
		private string m_Instructions = string.Empty;
		private string m_Filename = string.Empty;

		public ThFileSaveAsDlg()
		{
			FolderPath = string.Empty;
			FileExtension = string.Empty;
			FileExistsMessage = string.Empty;

			Font = new Font("Arial", 14F);
			ClientSize = new Size(520, 220);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			BackColor = Color.White;

			lblInstructions = new Label();
			lblInstructions.Name = "lblInstructions";
			lblInstructions.SetBounds(16, 12, 488, 60);
			Controls.Add(lblInstructions);

			txtName = new ThTextField();
			txtName.Name = "txtName";
			txtName.FilenameEntry = true;
			txtName.BorderStyle = BorderStyle.FixedSingle;
			txtName.SetBounds(16, 80, 488, 44);
			Controls.Add(txtName);

			Button btnOK = new Button();
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.SetBounds(248, 150, 120, 54);
			btnOK.Click += new EventHandler(btnOK_Click);
			Controls.Add(btnOK);

			Button btnCancel = new Button();
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.SetBounds(384, 150, 120, 54);
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(btnCancel);
		}

		#region Properties
		public string FolderPath { get; set; }
		public string FileExtension { get; set; }
		public string FileExistsMessage { get; set; }
		public bool ExcludeHART { get; set; }

		public bool AllowDot
		{
			get { return txtName.AllowDot; }
			set { txtName.AllowDot = value; }
		}

		public string Instructions
		{
			get { return m_Instructions; }
			set { m_Instructions = value; lblInstructions.Text = value; }
		}

		/// <summary>The name in the entry field, without folder or extension.</summary>
		public string InitialName
		{
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}

		/// <summary>Full path of the accepted file.</summary>
		public string Filename { get { return m_Filename; } }
		#endregion

		private bool NameAllowed(string name)
		{
			return name != string.Empty
				&& name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
				&& (AllowDot || name.IndexOf('.') < 0)
				&& !(ExcludeHART && name.ToUpper().Contains("HART"));
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string name = txtName.Text.Trim();
			if (!NameAllowed(name))
			{
				lblInstructions.ForeColor = Color.Red;
				lblInstructions.Text = Localise.Translate("@InvalidFileName") + ": " + name;
				return;
			}

			string path = Path.Combine(FolderPath, name + FileExtension);
			if (File.Exists(path))
			{
				using (ThAlertMessage ask = new ThAlertMessage(FileExistsMessage, Text, null, ThAlertMessage.Mode.YesNo, ThAlertMessage.MessageIcon.Question))
				{
					if (ask.ShowDialog() != DialogResult.Yes)
						return;
				}
			}
			m_Filename = path;
			lblInstructions.ForeColor = ForeColor;
			lblInstructions.Text = m_Instructions;
			DialogResult = DialogResult.OK;
		}
	}
}
