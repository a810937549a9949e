using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch-screen message box. The result is the form's DialogResult; an optional callback
	/// receives the box and the result when a button is pressed. The affirming button of a YesNo or OkCancel
	/// box gives DialogResult.Yes, so callers of either mode test for Yes.
	/// </summary>
	public class ThAlertMessage : Form
	{
		public enum Mode { OK, YesNo, OkCancel };
		public enum MessageIcon { NoIcon, Warning, Error, Question };
		public delegate void ThAlertMessageClosed(ThAlertMessage box, DialogResult result);

		private ThAlertMessageClosed m_ClosedCallback;
		private bool m_Answered;

		public ThAlertMessage(string message, string title)
			: this(message, title, null, Mode.OK, MessageIcon.NoIcon)
		{
		}

		public ThAlertMessage(string message, string title, ThAlertMessageClosed closedCallback, Mode mode)
			: this(message, title, closedCallback, mode, MessageIcon.NoIcon)
		{
		}

		public ThAlertMessage(string message, string title, ThAlertMessageClosed closedCallback, Mode mode, MessageIcon icon)
		{
			m_ClosedCallback = closedCallback;
			Text = title;
			Font = new Font("Arial", 14F);
			ClientSize = new Size(520, 240);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.CenterScreen;
			BackColor = Color.White;

			int textLeft = 16;
			Icon sysIcon = (icon == MessageIcon.Warning) ? SystemIcons.Warning : (icon == MessageIcon.Error) ? SystemIcons.Error : (icon == MessageIcon.Question) ? SystemIcons.Question : null;
			if (sysIcon != null)
			{
				PictureBox pic = new PictureBox();
				pic.Image = sysIcon.ToBitmap();
				pic.SizeMode = PictureBoxSizeMode.CenterImage;
				pic.SetBounds(16, 16, 48, 48);
				Controls.Add(pic);
				textLeft = 80;
			}

			Label lblMessage = new Label();
			lblMessage.Name = "lblMessage";
			lblMessage.Text = message;
			lblMessage.SetBounds(textLeft, 16, ClientSize.Width - textLeft - 16, 140);
			Controls.Add(lblMessage);

			// OK mode has the one OK button; the other modes add a second, negating button.
			AddButton("btnYes", (mode == Mode.YesNo) ? "Yes" : "OK", (mode == Mode.OK) ? DialogResult.OK : DialogResult.Yes, (mode == Mode.OK) ? 384 : 248);
			if (mode == Mode.YesNo)
				AddButton("btnNo", "No", DialogResult.No, 384);
			else if (mode == Mode.OkCancel)
				AddButton("btnCancel", "Cancel", DialogResult.Cancel, 384);
		}

		/// <summary>
		/// Shows the box modally. The callback runs once the modal loop has ended and the window behind
		/// is enabled again: a page switched there defines its keys, and Application.Exit there ends
		/// Application.Run (neither does so from inside the loop under Mono).
		/// </summary>
		public new DialogResult ShowDialog()
		{
			DialogResult result = base.ShowDialog();
			if (m_Answered && m_ClosedCallback != null)
				m_ClosedCallback(this, result);
			return result;
		}

		private void AddButton(string name, string text, DialogResult result, int left)
		{
			Button btn = new Button();
			btn.Name = name;
			btn.Text = text;
			btn.SetBounds(left, 170, 120, 54);
			// A modal box closes on the DialogResult, and ShowDialog runs the callback after its loop;
			// a box opened with Show() runs the callback here and is closed.
			btn.Click += delegate
			{
				m_Answered = true;
				if (m_ClosedCallback != null && !Modal)
					m_ClosedCallback(this, result);
				if (IsDisposed)
					return;
				DialogResult = result;
				if (!Modal)
					Close();
			};
			Controls.Add(btn);
		}
	}
}
