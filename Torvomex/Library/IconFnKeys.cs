using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    /// <summary>
    /// Image buttons for F1..F12, each with a State and one icon per State; keys are numbered from
    /// 1 and numbers out of range are ignored.
    /// </summary>
    public class IconFnKeys
    {
        private const int m_StdFnKeys = 12;
        private static int m_NumKeys = 0;
        private static Button[] FnKeyBtn;
        private static ActionFn[] KeyAction;

        private static Image[] ButtonImage;
        /// <summary>
        /// Each key's icon array is indexed by (int)State, so its order must follow the enum:
        /// Hidden, Disabled, Enabled, Selected.
        /// </summary>
        private static Image[][] IconArray;
        private static State[] m_BtnState;
        /// <summary>
        /// When set, a key in the Selected state stays clickable; otherwise Selected is
        /// display-only.
        /// </summary>
        private static bool[] m_ActiveSelect;
        /// <summary>
        /// Ready, Active and Inactive are other names the pages use for Enabled and Disabled; Busy
        /// shows the Selected icon, unclickable unless ActiveSelect was called.
        /// </summary>
        public enum State { Hidden, Disabled, Enabled, Selected, Ready = Enabled, Active = Enabled, Inactive = Disabled, Busy = Selected };

        private IconFnKeys()
        {
        }

        /// <summary>
        /// Set up access to the (pre-loaded) Buttons, normally called once at the end of main form construction.
        /// </summary>
        /// <param name="SrcBtn">Array of Buttons; take a copy of their management information.</param>
        /// <remarks>
        /// Application programmers are responsible for the 'defining' and 'setting' functions of the FnKeys.
        /// Function key assignments may be changed by overwriting the key definitions.
        /// </remarks>
        public static void NotifyButtonSet(Button[] SrcBtn)
        {
            m_NumKeys = SrcBtn.Length;

            FnKeyBtn = new Button[m_NumKeys];
            KeyAction = new ActionFn[m_NumKeys];
            m_BtnState = new State[m_NumKeys];
            m_ActiveSelect = new bool[m_NumKeys];
            ButtonImage = new Image[m_NumKeys];
           
            IconArray = new Image[m_NumKeys][];

            int StateCount = Enum.GetNames(typeof(State)).Length;
            for(int i=0; i<m_NumKeys; i++)
            {
                // Sized to the number of State names (8, aliases included), so that any state can be used as an
                // index; DefineKey later replaces this array with the caller's own.
                IconArray[i] = new Image[ Enum.GetNames(typeof(State)).Length ];   
            }

            for (int i = 0; i < m_NumKeys; i++)
            {
                FnKeyBtn[i] = SrcBtn[i];
                m_BtnState[i] = State.Hidden;
                m_ActiveSelect[i] = false;
                FnKeyBtn[i].Enabled = false;
                FnKeyBtn[i].Text = "";
                // One shared handler serves all buttons and finds the key by matching the sender
                // against FnKeyBtn.
                FnKeyBtn[i].Click += new EventHandler(ButtonClickHandler);
				// Transparent hover and press colours keep the flat button from painting over its
				// icon.
				FnKeyBtn[i].FlatAppearance.MouseOverBackColor = Color.Transparent;
				FnKeyBtn[i].FlatAppearance.MouseDownBackColor = Color.Transparent;
				
            }
            foreach (Button b in FnKeyBtn)
            {
                Bitmap bmp = b.Image as Bitmap;
                if (bmp != null)
                    bmp.MakeTransparent(bmp.GetPixel(0, 0));
                // Buttons never take focus from the Tab key, and they are drawn flat and
                // borderless so that only the icon shows.
                b.TabStop = false;
                b.FlatStyle = FlatStyle.Flat;
                b.FlatAppearance.BorderSize = 0;
                b.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
				// Any designer image is dropped; from here on, icons come only from SetKeyState.
				b.Image = null;
                b.BackgroundImage = null;
                b.ImageAlign = ContentAlignment.MiddleCenter;
                b.BackgroundImageLayout = ImageLayout.Zoom;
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

        public static State GetState(int key)
        {
            int Idx = key - 1;
            if (Idx >= 0 && Idx < m_NumKeys)
            {
                return m_BtnState[Idx];
            }
            // An out-of-range key reports Disabled, not Hidden.
            return State.Disabled;
        }

        /// <summary>
        /// Define function key properties.
        /// </summary>
        /// <param name="key">Key identifier.</param>
        /// <param name="BtnIcons">Key icons, one per state.</param>
        /// <param name="BtnState">Key state.</param>
        /// <param name="Action">Event action, (ActionFn = void Fn_Name()).</param>
        public static void DefineKey(int key, Image[] BtnIcons, State BtnState, ActionFn Action)
        {
            int Idx = key - 1;
            if (Idx >= 0 && Idx < m_NumKeys)
            {
                // The caller's array is kept by reference and must have an entry for every State
                // used; a null array means SetKeyState blanks the button and leaves it disabled.
                IconArray[Idx] = BtnIcons;
                KeyAction[Idx] = Action;
                m_BtnState[Idx] = BtnState;
                m_ActiveSelect[Idx] = false;
                SetKeyState(key, BtnState);
            }
        }

        /// <summary>
        /// Cancel previously defined key, restoring its state to empty.
        /// </summary>
        /// <param name="key">The key identifier to be undefined.</param>
        public static void UndefineKey(int key)
        {
            int Idx = key - 1;

            if (Idx >= 0 && Idx < m_NumKeys)
            {
                FnKeyBtn[Idx].Enabled = false;
                FnKeyBtn[Idx].Text = "";
                KeyAction[Idx] = null;
                m_BtnState[Idx] = State.Hidden;
                m_ActiveSelect[Idx] = false;
				// This runs while the icons are still present, so the Hidden icon stays as the
				// background image after IconArray is cleared.
				SetKeyState(key, State.Hidden);
                IconArray[Idx] = null;
                FnKeyBtn[Idx].Image = null;
            }
        }

        /// <summary>
        /// Reset all button states to empty (undefined).
        /// </summary>
        public static void UndefineAll()
        {
            for (int i = 1; i <= m_NumKeys; i++)
            {
                UndefineKey(i);
            }
        }

		/// <summary>
		/// Disable function key controls.
		/// </summary>
        public static void DisableKeys()
        {
            SetAllKeyState(State.Disabled);
        }

		public static void HideKeys()
		{
			SetAllKeyState(State.Hidden);
		}
		
		/// <summary>
		/// Overwrite enabled state for keys with transparent backgrounds - necessary because of overwritting default button behaviour
		/// for 'selected' button icons.
		/// </summary>
		/// <param name="key">Integer key number</param>
		public static void ActiveSelect(int key)
		{
			int Idx = key - 1;
            if (Idx >= 0 &&  Idx < m_NumKeys)
            {
				// Only sets the flag; it takes effect the next time SetKeyState is called with
				// Selected, and is cleared again by DefineKey or UndefineKey.
				m_ActiveSelect[Idx] = true;
			}
		}
		
        /// <summary>
        /// Set button state; manage state transitions
        /// </summary>
        /// <param name="KeyNo">Un-offset functions key number (values form 1 to m_NumKeys).</param>
        /// <param name="BtnState">Button State.</param>
        public static void SetKeyState(int KeyNo, State BtnState)
        {
            int Idx = KeyNo - 1;
            if (Idx >= 0 &&  Idx < m_NumKeys)
            {
                // The state is recorded only while icons exist; with no icons the button is
                // blanked and disabled, and m_BtnState keeps its previous value.
                if (IconArray[Idx] != null)
                {
					m_BtnState[Idx] = BtnState;
					switch (BtnState)
                    {
                        case State.Hidden:
                            FnKeyBtn[Idx].Image = null;
                            FnKeyBtn[Idx].BackgroundImage = IconArray[Idx][(int)State.Hidden];
                            FnKeyBtn[Idx].Enabled = false;
                            break;
                        case State.Disabled:
                            FnKeyBtn[Idx].Image = null;
                            FnKeyBtn[Idx].BackgroundImage = IconArray[Idx][(int)State.Disabled];
                            FnKeyBtn[Idx].Enabled = false;
                            break;
                        case State.Enabled:                           
                            bool IsGif = false;
                            if (IconArray[Idx] != null && IconArray[Idx][(int)State.Enabled] != null)
                            {
                                // GIF icons go into Image, where WinForms animates them; other
                                // formats are drawn as the zoomed BackgroundImage. The other
                                // property is cleared so that both are never shown together.
                                IsGif = IconArray[Idx][(int)State.Enabled].RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif);
                            }
                            if (IsGif)
                            {
                                FnKeyBtn[Idx].BackgroundImage = null;
                                FnKeyBtn[Idx].Image = IconArray[Idx][(int)State.Enabled];
                            }
                            else
                            {
                                FnKeyBtn[Idx].Image = null;
                                FnKeyBtn[Idx].BackgroundImage = IconArray[Idx][(int)State.Enabled];                                                              
                            }
                            FnKeyBtn[Idx].Enabled = true;
                            break;
                        case State.Selected:
                            FnKeyBtn[Idx].Image = null;
                            FnKeyBtn[Idx].BackgroundImage = IconArray[Idx][(int)State.Selected];
							// Selected shows its icon but stays clickable only after ActiveSelect.
							FnKeyBtn[Idx].Enabled = m_ActiveSelect[Idx];
                            break;
                        default:
                            FnKeyBtn[Idx].Image = null;
                            FnKeyBtn[Idx].BackgroundImage = IconArray[Idx][(int)State.Hidden];
                            FnKeyBtn[Idx].Enabled = false;
                            break;
                    }
                }
                else
                {
                    FnKeyBtn[Idx].BackgroundImage = null;
                    FnKeyBtn[Idx].Image = null;
                    FnKeyBtn[Idx].Enabled = false;
                }
            }
        }
        public static void SetAllKeyState(State BtnState)
        {
            for (int key = 1; key <= m_NumKeys; key++)
            {
                SetKeyState(key, BtnState);
            }
        }

        public static void RemoveBorder(int KeyNo)
        {
            int Idx = KeyNo - 1;
            if (Idx >= 0 && Idx < m_NumKeys)
            {
                FnKeyBtn[Idx].TabStop = false;//needed to prevent focus and adornment of button when tab is pressed - quite possible to have cursor (tab) passed to a button that is then hidden.
                FnKeyBtn[Idx].FlatStyle = FlatStyle.Flat;
                FnKeyBtn[Idx].FlatAppearance.BorderSize = 0;
                FnKeyBtn[Idx].FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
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
            // The loop stops at the first matching button, so a button passed twice in
            // NotifyButtonSet dispatches only the first key's action.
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
            // 112..123 are the Keys values of F1..F12, so F1 maps to index 0; with any modifier
            // held, the key is left unhandled.
            const int FnOffset = 112;

            if ((int)e.KeyCode >= 112 && (int)e.KeyCode <= 123 && e.Alt == false && e.Shift == false && e.Control == false)
            {
                int KeyIdx = (int)e.KeyCode - FnOffset;
                if (KeyIdx >= 0 && KeyIdx < m_NumKeys)
                {
                    // Focus fails on a disabled or hidden button, so the Focused check keeps
                    // unavailable keys from dispatching or marking the key handled.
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
            // Checking Enabled as well covers clicks and keys reaching a button whose state
            // changed after the event was raised.
            if (KeyAction[KeyIdx] != null && FnKeyBtn[KeyIdx].Enabled)
            {
                KeyAction[ KeyIdx ]();
            }
        }
    }
}
