using System;

using Torvomex.Library;
using Torvomex.Library.Maths;

namespace Torvomex.Library
{
    /// <summary>
    /// Angle
    /// </summary>
    public struct Angle
    {
        /// <summary>
        /// Units available (type inference should allow u=u1 in DSL)
        /// </summary> 
        public enum Units : int
        {
            /// <summary>
            /// The only unit. Its value indexes m_Title, m_RawNames and m_DefaultDP, so any added
            /// unit must follow on from 0 in step with those arrays.
            /// </summary>
            degrees = 0
        }
        /// <summary>
        /// May as well allow for some variable precision - defaults to 1 decimal place
        /// </summary>
        private static int m_minPrecision = Render.MinDecPlaces;
        private static int m_maxPrecision = Render.MaxDecPlaces;

        /// <summary>
        /// Localisable unit titles must match the enum above. 
        /// </summary>
        private static string[] m_Title = { "@degrees" };
        /// <summary>
        /// Raw unit names equivalent to localised titles must match the enum above. 
        /// </summary>
        private static string[] m_RawNames = { "degrees" };

        /// <summary>
        /// Conversions - matrix of multipliers/divisors to convert "from" to "to" 
        /// </summary>
        static private double[,] slope = { {1,0.01745329252}, 
                                            {57.29577951,1} };

        /// <summary>
        /// Default decimal places
        /// </summary>
        static private int[] m_DefaultDP = { 1 };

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
        /// <param name="t">angle value</param>
        /// <param name="u">units</param>
        public Angle(double t, Units u)
        {
            // No wrapping or range check happens here, so 725 degrees stays 725 until it passes
            // through + or -.
            m_value = t;
            m_units = u;
        }

        /// <summary>
        /// ctor that posts value supplied in units supplied
        /// </summary>
        /// <param name="t">angle value</param>
        /// <param name="un">units name</param>
        public Angle(double t, string un)
        {
            m_value = t;
            // An unrecognised name makes UnitFor throw ArgumentOutOfRangeException, so
            // construction fails instead of falling back to a default unit.
            m_units = UnitFor(un);
        }

