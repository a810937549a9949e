/*
 * A two-state touch control. Painting draws Auto on the left half and Manual on the right, and a
 * mouse-up picks the half under the touch. Setting IsAuto, or IsManual, only repaints; only a
 * touch also raises SelectionChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch switch between automatic and manual test: two halves, the chosen one highlighted.
	/// Touching the other half switches and raises SelectionChanged.
	/// </summary>
	public class ThAutoManual : UserControl
	{
		public delegate void SelectionChangedFn(object sender, EventArgs e);
		public event SelectionChangedFn SelectionChanged;

		private bool m_IsAuto;

		public ThAutoManual()
		{
			DoubleBuffered = true;
			Font = new Font("Arial", 14.25F);
		}

		public bool IsAuto
		{
			get { return m_IsAuto; }
			set { m_IsAuto = value; Invalidate(); }
		}

		public bool IsManual
		{
			get { return !m_IsAuto; }
			set { IsAuto = !value; }
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// An X below Width/2 means Auto. With Width 201, X from 0 to 99 picks Auto and X from
			// 100 on picks Manual.
			bool auto = e.X < Width / 2;
			if (auto != m_IsAuto)
			{
				IsAuto = auto;
				if (SelectionChanged != null)
					SelectionChanged(this, EventArgs.Empty);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawHalf(e.Graphics, new Rectangle(0, 0, Width / 2, Height), "Auto", m_IsAuto);
			// The right half takes Width - Width/2, so an odd width such as 201 splits into 100
			// and 101 with no pixel left out.
			DrawHalf(e.Graphics, new Rectangle(Width / 2, 0, Width - Width / 2, Height), "Manual", !m_IsAuto);
		}

		private void DrawHalf(Graphics g, Rectangle area, string caption, bool chosen)
		{
			Color back = !Enabled ? Color.LightGray : chosen ? Color.SteelBlue : Color.White;
			using (SolidBrush brush = new SolidBrush(back))
			{
				g.FillRectangle(brush, area);
			}
			g.DrawRectangle(Pens.SteelBlue, area.X, area.Y, area.Width - 1, area.Height - 1);
			TextRenderer.DrawText(g, caption, Font, area, chosen && Enabled ? Color.White : Color.SteelBlue, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
