using System;
using System.Windows.Forms;

namespace Torvomex.Library
{
	/// <summary>
	/// Base of the touch-screen pages. The pages are held in one container (NotifyPageSet) and
	/// exactly one of them is active: enabled and visible. Pages set themselves up in their
	/// EnabledChanged handlers, so the navigation state is recorded before a page is enabled.
	/// </summary>
	public class BasePage : UserControl
	{
		#region Navigation state
		private static Control.ControlCollection m_Pages;
		private static BasePage m_ActivePage;
		private static BasePage m_PreviousPage;

		/// <summary>Title label that shows the PageLabel of the active page.</summary>
		public static Label PageTitleLabel { get; set; }

		/// <summary>Page left when the active page was entered by SetActivePage, else null.</summary>
		public static BasePage FromParent { get; set; }

		/// <summary>Page left when the active page was entered by BackToPreviousPage, else null.</summary>
		public static BasePage FromChild { get; set; }

		/// <summary>Page active before the present one; the first page is its own previous page.</summary>
		public static BasePage PreviousPage { get { return m_PreviousPage; } }
		#endregion

		/// <summary>Name used to select the page.</summary>
		public string PageName { get; set; }

		/// <summary>Title shown in PageTitleLabel while the page is active.</summary>
		public string PageLabel { get; set; }

		/// <summary>
		/// Register the container holding the pages; every page starts disabled and hidden.
		/// </summary>
		public static void NotifyPageSet(Control.ControlCollection pages)
		{
			m_Pages = pages;
			foreach (Control c in m_Pages)
			{
				c.Enabled = false;
				c.Visible = false;
			}
		}

		public static BasePage GetActivePage()
		{
			return m_ActivePage;
		}

		/// <summary>
		/// Make the page of that PageName (or control Name) the only enabled and visible page. An
		/// unknown name, or the page already active, changes nothing.
		/// </summary>
		public static void SetActivePage(string pageName)
		{
			SwitchTo(FindPage(pageName), false);
		}

		/// <summary>Return to the page that was active before the present one.</summary>
		public static void BackToPreviousPage()
		{
			SwitchTo(m_PreviousPage, true);
		}

		private static BasePage FindPage(string pageName)
		{
			if (m_Pages != null)
			{
				foreach (Control c in m_Pages)
				{
					BasePage page = c as BasePage;
					if (page != null && (page.PageName == pageName || page.Name == pageName))
						return page;
				}
			}
			return null;
		}

		private static void SwitchTo(BasePage page, bool goingBack)
		{
			if (page == null || page == m_ActivePage)
				return;

			BasePage left = m_ActivePage;
			m_PreviousPage = (left != null) ? left : page;
			m_ActivePage = page;
			FromParent = goingBack ? null : left;
			FromChild = goingBack ? left : null;
			if (PageTitleLabel != null)
				PageTitleLabel.Text = page.PageLabel;

			foreach (Control c in m_Pages)
			{
				if (c != page)
				{
					c.Enabled = false;
					c.Visible = false;
				}
			}
			page.Visible = true;
			page.BringToFront();
			// Last, so that the page's EnabledChanged handler sees the new state.
			page.Enabled = true;
		}

		/// <summary>Pass a key on to the page's own KeyDown handlers.</summary>
		public void DoKeyDownHandler(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		/// <summary>Regular update of the page's display, called by the main form's timer.</summary>
		public virtual void RefreshData()
		{
		}

		/// <summary>
		/// A page's EnabledChanged means the page itself was switched. The window behind a modal
		/// dialog is disabled and enabled again as a whole (under Mono through Enabled), which must not
		/// set the active page up again.
		/// </summary>
		protected override void OnParentEnabledChanged(EventArgs e)
		{
		}
	}
}
