using System;

namespace Torvomex.Library
{
    /// <summary>
    /// The physical dimension "Frequency" - Frequency with units hertz, kilohertz, megahertz.
    /// The intrinsic SI unit is (hertz)
    /// </summary>
    public struct Frequency
    {
        /// <summary>
        /// The intrinsic value stored in the struct 
        /// </summary>
        private double m_value;

        /// <summary>
        /// The units, which determine the semantics of the intrinsic value.
        /// </summary>
        private Units m_units;

        /// <summary>
        /// The Units enum. Makes it clear which Frequency we mean.
        /// </summary>
        public enum Units : int
        {
            /// <summary>
            /// Each value indexes m_Title, m_RawNames, m_DefaultDP and both dimensions of slope.
            /// The values must therefore stay contiguous from 0, in the same order as those tables.
            /// A default-constructed Frequency holds 0 hertz.
            /// </summary>
            hertz = 0,
            kilohertz = 1,
            megahertz = 2
        }

        // Which units we support. Gaps not allowed (e.g. must be part below (n-1)..0).
        #region "Private Variables for Utility Methods"
        
        // Constants defining the lowest/highest acceptable decimal place acceptable for render
        static private int m_minPrecision = Render.MinDecPlaces;
        /// <summary>
        /// These Render bounds are checked only when default decimal places are stored. DecPlaces
        /// given directly to the ToString overloads are not checked against them here.
        /// </summary>
        static private int m_maxPrecision = Render.MaxDecPlaces;
        
        /// <summary>
        /// Displayed names of each enum.
        /// </summary>
        static private string[] m_Title = new string[]
        {
            "@hertz","@kilohertz","@megahertz",
        };

        /// <summary>
        /// Raw names of each enum as for example used in file formats
        /// </summary>
        static private string[] m_RawNames = new string[]
        {
            "hertz","kilohertz","megahertz",
        };

        /// <summary>
        /// Table of slopes for conversions between enums (eg. table[1,2] is slope from second enum to third)
        ///              From->
        ///            k       M  
        /// To   1    1/x      1/(x·y) 
        ///      k     .       1/y  
        /// 
        /// Usage:  toValue = fromValue * slope[from,to]
        /// </summary>
        static private double[,] slope = new double[,] 
        {
            { 1, 1e-3, 1e-6 },
            { 1e3, 1, 1e-3 },
            { 1e6, 1e3, 1}
        };

        #endregion
        
        #region "Constructors & Assignment"
        
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="t">Value to set</param>
        /// <param name="u">Units in which to set the value</param>
        public Frequency(double t, Units u)
        {
            m_value = t;
            m_units = u;
            return;
        }

        /// <summary>
        /// Public constructor.  Takes the Units by name as a string instead of Units enum.
        /// This is good if you have a string list of Units to select from, rather than an enum.
        /// </summary>
        /// <param name="t">Value to set</param>
        /// <param name="un">Name of Units in which to set the value</param>
        public Frequency(double t, string un)
        {
            m_value = t;
            // An unknown name makes UnitFor throw ArgumentOutOfRangeException, so no instance is
            // produced.
            m_units = UnitFor(un);
            return;
        }

        /// <summary>
        /// Assignment operator.  Assigns to a Value using the given specified Units.
        /// </summary>
        /// <param name="t">Value to set</param>
        /// <param name="u">Units in which to set the value</param>
        public void SetValueTo(double t, Units u)
        {
            // This changes the struct in place. Called on a copy, such as a value returned by a
            // property, it changes only that copy.
            m_value = t;
            m_units = u;
            return;
        }

        /// <summary>
        /// Assignment operator.  Assigns to a Value using the given specified Units.
        /// Note this version takes the Units by name as a string instead of Units enum.
        /// This is good if you have a string list of Units to select from, rather than an enum.
        /// </summary>
        /// <param name="t">Value to set</param>
        /// <param name="un">Name of Units in which to set the value</param>
        public void SetValueTo(double t, string un)
        {
            m_value = t;
            // When UnitFor throws for an unknown name, m_value has already been overwritten while
            // m_units keeps its old unit.
            m_units = UnitFor(un);
            return;
        }

               
        /// <summary>
        /// Returns a copy of the current instance rounded to the given decimal places.
        /// </summary>
        /// <param name="DecPlaces">the decimal places to use for rounding.</param>
        /// <returns>the rounded copy</returns>
        public Frequency RoundedTo(int DecPlaces)
        {
            // Math.Round rounds midpoints to even, so 2.5 at 0 places gives 2 and 3.5 gives 4.
            // DecPlaces outside 0..15 makes it throw. The unit is kept.
            Frequency temp = new Frequency(Math.Round(m_value, DecPlaces), m_units);
            return temp;    // Creates and return a rounded copy.
        }

