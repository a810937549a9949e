/*
 * Builds every icon image in code as plain bitmaps. IconArt.Blank clears a new bitmap to one
 * colour, and IconArt.Box draws a border on such a blank. NewCmdSet puts four of these into an
 * array indexed by IconFnKeys.State. Each function key class fills its own CmdSet once, when the
 * class is first used. The device, background and logo images are single bitmaps made the same
 * way, while InjectorIcon draws a new numbered badge on each call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Torvomex.Library.ThunderUI.IconSets
{
	/// <summary>
	/// Placeholder art for the icon sets: plain bitmaps made in code. A CmdSet holds one image per
	/// IconFnKeys.State, in the order of that enum (Hidden, Disabled, Enabled, Selected).
	/// </summary>
	internal static class IconArt
	{
		/// <summary>
		/// Side in pixels of every function key image that NewCmdSet makes.
		/// </summary>
		private const int m_Side = 64;

		/// <summary>Hidden is clear; Disabled, Enabled and Selected are grey, white and blue keys.</summary>
		internal static Image[] NewCmdSet()
		{
			// Selected is the last distinct state; the other names are aliases of these four.
			Image[] set = new Image[(int)IconFnKeys.State.Selected + 1];
			// The array is sized by the value of Selected plus one, so every state index up to
			// Selected has a slot, and each slot gets its own new bitmap.
			set[(int)IconFnKeys.State.Hidden] = Blank(m_Side, m_Side, Color.Transparent);
			set[(int)IconFnKeys.State.Disabled] = Box(m_Side, m_Side, Color.Gainsboro, Color.DarkGray);
			set[(int)IconFnKeys.State.Enabled] = Box(m_Side, m_Side, Color.White, Color.SteelBlue);
			// Selected swaps the colours of Enabled: a blue fill with a white border.
			set[(int)IconFnKeys.State.Selected] = Box(m_Side, m_Side, Color.SteelBlue, Color.White);
			return set;
		}

		internal static Bitmap Blank(int width, int height, Color fill)
		{
			Bitmap bmp = new Bitmap(width, height);
			// The Graphics is disposed at the end of the block, but the bitmap is returned
			// undisposed, so the caller owns it.
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(fill);
			}
			return bmp;
		}

		/// <summary>A filled box with a border.</summary>
		internal static Bitmap Box(int width, int height, Color fill, Color border)
		{
			// Starting from Blank lays down the fill first, so the border drawn next sits on top
			// of it.
			Bitmap bmp = Blank(width, height, fill);
			using (Graphics g = Graphics.FromImage(bmp))
			using (Pen pen = new Pen(border, 3))
			{
				// The 3-pixel stroke is centred on the outline. For a 64-pixel side the rectangle
				// runs from 1 to 62, so the stroke covers about 0 to 63 and stays inside the
				// bitmap.
				g.DrawRectangle(pen, 1, 1, width - 3, height - 3);
			}
			return bmp;
		}
	}

	#region Function key icons
	/// <summary>
	/// Each class's static initialiser sets its property once, so each class holds its own four
	/// images and every read returns that same array.
	/// </summary>
	public static class AddInjectorIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class BackIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class CancelIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class ContinuousRunIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class DAQIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class DeleteIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class FinishSaveIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class FirstPage { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class FluidLevelIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class HomeIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class InjectionRateIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class InjFittingIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class InjHelpIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class LastPage { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class NewFileIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class NextIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class NextPage { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class PreviousPage { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class PrintIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class PulseWidth1Icon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class RailPressureIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class ResultsPdfIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class SaveIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class StabilisationIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class StartIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class StopIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	public static class USBExportIcon { public static Image[] CmdSet { get; } = IconArt.NewCmdSet(); }
	#endregion

	public static class DeviceIcons
	{
		public static Image GuardDoor { get; } = IconArt.Blank(64, 64, Color.Transparent);
		public static Image Motor { get; } = IconArt.Blank(64, 64, Color.Transparent);
	}

	public static class BackgroundIcon
	{
		/// <summary>
		/// Both are boxed in the Enabled colours: 1050 by 58 pixels, as the name gives, and 300 by
		/// 58.
		/// </summary>
		public static Image BlankBox_Active_1050x58 { get; } = IconArt.Box(1050, 58, Color.White, Color.SteelBlue);
		public static Image NarrowBoxActive { get; } = IconArt.Box(300, 58, Color.White, Color.SteelBlue);
	}

	public static class TorvomexIcons
	{
		public static Image Logo_64x64 { get; } = IconArt.Blank(64, 64, Color.Transparent);
		public static Image UserOutline { get; } = IconArt.Blank(64, 64, Color.Transparent);
	}

	public static class InjectorIcon
	{
		/// <summary>Injector number badge: the number in a blue disc.</summary>
		public static Image InjNumberBasic(int number)
		{
			// Each call makes a new 48 by 48 bitmap, which the caller owns. The disc spans 2 to
			// 46, leaving a 2-pixel transparent margin.
			Bitmap bmp = IconArt.Blank(48, 48, Color.Transparent);
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font font = new Font("Arial", 18F, FontStyle.Bold))
			using (StringFormat centre = new StringFormat())
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillEllipse(Brushes.SteelBlue, 2, 2, 44, 44);
				centre.Alignment = StringAlignment.Center;
				centre.LineAlignment = StringAlignment.Center;
				// The text is centred in the whole 48-pixel square, and the font stays 18 point
				// whatever the number of digits.
				g.DrawString(number.ToString(), font, Brushes.White, new RectangleF(0, 0, 48, 48), centre);
			}
			return bmp;
		}
	}
}
