using System;

namespace Torvomex.Library
{
    /// <summary>
    /// The physical dimension "Inductance" - Inductance with units microHenry, milliHenry, Henry.
    /// The intrinsic SI unit is (Henry)
    /// </summary>
    public struct Inductance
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
        /// The Units enum. Makes it clear which Inductance we mean.
        /// </summary>
        public enum Units : int
        {
            /// <summary>
            /// Each value is used directly as an index into m_Title, m_RawNames, m_DefaultDP and
            /// both dimensions of slope. The values must therefore run from 0 to n-1 with no gaps,
            /// in the same order as those tables. A default-constructed Inductance holds 0
            /// microHenry.
            /// </summary>
            microHenry = 0,
            milliHenry = 1,
            Henry = 2
        }

        // Which units we support. Gaps not allowed (e.g. must be part below (n-1)..0).
        #region "Private Variables for Utility Methods"
        
        // Constants defining the lowest/highest acceptable decimal place acceptable for render
        static private int m_minPrecision = Render.MinDecPlaces;
        /// <summary>
        /// These bounds from Render are checked only when default decimal places are stored.
        /// DecPlaces passed directly to the ToString overloads are not checked against them here.
        /// </summary>
        static private int m_maxPrecision = Render.MaxDecPlaces;
        
        /// <summary>
        /// Displayed names of each enum.
        /// </summary>
        static private string[] m_Title = new string[]
        {
            "@microHenry","@milliHenry","@Henry",
        };

        /// <summary>
        /// Raw names of each enum as for example used in file formats
        /// </summary>
        static private string[] m_RawNames = new string[]
        {
            "microHenry","milliHenry","Henry",
        };

