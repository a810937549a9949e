using System;
using System.Linq;

namespace Torvomex.Library {
    /* This uses the current localisation settings of the machine unless it has been specifically set to a language 
     */

    /// <summary>
    /// Provides storage, conversion and rendering capability for Delivery.
    /// <para>Initialisation sets default conversion calibration and allowable units.</para>
    /// <para>Can use calibrations and rounding as needed.</para>
    /// <para>Has conversion and addition capability.</para>
    /// <para>An 'Delivery User-defined' Unit and properties for setting the conversion may be changed
    /// by Torvomex Diesel Control Software</para>
    /// </summary>
    public struct Delivery {
        /// <summary>
        /// An enumeration of possible delivery units 
        /// </summary>
        public enum Units {
            // related to m3/s
            mm3perst, ccperMin, LperMin, LperHr, ccper50, ccper100, ccper125,
            ccper200, ccper250, ccper300, ccper500, ccper1000,
            /// <summary>
            /// UserDefined must stay the last unit. SetUserDefinedUnits rewrites the slope row and
            /// column of every unit before it by counting m_RawNames.Length - 1.
            /// </summary>
            UserDefined
        }

        // need to ensure there are _at least_ 2 Dec Places but user may display more when required
        private static int m_minPrecision = Render.MinDecPlaces;
        /// <summary>
        /// Both limits are copied from Render once, when the type is initialised. SetUnitDefaultDP
        /// and SetAllDefaultDP check against these copies.
        /// </summary>
        private static int m_maxPrecision = Render.MaxDecPlaces;

        private static string[] m_Title = new string[] {"@mm3perst", "@ccperMin", "@LperMin",
                                                        "@LperHr", "@ccper50", "@ccper100",
                                                        "@ccper125", "@ccper200", "@ccper250",
                                                        "@ccper300", "@ccper500", "@ccper1000", "UserDefined"};
        /// <summary>
        /// The titles, raw names, each slope row and column, byTurns and the default decimal places
        /// are all indexed by (int)Units. Every one of them must keep enum order and hold 13
        /// entries.
        /// </summary>
        private static string[] m_RawNames = new string[] {"mm3perst", "ccperMin", "LperMin",
                                                        "LperHr", "ccper50", "ccper100",
                                                        "ccper125", "ccper200", "ccper250",
                                                        "ccper300", "ccper500", "ccper1000", "UserDefined"};

