using System;
using System.Windows.Forms;

namespace Torvomex.Library
{
	/// <summary>
	/// Page of the touch-screen application; the main form's footer band asks it about the
	/// application's activation.
	/// </summary>
	public class TouchPage : BasePage
	{
		/// <summary>True while one of this application's forms is the active window.</summary>
		public static bool ApplicationIsActivated()
		{
			return Form.ActiveForm != null;
		}

		/// <summary>
		/// Hand the footer band to the desktop's task bar. This desktop's window manager shows its
		/// own panel whatever the application does, so there is nothing to activate here.
		/// </summary>
		public static void ActivateTaskBar()
		{
		}
	}
}