        /// <summary>
        /// Table of slopes for conversions between enums (eg. table[1,2] is slope from second enum to third)
        ///              From->
        ///            milli   Henry  
        /// To micro    1/x      1/(x·y) 
        ///    milli     .       1/y  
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
        public Inductance(double t, Units u)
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
        public Inductance(double t, string un)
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
            // This changes the struct in place. Called on a copy, such as a value read from a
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
            // When UnitFor throws for an unknown name, m_value has already been replaced and
            // m_units keeps its old unit.
            m_units = UnitFor(un);
            return;
        }

               
        /// <summary>
        /// Returns a copy of the current instance rounded to the given decimal places.
        /// </summary>
        /// <param name="DecPlaces">the decimal places to use for rounding.</param>
        /// <returns>the rounded copy</returns>
        public Inductance RoundedTo(int DecPlaces)
        {
            // Math.Round rounds midpoints to even, so 2.5 at 0 places gives 2 and 3.5 gives 4.
            // DecPlaces outside 0..15 makes Math.Round throw. The unit is kept.
            Inductance temp = new Inductance(Math.Round(m_value, DecPlaces), m_units);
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
            // Rounding happens after conversion, so 1234.5678 microHenry read as milliHenry to 2
            // places is 1.23.
            return Math.Round(GetValueAs(u), DecPlaces);
        }

        /// <summary>
        /// Get value for a specified Units enum
        /// </summary>
        /// <param name="u">Units whose value you want</param>
        /// <returns>value (e.g. 13.5)</returns>
        public double GetValueAs(Units u)
        {
            // When the two units differ, an integer cast to Units that is not defined fails the
            // slope lookup with IndexOutOfRangeException.
            int curIx = (int)this.m_units;
            int newIx = (int)u;

            double newValue;

            if (newIx != curIx)
            {
                // The row is the current unit and the column the target. For example, 2500
                // microHenry to milliHenry is 2500 × slope[0,1] = 2.5, and 2 Henry to microHenry
                // is 2 × slope[2,0] = 2e6.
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

            // The value is converted while m_units still holds the old unit. Swapping these two
            // lines would relabel the value without converting it.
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
            // This renders in the stored unit with that unit's default decimal places: 1 for
            // microHenry, 3 for milliHenry and 5 for Henry, unless changed through
            // SetUnitDefaultDP.
            return m_value.ToString(Render.ToDecPlaces(m_DefaultDP[(int)m_units])) + " " +
                Localise.Translate(m_Title[(int)m_units]);
        }        

        /// <summary>
        /// ToString using the raw (non-localised) unit name.
        /// </summary>
        /// <returns>string representation of the value, for example
        ///    "2.35 milliHenry"
        /// </returns>
        public string ToStringRaw()
        {
            // The number keeps full double precision and is formatted with the current culture.
            // The unit part is a raw name that UnitFor accepts back.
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
            // DecPlaces is passed to Render.ToDecPlaces as given.
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }


        /// <summary>
        /// Renders the value in terms of a specified Units enum.
        /// Uses the Units default decimal places.
        /// </summary>
        /// <param name="u">Units to use for rendering</param>
        /// <returns>string containing value in "n Units" format e.g. "1.2 milliHenry"</returns>
        public string ToStringAs(Units u)
        {
            // The default decimal places come from the target unit, not the stored one. For
            // example, 0.0025 Henry shown as milliHenry is 2.5, rendered with milliHenry's 3
            // places.
            Inductance temp = new Inductance(GetValueAs(u), u);  // new local instance containing converted value
            return temp.ToString(m_DefaultDP[(int)u]);
        }

        /// <summary>
        ///  Renders the value in terms of a specified Units enum.
        ///  Uses the specified DecPlaces
        /// </summary>
        /// <param name="u">Units to use for rendering</param>
        /// <param name="DecPlaces">Decimal places to round to</param>
        /// <returns>string containing value in "n Units" format e.g. "1.2 milliHenry"</returns>
        public string ToStringAs(Units u, int DecPlaces)
        {
            Inductance temp = new Inductance(GetValueAs(u), u);
            return temp.ToString(DecPlaces);
        }

        /// <summary>
        /// Renders the value in its own units using the invariant (non-translated) title.
        /// </summary>
        /// <returns>string containing value in "n Units" format</returns>
        public string ToStringTagId()
        {
            // Unlike ToStringRaw, the unit part is the untranslated title key rather than the raw
            // name. UnitFor also matches that key, so the text can be read back.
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
            // Only the number is rounded. The title stays untranslated, so it does not change with
            // the current language.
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
            Inductance temp = new Inductance(GetValueAs(u), u);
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
            Inductance temp = new Inductance(GetValueAs(u), u);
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
        /// Overload for addition (+ operator). Declared at class level: returns Inductance objects
        /// </summary>
        public static Inductance operator +(Inductance lhs, Inductance rhs)
        {
            // The result takes the left operand's unit, and the right operand is converted into
            // it. For example, 1 milliHenry + 500 microHenry = 1.5 milliHenry, while the reversed
            // sum gives 1500 microHenry.
            Units u = lhs.m_units;
            return new Inductance(lhs.m_value + rhs.GetValueAs(u), u);
        }

        /// <summary>
        /// Overload for subtraction (- operator).  Declared at class level. Returns Inductance objects
        /// </summary>
        public static Inductance operator -(Inductance lhs, Inductance rhs)
        {
            // This follows the same unit rule as addition: 1 Henry − 250 milliHenry = 0.75 Henry.
            Units u = lhs.m_units;
            return new Inductance(lhs.m_value - rhs.GetValueAs(u), u);
        }

        /// <summary>
        /// Overload for multiplication (*)of Inductance objects by a scalar
        /// </summary>
        public static Inductance operator *(Inductance lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Inductance(lhs.m_value * rhs, u);
        }

        /// <summary>
        /// Overload for multiplication (*) of Inductance objects by a scalar
        /// </summary>
        public static Inductance operator *(double lhs, Inductance rhs)
        {
            return rhs * lhs;
        }

        /// <summary>
        /// Overload for division (/ operator) using Inductance objects
        /// </summary>
        public static Inductance operator /(Inductance lhs, double rhs)
        {
            Units u = lhs.m_units;
            // A zero divisor follows double rules and gives Infinity or NaN instead of throwing.
            return new Inductance(lhs.m_value / rhs, u);
        }

        /// <summary>
        /// Overload for division (/ operator) using Inductance objects
        /// </summary>
        public static double operator /(Inductance lhs, Inductance rhs)
        {
            Units u = lhs.m_units;
            // The result is a plain ratio with no unit. For example, 2 milliHenry / 500 microHenry
            // = 2 / 0.5 = 4.
            return lhs.m_value / rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for more-than (> operator) using Inductance objects
        /// </summary>
        public static bool operator >(Inductance lhs, Inductance rhs)
        {
            Units u = lhs.m_units;
            // All comparisons convert the right operand into the left operand's unit and then
            // compare the doubles. For example, 1 Henry > 999 milliHenry compares 1 with 0.999.
            return lhs.m_value > rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for less-than (< operator) using Inductance objects
        ///</summary>
        public static bool operator <(Inductance lhs, Inductance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value < rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for more-than-or-equal-to (>= operator) using Inductance objects
        /// </summary>
        public static bool operator >=(Inductance lhs, Inductance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value >= rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for less-than-or-equal-to (<= operator) using Inductance objects
        /// </summary>
        public static bool operator <=(Inductance lhs, Inductance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value <= rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for equal-to (== operator) using Inductance objects
        /// </summary>
        public static bool operator ==(Inductance lhs, Inductance rhs)
        {
            Units u = lhs.m_units;
            // The converted doubles are compared exactly, with no tolerance.
            return lhs.m_value == rhs.GetValueAs(u);
        }

        /// <summary>
        /// Overload for not-equal-to (!= operator) using Inductance objects
        /// </summary>
        public static bool operator !=(Inductance lhs, Inductance rhs)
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
            if (!(obj is Inductance))
                return false;

            // This is stricter than ==, because the units must match too. 1 milliHenry and 1000
            // microHenry are never Equals.
            return this.m_value == ((Inductance)obj).m_value && this.m_units == ((Inductance)obj).m_units;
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
                // A new array is built and translated on every call. Callers may change it, and a
                // language change shows on the next call.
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
        /// Returns the translated unit name, as appropriate for your localisation scheme.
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
                // The count comes from m_Title.Length, so m_Title and m_RawNames must stay the
                // same length. A fresh copy is returned each time.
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
                // For each unit in enum order, three forms are tried: the translated title, the
                // title key and the default-language translation. The first unit with any match
                // wins, and string == compares case-sensitively.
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

            // Raw names are tried only when no title form matched for any unit.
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
                throw new ArgumentOutOfRangeException("Inductance", "Name " + name + " is not a known Inductance unit.");

            // This is reached only after a match, so i is the matching index, which equals the
            // enum value.
            return (Units)i;
        }

        /// <summary>
        ///  Returns the corresponing Units value for the given index.
        ///  Useful for iteration through Units.
        /// </summary>
        /// <param name="ix">The index</param>
        /// <returns>The Units value corresponding with the provided index</returns>
        public static Inductance.Units UnitFor(int ix)
        {
            // Comparing against the count of enum values is valid only because the values are
            // contiguous from 0.
            Array vals = Enum.GetValues((typeof(Inductance.Units)));
            if(ix >= 0 && ix < vals.Length)
                return (Inductance.Units)ix;

            throw new ArgumentOutOfRangeException("Inductance", "Unit index " + ix + 
                " is outside the set of Inductance units.");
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
            // This guard makes an undefined unit throw ArgumentOutOfRangeException rather than
            // IndexOutOfRangeException.
            if (0 <= nix && nix < n)
            {
                x = m_DefaultDP[nix];
            }
            else
            { 
                throw new ArgumentOutOfRangeException("Inductance", "Unit " + u.ToString() + " is outside the set of Inductance units.");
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
            // The precision is checked before the unit, so when both are bad the precision error
            // is thrown. The defaults are static, so a change affects every Inductance rendered
            // afterwards.
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
            {
                if (0 <= nix && nix < n)
                {
                    m_DefaultDP[nix] = NumDPs;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Inductance", "Unit " + u.ToString() + " is outside the set of Inductance units.");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Inductance", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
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
            // A copy is returned, so changing the result leaves the stored defaults alone.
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
            // The array must hold exactly one entry per unit, in enum order.
            if (m_DefaultDP.Length == NumDPs.Length)
            {
                for (int ix = 0; ix < NumDPs.Length; ix++)
                {
                    // An entry of -1 is never stored and leaves that unit's default unchanged. For
                    // example, {-1, 4, -1} changes only milliHenry.
                    if (NumDPs[ix] != -1)
                    {
                        // Entries are checked one by one as they are applied. An out-of-range
                        // entry throws after the earlier entries have already been stored.
                        if (NumDPs[ix] >= m_minPrecision && NumDPs[ix] <= m_maxPrecision)
                        {
                            m_DefaultDP[ix] = NumDPs[ix];
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Inductance", "Decimal places " +
                                NumDPs[ix].ToString() + " is inappropriate for Unit index " + ix.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Inductance", " Incorrect number of values " +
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
            1,3,5
        };

        #endregion
    }
}
