using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Touch toggle showing a category image; touching it flips Selected. SelectChanged is raised
	/// by the Selected setter itself whenever the state changes.
	/// </summary>
	public class ThSimpleButton : UserControl
	{
		public delegate void SelectChangedFn();
		public event SelectChangedFn SelectChanged;

		private bool m_Selected;
		private Image m_CategoryImage;

		public ThSimpleButton()
		{
			DoubleBuffered = true;
		}

		public bool Selected
		{
			get { return m_Selected; }
			set
			{
				if (value != m_Selected)
				{
					m_Selected = value;
					Invalidate();
					if (SelectChanged != null)
						SelectChanged();
				}
			}
		}

		public Image CategoryImage
		{
			get { return m_CategoryImage; }
			set { m_CategoryImage = value; Invalidate(); }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Selected = !Selected;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(m_Selected ? Color.SteelBlue : Color.Gainsboro);
			if (m_CategoryImage != null)
				e.Graphics.DrawImage(m_CategoryImage, 3, 3, Width - 6, Height - 6);
		}
	}
}
