using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Busy indicator for work done on the UI thread: a small window at a screen point and the
	/// wait cursor, from construction until Dispose (the end of a using block).
	/// </summary>
	public class ThSpinner : IDisposable
	{
		private Form m_Window;
		private Cursor m_Cursor;

		public ThSpinner(Point location)
		{
			m_Cursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			m_Window = new Form();
			m_Window.FormBorderStyle = FormBorderStyle.None;
			m_Window.ShowInTaskbar = false;
			m_Window.TopMost = true;
			m_Window.StartPosition = FormStartPosition.Manual;
			m_Window.Bounds = new Rectangle(location, new Size(64, 64));
			m_Window.BackColor = Color.White;
			m_Window.Paint += delegate(object sender, PaintEventArgs e)
			{
				using (Pen pen = new Pen(Color.SteelBlue, 6))
				{
					e.Graphics.DrawArc(pen, 8, 8, 48, 48, 0, 270);
				}
			};
			m_Window.Show();
			// The work that follows holds the UI thread, so the window is drawn now.
			m_Window.Refresh();
		}

		public void Dispose()
		{
			if (m_Window != null)
			{
				m_Window.Dispose();
				m_Window = null;
				Cursor.Current = m_Cursor;
			}
		}
	}
}
