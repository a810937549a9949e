// Stand-in for the Windows Media Player ActiveX wrappers (AxInterop.WMPLib / Interop.WMPLib),
// which can't be had: Mono has no ActiveX. Own code, written from its caller FrontPage. A plain
// Control that keeps the URL, the loop mode, the play state and full screen; it plays nothing
// and shows the name of the file it would play.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsStopped = 1,
		wmppsPlaying = 3
	}

	public interface IWMPControls
	{
		void play();
	}

	public interface IWMPSettings
	{
		void setMode(string mode, bool value);
	}
}

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : Control, ISupportInitialize, WMPLib.IWMPControls, WMPLib.IWMPSettings
	{
		private string m_URL = string.Empty;
		private bool m_Loop;
		private bool m_FullScreen;
		private WMPLib.WMPPlayState m_PlayState = WMPLib.WMPPlayState.wmppsUndefined;

		public AxWindowsMediaPlayer()
		{
			BackColor = Color.Black;
			ForeColor = Color.White;
		}

		public AxHost.State OcxState { get; set; }

		public void BeginInit() { }

		public void EndInit() { }

		public string URL
		{
			get { return m_URL; }
			set { m_URL = value; m_PlayState = WMPLib.WMPPlayState.wmppsStopped; Invalidate(); }
		}

		public WMPLib.IWMPControls Ctlcontrols
		{
			get { return this; }
		}

		public WMPLib.IWMPSettings settings
		{
			get { return this; }
		}

		public WMPLib.WMPPlayState playState
		{
			get { return m_PlayState; }
		}

		public bool fullScreen
		{
			get { return m_FullScreen; }
			set { m_FullScreen = value; }
		}

		/// <summary>
		/// Plays (in name) when the file is there; a missing file leaves the player stopped.
		/// </summary>
		public void play()
		{
			if (File.Exists(m_URL))
				m_PlayState = WMPLib.WMPPlayState.wmppsPlaying;
			Invalidate();
		}

		public void close()
		{
			m_PlayState = WMPLib.WMPPlayState.wmppsStopped;
			Invalidate();
		}

		public void setMode(string mode, bool value)
		{
			if (mode == "loop")
				m_Loop = value;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TextRenderer.DrawText(e.Graphics, Path.GetFileName(m_URL) + (m_Loop ? " (loop) " : " ") + m_PlayState,
				Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
