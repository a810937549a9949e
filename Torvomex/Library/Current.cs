using System;

using Torvomex.Library;


namespace Torvomex.Library
{
    /// <summary>
    /// Current
    /// </summary>
    public struct Current
    {

        /// <summary>
        /// Units available (type inference should allow u=u1 in DSL)
        /// </summary> 
        public enum Units : int
        {
            /// <summary>
            /// Values index m_Title, m_RawNames, m_DefaultDP and the slope matrix, so they must
            /// stay contiguous from 0 and in the same order as those arrays.
            /// </summary>
            Amps = 0,
            milliAmps = 1
        }

        /// <summary>
        /// May as well allow for some variable precision - limits for decimal places
        /// </summary>
        

        private static int m_minPrecision = Render.MinDecPlaces;
        private static int m_maxPrecision = Render.MaxDecPlaces;

        /// <summary>
        /// Localisable unit titles must match the enum above. 
        /// </summary>
        private static string[] m_Title = { "@Amps", "@milliAmps" };
        /// <summary>
        /// Raw unit names equivalent to localised titles must match the enum above. 
        /// </summary>
        private static string[] m_RawNames = { "Amps", "milliAmps" };

        /// <summary>
        /// Conversions - matrix of multipliers/divisors to convert "from" to "to" 
        /// </summary>
        static private double[,] slope = { { 1, 1000 },
                                            { 0.001, 1 } };
        /// <summary>
        /// Default decimal places
        /// </summary>
        static private int[] m_DefaultDP = { 3,0 };

        /// <summary>
        /// value in current units
        /// </summary>
        private double m_value;
        /// <summary>
        /// units currently displayed
        /// </summary>
        private Units m_units;

        /// <summary>
        /// ctor that stores value supplied in units supplied
        /// </summary>
        /// <param name="t">current value</param>
        /// <param name="u">units</param>
        public Current(double t, Units u = Units.Amps)
        {
            // Any double is accepted, including NaN and infinities, with no range check; the unit
            // is kept as given rather than converted.
            m_value = t;
            m_units = u;
        }

        /// <summary>
        /// ctor that posts value supplied in units supplied
        /// </summary>
        /// <param name="t">current value</param>
        /// <param name="un">units name</param>
        public Current(double t, string un)
        {
            m_value = t;
            // An unrecognised name makes UnitFor throw ArgumentOutOfRangeException, so
            // construction fails instead of falling back to a default unit.
            m_units = UnitFor(un);
        }
        /// <summary>
        /// Converts value supplied to local specified in units supplied
        /// </summary>
        /// <param name="t">current value</param>
        /// <param name="u">units</param>
        public void SetValueTo(double t, Units u = Units.Amps)
        {
            // Mutates this struct; called on a copy, such as a value read from a property or list,
            // the original stays unchanged.
            m_value = t;
            m_units = u;
        }
        /// <summary>
        /// Converts value supplied to local specified in units by name supplied
        /// </summary>
        /// <param name="t"></param>
        /// <param name="un"></param>
        public void SetValueTo(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }

        /// <summary>
        /// rounded value as this
        /// </summary>
        /// <param name="DecPlaces">no of decimal places</param>
        public Current RoundedTo(int DecPlaces)
        {
            // Math.Round rounds halves to even, so 2.5 A to 0 places gives 2 A; DecPlaces outside
            // 0 to 15 throws ArgumentOutOfRangeException.
            Current rValue = new Current(Math.Round(m_value, DecPlaces), m_units);
            return rValue;
        }

        /// <summary>
        /// Converts value supplied to local specified in units supplied
        /// </summary>
        /// <param name="u"></param>
        /// <param name="DecPlaces"></param>
        /// <returns></returns>
        public double GetValueAs(Units u, int DecPlaces)
        {
            // Conversion happens before rounding, so 0 places on milliAmps rounds to whole
            // milliAmps, not whole Amps.
            return Math.Round(GetValueAs(u), DecPlaces);
        }

