// Stand-in for the Windows-only UI Automation client (UIAutomationClient.dll), which Mono lacks.
// Own code, written from its one caller, the MainForm constructor, which only forces an
// automation element to exist for its window handle.
namespace System.Windows.Automation
{
	public class AutomationElement
	{
		private IntPtr m_Handle;

		private AutomationElement(IntPtr hwnd)
		{
			m_Handle = hwnd;
		}

		public static AutomationElement FromHandle(IntPtr hwnd)
		{
			return new AutomationElement(hwnd);
		}
	}
}
