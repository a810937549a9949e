using System;

using Torvomex.Library;
using Torvomex.Library.Maths;

namespace Torvomex.Library
{
    /// <summary>
    /// Temperature - C&F with some APIs
    /// </summary>
    public struct Temperature
    {
        /// <summary>
        /// Units available (type inference should allow u=u1 in DSL)
        /// </summary> 
        public enum Units : int
        {
            /// <summary>
            /// Values index m_Title, m_RawNames, m_DefaultDP and the slope and offset matrices, so
            /// they must stay contiguous from 0 and in the same order as those arrays.
            /// </summary>
            degC = 0,
            degF = 1
        }


        /// <summary>
        /// May as well allow for some variable precision - limits for decimal places
        /// </summary>
        private static int m_minPrecision = Render.MinDecPlaces;
        private static int m_maxPrecision = Render.MaxDecPlaces;

        /// <summary>
        /// Localisable unit titles must match the enum above. 
        /// </summary>
        private static string[] m_Title = { "@degC", "@degF" };
        /// <summary>
        /// Raw unit names equivalent to localised titles must match the enum above. 
        /// </summary>
        private static string[] m_RawNames = { "degC", "degF" };

        /// <summary>
        /// Conversions - matrix of multipliers/divisors to convert "from" to "to" 
        /// </summary>
        static private double[,] slope = { { 1, 1.8, 1 },
                                            {0.5555555555555556, 1, 0.5555555555555556},
                                             { 1, 1.8, 1 } };

        /// <summary>
        /// Paired with slope: result = value * slope[from, to] + offset[from, to]. For example 100
        /// degC to degF is 100 * 1.8 + 32 = 212, and 212 degF back is 212 * 0.5555555555555556 -
        /// 17.77777777777778, about 100.
        /// </summary>
        static private double[,] offset = { { 0, 32, 273.15 },
                                            { -17.77777777777778, 0, 255.3722222222222 },
                                            { -273.15, -459.67, 0 } };
        /// <summary>
        /// Default decimal places
        /// </summary>
        static private int[] m_DefaultDP = { 1, 1 };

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
        /// <param name="t">temp value</param>
        /// <param name="u">units</param>
        public Temperature(double t, Units u = Units.degC)
        {
            // Any double is accepted, including NaN and infinities, with no range check; the unit
            // is kept as given rather than converted.
            m_value = t;
            m_units = u;
        }

        /// <summary>
        /// ctor that posts value supplied in units supplied
        /// </summary>
        /// <param name="t">temp value</param>
        /// <param name="un">units name</param>
        public Temperature(double t, string un)
        {
            m_value = t;
            // An unrecognised name makes UnitFor throw ArgumentOutOfRangeException, so
            // construction fails instead of falling back to a default unit.
            m_units=UnitFor(un);
        }

        /// <summary>
        /// Converts value supplied to local specified in units supplied
        /// </summary>
        /// <param name="t">temp value</param>
        /// <param name="u">units</param>
        public void SetValueTo(double t, Units u)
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
        public Temperature RoundedTo(int DecPlaces)
        {
            // Math.Round rounds halves to even, so 2.25 to one place gives 2.2; DecPlaces outside
            // 0 to 15 throws ArgumentOutOfRangeException. The unit is kept.
            Temperature rValue = new Temperature(Math.Round(m_value, DecPlaces),m_units);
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
            // Conversion happens before rounding, so the places count applies in the target unit.
            return Math.Round(GetValueAs(u),DecPlaces);
        }