        /// <summary>
        /// Converts value supplied to local specified in units supplied
        /// </summary>
        /// <param name="u">unitCode</param>
        /// <returns>value in new units</returns>
        public double GetValueAs(Units u)
        {
            int now = (int)m_units;
            int then = (int)u;
            double rval;
            // Same-unit requests return the stored value untouched, so no slope rounding creeps
            // in.
            if (then != now)
            {
                // slope[from, to] is a pure multiplier with no offset: 1.5 A to milliAmps is 1500,
                // and 250 mA to Amps is 0.25.
                double s = slope[now, then];
                rval = m_value * s;
            }
            else
            {
                rval = m_value;
            }
            return rval;
        }

        /// <summary>
        /// Convert to local standard units
        /// </summary>
        public void NormaliseTo(Units u)
        {
            if (m_units == u)
                return;
            // The value must be converted before m_units changes, because GetValueAs reads m_units
            // as the source unit.
            m_value = GetValueAs(u);
            m_units = u;
        }

        /// <summary>
        /// assuming current units, default dp ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Default places are static per unit, 3 for Amps and 0 for milliAmps unless changed,
            // and are shared by every Current.
            return m_value.ToString(Render.ToDecPlaces(m_DefaultDP[(int)m_units])) + " " + Localise.Translate(m_Title[(int)m_units]);
        }
        /// <summary>
        /// Convenient for comparing old file formats 
        /// </summary>
        /// <returns></returns>
        public String ToStringRaw()
        {
            // The value is unrounded and formatted by the current culture; the unit is the
            // untranslated raw name.
            return m_value.ToString() + " " + UnitRawName(m_units);
        }
        /// <summary>
        /// assuming current units, default dp ToString
        /// </summary>
        /// <returns>string</returns>
        public string ToString(string format)
        {
            return m_value.ToString(format) + " " + Localise.Translate(m_Title[(int)m_units]);
        }
        /// <summary>
        /// assuming current units, with dp ToString
        /// </summary>
        /// <returns>string</returns>
        public string ToString(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }
        /// <summary>
        /// ToString in specified units with default dp
        /// </summary>
        /// <param name="u"></param>
        public string ToStringAs(Units u)
        {
            Current temp = new Current(this.GetValueAs(u), u);
            // Uses the default places of the target unit, not of the current one.
            string theString = temp.ToString(m_DefaultDP[(int)u]);
            return theString;
        }
        /// <summary>
        /// ToString in specified units with dp
        /// </summary>
        /// <param name="u"></param>
        public string ToStringAs(Units u, int DecPlaces)
        {
             Current temp = new Current(this.GetValueAs(u), u);
             string theString = temp.ToString(DecPlaces);
             return theString;
        }
        /// <summary>
        /// ToString using NEUTRAL localisation ready for submission
        /// </summary>
        /// <returns></returns>
        public string ToStringTagId()
        {
            // The unit is the untranslated tag from m_Title; the number is unrounded and follows
            // the current culture.
            return m_value.ToString() + " " + m_Title[(int)m_units];
        }
        /// <summary>
        /// ToString using NEUTRAL localisation ready for submission
        /// </summary>
        /// <param name="DecPlaces"></param>
        /// <returns></returns>
        public string ToStringTagId(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
        }
        /// <summary>
        /// my current unit id
        /// </summary>
        public Units Unit
        {
            get { return (Units)m_units; }
        }
        /// <summary>
        /// ToString in specified units with dp
        /// </summary>
        /// <param name="u"></param>
        public string ToStringTagIdAs(Units u)
        {
            Current temp = new Current(this.GetValueAs(u), u);
            string theString = temp.ToStringTagId(m_DefaultDP[(int)u]);
            return theString;
        }
        /// <summary>
        /// ToString in specified units with dp
        /// </summary>
        /// <param name="u"></param>
        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Current temp = new Current(this.GetValueAs(u), u);
            string theString = temp.ToStringTagId(DecPlaces);
            return theString;
        }

        /// <summary>
        /// Overload add where units are converted - size difference 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Current operator +(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // The result takes the left operand's unit: 1 A + 250 mA gives 1.25 A, and 250 mA + 1
            // A gives 1250 mA. With no offset, operand order changes only the unit.
            return new Current(rval + rhs.GetValueAs(hereAndNow), hereAndNow);
        }
        /// <summary>
        /// Overload subtract where units are converted - size difference 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Current operator -(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return new Current(rval - rhs.GetValueAs(hereAndNow), hereAndNow);
        }
        /// <summary>
        /// Overload multiply - current only so no units needed
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Current operator *(Current lhs, double rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Scales in the current unit; with no offset the quantity is the same whichever unit
            // is held, 0.5 A * 2 being 1 A or 1000 mA.
            return new Current(rval * rhs, hereAndNow);
        }
        /// <summary>
        /// Overload multiply - probably not needed 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Current operator *(double lhs, Current rhs)
        {
            // Delegates to the Current * double form, so both operand orders give the same result.
            return rhs * lhs;
        }
        /// <summary>
        /// Overload divide - current only so no units needed
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Current operator /(Current lhs, double rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Division by zero yields infinity or NaN, as with any double, rather than throwing.
            return new Current(rval / rhs, hereAndNow);
        }
        /// <summary>
        /// Overload divide - where units are converted 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static double operator /(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // A unitless ratio with the right operand converted first: 500 mA / 1 A is 500 / 1000
            // = 0.5.
            return rval / rhs.GetValueAs(hereAndNow);
        }
        /// <summary>
        /// Overload comparison > where units are converted 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // The right operand is converted to the left operand's unit; any comparison with NaN
            // is false.
            return rval > rhs.GetValueAs(hereAndNow);
        }

        /// <summary>
        /// Overload comparison < where units are converted 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval < rhs.GetValueAs(hereAndNow);
        }
        /// <summary>
        /// Overload comparison >= where units are converted 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >=(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval >= rhs.GetValueAs(hereAndNow);
        }

        /// <summary>
        /// Overload comparison <= where units are converted 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <=(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval <= rhs.GetValueAs(hereAndNow);
        }
        /// <summary>
        /// Overload EQUALITY comparison where units are converted
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator ==(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Exact double equality after conversion, so values that agree on paper can compare
            // unequal by a rounding step in the multiplier.
            return ((rval == rhs.GetValueAs(hereAndNow)));
        }
        /// <summary>
        /// Overload INequality comparison where units are converted
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator !=(Current lhs, Current rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Defined as the negation of the == test, so a NaN on either side makes != true.
            return !(rval == rhs.GetValueAs(hereAndNow));
        }

        /// <summary>
        /// Unlike ==, this compares stored value and unit without conversion, so 1 A and 1000 mA
        /// are unequal here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Current))
            {
                return false;
            }
            else
            {
                return ((this.m_value == ((Current)obj).m_value) && (this.m_units == ((Current)obj).m_units));
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// return array of localised units names
        /// </summary>
        public static string[] UnitNames
        {
            get
            {
                // A fresh array is built on each call, translated with the language active at that
                // moment.
                int count = m_Title.Length;
                string[] rval = new string[count];
                for (int i = 0; i < count; i++)
                {
                    rval[i] = Localise.Translate(m_Title[i]);
                }
                return rval;
            }
        }
        /// <summary>
        /// return localised unit name
        /// </summary>
        /// <returns></returns>
        public static string UnitName(Units u)
        {
            return Localise.Translate(m_Title[(int)u]);
        }
        /// <summary>
        /// return raw unit name
        /// </summary>
        /// <returns></returns>
        public static string UnitRawName(Units u)
        {
            return (m_RawNames[(int)u]);
        }
        /// <summary>
        /// return array of unlocalised local names
        /// </summary>
        public static string[] UnitRawNames
        {
            get
            {
                // The count comes from m_Title, so m_RawNames must be at least as long.
                int count = m_Title.Length;
                string[] rval = new string[count];
                for (int i = 0; i < count; i++)
                {
                    rval[i] = m_RawNames[i];
                }
                return rval;
            }
        }
        /// <summary>
        /// return Units enum by unlocalised name
        /// </summary>
        public static Units UnitFor(string name)
        {
            // Matching is exact and case-sensitive. Title forms are tried for every unit before
            // any raw name is tried.
            int count = m_RawNames.Length;
            int res = -1;
            bool found = false;
            for (res = 0; res < count; res++)
            {
                // For each unit: translated title, untranslated tag, then the title translated to
                // the default language.
                if (name == Localise.Translate(m_Title[res])) { found = true; break; }
                if (name == m_Title[res]) { found = true; break; }
                if (name == Localise.TranslateToDefault(m_Title[res])) { found = true; break; }
            }
            if (!found)
            {
                for (res = 0; res < count; res++)
                {
                    if (name == m_RawNames[res]) { found = true; break; }
                }
            }
            if (!found)
            {
                throw new ArgumentOutOfRangeException("Current","Name "+name+" is not a known Current unit.");
            }
            return (Units)res;
        }
        /// <summary>
        /// return Units enum by index
        /// </summary>
        public static Units UnitFor(int ix)
        {
            // The bound is the number of enum members, which fits only while values run
            // contiguously from 0.
            Array values = System.Enum.GetValues(Units.Amps.GetType());
            if ((ix >= 0) && (ix < values.Length))
            {
                return (Units)ix;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Current","Unit index "+ix.ToString()+" is outside the set of Current units.");
            }
        }
        /// <summary>
        /// Get Default DP appropriate for Units
        /// </summary>
        /// <param name="u">Units</param>
        /// <returns></returns>
        public static int GetUnitDefaultDP(Units u)
        {
            int ix = (int)u;
            int count = m_DefaultDP.Length;
            int res = -1;
            if ((ix >= 0) && (ix < count))
            {
                res = m_DefaultDP[ix];
            }
            else
            {
                throw new ArgumentOutOfRangeException("Current", "Unit " + u.ToString() + " is outside the set of Current units.");
            }
            return res;
        }
        /// <summary>
        /// Set Default DP appropriate for Units
        /// </summary>
        /// <param name="u">Units</param>
        /// <returns></returns>
        public static void SetUnitDefaultDP(Units u,int NumDPs)
        {
            int ix = (int)u;
            int count = m_DefaultDP.Length;

            // Precision is checked before the unit, so a bad precision is reported even when the
            // unit is also bad; the limits come from Render.
            if ((NumDPs >= m_minPrecision) && (NumDPs <= m_maxPrecision))
            {
                if ((ix >= 0) && (ix < count))
                {
                    // Static, so the new default applies to every Current in the process.
                    m_DefaultDP[ix] = NumDPs;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Current", "Unit " + u.ToString() + " is outside the set of Current units.");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Current", NumDPs.ToString() +                 " is an inappropriate precision for Unit " + u.ToString());
            }
        }
        /// <summary>
        /// get collection of all default DPs
        /// </summary>
        /// <returns></returns>
        public static int[] GetAllDefaultDP()
        {
            int[] tempDp = new int[Current.m_DefaultDP.Length];
            // A copy is returned; changing it does not alter the defaults.
            Array.Copy(Current.m_DefaultDP, tempDp, Current.m_DefaultDP.Length);
            return tempDp;
        }
        /// <summary>
        /// set all default DPs
        /// </summary>
        /// <param name="NumDPs"></param>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            // One entry per unit, in enum order; a null array throws NullReferenceException here.
            if (Current.m_DefaultDP.Length == NumDPs.Length)
            {
                for (int i = 0; i < NumDPs.Length; i++)
                {
                    // -1 leaves that unit's default as it is.
                    if (NumDPs[i] != -1)
                    {
                        // Entries are checked one at a time, so a bad entry throws after earlier
                        // entries have already been written.
                        if ((NumDPs[i] >= m_minPrecision) && (NumDPs[i] <= m_maxPrecision))
                        {
                            Current.m_DefaultDP[i] = NumDPs[i];
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Current", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Current", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }
        }
    }

} // Namespace
