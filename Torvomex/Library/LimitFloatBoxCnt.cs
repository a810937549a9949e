/*
 * Holds the limits, rounding and state flags for a LimitFloatBox and decides whether a text value
 * is acceptable. Each setter stores its value and invokes the update delegate, so a subscribed
 * control refreshes after any change. FormatValue turns text into a rounded double and records
 * whether it clamped a negative value. LimitsOK builds on it and stores the range result in
 * InRange. ValueOK and InValidInput combine that result with the read-only, disabled and
 * ignore-limits flags.
 */
using System;

namespace Torvomex.Library
{
    public class LimitFloatBoxCnt
    {
        private double m_UpperLimit;
        private double m_LowerLimit;

        /// <summary>
        /// With equal lower and upper limits this makes every value count as in range, including
        /// the default limits of 0 and 0.
        /// </summary>
        private bool m_EqualLimitsForceOK = true;
        private bool m_AllowZero;
        private bool m_ClampNegativeValueToZero;
        private bool m_Disabled;
        private bool m_Hidden;
        /// <summary>
        /// Result of the most recent FormatValue call, read by the control to skip its text checks.
        /// </summary>
        private bool m_ValueClamped;
        private bool m_ReadOnly;
        private bool m_ChkLimits = true;
        private bool m_IgnoreLimitsOnInput;
        private bool m_InRange = true;

        private int m_DecimalPlaces = 2;

        //------------------------------------------------------------------
        //		Event that requires Control Implementation
        //------------------------------------------------------------------
        public delegate void CntUpdatedEvent();
        /// <summary>
        /// Backing delegate for OnCntnUpdated; the setters call it directly.
        /// </summary>
        CntUpdatedEvent c;

        //------------------------------------------------------------------
        //		Constructors
        //------------------------------------------------------------------
        public LimitFloatBoxCnt()
        {
            // A no-op subscriber keeps the delegate non-null, so setters can invoke it with no
            // listener attached.
            this.c += new CntUpdatedEvent(this.dummy);
        }

        //------------------------------------------------------------------
        //		Public Methods and Fields
        //------------------------------------------------------------------
        public double UpperLimit
        {
            get
            {
                return m_UpperLimit;
            }
            set
            {
                m_UpperLimit = value;
                c();
            }
        }

        public double LowerLimit
        {
            get
            {
                return m_LowerLimit;
            }
            set
            {
                m_LowerLimit = value;
                c();
            }
        }

        public bool EqualLimitsForceOK
        {
            get
            {
                return m_EqualLimitsForceOK;
            }
            set
            {
                m_EqualLimitsForceOK = value;
                c();
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return m_DecimalPlaces;
            }
            set
            {
                m_DecimalPlaces = value;
                c();
            }
        }

        public bool ChkLimits
        {
            get
            {
                return m_ChkLimits;
            }
            set
            {
                m_ChkLimits = value;
                c();
            }
        }

        public bool ValueClamped
        {
            get
            {
                return m_ValueClamped;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            set
            {
                m_ReadOnly = value;
                c();
            }
        }

        public bool Disabled
        {
            get
            {
                return m_Disabled;
            }
            set
            {
                m_Disabled = value;
                c();
            }
        }

        public bool Hidden
        {
            get
            {
                return m_Hidden;
            }
            set
            {
                m_Hidden = value;
                c();
            }
        }

        public bool AllowZero
        {
            get
            {
                return m_AllowZero;
            }
            set
            {
                m_AllowZero = value;
                c();
            }
        }

        public bool ClampNegativeValueToZero
        {
            get
            {
                return m_ClampNegativeValueToZero;
            }
            set
            {
                m_ClampNegativeValueToZero = value;
                c();
            }
        }

        public bool IgnoreLimitsOnInput
        {
            get
            {
                return m_IgnoreLimitsOnInput;
            }
            set
            {
                m_IgnoreLimitsOnInput = value;
                c();
            }
        }

        public bool InRange
        {
            get
            {
                return m_InRange;
            }
            set
            {
                m_InRange = value;
                c();
            }
        }

		public event CntUpdatedEvent OnCntnUpdated
		{
			add
			{
				// Adds and removes are serialised on this instance.
				lock(this)
				{
					this.c += value;
				}
			}
			remove
			{
				lock(this)
				{
					this.c -= value;
				}
			}
		}

        public bool ValueOK(string Value)
        {
            // True when the value is in range or limits are ignored on input, and only while the
            // box is editable.
            return (LimitsOK(Value) || IgnoreLimitsOnInput) && !ReadOnly && !Disabled;
        }

        public bool InValidInput(string Value)
        {
            // True only for an editable box that enforces limits and holds an out-of-range value;
            // a read-only box never fails validation.
            return !LimitsOK(Value) && !ReadOnly && !Disabled && !IgnoreLimitsOnInput;
        }

        public bool LimitsOK(string Text)
        {
            double val = FormatValue(Text);
            m_InRange = true;

            // The range test is skipped, leaving InRange true, only when ChkLimits is off and the
            // box is read-only.
            if (m_ChkLimits || !m_ReadOnly)
            {
                // With limits 1 to 10, 5 passes and 12 fails, and 0 passes only with AllowZero;
                // with limits 3 and 3, anything passes while EqualLimitsForceOK holds.
                m_InRange = ((LowerLimit == UpperLimit) && m_EqualLimitsForceOK) || 
                    ((val >= LowerLimit && val <= UpperLimit) || val == 0 && AllowZero);
            }
            return m_InRange;
        }

        public double FormatValue(string Text)
        {
            double Value = 0;
            m_ValueClamped = false;

            // Empty text gives 0, and text that does not parse also gives 0, since TryParse sets
            // its output to zero on failure.
            if (Text.Length != 0)
            {
                double.TryParse(Text, out Value);

                // Rounds to DecimalPlaces, e.g. -2.456 with 2 places becomes -2.46; the value is
                // then set to 0 only if clamping is on and the box is read-only.
                Value = Math.Round(Value, m_DecimalPlaces);
                if (m_ClampNegativeValueToZero & Value < 0 & ReadOnly) 
                {
                    Value = 0;
                    m_ValueClamped = true;
                }
            }
            return Value;
        }

        private void dummy()
        {
            ;
        }
    }
}