        /// <summary>
        /// Converts value supplied to local specified in units supplied
        /// </summary>
        /// <param name="u">unitCode</param>
        /// <returns>value in new units</returns>
        public double GetValueAs(Units u)
        {
            int now = (int)m_units;
            int then= (int)u;
            double rval;
            // Same-unit requests return the stored value untouched, so no slope or offset rounding
            // creeps in.
            if(then!=now)
            {
                double s=slope[now,then];
                double adj=offset[now,then];
                rval= m_value*s+adj;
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
            m_value=GetValueAs(u);
            m_units=u;
        }

        /// <summary>
        /// assuming current units, default dp ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Decimal places come from the static per-unit default, so SetUnitDefaultDP alters the
            // output of every Temperature.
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
            Temperature temp1 = new Temperature(this.GetValueAs(u), u);
            // Uses the default places of the target unit, not of the current one.
            string theString = temp1.ToString(m_DefaultDP[(int)u]);
            return theString;
        }
        /// <summary>
        /// ToString in specified units with dp
        /// </summary>
        /// <param name="u"></param>
        public string ToStringAs(Units u, int DecPlaces)
        {
            Temperature temp1 = new Temperature(this.GetValueAs(u), u);
            string theString = temp1.ToString(DecPlaces);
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
            Temperature temp1 = new Temperature(this.GetValueAs(u), u);
            string theString = temp1.ToStringTagId(m_DefaultDP[(int)u]);
            return theString;
        }
        /// <summary>
        /// ToString in specified units with dp
        /// </summary>
        /// <param name="u"></param>
        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Temperature temp1 = new Temperature(this.GetValueAs(u), u);
            string theString = temp1.ToStringTagId(DecPlaces);
            return theString;
        }
        /// <summary>
        /// Overload add
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Temperature operator +(Temperature lhs, Temperature rhs)
        {
            // The result takes the left operand's unit; the right one is converted with slope and
            // offset first, so 10 degC + 50 degF gives about 10 + 10 = 20 degC.
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            rval += rhs.GetValueAs(hereAndNow);
            return new Temperature(rval, hereAndNow);
        }
        /// <summary>
        /// Overload subtract
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Temperature operator -(Temperature lhs, Temperature rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            rval -= rhs.GetValueAs(hereAndNow);
            return new Temperature(rval, hereAndNow);
        }
        /// <summary>
        /// Overload multiply - temp only so no units needed
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Temperature operator *(Temperature lhs, double rhs)
        {
            // Scales the number in the current unit, so the outcome depends on it: 10 degC * 2 is
            // 20 degC, while the same temperature as 50 degF * 2 is 100 degF, about 37.8 degC.
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            rval *= rhs;
            return new Temperature(rval, hereAndNow);
        }
        /// <summary>
        /// Overload multiply
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Temperature operator *(double lhs, Temperature rhs)
        {
            // Delegates to the Temperature * double form, so both operand orders give the same
            // result.
            return rhs * lhs;
        }
        /// <summary>
        /// Overload divide - temp only so no units needed
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Temperature operator /(Temperature lhs, double rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            rval /= rhs;
            return new Temperature(rval, hereAndNow);
        }
        /// <summary>
        /// Overload divide - where units are converted
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static double operator /(Temperature lhs, Temperature rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // The ratio is taken in the left operand's unit and depends on it because of the
            // offsets: 20 degC / 10 degC is 2, but the same pair in degF is 68 / 50 = 1.36.
            rval /= rhs.GetValueAs(hereAndNow);
            return rval;
        }
        /// <summary>
        /// Overload comparison >
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >(Temperature lhs, Temperature rhs)
        {
            // The right operand is converted to the left operand's unit; any comparison with NaN
            // is false.
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval > rhs.GetValueAs(hereAndNow);
        }

        /// <summary>
        /// Overload comparison <
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <(Temperature lhs, Temperature rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval < rhs.GetValueAs(hereAndNow);
        }
        /// <summary>
        /// Overload comparison >=
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >=(Temperature lhs, Temperature rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval >= rhs.GetValueAs(hereAndNow);
        }

        /// <summary>
        /// Overload comparison <=
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <=(Temperature lhs, Temperature rhs)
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
        public static bool operator ==(Temperature lhs, Temperature rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Exact double equality after conversion, so two readings that agree on paper can
            // compare unequal by a rounding step in the conversion.
            return ((rval == rhs.GetValueAs(hereAndNow)));
        }
        /// <summary>
        /// Overload INequality comparison where units are converted
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator !=(Temperature lhs, Temperature rhs)
        {
            Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return !(rval == rhs.GetValueAs(hereAndNow));
        }
        /// <summary>
        /// Unlike ==, this compares stored value and unit without conversion, so one temperature
        /// held in two units is unequal here even where == holds.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Temperature))
            {
                return false;
            }
            else
            {
                return ((this.m_value == ((Temperature)obj).m_value) && (this.m_units == ((Temperature)obj).m_units));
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
            // any raw name, so a string that is one unit's title wins over another's raw name.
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
                throw new ArgumentOutOfRangeException("Temperature", "Name " + name + " is not a known temperature unit.");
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
            Array values = System.Enum.GetValues(Units.degC.GetType());
            if ((ix >= 0) && (ix < values.Length))
            {
                return (Units)ix;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Temperature", "Unit index " + ix.ToString() + " is outside the set of temperature units.");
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
                throw new ArgumentOutOfRangeException("Temperature", "Unit " + u.ToString() + " is outside the set of Temperature units.");
            }
            return res;
        }
        /// <summary>
        /// Set Default DP appropriate for Units
        /// </summary>
        /// <param name="u">Units</param>
        /// <returns></returns>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int ix = (int)u;
            int count = m_DefaultDP.Length;

            // Precision is checked before the unit, so a bad precision is reported even when the
            // unit is also bad; the limits come from Render.
            if ((NumDPs >= m_minPrecision) && (NumDPs <= m_maxPrecision))
            {
                if ((ix >= 0) && (ix < count))
                {
                    // Static, so the new default applies to every Temperature in the process.
                    m_DefaultDP[ix] = NumDPs;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Temperature", "Unit " + u.ToString() + " is outside the set of Temperature units.");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Temperature", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
            }
        }
        /// <summary>
        /// get collection of all default DPs
        /// </summary>
        /// <returns></returns>
        public static int[] GetAllDefaultDP()
        {
            // A copy is returned; changing it does not alter the defaults.
            int[] tempDp = new int[Temperature.m_DefaultDP.Length];
            Array.Copy(Temperature.m_DefaultDP, tempDp, Temperature.m_DefaultDP.Length);
            return tempDp;
        }
        /// <summary>
        /// set all default DPs
        /// </summary>
        /// <param name="NumDPs"></param>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            // One entry per unit, in enum order; a null array throws NullReferenceException here.
            if (Temperature.m_DefaultDP.Length == NumDPs.Length)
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
                            Temperature.m_DefaultDP[i] = NumDPs[i];
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Temperature", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Temperature", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }
        }
    }


} // name space