        // static conversion factors 
        // slope[x,y] are multiplicative coefficients relating units x & y
        private static double[,] slope = {
		//										    ccLperMin,			LperHr, ccper50-ccper1000, 
        //	mm3perst,     ccperMin, LperMin, 										UserDefined
        {  1.0,			1,			0.001,			0.06,	1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 	1.0},// mm3perst NB these default values may be changed by code
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0,	1.0},//cclperMin
        {  1000.0,		1000.0,					1.0, 			60.0,		1000.0,1000.0,1000.0,1000.0,1000.0,1000.0,1000.0,1000.0,	1000.0},//LperMin
        {  16.6666666666667,		16.6666666666667,		0.0166666666666667, 		1.0,		16.6666666666667,16.6666666666667,16.6666666666667,16.6666666666667,16.6666666666667,16.6666666666667,16.6666666666667,16.6666666666667,16.6666666666667},//LperHr

        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper50 units conversions depend on speed
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper100
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper125
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper200
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper250
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper300
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper500
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0},// cclper1000
        {  1.0,			1.0,			0.001,			0.06,		1.0,1.0,1.0,1.0,1.0,1.0,1.0,1.0, 1.0}// UserDefined
        };

        // conversion of speed related units, a zero value means speed independent conversion via slope table
        private static int[] byTurns = {1000,0,0,0,50,100,125,200,250,300,500,1000,400};

        // default number of decimal places for rendering

        private static int[] m_DefaultDP = {1, 1, 2, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1};

        // member variables
        private double m_value;
        private Units m_units;
        /// <summary>
        /// After SharedInit its integer part is never zero. It is the speed used by NormaliseTo,
        /// and by every operator where this value is the left operand.
        /// </summary>
        private double m_speed;    // this depends on the way we store other speed-related units
        /// <summary>
        /// This is copied from byTurns when the unit is set. A later SetUserDefinedUnits does not
        /// change it for a UserDefined value that already exists, while GetValueAs reads the target
        /// unit's byTurns entry live.
        /// </summary>
        private int m_turns;       // 0 if not a speed related unit, or the number of turns of a speed related unit.

        /// <summary>
        /// SharedInit is called internally in construction to finalise details description.
        /// </summary>
        private void SharedInit()
        {
            // The cast truncates, so any speed strictly between -1 and 1, such as 0.5, is replaced
            // by 1.0, not only an exact zero.
            if ((int)m_speed == 0)
            {
                m_speed = 1.0F; // ensure no divide by zero errors
            }
        }

        #region "Constructors"
        /// <summary>
        /// Delivery construction from a value and Units   
        /// </summary>
        public Delivery(double t, double s = 0, Units u = Units.mm3perst)
        {
            // The unit is not range-checked. A value outside the enum makes the byTurns lookup
            // throw IndexOutOfRangeException.
            m_units = u;
            m_value = t;
            // if no speed value is supplied, assume 1 rev/sec
            m_speed = s;

            // setup speed conversions if defined
            m_turns = byTurns[(int)m_units];
            // SharedInit reads m_speed, so it must run after the speed is assigned.
            SharedInit();
        }
        /// <summary>
        /// Delivery construction from a value and Units name string   
        /// </summary>
        public Delivery(double t, double s, string un)
        {
            // An unknown name makes UnitFor throw ArgumentOutOfRangeException.
            m_units = UnitFor(un);
            m_value = t;
            m_speed = s;

            m_turns = byTurns[(int)m_units];

            SharedInit();
        }

        /// <summary>
        /// Special Delivery construction from a Volume and Turns
        /// </summary>
        public Delivery(Volume tv, double s, int turns)
        {
            // The volume is spread over the turns and always stored as mm3perst. For example, 500
            // mm3 over 10 turns gives 50 mm3perst, and m_turns becomes 1000.
            m_units = Units.mm3perst;
            m_value = tv.GetValueAs(Volume.Units.mm3) / turns;
            m_speed = s;

            m_turns = byTurns[(int)m_units];
            SharedInit();
        }
        #endregion
        #region "Sets"

        /// <summary>
        /// Delivery setter
        /// </summary>
        public void SetValueTo(double t, double s, Units u = Units.mm3perst)
        {
            m_units = u;
            m_value = t;
            m_speed = s;

            m_turns = byTurns[(int)m_units];
            SharedInit();
        }

        /// <summary>
        /// Delivery setter2   
        /// </summary>
        public void SetValueTo(double t, double s, string un)
        {
            // UnitFor runs first, so an unknown name throws before any field changes and the
            // instance keeps its previous value.
            m_units = UnitFor(un);
            m_value = t;
            m_speed = s;

            m_turns = byTurns[(int)m_units];
            SharedInit();
        }
        /// <summary>
        /// Special Delivery setter
        /// </summary>
        public void SetValueTo(Volume tv, double s, int turns)
        {
            m_units = Units.mm3perst;
            m_value = tv.GetValueAs(Volume.Units.mm3) / turns;
            m_speed = s;

            m_turns = byTurns[(int)m_units];
            SharedInit();
        }
        #endregion
        /// <summary>
        /// Round a Delivery to the given number of decimal places.
        /// </summary>
        public Delivery RoundedTo(int DecPlaces)
        {
            // return member according to Units
            return new Delivery(Math.Round(m_value, DecPlaces),
                                m_speed, m_units);
        }

        /// <summary>
        /// Returns the member according to Units (rounded to DecPlaces digits), at a given speed
        /// </summary>
        public double GetValueAs(Units u, double speed, int DecPlaces)
        {
            // Rounding is applied after conversion. Math.Round's default midpoint rule rounds
            // halves to even.
            return Math.Round(GetValueAs(u, speed), DecPlaces);
        }
        /// <summary>
        /// Returns the member according to Units, at its own speed
        /// </summary>
        public double GetValueAs(Units u)
        {
            return GetValueAs(u, m_speed);
        }
        /// <summary>
        /// Returns the member according to Units, at a given speed
        /// </summary>
        public double GetValueAs(Units u, double speed)
        {
            int myUnit = (int)m_units;
            int OtherUnit = (int)u;

            double ret;

            // With the same unit the stored value is returned untouched. Speed plays no part, even
            // if it differs from m_speed.
            if (OtherUnit != myUnit)
            {
                double bySpeedFactor;
                int OtherByTurns;
                // The row is this value's unit and the column the target. For mm3perst and the
                // ccperN units the speed scaling comes from byTurns, not from slope.
                double conv = slope[myUnit, OtherUnit];

                // This is the same truncation rule as SharedInit. It only changes the local copy,
                // and it keeps the division by speed below from dividing by zero.
                if ((int)speed == 0)
                {
                    speed = 1.0F;
                }

                bySpeedFactor = m_value;
                if (m_turns > 0)
                {
                    bySpeedFactor = m_value * speed / m_turns;
                }

                // Between two speed-independent units only slope applies. For example, 2 LperMin
                // to LperHr is 2 * 60 = 120.
                ret = conv * bySpeedFactor;
                // conversion back to byTurns
                OtherByTurns = byTurns[OtherUnit];
                if (OtherByTurns > 0)
                {
                    // Speed cancels when both units are speed-related. For example, 10 ccper100 at
                    // speed 5 to ccper200 gives 10 * 5 / 100 = 0.5, then 0.5 * 200 / 5 = 20.
                    ret = (ret * OtherByTurns) / speed;
                }
            }
            else
            {
                ret = m_value;
            }
            return ret;
        }


        /// <summary>
        /// Normalises to the supplied unit
        /// </summary>
        public void NormaliseTo(Units u)
        {
            if (m_units != u)
            {
                // normalise 
                // convert to new unit @m_speed
                m_value = GetValueAs(u, m_speed);
                // The unit may only change after GetValueAs, which converts from the current unit.
                m_units = u;
                // m_turns is refreshed so later conversions scale by the new unit's turn count.
                m_turns = byTurns[(int)u];
            }
        }


        /// <summary>
        /// string representation is overriden to show member as chosen
        /// </summary>
        public override string ToString()
        {
            // This uses the unit's current default decimal places and translated title. For
            // UserDefined the title is whatever SetUserDefinedUnits last set.
            return m_value.ToString(Render.ToDecPlaces( m_DefaultDP[(int)m_units])) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        /// <summary>
        /// raw string representation is untransformed data
        /// </summary>
        public string ToStringRaw()
        {
            // The value is printed in the default double format for the current culture, with the
            // fixed raw name. A UserDefined value therefore always shows the raw name UserDefined
            // here.
            return m_value.ToString() + " " + UnitRawName(m_units);
        }

        /// <summary>
        /// custom format string representation is overriden
        /// </summary>
        public string ToString(string format)
        {
            return m_value.ToString(format) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        /// <summary>
        /// DecPlaces requirement for string representation is overriden
        /// </summary>
        public string ToString(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces( DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        /// <summary>
        /// string representation as converted overriden
        /// </summary>
        public string ToStringAs(Units u, double speed)
        {
            // Decimal places come from the target unit's default, not from this value's unit.
            Delivery myStringSource = new Delivery(GetValueAs(u, speed), speed, u);
            return myStringSource.ToString(m_DefaultDP[(int)u]);
        }

        /// <summary>
        /// DecPlaces and Units requirement for string representation is overriden
        /// </summary>
        public string ToStringAs(Units u, double speed, int DecPlaces)
        {
            Delivery myStringSource = new Delivery(GetValueAs(u, speed), speed, u);
            return myStringSource.ToString(DecPlaces);
        }


        /// <summary>
        /// TagId string representation is overriden to show member as chosen, without Translation
        /// </summary>
        public string ToStringTagId()
        {
            // This keeps the untranslated title key, so the text does not vary with the language
            // setting.
            return m_value.ToString() + " " + m_Title[(int)m_units];
        }

        /// <summary>
        /// TagId string representation is overriden to show member as chosen, with DecPlaces, without Translation
        /// </summary>
        public string ToStringTagId(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
        }

        /// <summary>
        /// TagId string representation as converted overriden
        /// </summary>
        public string ToStringTagIdAs(Units u, double speed)
        {
            Delivery myStringSource = new Delivery(GetValueAs(u, speed), speed, u);
            return myStringSource.ToStringTagId(m_DefaultDP[(int)u]);
        }

        /// <summary>
        /// DecPlaces, TagID and Units requirement for string representation is overriden
        /// </summary>
        public string ToStringTagIdAs(Units u, double speed, int DecPlaces)
        {
            Delivery myStringSource = new Delivery(GetValueAs(u, speed), speed, u);
            return myStringSource.ToStringTagId(DecPlaces);
        }

        /// <summary>
        /// property representing the Units 
        /// </summary>
        public Units Unit
        {
            get { return m_units; }
        }

        #region "Operator Overloads"

        /// <summary>
        /// addition of deliveries normalises differing Units to the lhv.
        /// </summary>
        public static Delivery operator +(Delivery lhs, Delivery rhs)
        {
            // The result takes the lhs unit and speed, and rhs is converted at lhs speed with its
            // own speed ignored. So a + b and b + a can come out in different units.
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return new Delivery(lhs.m_value + rhs.GetValueAs(u, s), s, u);
        }

        /// <summary>
        /// subtraction of Deliveries normalises differing Units to the lhv.
        /// </summary>
        public static Delivery operator -(Delivery lhs, Delivery rhs)
        {
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return new Delivery(lhs.m_value - rhs.GetValueAs(u, s), s, u);
        }

        /// <summary>
        /// multiplication of a Delivery by a double.
        /// </summary>
        public static Delivery operator *(Delivery lhs, double rhs)
        {
            // Only the stored value is scaled; the unit and speed are kept.
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return new Delivery(lhs.m_value * rhs, s, u);
        }

        /// <summary>
        /// multiplication of a Delivery by a double (reorders to lhv).
        /// </summary>
        public static Delivery operator *(double lhs, Delivery rhs)
        {
            return rhs * lhs;
        }

        /// <summary>
        /// division of a Delivery by a double.
        /// </summary>
        public static Delivery operator /(Delivery lhs, double rhs)
        {
            // Dividing by zero follows double rules and gives infinity or NaN, not an exception.
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return new Delivery(lhs.m_value / rhs, s, u);
        }

        /// <summary>
        /// division of a Delivery by a Delivery - normalises the rhs.
        /// </summary>
        public static double operator /(Delivery lhs, Delivery rhs)
        {
            // Once rhs is expressed in the lhs unit this is a plain ratio. For example, 120 LperHr
            // / 1 LperMin converts rhs to 60 LperHr and gives 2.
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return lhs.m_value / rhs.GetValueAs(u, s);
        }

        /// <summary>
        /// comparison of Delivery using > normalises units for the overload
        /// </summary>
        public static bool operator >(Delivery lhs, Delivery rhs)
        {
            // Every comparison converts rhs to the lhs unit at lhs speed, so swapping the operands
            // can change the speed used.
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return lhs.m_value > rhs.GetValueAs(u, s);
        }

        /// <summary>
        /// comparison of Delivery using < normalises units for the overload
        /// </summary>
        public static bool operator <(Delivery lhs, Delivery rhs)
        {
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return lhs.m_value < rhs.GetValueAs(u, s);
        }

        /// <summary>
        /// comparison of Delivery using >= normalises units for the overload
        /// </summary>
        public static bool operator >=(Delivery lhs, Delivery rhs)
        {
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return lhs.m_value >= rhs.GetValueAs(u, s);
        }

        /// <summary>
        /// comparison of Delivery using <= normalises units for the overload
        /// </summary>
        public static bool operator <=(Delivery lhs, Delivery rhs)
        {
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return lhs.m_value <= rhs.GetValueAs(u, s);
        }

        /// <summary>
        /// comparison of Delivery using == normalises units for the overload
        /// </summary>
        public static bool operator ==(Delivery lhs, Delivery rhs)
        {
            // The doubles are compared exactly after conversion, with no tolerance applied.
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            return lhs.m_value == rhs.GetValueAs(u, s);
        }

        /// <summary>
        /// comparison of Delivery using != normalises units for the overload
        /// </summary>
        public static bool operator !=(Delivery lhs, Delivery rhs)
        {
            Units u = lhs.m_units;
            double s = lhs.m_speed;
            // This is defined as the negation of ==, so the two always agree.
            return !(lhs.m_value == rhs.GetValueAs(u, s));
        }

        /// <summary>
        /// Object comparison of Delivery using == normalises units for the overload
        /// </summary>
        public override bool Equals(object obj)
        {

            // An object that is not a Delivery is never equal.
            if (!(obj is Delivery)) { return false; } // FXCop correction 15/02/2006

            // Unlike ==, no conversion takes place and speed is ignored. Values are equal only
            // with the same unit and identical stored value, so 1 LperMin and 60 LperHr are never
            // Equals.
            return (m_value == ((Delivery)obj).m_value) && (m_units == ((Delivery)obj).m_units);
        }

        /// <summary>
        /// GetHashCode returns the hashcode to be used for indexing by the system.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region "Static Methods"
        /// <summary>
        /// string representation overriden to show member as chosen translated for the locale
        /// </summary>
        public static string[] UnitNames
        {
            get
            {
                // A new array is built on each call, translated with the language current at that
                // moment.
                int l = m_Title.Length;
                string[] ret = new string[l];
                for (int i = 0; i < l; i++)
                {
                    ret[i] = Localise.Translate(m_Title[i]);
                }
                return ret;
            }
        }

        /// <summary>
        /// Get the 'Displayed' Unit name for the supplied Unit
        /// </summary>
        public static string UnitName(Units u)
        {
            return Localise.Translate(m_Title[(int)u]);
        }

        /// <summary>
        /// Get the Raw Unit name for the supplied Unit
        /// </summary>
        public static string UnitRawName(Units u)
        {
            // There is no range check; an index outside the table throws IndexOutOfRangeException.
            return m_RawNames[(int)u];
        }

        /// <summary>
        /// string representation overriden to show member as chosen, but raw
        /// </summary>
        public static string[] UnitRawNames
        {
            get
            {
                // The array is sized from m_Title but filled from m_RawNames, so the two must keep
                // the same length.
                int l = m_Title.Length;
                string[] ret = new string[l];
                for (int i = 0; i < l; i++)
                {
                    ret[i] = m_RawNames[i];
                }
                return ret;
            }
        }

        /// <summary>
        /// returns the unit identifier corresponding to the supplied name
        /// </summary>
        public static Units UnitFor(string name)
        {
            // there are two strings for each value
            int l = m_RawNames.Length;

            // first match ?
            int ix = -1;
            bool found = false;

            // try (1) translated
            for (ix = 0; ix < l; ix++)
            {
                // For each unit the translated title, the title key itself and the
                // default-language translation are all tried before moving on. The lowest-index
                // unit that matches any of the three wins.
                if (name == Localise.Translate(m_Title[ix]))
                {
                    found = true;
                    break;
                }
                if (name == m_Title[ix])
                {
                    found = true;
                    break;
                }
                if (name == Localise.TranslateToDefault(m_Title[ix]))
                {
                    found = true;
                    break;
                }
            }

            // if not found, now we try (2) raw
            if (!found)
            {
                // Raw names are tried only when no title form matched. The UserDefined raw name
                // still resolves after its title was renamed.
                ix = 0;
                for (; ix < l; ix++)
                {
                    if (name == m_RawNames[ix])
                    {
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                throw new ArgumentOutOfRangeException("Delivery", "Name " + name + " is not a known delivery unit.");
            }

            return (Units)ix;
        }

        /// <summary>
        /// returns the Units identifier corresponding to the supplied identifier
        /// </summary>
        public static Units UnitFor(int ix)
        {
            // The bounds come from the enum's member count, 13, not from the tables.
            Array a = Enum.GetValues(Units.mm3perst.GetType());

            if (ix < 0 || ix >= a.Length)
            {
                throw new ArgumentOutOfRangeException("Delivery", "Unit index " + ix.ToString() + " is outside the set of delivery units.");
            }

            return (Units)(ix);
        }

        /// <summary>
        /// Allows the user to define display factor with reference to mm3/stroke
        /// </summary>
        public static void SetUserDefinedUnits(string name, double factor, bool bySpeed)
        {
            // Each call rewrites the UserDefined title, its byTurns entry, and its slope row and
            // column. These are process-wide, so every conversion done afterwards by any Delivery
            // sees the new values.
            double newFactor = 1.0;
            int newByTurnFactor = 0;

            int udUnit = (int)Units.UserDefined;	// fixed stored value, no user changes

            int cli = (int)Units.mm3perst;               // reference by default

            // set name in string array
            m_Title[udUnit] = name;

            // set up factors by all Units
            // relating to the reference for defaults, which is mm3/stroke.
            if (bySpeed)
            {
                // The factor is scaled by the mm3perst turn count of 1000 and truncated. So 0.4
                // gives 400 and 0.4567 gives 456, while anything under 0.001 gives 0, which
                // GetValueAs and UserByRPM then treat as speed-independent.
                newByTurnFactor = (int)(factor * byTurns[cli]);
                // With bySpeed the slope entries are just the mm3perst ones, and all the scaling
                // lives in byTurns.
                newFactor = 1.0;
            }
            else
            {
                newByTurnFactor = 0;
                newFactor = factor; // because byTurnFactor is zero, or not set (unit independent of speed)
            }
            // For example, with 400 here, 10 mm3perst at speed 1 reads as 10 * 1 / 1000 * 400 / 1
            // = 4 UserDefined.
            byTurns[udUnit] = newByTurnFactor;

            int numUDUnits = m_RawNames.Length - 1; // don't include UD
            for (int i = 0; i < numUDUnits; i++)
            {
                // The column must be written before the row, because the row is its reciprocal.
                // For example, factor 2 gives slope[mm3perst, UserDefined] = 2 and the reverse
                // 0.5. A factor of 0 without bySpeed makes the reciprocal positive infinity.
                slope[i, udUnit] = newFactor * slope[i, cli];	// relative slope
                slope[udUnit, i] = 1.0 / slope[i, udUnit];		// inverted
            }

        }

        /// <summary>
        /// Retrieves user factor 
        /// </summary>
        public static double UserFactor
        {
            get
            {
                double ret;
                int udUnit = (int)Units.UserDefined;	// fixed stored value, no user changes
                int cli = (int)Units.mm3perst;			// reference by default
                // This reverses SetUserDefinedUnits, so 400 turns gives back 0.4. A by-speed
                // factor comes back truncated to thousandths.
                if (byTurns[udUnit] > 0)
                {
                    ret = (double)byTurns[udUnit] / (double)byTurns[cli];
                }
                else
                {
                    // slope[mm3perst, mm3perst] is 1.0 and is never rewritten here, so this
                    // returns the stored factor unchanged.
                    ret = slope[cli, udUnit] / slope[cli, cli];	// relative slope re mm3/stroke
                }
                return ret;
            }
        }

        /// <summary>
        /// Boolean reporting the nature of the defined unit factor supplied to Delivery.SetUserDefinedUnits
        /// </summary>
        public static bool UserByRPM
        {
            get
            {
                // The byTurns entry for UserDefined starts at 400, so before any
                // SetUserDefinedUnits call this reports true and UserFactor reports 0.4.
                bool ret;
                int udUnit = (int)Units.UserDefined;	// fixed stored value, no user changes
                ret = (byTurns[udUnit] > 0);			// must be RPM if there are byTurns defined.
                return ret;
            }
        }

        /// <summary>
        /// Static get for default precision of Delivery Units
        /// </summary>
        public static int GetUnitDefaultDP(Units u)
        {
            int ix = (int)u;
            int memberCount = m_DefaultDP.Length;
            int retVal = -1;

            // This also catches enum values cast from integers outside the set.
            if ((0 <= ix) && (ix < memberCount))
            {
                retVal = m_DefaultDP[ix];
            }
            else
            {
                throw new ArgumentOutOfRangeException("Delivery", "Unit " + u.ToString() + " is outside the set of Delivery units.");
            }

            return retVal;
        }

        /// <summary>
        /// Static set for default precision of Delivery Units
        /// </summary>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int ix = (int)u;
            int memberCount = m_DefaultDP.Length;

            // Precision is checked before the unit, so a bad count is reported even when the unit
            // is also out of range.
            if (NumDPs < m_minPrecision || NumDPs > m_maxPrecision)
            {
                throw new ArgumentOutOfRangeException("Delivery", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
            }

            if ((0 <= ix) && (ix < memberCount))
            {
                m_DefaultDP[ix] = NumDPs;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Delivery", "Unit " + u.ToString() + " is outside the set of Delivery units.");
            }
        }

        /// <summary>
        /// Static get decimal places for each Delivery unit
        /// </summary>
        public static int[] GetAllDefaultDP()
        {
            int[] retVals = new int[m_DefaultDP.Length];

            // A copy is returned, so callers cannot alter the stored table through the result.
            Array.Copy((Array)m_DefaultDP, (Array)retVals, m_DefaultDP.Length);

            return retVals;
        }

        /// <summary>
        /// Static set decimal places for each Delivery unit
        /// </summary>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            // A null array throws NullReferenceException here.
            if (m_DefaultDP.Length != NumDPs.Length)
            {
                throw new ArgumentOutOfRangeException("Delivery", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }

            for (int i = 0; i < NumDPs.Length; i++)
            {
                // An entry of -1 leaves that unit's current setting unchanged.
                if (NumDPs[i] != -1)
                {
                    // Entries are stored as they are checked, so an invalid entry throws after the
                    // earlier ones have already been applied.
                    if ((NumDPs[i] >= m_minPrecision) && (NumDPs[i] <= m_maxPrecision))
                    {
                        m_DefaultDP[i] = NumDPs[i];
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("Delivery", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Provides storage, conversion and rendering capability for Time.
    /// </summary>
    public struct Time {
        // this struct exists to allow mathematical operations in the desired units
        // and rendering as required

        /// <summary>
        /// Time units .. days through to microseconds
        /// </summary>
        public enum Units { Days, Hours, Minutes, Seconds, Milliseconds, MicroSeconds };

        private static string[] m_Title = new string[] { "@Days", "@Hours", "@Mins", "@Secs", "@mSecs", "@uSecs" };

        // untranslated raw
        private static string[] m_RawNames = new string[] { "Days", "Hours", "Minutes", "Seconds", "Milliseconds", "MicroSeconds" };

        // need to ensure there are _at least_ 2 Dec Places but user may display more when required
        private static int m_minPrecision = Render.MinDecPlaces;
        private static int m_maxPrecision = Render.MaxDecPlaces;

        // static conversion factors 
        // slope[x,y] are multiplicative coefficients relating units x & y
        private static double[,] slope = {
            {  1.0,			24.0,		24.0*60.0,		24.0*60.0*60.0,		24.0*60.0*60.0*1000.0,		24.0*60.0*60.0*1000.0*1000.0 },
            {  1.0/24.0,	1.0,			60.0,		60.0*60.0,		60.0*60.0*1000.0,		60.0*60.0*1000.0*1000.0 },
            {  1.0/(24.0*60.0),	1.0/60.0,	1.0, 			60.0,		60.0*1000.0,		60.0*1000.0*1000.0 },
            {  1.0/(24.0*60.0*60.0),	1.0/(60.0*60.0),	1.0/60.0,   1.0, 		1000.0,		1000.0*1000.0 },
            {  1.0/(24.0*60.0*60.0*1000.0),	1.0/(60.0*60.0*1000.0),	1.0/(60.0*1000.0),	1.0/1000.0,	1.0,	1000.0 },
            {  1.0/(24.0*60.0*60.0*1000.0*1000.0),	1.0/(60.0*60.0*1000.0*1000.0),	1.0/(60.0*1000.0*1000.0),	1.0/(1000.0*1000.0),	1.0/1000.0,	1.0 }
        };

        /// <summary>
        /// These are indexed by (int)Units, like the titles, raw names and slope table, so all of
        /// them must keep the enum's order of six units.
        /// </summary>
        private static int[] m_DefaultDP = { 4, 3, 2, 3, 3, 1 };

        // member variables
        private double m_value;
        private Units m_units;

        #region "Constructors"

        /// <summary>
        /// Construction from a value and a unit
        /// </summary>
        public Time(double t, Units u = Units.MicroSeconds)
        {
            // The unit is not range-checked; it is first used as an index when converting or
            // rendering.
            m_value = t;
            m_units = u;
        }
        /// <summary>
        /// Construction from a value and a unit name (raw or translated)
        /// </summary>
        public Time(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }
        #endregion

        #region "Sets"
        /// <summary>
        /// Set to a specific value and Units
        /// </summary>
        public void SetValueTo(double t, Units u = Units.MicroSeconds)
        {
            m_value = t;
            m_units = u;
        }

        /// <summary>
        /// set to a specific value and Unit name (raw or translated)
        /// </summary>
        public void SetValueTo(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }
        #endregion

        /// <summary>
        /// A Time, rounded to DecPlaces
        /// </summary>
        public Time RoundedTo(int DecPlaces)
        {
            // return member according to Units
            return new Time(Math.Round(m_value, DecPlaces), m_units);
        }


        /// <summary>
        /// The value of the Time, rounded to DecPlaces in Units
        /// </summary>
        public double GetValueAs(Units u, int DecPlaces)
        {
            // Rounding happens after conversion, with Math.Round's default halves-to-even rule.
            return Math.Round(GetValueAs(u), DecPlaces);
        }
        /// <summary>
        /// The value of the Time in Units
        /// </summary>
        public double GetValueAs(Units u)
        {
            int myUnit = (int)m_units;
            int OtherUnit = (int)u;

            double ret;

            // With the same unit the stored value is returned untouched.
            if (OtherUnit != myUnit)
            {
                // The row is the current unit and the column the target. For example, 90 Minutes
                // to Hours is 90 * 1/60 = 1.5, and 2 Days to Minutes is 2 * 1440 = 2880.
                double conv = slope[myUnit, OtherUnit];
                ret = conv * m_value;
            }
            else
            {
                ret = m_value;
            }
            return ret;
        }

        /// <summary>
        /// Set the object to the value expressed in the supplied units
        /// </summary>
        public void NormaliseTo(Units u)
        {
            if (m_units != u)
            {
                // normalise 
                // convert to new unit
                m_value = GetValueAs(u);
                // The unit may only change after GetValueAs, which converts from the current unit.
                m_units = u;
            }
        }

        /// <summary>
        /// string representation is overridden to show member as chosen
        /// </summary>
        public override string ToString()
        {
            // Unlike Delivery.ToString, this applies no default decimal places and prints the full
            // double in the current culture's general format.
            return m_value.ToString() + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        /// <summary>
        /// raw string representation shows raw value and actual Units
        /// </summary>
        public string ToStringRaw()
        {
            return m_value.ToString() + " " + UnitRawName(m_units);
        }

        /// <summary>
        /// string representation is overriden with normal .ToString formats
        /// </summary>
        public string ToString(string format)
        {
            return m_value.ToString(format) + " " + Localise.Translate(m_Title[(int)m_units]);
        }
        /// <summary>
        /// string representation is overriden to show Units decimal places, 
        /// </summary>
        public string ToString(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces( DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        /// <summary>
        /// string representation as converted overriden
        /// </summary>
        public string ToStringAs(Units u)
        {
            Time myStringSource = new Time(GetValueAs(u), u);
            // Decimal places come from the target unit's default.
            return myStringSource.ToString(m_DefaultDP[(int)u]);
        }

        /// <summary>
        /// decimal places and Units requirement for string representation is overriden
        /// </summary>
        public string ToStringAs(Units u, int DecPlaces)
        {
            Time myStringSource = new Time(GetValueAs(u), u);
            return myStringSource.ToString(DecPlaces);
        }


        /// <summary>
        /// TagId string representation is overriden to show member as chosen, without Translation
        /// </summary>
        public string ToStringTagId()
        {
            // This keeps the untranslated title key, so the text does not vary with the language
            // setting.
            return m_value.ToString() + " " + m_Title[(int)m_units];
        }

        /// <summary>
        /// TagId string representation is overriden to show member as chosen, with DecPlaces, without Translation
        /// </summary>
        public string ToStringTagId(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
        }

        /// <summary>
        /// TagId string representation as converted overriden and without Translation
        /// </summary>
        public string ToStringTagIdAs(Units u)
        {
            Time myStringSource = new Time(GetValueAs(u), u);
            return myStringSource.ToStringTagId(m_DefaultDP[(int)u]);
        }

        /// <summary>
        /// DecPlaces, TagID and Units requirement for string representation is overriden
        /// </summary>
        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Time myStringSource = new Time(GetValueAs(u), u);
            return myStringSource.ToStringTagId(DecPlaces);
        }

        /// <summary>
        /// gets the member units
        /// </summary>
        public Units Unit
        {
            get { return m_units; }
        }

        #region "Operator Overloads"
        /// <summary>
        /// Time addition normalises rhs units to lhs
        /// </summary>
        public static Time operator +(Time lhs, Time rhs)
        {
            // The result takes the lhs unit. For example, 1 Hours + 30 Minutes gives 1.5 Hours,
            // while 30 Minutes + 1 Hours gives 90 Minutes.
            Units u = lhs.m_units;
            return new Time(lhs.m_value + rhs.GetValueAs(u), u);
        }

        /// <summary>
        /// Time subtraction normalises rhs units to lhs
        /// </summary>
        public static Time operator -(Time lhs, Time rhs)
        {
            Units u = lhs.m_units;
            return new Time(lhs.m_value - rhs.GetValueAs(u), u);
        }

        /// <summary>
        /// Time multiplication
        /// </summary>
        public static Time operator *(Time lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Time(lhs.m_value * rhs, u);
        }

        /// <summary>
        /// Time multiplication with operand interchange
        /// </summary>
        public static Time operator *(double lhs, Time rhs)
        {
            return rhs * lhs;
        }

        /// <summary>
        /// Time division
        /// </summary>
        public static Time operator /(Time lhs, double rhs)
        {
            // Dividing by zero follows double rules and gives infinity or NaN.
            Units u = lhs.m_units;
            return new Time(lhs.m_value / rhs, u);
        }

        /// <summary>
        /// Time division with normalisation of rhs Units to lhs
        /// </summary>
        public static double operator /(Time lhs, Time rhs)
        {
            Units u = lhs.m_units;
            // For example, 90 Minutes / 0.5 Hours converts rhs to 30 Minutes and gives 3.
            return lhs.m_value / rhs.GetValueAs(u);
        }

        /// <summary>
        /// comparison of Time with overload for rhs Unit normalisation
        /// </summary>
        public static bool operator >(Time lhs, Time rhs)
        {
            // Every comparison converts rhs to the lhs unit and compares the doubles exactly, with
            // no tolerance.
            Units u = lhs.m_units;
            return lhs.m_value > rhs.GetValueAs(u);
        }

        /// <summary>
        /// comparison of Time with overload for rhs Unit normalisation
        /// </summary>
        public static bool operator <(Time lhs, Time rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value < rhs.GetValueAs(u);
        }

        /// <summary>
        /// comparison of Time with overload for rhs Unit normalisation
        /// </summary>
        public static bool operator >=(Time lhs, Time rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value >= rhs.GetValueAs(u);
        }

        /// <summary>
        /// comparison of Time with overload for rhs Unit normalisation
        /// </summary>
        public static bool operator <=(Time lhs, Time rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value <= rhs.GetValueAs(u);
        }

        /// <summary>
        /// comparison of Time with overload for rhs Unit normalisation
        /// </summary>
        public static bool operator ==(Time lhs, Time rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value == rhs.GetValueAs(u);
        }

        /// <summary>
        /// comparison of Time with overload for rhs Unit normalisation
        /// </summary>
        public static bool operator !=(Time lhs, Time rhs)
        {
            Units u = lhs.m_units;
            // This is defined as the negation of ==, so the two always agree.
            return !(lhs.m_value == rhs.GetValueAs(u));
        }

        /// <summary>
        /// Object comparison of Time using == normalises units for the overload
        /// </summary>
        public override bool Equals(object obj)
        {

            // An object that is not a Time is never equal.
            if (!(obj is Time)) { return false; } // FXCop correction 15/02/2006

            // Unlike ==, no conversion takes place, so 1 Hours and 60 Minutes are not Equals.
            return (m_value == ((Time)obj).m_value) && (m_units == ((Time)obj).m_units);
        }

        /// <summary>
        /// GetHashCode returns the hashcode to be used for indexing by the system.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
        #region "Static Methods"

        /// <summary>
        /// string representation overriden to show member as chosen in the local supported language
        /// </summary>
        public static string[] UnitNames
        {
            get
            {
                // A new array is built on each call, translated with the language current at that
                // moment.
                int l = m_Title.Length;
                string[] ret = new string[l];
                for (int i = 0; i < l; i++)
                {
                    ret[i] = Localise.Translate(m_Title[i]);
                }
                return ret;
            }
        }

        /// <summary>
        /// Represents the Unit in a supported local language
        /// </summary>
        public static string UnitName(Units u)
        {
            return Localise.Translate(m_Title[(int)u]);
        }

        /// <summary>
        /// Represents the Unit in 'raw' untranslated  form
        /// </summary>
        public static string UnitRawName(Units u)
        {
            return m_RawNames[(int)u];
        }

        /// <summary>
        /// string representation shows member as chosen, but in English 'raw'
        /// </summary>
        public static string[] UnitRawNames
        {
            get
            {
                // The array is sized from m_Title but filled from m_RawNames, so the two must keep
                // the same length.
                int l = m_Title.Length;
                string[] ret = new string[l];
                for (int i = 0; i < l; i++)
                {
                    ret[i] = m_RawNames[i];
                }
                return ret;
            }
        }

        /// <summary>
        /// returns the Units corresponding to the supplied string representation
        /// </summary>
        public static Units UnitFor(string name)
        {
            // there are two strings for each value
            int l = m_RawNames.Length;

            int ix = -1;
            bool found = false;

            // we start with (1) translated
            for (ix = 0; ix < l; ix++)
            {
                // For each unit the translated title, the title key and the default-language
                // translation are all tried before moving on. The lowest-index unit that matches
                // any of them wins.
                if (name == Localise.Translate(m_Title[ix]))
                {
                    found = true;
                    break;
                }
                if (name == m_Title[ix])
                {
                    found = true;
                    break;
                }
                if (name == Localise.TranslateToDefault(m_Title[ix]))
                {
                    found = true;
                    break;
                }
            }

            // if not found, now we try (2) raw
            if (!found)
            {
                // Raw names are tried only when no title form matched.
                ix = 0;
                for (; ix < l; ix++)
                {
                    if (name == m_RawNames[ix])
                    {
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                throw new ArgumentOutOfRangeException("Time", "Name " + name + " is not a known time unit.");
            }

            return (Units)ix;
        }

        /// <summary>
        /// returns the Units corresponding to the supplied index offset
        /// </summary>
        public static Units UnitFor(int ix)
        {
            // The bounds come from the enum's member count, 6.
            Array a = Enum.GetValues(Units.Days.GetType());

            if ((ix < 0) || (ix >= a.Length))
            {
                throw new ArgumentOutOfRangeException("Time", "Unit index " + ix.ToString() + " is outside the set of time units.");
            }

            return (Units)(ix);
        }

        /// <summary>
        /// Static get for default precision of Time Units
        /// </summary>
        public static int GetUnitDefaultDP(Units u)
        {
            int ix = (int)u;
            int memberCount = m_DefaultDP.Length;
            int retVal = -1;

            if ((0 <= ix) && (ix < memberCount))
            {
                retVal = m_DefaultDP[ix];
            }
            else
            {
                throw new ArgumentOutOfRangeException("Time", "Unit " + u.ToString() + " is outside the set of Time units.");
            }

            return retVal;
        }

        /// <summary>
        /// Static set for default precision of Time Units
        /// </summary>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int ix = (int)u;
            int memberCount = m_DefaultDP.Length;

            // Precision is checked before the unit.
            if ((NumDPs < m_minPrecision) || (NumDPs > m_maxPrecision))
            {
                throw new ArgumentOutOfRangeException("Time", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
            }

            if ((0 <= ix) && (ix < memberCount))
            {
                m_DefaultDP[ix] = NumDPs;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Time", "Unit " + u.ToString() + " is outside the set of Time units.");
            }
        }

        /// <summary>
        /// Static get decimal places for each Time unit
        /// </summary>
        public static int[] GetAllDefaultDP()
        {
            int[] retVals = new int[m_DefaultDP.Length];

            // A copy is returned, so callers cannot alter the stored table.
            Array.Copy((Array)m_DefaultDP, (Array)retVals, m_DefaultDP.Length);

            return retVals;
        }

        /// <summary>
        /// Static set decimal places for each Time unit
        /// </summary>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            if (m_DefaultDP.Length != NumDPs.Length)
            {
                throw new ArgumentOutOfRangeException("Time", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }

            for (int i = 0; i < NumDPs.Length; i++)
            {
                // An entry of -1 leaves that unit's current setting unchanged.
                if (NumDPs[i] != -1)
                {
                    // Entries are stored as they are checked, so an invalid entry throws after
                    // earlier ones have already been applied.
                    if ((NumDPs[i] >= m_minPrecision) && (NumDPs[i] <= m_maxPrecision))
                    {
                        m_DefaultDP[i] = NumDPs[i];
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("Time", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                    }
                }
            }
        }
        #endregion
    }
}
