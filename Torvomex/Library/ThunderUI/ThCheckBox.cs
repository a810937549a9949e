/*
 * Draws a check square with an optional image to its right and flips its state on each click.
 * Setting Checked or ItemImage only repaints. OnClick flips Checked before raising CheckChanged,
 * so a handler reads the new state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch check box: a check square and the item image. Touching it flips Checked and raises
	/// CheckChanged; setting Checked from code raises nothing.
	/// </summary>
	public class ThCheckBox : UserControl
	{
		public delegate void CheckChangedFn(EventArgs e);
		public event CheckChangedFn CheckChanged;

		private bool m_Checked;
		private Image m_ItemImage;

		public ThCheckBox()
		{
			DoubleBuffered = true;
		}

		public bool Checked
		{
			get { return m_Checked; }
			set { m_Checked = value; Invalidate(); }
		}

		public Image ItemImage
		{
			get { return m_ItemImage; }
			set { m_ItemImage = value; Invalidate(); }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Checked = !Checked;
			if (CheckChanged != null)
				CheckChanged(EventArgs.Empty);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The square is Height - 8 but at most 32 pixels, centred vertically. Height 40 gives
			// 32 at top 4, and Height 30 gives 22 at top 4.
			int side = Math.Min(Height - 8, 32);
			Rectangle box = new Rectangle(4, (Height - side) / 2, side, side);
			e.Graphics.FillRectangle(Brushes.White, box);
			using (Pen pen = new Pen(Enabled ? ForeColor : Color.Gray, 2))
			{
				e.Graphics.DrawRectangle(pen, box);
				if (m_Checked)
				{
					// The tick is two strokes that meet near the bottom, left of centre.
					e.Graphics.DrawLine(pen, box.Left + 5, box.Top + side / 2, box.Left + side / 2 - 2, box.Bottom - 5);
					e.Graphics.DrawLine(pen, box.Left + side / 2 - 2, box.Bottom - 5, box.Right - 5, box.Top + 5);
				}
			}
			if (m_ItemImage != null)
				e.Graphics.DrawImage(m_ItemImage, box.Right + 6, 2, Width - box.Right - 8, Height - 4);
		}
	}
}