        #endregion

        #region "Getting Values (and Converting)"

        /// <summary>
        /// Get value for a specified Units enum, rounded off to  specified decimal places
        /// </summary>
        /// <param name="u">Units whose value you want</param>
        /// <param name="DecPlaces">Decimal places to round to</param>
        /// <returns>value (e.g. 13.5)</returns>
        public double GetValueAs(Units u, int DecPlaces)
        {
            // Conversion comes first and rounding second, so 1234.5678 hertz read as kilohertz to
            // 2 places is 1.23.
            return Math.Round(GetValueAs(u), DecPlaces);
        }

        /// <summary>
        /// Get value for a specified Units enum
        /// </summary>
        /// <param name="u">Units whose value you want</param>
        /// <returns>value (e.g. 13.5)</returns>
        public double GetValueAs(Units u)
        {
            // When the units differ, an undefined Units value cast from an integer fails the slope
            // lookup with IndexOutOfRangeException.
            int curIx = (int)this.m_units;
            int newIx = (int)u;

            double newValue;

            if (newIx != curIx)
            {
                // The row is the current unit and the column the target. For example, 1500 hertz
                // to kilohertz is 1500 × slope[0,1] = 1.5, and 2 megahertz to hertz is 2 ×
                // slope[2,0] = 2e6.
                double s = slope[curIx, newIx];

                newValue = s * m_value;
            }
            else
            {
                newValue = this.m_value;
            }
            return newValue;
        }

        #endregion
        
        #region "Normalisation"
        
        /// <summary>
        /// Normalises the value to the specified Units.
        /// </summary>
        /// <param name="u">Units to normalise to</param>
        public void NormaliseTo(Units u)
        {
            if (m_units == u)
                return;                 // No need to normalise if already normalised in the specified units

            // The value is converted while m_units still names the old unit. Reversing these lines
            // would relabel the value without converting it.
            m_value = GetValueAs(u);
            m_units = u;
            return;
        }

        #endregion

        #region "Converting Instances to String Forms (for Display)"

        /// <summary>
        /// Overridden ToString() using instances default rendering in standard units.
        /// </summary>
        /// <returns>representation of the value.</returns>
        public override string ToString()
        {
            // This uses the stored unit's default decimal places: 0 for hertz, 3 for kilohertz and
            // 6 for megahertz, unless changed through SetUnitDefaultDP.
            return m_value.ToString(Render.ToDecPlaces(m_DefaultDP[(int)m_units])) + " " +
                Localise.Translate(m_Title[(int)m_units]);
        }        

        /// <summary>
        /// ToString using the raw (non-localised) unit name.
        /// </summary>
        /// <returns>string representation of the value, for example
        ///    "2.35 kilohertz"
        /// </returns>
        public string ToStringRaw()
        {
            // The number keeps full double precision in the current culture's format. The raw unit
            // name in the output is accepted back by UnitFor.
            return m_value.ToString() + " " + UnitRawName(this.m_units);
        }