        /// <summary>
        /// Converts value supplied to local specified in units supplied
        /// </summary>
        /// <param name="t">angle value</param>
        /// <param name="u">units</param>
        public void SetValueTo(double t, Units u)
        {
            m_value = t;
            // Mutates this struct; called on a copy, such as a value read from a property or list,
            // the original stays unchanged.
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
        public Angle RoundedTo(int DecPlaces)
        {
            // Math.Round rounds halves to even, so 12.25 to one place gives 12.2; DecPlaces
            // outside 0 to 15 throws ArgumentOutOfRangeException.
            Angle rValue = new Angle(Math.Round(m_value, DecPlaces), m_units);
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
            // With degrees the only declared unit, source and target match, so the stored value
            // comes back unchanged.
            if (then != now)
            {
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
              // Default places are static per unit and shared by every Angle, so SetUnitDefaultDP
              // changes this output everywhere.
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
            Angle temp = new Angle(this.GetValueAs(u), u);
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
            Angle temp = new Angle(this.GetValueAs(u), u);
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
            Angle temp = new Angle(this.GetValueAs(u), u);
            string theString = temp.ToStringTagId(m_DefaultDP[(int)u]);
            return theString;
        }
        /// <summary>
        /// ToString in specified units with dp
        /// </summary>
        /// <param name="u"></param>
        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Angle temp = new Angle(this.GetValueAs(u), u);
            string theString = temp.ToStringTagId(DecPlaces);
            return theString;
        }

        /// <summary>
        /// Overload add - result wrapped to no more than 360 degrees
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Angle operator +(Angle lhs, Angle rhs)
        {
            // Both operands are taken in degrees, and the result is always built in degrees
            // whatever units the operands held.
            double work1 = lhs.GetValueAs(Units.degrees);
            work1 += rhs.GetValueAs(Units.degrees);
            // Whole turns are removed only from above: 350 + 20 = 370 gives 10. Exactly 360 stays
            // 360 because the test is strict, and a negative sum such as -30 + -30 stays -60.
            while (work1 > 360)
            {
                work1 -= 360;
            }
            return new Angle(work1, Units.degrees);
        }
        /// <summary>
        /// Overload subtract - result wrapped to no less than 0 degrees
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Angle operator -(Angle lhs, Angle rhs)
        {
            double work1 = lhs.GetValueAs(Units.degrees);
            work1 -= rhs.GetValueAs(Units.degrees);
            // Whole turns are added only from below: 10 - 30 = -20 gives 340. 0 stays 0, and a
            // difference above 360, such as 725 - 5 = 720, is not reduced.
            while (work1 < 0)
            {
                work1 += 360;
            }
            return new Angle(work1, Units.degrees);
        }
        /// <summary>
        /// Overload multiply - Angles only so no units needed
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Angle operator *(Angle lhs, double rhs)
        {
            // No wrapping is applied, so 200 * 2 stays 400 degrees; only + and - bring results
            // back toward one turn.
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return new Angle(rval * rhs, hereAndNow);
        }
        /// <summary>
        /// Overload multiply
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Angle operator *(double lhs, Angle rhs)
        {
            // Delegates to the Angle * double form, so both operand orders give the same result.
            return rhs * lhs;
        }
        /// <summary>
        /// Overload divide - Angle only so no units needed
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Angle operator /(Angle lhs, double rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Division by zero yields infinity or NaN, as with any double, rather than throwing.
            return new Angle(rval / rhs, hereAndNow);
        }
        /// <summary>
        /// Overload divide - number only, no units needed
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static double operator /(Angle lhs, Angle rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // A unitless ratio with the right operand converted first: 90 / 45 gives 2.
            return rval / rhs.GetValueAs(hereAndNow);
        }
        /// <summary>
        /// Overload comparison >
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >(Angle lhs, Angle rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Stored values are compared without wrapping, so 370 degrees counts as greater than
            // 10 degrees even though + would turn 370 into 10.
            return rval > rhs.GetValueAs(hereAndNow);
        }

        /// <summary>
        /// Overload comparison <
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <(Angle lhs, Angle rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval < rhs.GetValueAs(hereAndNow);
        }
        /// <summary>
        /// Overload comparison >=
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >=(Angle lhs, Angle rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval >= rhs.GetValueAs(hereAndNow);
        }

        /// <summary>
        /// Overload comparison <=
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <=(Angle lhs, Angle rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            return rval <= rhs.GetValueAs(hereAndNow);
        }
        /// <summary>
        /// Overload EQUALITY comparison where units are converted
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator ==(Angle lhs, Angle rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Exact double equality, so angles that agree on paper can compare unequal by a
            // rounding step in earlier arithmetic.
            return ((rval == rhs.GetValueAs(hereAndNow)));
        }
        /// <summary>
        /// Overload INequality comparison where units are converted
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator !=(Angle lhs, Angle rhs)
        {
            Angle.Units hereAndNow = lhs.m_units;
            double rval = lhs.m_value;
            // Defined as the negation of the == test, so a NaN on either side makes != true.
            return !(rval == rhs.GetValueAs(hereAndNow));
        }

        /// <summary>
        /// Unlike ==, this compares stored value and unit without conversion.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Angle))
            {
                return false;
            }
            else
            {
                return ((this.m_value == ((Angle)obj).m_value) && (this.m_units == ((Angle)obj).m_units));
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
                throw new ArgumentOutOfRangeException("Angle", "Name " + name + " is not a known angle unit.");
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
            Array values = System.Enum.GetValues(Units.degrees.GetType());
            if ((ix >= 0) && (ix < values.Length))
            {
                return (Units)ix;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Angle", "Unit index " + ix.ToString() + " is outside the set of angle units.");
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
                throw new ArgumentOutOfRangeException("Angle", "Unit " + u.ToString() + " is outside the set of Angle units.");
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
                    // Static, so the new default applies to every Angle in the process.
                    m_DefaultDP[ix] = NumDPs;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Angle", "Unit " + u.ToString() + " is outside the set of Angle units.");
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Angle", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
            }
        }
        /// <summary>
        /// get collection of all default DPs
        /// </summary>
        /// <returns></returns>
        public static int[] GetAllDefaultDP()
        {
            int[] tempDp = new int[Angle.m_DefaultDP.Length];
            // A copy is returned; changing it does not alter the defaults.
            Array.Copy(Angle.m_DefaultDP, tempDp, Angle.m_DefaultDP.Length);
            return tempDp;
        }
        /// <summary>
        /// set all default DPs
        /// </summary>
        /// <param name="NumDPs"></param>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            // One entry per unit, in enum order; a null array throws NullReferenceException here.
            if (Angle.m_DefaultDP.Length == NumDPs.Length)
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
                            Angle.m_DefaultDP[i] = NumDPs[i];
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Angle", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("Angle", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }
        }
    }
} // namspace
namespace Torvomex.Library.Maths { }         // For documentation
