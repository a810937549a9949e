/*
 * Shows up to twelve push-button check boxes, one per injector, and colours each one by its state.
 * Injector numbers are 1-based throughout, and index n of each array holds injector n+1. The
 * public setters first change three parallel flag arrays and the datum number. DrawInjector then
 * works out each button's colour, enabled state and visibility from those flags, so every change
 * must be followed by a redraw. A user click reaches Inj_CheckChanged, which stores the new state
 * through SetActive and raises InjectorStateChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torvomex.Library
{
    public partial class   InjectorCtrlBox : UserControl
    {

        /// <summary>
        /// The order of these values must match m_StateColor, because DrawInjector casts the state
        /// to an int to index that array.
        /// </summary>
        enum State
        {
            Unavailable,
            NotSelected,
            Selected,
            Datum,
            Learnt
        };

        /// <summary>
        /// The array is static, so a colour set on one control changes the table for every
        /// instance, but only the control whose setter was called redraws at once.
        /// </summary>
        static Color[] m_StateColor =
        {
            SystemColors.Control,
            Color.White,
            Color.Orange,
            Color.LightGray,
            Color.Blue
        };

        /// <summary>
        /// The designer also uses this as the layout's column count, giving one column per button.
        /// </summary>
        public const int m_MaxInj = 12;
        /// <summary>
        /// The MaxUsableInjector setter keeps this between 1 and m_MaxInj.
        /// </summary>
        private int m_NumInj = 12;

        private CheckBox[] m_InjSet;

        private bool[] m_Active;
        private bool[] m_Learnt;
        private bool[] m_Datum;
        /// <summary>
        /// Zero means no datum. Otherwise this is the 1-based number whose m_Datum entry is true.
        /// </summary>
        private int m_DatumInj;

        /// <summary>
        /// InitializeComponent must run first so the Inj buttons exist, and the flag arrays must be
        /// allocated before InitialiseInjectors, which reads them through DrawInjector.
        /// </summary>
        public InjectorCtrlBox()
        {
            InitializeComponent();
            m_InjSet = new CheckBox[m_MaxInj];
            m_Active = new bool[m_MaxInj];
            m_Learnt = new bool[m_MaxInj];
            m_Datum = new bool[m_MaxInj];
            InitialiseInjectors();
        }


        private void Inj_CheckChanged(object sender, EventArgs e)
        {
            CheckBox button = (CheckBox)sender;

            // The Tag is set to the 1-based injector number in InitialiseInjectors.
            int injector = (int)button.Tag;
            bool state = button.Checked;

            // SetActive assigns Checked the value it already has, and assigning an unchanged value
            // does not fire CheckedChanged again.
            SetActive(injector, state);
            DrawInjector(injector);

            if (InjectorStateChanged != null)
            {
                InjectorEventArgs ev = new InjectorEventArgs();
                ev.Injector = injector;
                ev.isActive = state;
                InjectorStateChanged(this, ev);
            }
        }

        /// <summary>
        /// Out-of-range numbers are ignored. Setting Checked to a new value here fires
        /// CheckedChanged, so a programmatic change also raises InjectorStateChanged.
        /// </summary>
        public void SetActive(int injector, bool state)
        {
            if ((injector > 0) && (injector <= m_NumInj))
            {
                int ix = injector - 1;
                m_Active[ix] = state;
                m_InjSet[ix].Checked = state;
                // Deactivating also drops the learnt flag and the datum. For example, with datum
                // 3, SetActive(3, false) calls SetDatumInjector(0), which clears m_Datum[2] and
                // sets m_DatumInj to 0.
                if (!state)
                {
                    m_Learnt[ix] = false;
                    if (injector == m_DatumInj)
                    {
                        SetDatumInjector(0);
                    }
                }
                DrawInjector(injector);
            }
        }

        public bool GetActive(int injector)
        {
            bool state = false;
            if ((injector > 0) && (injector <= m_NumInj))
            {
                int ix = injector - 1;
                state = m_Active[ix];
            }
            return (state);
        }


        /// <summary>
        /// Each injector goes through SetActive, so every button whose checked state changes raises
        /// its own event.
        /// </summary>
        public void SetAllActive(bool state)
        {
            for (int n = 0; n < m_NumInj; n++)
            {
                SetActive(n + 1, state);
            }
        }


        public bool AnyActive
        {
            get
            {
                bool state = false;
                for (int n = 0; n < m_NumInj; n++)
                {
                    state |= m_Active[n];
                }
                return (state);
            }
        }


        public int NumberActive
        {
            get
            {
                int cnt = 0;
                for (int n = 0; n < m_NumInj; n++)
                {
                    if (m_Active[n])
                        cnt++;
                }
                return (cnt);
            }
        }


        /// <summary>
        /// The injector does not need to be active. Learnt takes colour precedence over Selected in
        /// DrawInjector.
        /// </summary>
        public void SetLearnt(int injector, bool state)
        {
            if ((injector > 0) && (injector <= m_NumInj))
            {
                int ix = injector - 1;
                m_Learnt[ix] = state;
                DrawInjector(injector);
            }
        }

        public bool IsLearnt(int injector)
        {
            bool state = false;
            if ((injector > 0) && (injector <= m_NumInj))
            {
                int ix = injector - 1;
                state = m_Learnt[ix];
            }
            return (state);
        }

        /// <summary>
        /// SetDatumInjector ignores a number above m_NumInj, but the redraw still happens. Passing
        /// 0 clears the datum.
        /// </summary>
        public void SetDatum(int injector)
        {
            SetDatumInjector(injector);
            DrawAllInjectors();
        }

        public void ClearDatum()
        {
            if (m_DatumInj > 0)
            {
                SetDatumInjector(0);
                DrawAllInjectors();
            }
        }

        public bool IsDatum(int injector)
        {
            bool state = false;
            // The bound is m_MaxInj, not m_NumInj, so injectors above the usable range also return
            // their flag, which the MaxUsableInjector setter clears.
            if ((injector > 0) && (injector <= m_MaxInj))
            {
                int ix = injector - 1;
                state = m_Datum[ix];
            }
            return (state);
        }


        public int GetDatum()
        {
            return (m_DatumInj);
        }

        //=====================================================================

        [Description("Gets or sets the highest usable injector number")]
        public int MaxUsableInjector
        {
            get
            {
                return (m_NumInj);
            }
            set
            {
                // The value is clamped. For example, 20 becomes 12 and 0 becomes 1.
                m_NumInj = Math.Max(1, Math.Min(value, m_MaxInj));
                for (int n = 0; n < m_NumInj; n++)
                {
                    m_InjSet[n].Enabled = true;
                }
                // Clearing every flag leaves these injectors in the Unavailable state, so
                // DrawAllInjectors hides them.
                for (int n = m_NumInj; n < m_MaxInj; n++)
                {
                    m_InjSet[n].Enabled = false;
                    m_Active[n] = false;
                    m_Datum[n] = false;
                    m_Learnt[n] = false;
                }
                DrawAllInjectors();
            }
        }



        [Description("Colour of injector box when not active.")]
        public Color InjectorInactiveColor
        {
            get
            {
                return (m_StateColor[(int)State.NotSelected]);
            }
            set
            {
                // This writes to the shared static table and redraws only this instance.
                m_StateColor[(int)State.NotSelected] = value;
                DrawAllInjectors();
            }
        }


        [Description("Colour of injector box when active.")]
        public Color InjectorActiveColor
        {
            get
            {
                return (m_StateColor[(int)State.Selected]);
            }
            set
            {
                m_StateColor[(int)State.Selected] = value;
                DrawAllInjectors();
            }
        }


        [Description("Colour of injector box when in learnt state.")]
        public Color InjectorLearntColor
        {
            get
            {
                return (m_StateColor[(int)State.Learnt]);
            }
            set
            {
                m_StateColor[(int)State.Learnt] = value;
                DrawAllInjectors();
            }
        }


        [Description("Colour of datum injector box.")]
        public Color InjectorDatumColor
        {
            get
            {
                return (m_StateColor[(int)State.Datum]);
            }
            set
            {
                m_StateColor[(int)State.Datum] = value;
                DrawAllInjectors();
            }
        }


        private void InitialiseInjectors()
        {
            // This replaces the array allocated by the constructor.
            m_InjSet = new CheckBox[m_MaxInj];

            m_InjSet[0] = Inj1;
            m_InjSet[1] = Inj2;
            m_InjSet[2] = Inj3;
            m_InjSet[3] = Inj4;
            m_InjSet[4] = Inj5;
            m_InjSet[5] = Inj6;
            m_InjSet[6] = Inj7;
            m_InjSet[7] = Inj8;
            m_InjSet[8] = Inj9;
            m_InjSet[9] = Inj10;
            m_InjSet[10] = Inj11;
            m_InjSet[11] = Inj12;

            for (int n = 0; n < m_MaxInj; n++)
            {
                int injector = (n + 1);
                m_Active[n] = false;
                m_InjSet[n].Tag = injector;
                DrawInjector(injector);
            }
        }


        private void DrawInjector(int injector)
        {
            State state = State.Unavailable;
            int ix = injector - 1;

            // Precedence runs from Datum to Learnt to Selected to NotSelected. For example,
            // injector 5 that is both active and learnt is drawn with the Learnt colour. Datum
            // needs both the flag and a matching m_DatumInj.
            if ((injector > 0) && (injector <= m_MaxInj))
            {
                if (m_Datum[ix] && (injector == m_DatumInj))
                {
                    state = State.Datum;
                }
                else if (m_Learnt[ix])
                {
                    state = State.Learnt;
                }
                else if (m_Active[ix])
                {
                    state = State.Selected;
                }
                else if (injector <= m_NumInj)
                {
                    state = State.NotSelected;
                }
                else
                {
                    state = State.Unavailable;
                }
            }

            m_InjSet[ix].BackColor = m_StateColor[(int)state];
            // An Unavailable button is both disabled and hidden.
            m_InjSet[ix].Enabled = (state != State.Unavailable);
            m_InjSet[ix].Visible = (state != State.Unavailable);
        }


        private void DrawAllInjectors()
        {
            for (int n = 0; n < m_MaxInj; n++)
            {
                int injector = n + 1;
                DrawInjector(injector);
            }
        }


        private void SetDatumInjector(int injector)
        {
            // The accepted range is 0 to m_NumInj, and any other value changes nothing. The old
            // flag is cleared before the new one is set, so at most one m_Datum entry is true.
            if ((injector >= 0) && (injector <= m_NumInj))
            {
                if (m_DatumInj > 0)
                {
                    m_Datum[m_DatumInj - 1] = false;
                }
                if (injector > 0)
                {
                    int ix = injector - 1;
                    m_Datum[ix] = true;
                }
                m_DatumInj = injector;
            }
        }



        public delegate void InjectorEventHandler(object sender, InjectorEventArgs ev);

        /// <summary>
        /// Raised from Inj_CheckChanged only after the new state has been stored and drawn.
        /// </summary>
        public event InjectorEventHandler InjectorStateChanged;

        public class InjectorEventArgs : EventArgs
        {
            /// <summary>
            /// Injector is the 1-based number, and isActive is the button's new checked state.
            /// </summary>
            public int Injector;
            public bool isActive;
        }
    }
}
