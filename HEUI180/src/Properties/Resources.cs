using System.Drawing;

namespace HEUI180.Properties
{
	/// <summary>
	/// The program's images. The artwork is not in the code base, so each is a blank placeholder
	/// of the size it is shown at, made once in code.
	/// </summary>
	internal static class Resources
	{
		private static Image m_header_bar;
		private static Image m_headerError_bar;
		private static Image m_AbortOnFail_Visible;
		private static Image m_AbortOnFail_GreyedOut;
		private static Image m_Panel_box_blank;

		internal static Image header_bar
		{
			get { return m_header_bar ?? (m_header_bar = Blank(1280, 100, Color.Navy)); }
		}

		internal static Image headerError_bar
		{
			get { return m_headerError_bar ?? (m_headerError_bar = Blank(1280, 100, Color.DarkRed)); }
		}

		internal static Image AbortOnFail_Visible
		{
			get { return m_AbortOnFail_Visible ?? (m_AbortOnFail_Visible = Blank(48, 48, Color.White)); }
		}

		internal static Image AbortOnFail_GreyedOut
		{
			get { return m_AbortOnFail_GreyedOut ?? (m_AbortOnFail_GreyedOut = Blank(48, 48, Color.LightGray)); }
		}

		internal static Image Panel_box_blank
		{
			get { return m_Panel_box_blank ?? (m_Panel_box_blank = Blank(1192, 455, Color.WhiteSmoke)); }
		}

		private static Image Blank(int width, int height, Color colour)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(colour);
			}
			return bmp;
		}
	}
}
