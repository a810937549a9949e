using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torvomex.Library
{
	public delegate void ActionFn();

    public class CmdTab
    {
		/// <summary>
		/// Tabs are numbered from 1 by callers; every public method subtracts 1 and silently
		/// ignores numbers outside 1..m_NumTabs.
		/// </summary>
		private const int m_StdNumTabs = 10;
		private static TabControl CmdTabSet;
		/// <summary>
		/// The four per-tab arrays are indexed by tab page index and are sized in NotifyTabControl,
		/// so every other member expects that call to have happened first.
		/// </summary>
		private static ActionFn[] TabAction;
		private static bool[] TabEnabled;
		/// <summary>
		/// Keeps the label while a tab is disabled, because a disabled tab shows an empty caption
		/// and the label has to be restored on re-enable.
		/// </summary>
		private static string[] TabTitle;
		static Color m_DefaultColour = Color.LightSteelBlue; //default colour setting, will be later overwritten with any buttons on the tab
		static Color m_DefaultTextColour = Color.Black;
		static Color m_HighlightColour = Color.IndianRed;
        static Color m_HighlightTextColour = Color.White;
        private static int m_NumTabs = 0;
        private static bool[] m_IsHighlight;

        /// <summary>
        /// Set up access to the (pre-loaded) Tabs, normally called once at the end of main form construction.
        /// </summary>
        /// <param name="SrcTabCtrl">Collection of tab controls; take a copy of their management information.</param>
        public static void NotifyTabControl(TabControl SrcTabCtrl)
        {
            // The tab count comes from the control at this moment; pages added or removed later
            // are not tracked and would fall outside the arrays.
            m_NumTabs = SrcTabCtrl.TabPages.Count;
            CmdTabSet = SrcTabCtrl;
			//set up internal arrays to track tab status; as not all the page tab controls are defined at all times must do this with lists of pages known to
			//be implemented
			TabAction = new ActionFn[m_NumTabs];
			TabEnabled = new bool[m_NumTabs];
			TabTitle = new string[m_NumTabs];
			m_IsHighlight = new bool[m_NumTabs];
            //note: to avoid unwanted double-invoking of button actions on TabSelected event the TabSelecting event will not grant access to a disabled 'tab'
            CmdTabSet.Selecting += new TabControlCancelEventHandler(TabPreSelectHandler);
            CmdTabSet.SelectedIndexChanged += new EventHandler(TabSelectHandler);
            //now need to set some default colours
            m_DefaultColour = CmdTabSet.TabPages[0].BackColor;

			// Every tab starts disabled with a blank caption until DefineTab supplies a label and
			// an action.
			for (int i = 0; i < m_NumTabs; i++)
			{
				TabEnabled[i] = false;
				TabTitle[i] = "";
				CmdTabSet.TabPages[i].Text = "";
			}
            UpdateTabsColour();
        }

        /// <summary>
        /// Number of standard function keys (F1 ... F10) to which the Tabs
        /// are likely to correspond.
        /// </summary>
        public static int StdFnKeys { get { return m_StdNumTabs; } }
        /// <summary>
        /// Number of current tabs in the control.
        /// </summary>
        public static int NumTabs { get { return m_NumTabs; } }
		/// <summary>
		/// Get\Set the CmdTab 'highlighted' button cmdtab colour. This is automatically applied to defined Tabs.
		/// </summary>
        public static Color HighlightColour { get { return m_HighlightColour; } set { m_HighlightColour = value; UpdateTabsColour(); } }
        /// <summary>
        /// Get\Set the CmdTab 'highlighted' button cmdtab text colour. This is automatically applied to defined Tabs.
        /// </summary>
        public static Color HighlightTextColour { get { return m_HighlightTextColour; } set { m_HighlightTextColour = value; UpdateTabsColour(); } }
		/// <summary>
		/// Get\Set the CmdTab 'non-highlighted' button cmdtab colour. This is automatically applied to defined Tabs.
		/// </summary>
        public static Color DefaultColour { get { return m_DefaultColour; } set { m_DefaultColour = value; UpdateTabsColour(); } }
        /// <summary>
        /// Get\Set the CmdTab 'non-highlighted' button cmdtab text colour. This is automatically applied to defined Tabs.
        /// </summary>
        public static Color DefaultTextColour { get { return m_DefaultTextColour; } set { m_DefaultTextColour = value; UpdateTabsColour(); } }

		/// <summary>
        /// Define tab properties (legacy of Win95 Tabs reproduction).
        /// </summary>
        /// <param name="TabNo">Tab number (ranging 1 to 10).</param>
        /// <param name="label">Tab label string (alphanumeric).</param>
        /// <param name="State">Current tab state (enabled or disabled).</param>
        /// <param name="Action">Event action, (ActionFn = void Fn_Name()).</param>
        public static void DefineTab(int TabNo, string label, bool State, ActionFn Action)
        {
            // Example: TabNo 3 maps to page index 2.
            int Idx = TabNo - 1;
            if (Idx >= 0 && Idx < m_NumTabs)
            {
                CmdTabSet.TabPages[ Idx ].Text = label;
                TabTitle[Idx] = label;
                TabAction[Idx] = Action;
                // The label and action are stored before the state is applied, because SetTabState
                // enables a tab only when both are present.
                SetTabState(TabNo, State);
            }
       }

		/// <summary>
		/// Cancel previously defined Tab, restoring its state to empty.
		/// </summary>
		/// <param name="TabNo">The tab identifier to be undefined.</param>
        public static void UndefineTab(int TabNo)
        {
            int Idx = TabNo - 1;
            if (Idx >= 0 && Idx < m_NumTabs)
            {
                CmdTabSet.TabPages[Idx].Text = "";
                TabTitle[Idx] = "";
                TabAction[Idx] = null;
                // With the title and action cleared, SetTabState always leaves this tab disabled
                // and blank, whatever state is requested.
                SetTabState(TabNo, false);
                Highlight(TabNo, false);
            }
       }

        /// <summary>
        /// Reset all Tab states to empty (undefined).
        /// </summary>
        public static void UndefineAll()
        {
			for (int i = 0; i < m_NumTabs; i++)
			{
                CmdTabSet.TabPages[i].Text = "";
                TabTitle[i] = "";
				TabAction[i] = null;
				SetTabState((i+1), false);
                int TabNo = i + 1;
                Highlight(TabNo, false);
            }
		}

		/// <summary>
		/// Set tab states from an array of boolean values array index is zero based so tab 1=IsActive[0] (pass start & end tab indexes as '0' & '9' to IsActive method)
		/// </summary>
		/// <param name="IsActive">Tab activation conditions</param>
        public static void SetTabStates(bool[] IsActive)
        {
            // Extra flags beyond the tab count are ignored, and tabs past the end of a short array
            // keep their current state.
            int end = Math.Min(IsActive.Length, m_NumTabs);
            for (int i = 1; i <= end; i++)
            {
                SetTabState( i,IsActive[i-1]);
            }
        }

		/// <summary>
		/// Make all Tabs inactive
		/// </summary>
        public static void DisableAll()
        {
            for (int i = 1; i <= m_NumTabs; i++)
            {
                SetTabState(i, false);
            }
        }

		/// <summary>
		/// Make all tabs disabled except tab id specified
		/// </summary>
		/// <param name="TabNo">Id of non included tab (tabs ids 1 - 10)</param>
        public static void DisableAllOther(int TabNo)
        {
            // TabNo 0 passes this check and matches no tab, so every tab is disabled.
            if (TabNo >= 0 && TabNo <= m_NumTabs)
            {
                for (int i = 1; i <= m_NumTabs; i++)
                {
                    if (i == TabNo)
                    {
                        SetTabState(i, true);
                    }
                    else
                    {
                        SetTabState(i, false);
                    }
                }
            }
        }

		/// <summary>
		/// Enables tab 'TabName' and disables all others
		/// </summary>
		/// <param name="TabName">tab name</param>
        public static void DisableAllOther(String TabName)
        {
            // If the name is not a current title, nothing changes; if several tabs share the
            // title, all of them are enabled.
            if (TabTitle.Contains(TabName))
            {
                for (int i = 1; i <= m_NumTabs; i++)
                {
                    if (TabTitle[i-1] == TabName)
                    {
                        SetTabState(i, true);
                    }
                    else
                    {
                        SetTabState(i, false);
                    }
                }
            }
        }
		/// <summary>
		/// Set Tab state (enabled or disabled).
		/// </summary>
		/// <param name="TabNo">Un-offset tab number (values form 1 to number of tabs).</param>
		/// <param name="itsState">Tab state (true is enabled, false is disabled).</param>
        public static void SetTabState(int TabNo, bool itsState)
        {
            int Idx = TabNo - 1;
            if (Idx >= 0 && Idx < m_NumTabs)
            {
                // A tab can only be enabled when it has a non-empty label and an action; otherwise
                // it is forced disabled and blank, so an empty caption also marks a disabled tab.
                if (TabTitle[Idx].Length > 0 && TabAction[Idx] != null)
                {
                    TabEnabled[Idx] = itsState;
                    CmdTabSet.TabPages[Idx].Text = ((itsState) ? TabTitle[Idx] : "");
                }
                else
                {
                    TabEnabled[Idx] = false;
                    CmdTabSet.TabPages[Idx].Text = "";
                }
           }
        }

        /// <summary>
        /// Modify/overwrite the Tab label after its initial creation.
        /// </summary>
        /// <param name="TabNo">The target Tab number.</param>
        /// <param name="itsLabel">The new label text string.</param>
        public static void SetTabLabel(int TabNo, string itsLabel)
        {
            int Idx = TabNo - 1;
            if (Idx >= 0 && Idx < m_NumTabs)
            {
                TabTitle[Idx] = itsLabel;
                CmdTabSet.TabPages[ Idx ].Text = itsLabel;
            }
        }
        /// <summary>
        /// Highlight which background colours should presently be in effect for both highlighted and un-highlighted tabs (subsequent highlighted tabs overwrite each other!)
        /// </summary>
        public static void Highlight(int TabNo, bool On)
        {
            int Idx = TabNo - 1;
            if (Idx >= 0 && Idx < m_NumTabs)
            {
                m_IsHighlight[Idx] = On;
                CmdTabSet.TabPages[Idx].BackColor = (On) ? m_HighlightColour : m_DefaultColour;
                CmdTabSet.TabPages[Idx].ForeColor = (On) ? m_HighlightTextColour : m_DefaultTextColour;
            }
        }


        public static void ClearHighlights()
        {
            // Only tabs that are currently flagged are repainted.
            for (int i = 0; i < m_NumTabs; i++)
            {
                int TabNo = i + 1;
				if (m_IsHighlight[i])
					Highlight(TabNo, false);
            }
		}

		/// <summary>
		/// Programmatically activate a tab deemed by its user-identifier.
		/// </summary>
		/// <param name="TabNo">Tab number on the interval 1 - 10 (ascending).</param>
		public static void ActivateTab(int TabNo)
		{
			int TabIdx = TabNo - 1;
			if (TabIdx >= 0 && TabIdx < m_NumTabs)
			{
				// Selection goes through the Selecting check, so a disabled tab is not selected
				// and its action does not run.
				CmdTabSet.SelectTab(TabIdx);
			}
		}

		/// <summary>
		/// Method responding to TabSelecting event of CmdTab control, passing handling to specific events based on index.
		/// </summary>
		/// <param name="sender">Tab Selecting event registrating object (control).</param>
		/// <param name="e">Tab Selecting event parameter list.</param>
         static void TabPreSelectHandler(object sender, TabControlCancelEventArgs e)
        {
            if (sender == CmdTabSet)
            {
                // The page index from the event is used directly as an index into TabEnabled,
                // which matches the page order captured in NotifyTabControl.
                if (!TabEnabled[e.TabPageIndex])
                    e.Cancel = true;
            }
        }

        static void TabSelectHandler(object sender, EventArgs e)
        {
            if (sender == CmdTabSet)
            {
                // Runs the action only when the selected index changes; selecting the tab that is
                // already selected does not fire this event.
                ActionDispatch(CmdTabSet.SelectedIndex);
            }
        }
		/// <summary>
		/// Method responding to KeyDown event for CmdTab Form, passing on handling to the associated button's TabClick event.
		/// </summary>
		/// <param name="e">Tab Click event parameter list (Alt key state used).</param>
        public static void KeyDownHandler(KeyEventArgs e)
        {
            // Offsets from Keys.D1 so that Alt+1 selects page index 0 and Alt+9 selects index 8;
            // only the top-row digit keys are matched.
            const int FnOffset = (int)Keys.D1;

            if ((int)e.KeyCode >= (int)Keys.D1 && (int)e.KeyCode <= (int)Keys.D9 && e.Alt == true && e.Shift == false && e.Control == false)
            {
                int Idx = (int)e.KeyCode - FnOffset;
                if (Idx >= 0 && Idx < m_NumTabs)
                {
                    CmdTabSet.SelectTab( Idx );
                }
            }

        }

        static void ActionDispatch(int TabIdx)
        {
            if (TabAction[ TabIdx ] != null)
            {
                TabAction[ TabIdx ]();
            }
        }

        static void UpdateTabsColour()
        {
            for (int i = 0; i < m_NumTabs; i++)
            {
                int TabNo = i + 1;
				Highlight(TabNo, m_IsHighlight[i]);
            }
        }
    }
}