        /// <summary>
        /// Overridden ToString() accepting format argument, as per standard value types.
        /// </summary>
        /// <param name="format">Numeric Format arguments</param>
        /// <returns>representation of the value.</returns>
        public string ToString(string format)
        {
            return m_value.ToString(format) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        /// <summary>
        /// ToString() accepting DecPlaces - dynamically generates a format string and
        /// calls base ToString(format) accepting format argument, as per standard value types.
        /// 
        /// Can be used for dynamically specifying the output rounding through the application
        /// flow.
        /// </summary>
        /// <param name="DecPlaces">Decimal places to round to.</param>
        /// <returns>representation of the value.</returns>
        public string ToString(int DecPlaces)
        {
            // DecPlaces goes to Render.ToDecPlaces as given.
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }


        /// <summary>
        /// Renders the value in terms of a specified Units enum.
        /// Uses the Units default decimal places.
        /// </summary>
        /// <param name="u">Units to use for rendering</param>
        /// <returns>string containing value in "n Units" format e.g. "1.2 kHz"</returns>
        public string ToStringAs(Units u)
        {
            // The target unit's default decimal places apply. For example, 0.0025 megahertz shown
            // as kilohertz is 2.5, rendered with 3 places.
            Frequency temp = new Frequency(GetValueAs(u), u);  // new local instance containing converted value
            return temp.ToString(m_DefaultDP[(int)u]);
        }

        /// <summary>
        ///  Renders the value in terms of a specified Units enum.
        ///  Uses the specified DecPlaces
        /// </summary>
        /// <param name="u">Units to use for rendering</param>
        /// <param name="DecPlaces">Decimal places to round to</param>
        /// <returns>string containing value in "n Units" format e.g. "1.2 kHz"</returns>
        public string ToStringAs(Units u, int DecPlaces)
        {
            Frequency temp = new Frequency(GetValueAs(u), u);
            return temp.ToString(DecPlaces);
        }

        /// <summary>
        /// Renders the value in its own units using the invariant (non-translated) title.
        /// </summary>
        /// <returns>string containing value in "n Units" format</returns>
        public string ToStringTagId()
        {
            // The unit part is the untranslated title key, not the raw name. UnitFor matches that
            // key too, so the text can be read back.
            return m_value.ToString() + " " +
                m_Title[(int)m_units];        // Note the use of non-localised string
        }

        /// <summary>
        /// ToStringTagId() accepting DecPlaces - dynamically generates a format string
        /// and uses the invariant (non-translated) title.
        /// </summary>
        /// <param name="DecPlaces">Decimal places to round to.</param>
        /// <returns>representation of the value.</returns>
        public string ToStringTagId(int DecPlaces)
        {
            // The number is rounded, but the title stays untranslated, so it does not follow the
            // current language.
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " +
                m_Title[(int)m_units];        // Note the use of non-localised string
        }

        /// <summary>
        ///  Renders the value in terms of a specified Units enum.
        ///  Uses the Units default decimal places.  Uses invariant string form (ie not translated)
        /// </summary>
        /// <param name="u">Units to use for rendering</param>
        /// <returns>string containing value in "n Units" format</returns>
        public string ToStringTagIdAs(Units u)
        {
            Frequency temp = new Frequency(GetValueAs(u), u);
            // This uses the target unit's default decimal places, as ToStringAs does, but keeps
            // the untranslated title.
            return temp.ToStringTagId(m_DefaultDP[(int)u]);
        }

        /// <summary>
        ///  Renders the value in terms of a specified Units enum.
        ///  Uses the specified DecPlaces.  Uses invariant string form (ie not translated)
        /// </summary>
        /// <param name="u">Units to use for rendering</param>
        /// <param name="DecPlaces">Decimal Places to round results to</param>
        /// <returns>string containing value in "n Units" format</returns>
        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Frequency temp = new Frequency(GetValueAs(u), u);
            return temp.ToStringTagId(DecPlaces);
        }

        
        #endregion

        #region "Properties"

        /// <summary>
        /// Carrier for Units.
        /// </summary>
        public Units Unit
        {
            get { return m_units; }
        }

        #endregion
        
        #region "Operator Implementations"
        
        /// <summary>
        /// Overload for addition (+ operator). Declared at class level: returns Frequency objects
        /// </summary>
        public static Frequency operator +(Frequency lhs, Frequency rhs)
        {
            // The result keeps the left operand's unit, and the right operand is converted into
            // it. For example, 1 kilohertz + 500 hertz = 1.5 kilohertz, while the reversed sum
            // gives 1500 hertz.
            Units u = lhs.m_units;
            return new Frequency(lhs.m_value + rhs.GetValueAs(u), u);
        }

        /// <summary>
        /// Overload for subtraction (- operator).  Declared at class level. Returns Frequency objects
        /// </summary>
        public static Frequency operator -(Frequency lhs, Frequency rhs)
        {
            // This follows the same unit rule as addition: 1 megahertz − 250 kilohertz = 0.75
            // megahertz.
            Units u = lhs.m_units;
            return new Frequency(lhs.m_value - rhs.GetValueAs(u), u);
        }

        /// <summary>
        /// Overload for multiplication (*)of Frequency objects by a scalar
        /// </summary>
        public static Frequency operator *(Frequency lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Frequency(lhs.m_value * rhs, u);
        }

        /// <summary>
        /// Overload for multiplication (*) of Frequency objects by a scalar
        /// </summary>
        public static Frequency operator *(double lhs, Frequency rhs)
        {
            return rhs * lhs;
        }

        /// <summary>
        /// Overload for division (/ operator) using Frequency objects
        /// </summary>
        public static Frequency operator /(Frequency lhs, double rhs)
        {
            Units u = lhs.m_units;
            // A zero divisor gives Infinity or NaN under double rules instead of throwing.
            return new Frequency(lhs.m_value / rhs, u);
        }

