using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    /// <summary>
    /// Text-labelled buttons for F1..F12; a key's enabled state and label are held only in its
    /// button's Enabled and Text, numbered from 1, and numbers out of range are ignored.
    /// </summary>
    public class FnKeys
    {
        private const int m_StdFnKeys = 12;
        static Color m_DefaultColour = Color.LightSteelBlue; //default colour setting, can be overwritten by the application
        static Color m_DefaultTextColour = Color.Black;
        static Color m_HighlightColour = Color.IndianRed;
        static Color m_HighlightTextColour = Color.White;
        private static int m_NumKeys = 0;
        private static Button[] FnKeyBtn;
        private static ActionFn[] KeyAction;
        /// <summary>
        /// Per-key highlight flag, kept so that a colour change can repaint highlighted keys with
        /// the new colour.
        /// </summary>
        private static bool[] m_IsHighlight;

        /// <summary>
        /// Set up access to the (pre-loaded) Buttons, normally called once at the end of main form construction.
        /// </summary>
        /// <param name="SrcBtn">Array of Buttons; take a copy of their management information.</param>
        /// <remarks>
        /// Application programmers are responsible for the 'defining' and 'setting' functions of the FnKeys.
        /// Function key assignments may be changed by overwriting the key definitions. Colours
        /// may be overwritten by an application user.
        /// </remarks>
        public static void NotifyButtonSet(Button[] SrcBtn)
        {
            // The key count is the length of the array passed in; it is also the highest key
            // number accepted.
            m_NumKeys = SrcBtn.Length;
            FnKeyBtn = new Button[m_NumKeys];
            KeyAction = new ActionFn[m_NumKeys];
            m_IsHighlight = new bool[m_NumKeys];

            for (int i = 0; i < m_NumKeys; i++)
            {
                FnKeyBtn[i] = SrcBtn[i];
                m_IsHighlight[i] = false;
                FnKeyBtn[i].Enabled = false;
                FnKeyBtn[i].Text = "";
                FnKeyBtn[i].Click += new EventHandler(ButtonClickHandler);
            }
            // Applies the default colours to every button, since all highlight flags are false at
            // this point.
            UpdateButtonsColour();
            foreach (Button b in FnKeyBtn)
            {
                Bitmap bmp = b.Image as Bitmap;
                if (bmp != null)
                    bmp.MakeTransparent(bmp.GetPixel(0, 0));
            }
        }

        /// <summary>
        /// Number of standard function keys (F1 ... F12) to which the buttons
        /// are likely to correspond.
        /// </summary>
        public static int StdFnKeys { get { return m_StdFnKeys; } }
        /// <summary>
        /// Number of current buttons in the control. If there are fewer buttons than keys, then
        /// the automatic Click Event responses will only be enabled for those keys in use.
        /// </summary>
        public static int NumKeys { get { return m_NumKeys; } }
        /// <summary>
        /// Get\Set the FnKeys 'highlighted' button colour. This is automatically applied to defined FnKeys.
        /// </summary>
        public static Color HighlightColour { get { return m_HighlightColour; } set { m_HighlightColour = value; UpdateButtonsColour(); } }
        /// <summary>
        /// Get\Set the FnKeys 'highlighted' button text colour. This is automatically applied to defined FnKeys.
        /// </summary>
        public static Color HighlightTextColour { get { return m_HighlightTextColour; } set { m_HighlightTextColour = value; UpdateButtonsColour(); } }
        /// <summary>
        /// Get\Set the FnKeys 'non-highlighted' button colour. This is automatically applied to defined FnKeys.
        /// </summary>
        public static Color DefaultColour { get { return m_DefaultColour; } set { m_DefaultColour = value; UpdateButtonsColour(); } }
        /// <summary>
        /// Get\Set the FnKeys 'non-highlighted' button text colour. This is automatically applied to defined FnKeys.
        /// </summary>
        public static Color DefaultTextColour { get { return m_DefaultTextColour; } set { m_DefaultTextColour = value; UpdateButtonsColour(); } }

        /// <summary>
        /// Define function key properties.
        /// </summary>
        /// <param name="FnId">Key identifier.</param>
        /// <param name="label">Key label text (up to 8 characters).</param>
        /// <param name="State">Key state (enabled or disabled).</param>
        /// <param name="Action">Event action, (ActionFn = void Fn_Name()).</param>
        public static void DefineKey(int FnId, string label, bool State, ActionFn Action)
        {
            int Idx = FnId - 1;
            if (Idx >= 0 && Idx < m_NumKeys)
            {
                FnKeyBtn[Idx].Text = label;
                // Enabled is applied directly here, without the label and action check that
                // SetKeyState makes, so an empty label still gets an enabled button.
                FnKeyBtn[Idx].Enabled = State;
                KeyAction[Idx] = Action;
            }
        }

        /// <summary>
        /// Cancel previously defined key, restoring its state to empty.
        /// </summary>
        /// <param name="FnId">The key identifier to be undefined.</param>
        public static void UndefineKey(int FnId)
        {
            int Idx = FnId - 1;

            if (Idx >= 0 && Idx < m_NumKeys)
            {
                FnKeyBtn[Idx].Enabled = false;
                FnKeyBtn[Idx].Text = "";
                KeyAction[Idx] = null;
                // Clears the highlight too, so a reused key does not keep the highlight colour.
                Highlight(FnId, false);
            }
        }
        /// <summary>
        /// Reset all button states to empty (undefined).
        /// </summary>
        public static void UndefineAll()
        {
            for (int i = 0; i < m_NumKeys; i++)
            {
                FnKeyBtn[i].Enabled = false;
                FnKeyBtn[i].Text = "";
                KeyAction[i] = null;
                int BtnNo = i + 1;
                Highlight(BtnNo, false);
            }
        }

        /// <summary>
        /// Set button states from an array of boolean values array index is zero based so key 1=IsActive[0]
        /// </summary>
        /// <param name="IsActive">Key activation conditions</param>
        public static void SetKeyStates(bool[] IsActive)
        {
            // Extra flags are ignored, and keys past the end of a short array keep their state;
            // like DefineKey, this does not check the label or action.
            int end = Math.Min(IsActive.Length, m_NumKeys);
            for (int i = 0; i < end; i++)
            {
                FnKeyBtn[i].Enabled = IsActive[i];
            }
        }

		// disables all keys (eg screen change etc.)
		public static void DisableKeys()
		{
			for (int i = 0; i < m_NumKeys; i++)
			{
				FnKeyBtn[i].Enabled = false;
			}
		}
		
        /// <summary>
        /// Set Key state (enabled or disabled).
        /// </summary>
        /// <param name="KeyNo">Un-offset functions key number (values form 1 to m_NumKeys).</param>
        /// <param name="itsState">Key state (true is enabled, false is disabled).</param>
        public static void SetKeyState(int KeyNo, bool itsState)
        {
            int Idx = KeyNo - 1;
            if (Idx >= 0 &&  Idx < m_NumKeys)
            {
                // Enabling needs a non-empty label and an action; otherwise the key is forced
                // disabled whatever is requested.
                if (FnKeyBtn[Idx].Text.Length > 0 && KeyAction[Idx] != null)
                {
                    FnKeyBtn[Idx].Enabled = itsState;
                }
                else
                {
                    FnKeyBtn[Idx].Enabled = false;
                }
            }
        }
        /// <summary>
        /// Modify/overwrite the Key label after its initial creation.
        /// </summary>
        /// <param name="KeyNo">The target key number.</param>
        /// <param name="itsLabel">The new label text string.</param>
        public static void SetKeyLabel(int KeyNo, string itsLabel)
        {
            int Idx = KeyNo - 1;

            if (Idx >= 0 && Idx < m_NumKeys)
            {
                // An empty label here makes any later SetKeyState call leave the key disabled.
                FnKeyBtn[Idx].Text = itsLabel;
            }
        }


        /// <summary>
        /// Highlight which background colours should presently be in effect for both highlighted and un-highlighted function keys (subsequent highlighted keys overwrite each other!)
        /// </summary>
        public static void Highlight(int KeyNo, bool On)
        {
            int Idx = KeyNo - 1;
            if (Idx >= 0 &&  Idx < m_NumKeys)
            {
                // Highlights are independent per key; turning one on does not clear the others.
                m_IsHighlight[Idx] = On;
                FnKeyBtn[Idx].BackColor = (On) ? m_HighlightColour : m_DefaultColour;
                FnKeyBtn[Idx].ForeColor = (On) ? m_HighlightTextColour : m_DefaultTextColour;
            }
        }

        public static void RemoveBorder(int KeyNo)
        {
            int Idx = KeyNo - 1;
            if (Idx >= 0 && Idx < m_NumKeys)
            {
                // Flat style with a zero-width, fully transparent border leaves only the
                // background colour and the text visible.
                FnKeyBtn[Idx].TabStop = false;//needed to prevent focus and adornment of button when tab is pressed - quite possible to have cursor (tab) passed to a button that is then hidden.
                FnKeyBtn[Idx].FlatStyle = FlatStyle.Flat;
                FnKeyBtn[Idx].FlatAppearance.BorderSize = 0;
                FnKeyBtn[Idx].FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
            }
        }

        public static void ClearHighlights()
        {
            for (int i = 0; i < m_NumKeys; i++)
            {
                int BtnNo = i + 1;
				// Only keys that are currently flagged are repainted.
				if (m_IsHighlight[i])
					Highlight(BtnNo, false);
            }
        }

        public static Button ButtonFor(int KeyNo)
        {
            Button rtn = null;
            int Idx = KeyNo - 1;
            if (Idx >= 0 && Idx < m_NumKeys)
            {
                rtn = FnKeyBtn[Idx];
            }
            return rtn;
        }
        /// <summary>
        /// Identify which button has been clicked and pass on to action dispatch method.
        /// </summary>
        /// <param name="sender">Originating button Click event (control).</param>
        /// <param name="e">Click event parameter list.</param>
        static void ButtonClickHandler(object sender, EventArgs e)
        {
            for (int KeyIdx = 0; KeyIdx < FnKeyBtn.Length; KeyIdx++)
            {
                if (sender == FnKeyBtn[ KeyIdx ])
                {
                    ActionDispatch(KeyIdx);
                    break;
                }
            }
        }
		/// <summary>
		/// Method responding to KeyDown event for FnKeys Form, passing on handling to the associated button's KeyClick event.
		/// </summary>
		/// <param name="e">Key Down event parameter list (Alt, Shift and Ctrl keys excluded!).</param>
        public static void KeyDownHandler(KeyEventArgs e)
        {
            const int FnOffset = 112;

            // 112..123 are the Keys values of F1..F12; F1 maps to index 0. With a modifier held,
            // the key is left unhandled for other handlers.
            if ((int)e.KeyCode >= 112 && (int)e.KeyCode <= 123 && e.Alt == false && e.Shift == false && e.Control == false)
            {
                int KeyIdx = (int)e.KeyCode - FnOffset;
                if (KeyIdx >= 0 && KeyIdx < m_NumKeys)
                {
                    // A disabled button cannot take focus, so the Focused check keeps disabled
                    // keys from dispatching and leaves e.Handled false.
                    FnKeyBtn[ KeyIdx ].Focus();
                    if (FnKeyBtn[ KeyIdx ].Focused)
                    {
                        ActionDispatch(KeyIdx);
                        e.Handled = true;
                    }
                }
            }
        }


        /// <summary>
        /// Dispatch event parameter to define action method.
        /// </summary>
        /// <param name="KeyIdx">Key index the event is associated with.</param>
        static void ActionDispatch(int KeyIdx)
        {
            // The Enabled check means a defined but disabled key never runs its action.
            if (KeyAction[KeyIdx] != null && FnKeyBtn[KeyIdx].Enabled)
            {
                KeyAction[ KeyIdx ]();
            }
        }

        /// <summary>
        /// Update Button colours.
        /// </summary>
        static void UpdateButtonsColour()
        {
            // Repaints every button from its stored flag using the current colours; before
            // NotifyButtonSet, m_NumKeys is 0 and nothing is repainted.
            for (int i = 0; i < m_NumKeys; i++)
            {
                int BtnNo = i + 1;
                Highlight(BtnNo, m_IsHighlight[i]);
            }
        }
    }
}
