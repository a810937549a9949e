using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch button that clears an entry: its BackgroundImage (a cross when it has none) and the
	/// control's Click event.
	/// </summary>
	public class ThClearButton : UserControl
	{
		public ThClearButton()
		{
			Cursor = Cursors.Hand;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (BackgroundImage == null)
			{
				using (Pen pen = new Pen(Color.SteelBlue, 3))
				{
					e.Graphics.DrawLine(pen, 6, 6, Width - 6, Height - 6);
					e.Graphics.DrawLine(pen, Width - 6, 6, 6, Height - 6);
				}
			}
		}
	}
}