        /// <summary>
        /// Overload for division (/ operator) using Frequency objects
        /// </summary>
        public static double operator /(Frequency lhs, Frequency rhs)
        {
            Units u = lhs.m_units;
            // The result is a unitless ratio. For example, 2 kilohertz / 500 hertz = 2 / 0.5 = 4.
            return lhs.m_value / rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for more-than (> operator) using Frequency objects
        /// </summary>
        public static bool operator >(Frequency lhs, Frequency rhs)
        {
            Units u = lhs.m_units;
            // Every comparison converts the right operand into the left operand's unit. For
            // example, 1 megahertz > 999 kilohertz compares 1 with 0.999.
            return lhs.m_value > rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for less-than (< operator) using Frequency objects
        ///</summary>
        public static bool operator <(Frequency lhs, Frequency rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value < rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for more-than-or-equal-to (>= operator) using Frequency objects
        /// </summary>
        public static bool operator >=(Frequency lhs, Frequency rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value >= rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for less-than-or-equal-to (<= operator) using Frequency objects
        /// </summary>
        public static bool operator <=(Frequency lhs, Frequency rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value <= rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for equal-to (== operator) using Frequency objects
        /// </summary>
        public static bool operator ==(Frequency lhs, Frequency rhs)
        {
            Units u = lhs.m_units;
            // The converted doubles are compared exactly, with no tolerance.
            return lhs.m_value == rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for not-equal-to (!= operator) using Frequency objects
        /// </summary>
        public static bool operator !=(Frequency lhs, Frequency rhs)
        {
            Units u = lhs.m_units;
            // Negating the == test keeps != always the exact opposite of ==.
            return !(lhs.m_value == rhs.GetValueAs(u));
        }

        /// <summary>
        /// Overridden Equals: same value and same units.
        /// </summary>
        /// <param name="obj"></param>
        public override bool Equals(object obj)
        {
            if (!(obj is Frequency))
                return false;

            // Unlike ==, this also requires the same units. 1 kilohertz and 1000 hertz are never
            // Equals.
            return this.m_value == ((Frequency)obj).m_value && this.m_units == ((Frequency)obj).m_units;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
        #region "Utility Methods"

        /// <summary>
        /// Returns array of translated Units names.
        /// </summary>
        public static string[] UnitNames
        {
            get
            {
                // A new translated array is built on every call. Callers may modify it, and a
                // language change appears on the next call.
                int n = m_Title.Length;

                string[] s = new string[n];

                for (int i = 0; i < n; i++)
                {
                    s[i] = Localise.Translate(m_Title[i]);
                }
                return s;
            }
        }

        /// <summary>
        /// Returns the translated unit name. ie UnitName(u)
        /// </summary>
        /// <param name="u"></param>
        /// <returns></returns>
        public static string UnitName(Units u)
        {
            return Localise.Translate(m_Title[(int)u]);
        }

        
        /// <summary>
        /// Returns un-localised name of the value
        /// </summary>
        /// <param name="u">Unit</param>
        /// <returns>name as found in the Units enum</returns>
        public static string UnitRawName(Units u)
        {
            // An undefined Units value throws IndexOutOfRangeException here.
            return m_RawNames[(int)u];
        }

        /// <summary>
        /// Returns string array of all invariant (non-localised) unit names
        /// </summary>
        public static string[] UnitRawNames
        {
            get
            {
                // The count is taken from m_Title.Length, so m_Title and m_RawNames must keep the
                // same length. Each call returns a fresh copy.
                int n = m_Title.Length;

                string[] s = new string[n];

                for (int i = 0; i < n; i++)
                {
                    s[i] = m_RawNames[i];
                }
                return s;
            }
        }


        /// <summary>
        /// Returns the corresponing Units value for a given name string
        /// throws an ArgumentOutOfRange exception if the Units name was not found
        /// </summary>
        /// <param name="name">the name</param>
        /// <returns>corresponing Units value</returns>
        public static Units UnitFor(string name)
        {
            int n = m_RawNames.Length;  // same as m_Title.Length

            int i = -1;  // the units index will be determined in the following search

            bool found = false;
            // First search lang translated names
            for (i = 0; i < n; i++)
            {
                // Units are tried in enum order against three forms: the translated title, the
                // title key and the default-language translation. The first unit with any match
                // wins, and the string comparison is case-sensitive.
                if (name == Localise.Translate(m_Title[i]))
                {
                    found = true;
                    break;
                }
                if (name == m_Title[i])
                {
                    found = true;
                    break;
                }
                if (name == Localise.TranslateToDefault(m_Title[i]))
                {
                    found = true;
                    break;
                }
            }

            // Raw names are consulted only when no title form matched any unit.
            if (!found)  // Try raw names
            {
                for (i = 0; i < n; i++)
                {
                    if (name == m_RawNames[i])
                    {
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
                throw new ArgumentOutOfRangeException("Frequency", "Name " + name + " is not a known frequency unit.");

            // This is reached only after a match, so i is the matching index and equals the enum
            // value.
            return (Units)i;
        }

        /// <summary>
        ///  Returns the corresponing Units value for the given index.
        ///  Useful for iteration through Units.
        /// </summary>
        /// <param name="ix">The index</param>
        /// <returns>The Units value corresponding with the provided index</returns>
        public static Frequency.Units UnitFor(int ix)
        {
            // The bound is the number of enum values, which is valid only while the values run
            // without gaps from 0.
            Array vals = Enum.GetValues((typeof(Frequency.Units)));
            if(ix >= 0 && ix < vals.Length)
                return (Frequency.Units)ix;

            throw new ArgumentOutOfRangeException("Frequency", "Unit index " + ix + 
                " is outside the set of frequency units.");
        }

        /// <summary>
        /// Returns the default decimal precision for a given unit
        /// </summary>
        /// <param name="u">the unit</param>
        /// <returns>the decimal precision</returns>
        public static int GetUnitDefaultDP(Units u)
        {
            int nix = (int)u;

            int n = m_DefaultDP.Length;

            int x= -1;
            // This guard turns an undefined unit into ArgumentOutOfRangeException instead of
            // IndexOutOfRangeException.
            if (0 <= nix && nix < n)
            {
                x = m_DefaultDP[nix];
            }
            else
            { 
                throw new ArgumentOutOfRangeException("Frequency", "Unit " + u.ToString() + " is outside the set of Frequency units.");
            }


            return x;

        }

        /// <summary>
        /// Sets the default decimal precision for a given unit
        /// </summary>
        /// <param name="u">the unit</param>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int nix = (int)u;
            int n = m_DefaultDP.Length;
            // The precision is tested before the unit, so if both are bad the precision error is
            // thrown. The defaults are static and shared by every Frequency rendered afterwards.
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
            {
                if (0 <= nix && nix < n)
                {
                    m_DefaultDP[nix] = NumDPs;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Frequency", "Unit " + u.ToString() + " is outside the set of Frequency units.");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Frequency", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
            }

            return;
        }

        /// <summary>
        /// Returns all current default precisions in a sequential array.
        /// Each element is for the corresponding unit defined in the enum (ordered)
        /// </summary>
        /// <returns>an array of ints containing the decimal precisions</returns>
        public static int[] GetAllDefaultDP()
        {
            int[] p = new int[m_DefaultDP.Length];
            // A copy is returned, so edits to the result leave the stored defaults unchanged.
            Array.Copy(m_DefaultDP, p, m_DefaultDP.Length);
            return p;
        }

        /// <summary>
        /// Sets all the default decimal precisions to the values in the supplied array.
        /// Each element is for the corresponding unit defined in the enum (ordered)
        /// To specify no change to a particular unit precision, set it to -1.
        /// </summary>
        /// <param name="NumDPs">An array of ints specifying the DPs to apply</param>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            // The array needs exactly one entry per unit, in enum order.
            if (m_DefaultDP.Length == NumDPs.Length)
            {
                for (int ix = 0; ix < NumDPs.Length; ix++)
                {
                    // An entry of -1 is never stored and keeps that unit's default. For example,
                    // {-1, 4, -1} changes only kilohertz.
                    if (NumDPs[ix] != -1)
                    {
                        // Entries are validated as they are applied. An out-of-range entry throws
                        // after the earlier entries have already been stored.
                        if (NumDPs[ix] >= m_minPrecision && NumDPs[ix] <= m_maxPrecision)
                        {
                            m_DefaultDP[ix] = NumDPs[ix];
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Frequency", "Decimal places " +
                                NumDPs[ix].ToString() + " is inappropriate for Unit index " + ix.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Frequency", " Incorrect number of values " +
                    NumDPs.Length.ToString() + " for Unit set ");
            }
        }

        #endregion
        #region "Placeholder for Default Displays (ie. see ToString())"
        /// <summary>
        /// Default DP spec for different units. 
        /// </summary>
        static private int[]  m_DefaultDP = new int[]
        {
            0,3,6,
        };

        #endregion
    }
}
