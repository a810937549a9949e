using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Device state display: the device image, its caption (Text) and a LED coloured by State:
	/// Active orange, Okay green, Fault red, NotValid grey. With UseWaiting, Active means the
	/// device is waiting and shows yellow.
	/// </summary>
	public class ThStateLED : UserControl
	{
		private Image m_ItemImage;
		private ActivityState m_State = ActivityState.NotValid;
		private bool m_UseWaiting;

		public ThStateLED()
		{
			DoubleBuffered = true;
			BackColor = Color.Transparent;
		}

		public Image ItemImage
		{
			get { return m_ItemImage; }
			set { m_ItemImage = value; Invalidate(); }
		}

		public ActivityState State
		{
			get { return m_State; }
			set { m_State = value; Invalidate(); }
		}

		public bool UseWaiting
		{
			get { return m_UseWaiting; }
			set { m_UseWaiting = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Color led = (m_State == ActivityState.Okay) ? Color.LimeGreen : (m_State == ActivityState.Fault) ? Color.Red : (m_State == ActivityState.Active) ? (m_UseWaiting ? Color.Gold : Color.Orange) : Color.Gray;
			int side = Math.Min(Width, Height) / 4;
			using (SolidBrush brush = new SolidBrush(led))
			{
				e.Graphics.FillEllipse(brush, Width - side - 6, 6, side, side);
			}
			int captionHeight = Font.Height + 4;
			if (m_ItemImage != null)
			{
				int imgSide = Math.Max(1, Height - captionHeight - 8);
				e.Graphics.DrawImage(m_ItemImage, (Width - imgSide) / 2, 4, imgSide, imgSide);
			}
			TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0, Height - captionHeight, Width, captionHeight), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
