using System;
using System.Windows.Forms;

namespace Torvomex.Library.ThunderUI
{
	/// <summary>
	/// Shows one of the panes held in a Panel, chosen by name (the control's Name or its class
	/// name), and hides the others.
	/// </summary>
	public class DataPaneCtrl
	{
		private Panel m_Panel;
		private Control m_ActivePane;
		private string m_ActivePaneName = string.Empty;

		public DataPaneCtrl(Panel panel)
		{
			m_Panel = panel;
		}

		/// <summary>Name of the pane shown, "" while none is.</summary>
		public string ActivePane { get { return m_ActivePaneName; } }

		public void HideAll()
		{
			foreach (Control pane in m_Panel.Controls)
				pane.Visible = false;
			m_ActivePane = null;
			m_ActivePaneName = string.Empty;
		}

		public void Show(string paneName)
		{
			Show(paneName, false);
		}

		/// <summary>
		/// Show the pane of that name and hide the rest; an unknown name hides all. The panes read
		/// the step's state themselves, so stepActive changes nothing here.
		/// </summary>
		public void Show(string paneName, bool stepActive)
		{
			HideAll();
			foreach (Control pane in m_Panel.Controls)
			{
				if (pane.Name == paneName || pane.GetType().Name == paneName)
				{
					m_ActivePane = pane;
					m_ActivePaneName = paneName;
					pane.Visible = true;
					pane.BringToFront();
					break;
				}
			}
		}

		/// <summary>Call the shown pane's own RefreshData, when it has one.</summary>
		public void RefreshData()
		{
			if (m_ActivePane != null)
			{
				System.Reflection.MethodInfo refresh = m_ActivePane.GetType().GetMethod("RefreshData", Type.EmptyTypes);
				if (refresh != null)
					refresh.Invoke(m_ActivePane, null);
			}
		}
	}
}
