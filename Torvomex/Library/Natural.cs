using System;
using System.CodeDom.Compiler;
using Utils;

namespace Torvomex.Library {

    /// <summary>
    /// Value type pairing a double with a unit from Units. A default instance holds 0 in count, the
    /// first enum entry. As a struct it is copied on every assignment, so the mutators below change
    /// only the copy they are called on.
    /// </summary>
    public struct Natural {
        #region Data Members
        /// <summary>
        /// Stored as given, in the units of m_units. Neither the constructors nor SetValueTo
        /// convert or range-check it.
        /// </summary>
        private double m_value; /* membership data for natural phenomena */
        private Units m_units; /* the units represented, as enum Units */

        /// <summary>
        /// declare objects that govern the allowable precision of the values that are stored into properties defined in this class
        /// </summary>
        private static int m_minPrecision = Render.MinDecPlaces;
        /// <summary>
        /// Both bounds are read from Render once, when the type is first initialised.
        /// SetUnitDefaultDP and SetAllDefaultDP accept only values within them, inclusive at both
        /// ends.
        /// </summary>
        private static int m_maxPrecision = Render.MaxDecPlaces;
        #endregion

        #region Constructors
        /// <summary>
        /// Nothing is validated: NaN, infinity or any int cast to Units is stored. A unit outside
        /// the enum fails later, when formatting or conversion indexes the tables.
        /// </summary>
        public Natural(double t, Units u = Units.count) {
            m_value=t; m_units=u;
        }

        /// <summary>
        /// UnitFor throws ArgumentOutOfRangeException when no name matches, so an unknown name
        /// never produces an instance.
        /// </summary>
        public Natural(double t, string un){
            m_value=t; m_units=UnitFor(un);
        }
        #endregion

        #region Mutators
        /// <summary>
        /// Replaces value and unit together without conversion. Called on a copy, such as a
        /// property result, it leaves the original untouched.
        /// </summary>
        public void SetValueTo(double t, Units u) {
            m_value=t; m_units=u;
        }

        public void SetValueTo(double t, string un){
            m_value=t;  m_units=UnitFor(un);
        }
        #endregion

        #region Methods
        //Returns a new instance of this quantity, but rounded to fewer decimal places
        //to remove errors from the value
        //Useful for Copy/Paste of results
        //**NOT** to be confused with the rounding options applied at rendering and the DecPlaces parameter 
        //as arises in rendering and conversion methods, or the RoundTo() function for RoundingMode enum - 
        //these operate on a returned result or to copy it, so do not affect the result or its subsequent accuracy,
        //whereas *this* function does operate on this typed result and therefore affects one of its future uses
        public Natural RoundedTo(int DecPlaces) {
            // Math.Round rounds halves to even, so 2.5 to 0 places gives 2 and 3.5 gives 4.
            // DecPlaces outside 0 to 15 makes Math.Round throw ArgumentOutOfRangeException. The
            // unit is kept.
            return new Natural((Math.Round(m_value, DecPlaces)), m_units);
        }

        /// <summary>
        /// Get the value this instance represents with a specified unit, and truncate to a given number of decimal places
        /// </summary>
        /// <param name="u">The units (normally, the attribute's own)</param>
        /// <param name="DecPlaces">Number of decimal places</param>
        /// <returns></returns>
        public double GetValueAs(Units u, int DecPlaces) {
            // Converts first, then rounds rather than truncates, halves to even. DecPlaces has the
            // same 0 to 15 limit.
            return Math.Round(GetValueAs(u), DecPlaces);
        }

        /// <summary>
        /// Get the value this instance represents with a specified unit
        /// </summary>
        /// <param name="u">The units (normally, the attribute's own)</param>
        /// <returns></returns>
        public double GetValueAs(Units u) {
            // Enum values index the rows and columns of slope directly, so Units must stay
            // numbered 0, 1, ... in the table's order.
            int i =(int)m_units;
            int n=(int)u;
            // A same-unit request skips the table and returns the stored value unchanged.
            if(n!=i) {
                // Row is the stored unit, column the requested one, and the factor multiplies the
                // value. Every factor here is 1, so 12 count reads as 12 cycles.
                double z = slope[i, n];
                return  z * m_value;
            }
            else {
                return m_value;
            }
        }

        /// <summary>
        /// Changes this instance in place. The early return keeps the value exactly as stored when
        /// the unit already matches.
        /// </summary>
        public void NormaliseTo(Units u){
            if (m_units == u) return;
            m_value = GetValueAs(u);
            m_units = u;
        }
        #endregion

        #region to String methods - display of formatted values  (these *are* overloaded from the original)
        /// <summary>
        /// return a string formatted with the default number of decimal places for the units
        /// the unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// The form of the returned string is num units
        /// </summary>
        /// <returns>string</returns>
        public override string ToString() {

            // m_DefaultDP is static and shared by every instance, so SetUnitDefaultDP changes how
            // all existing values print. The number uses the current culture.
            string temp = m_value.ToString(Render.ToDecPlaces(m_DefaultDP[(int)m_units]));
            // m_Title holds keys passed to Localise.Translate, and its order must follow the enum.
            temp = temp + " " + Localise.Translate(m_Title[(int)m_units]);
            return (temp);
        }

        //As above but no rounding applied and includes raw unit name
        public string ToStringRaw() {
            // No format string is passed, so the current culture's general format applies and the
            // raw name is not translated.
            string temp = m_value.ToString();
            temp = temp + " " + UnitRawName(m_units);
            return (temp);
        }

        /// <summary>
        /// return a string formatted with the format method and in the same units as
        /// set during construction of the object
        /// the unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// The form of the returned string is num units
        /// </summary>
        /// <param name="format"> the formatting string passed to the string objects TostringCs formatter</param>
        /// <returns></returns>
        public string ToString(string format) {
            // format goes straight to double.ToString, so an invalid format throws
            // FormatException.
            string temp = m_value.ToString(format);
            temp = temp + " " + Localise.Translate(m_Title[(int)m_units]);
            return (temp);
        }

        /// <summary>
        /// return a string formatted with the number of decimal places, DecPlaces,
        /// and displayed with units set during construction of the object
        /// The form of the returned string is using format as DecPlaces and num units
        /// the unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// </summary>
        /// <param name="DecPlaces">Desired number of decimal places</param>
        /// <returns></returns>
        public string ToString(int DecPlaces) {
            string temp = m_value.ToString(Render.ToDecPlaces(DecPlaces));
            temp = temp + " " + Localise.Translate(m_Title[(int)m_units]);
            return (temp);
        }


        /// <summary>
        /// return a string formatted with the default number of decimal places for the 
        /// requested unit, which could be different from the one
        /// specified at the time of creation of the object,
        /// The form of the returned string is stringifiedvalue units
        /// </summary>
        /// <param name="u"></param>
        /// <returns></returns>
        public string ToStringAs(Units u) {
            // Decimal places come from the target unit's default, not from this instance's unit.
            Natural temp = new Natural(GetValueAs(u), u);
            return (temp.ToString(m_DefaultDP[(int)u]));
        }

        /// <summary>
        /// return a string formatted with the number of decimal places, DecPlaces,
        /// and displayed with the requested unit, which could be different from the one
        /// specified at the time of creation of the object.
        /// The form of the returned string is using format as DecPlaces and num units
        /// The unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// </summary>
        /// <param name="u"></param>
        /// <param name="DecPlaces">number of decimal places</param>
        /// <returns></returns>
        public string ToStringAs(Units u, int DecPlaces) {
            Natural temp = new Natural(GetValueAs(u), u);
            return (temp.ToString(DecPlaces));
        }

        /// <summary>
        /// return a string formatted with the number of decimal places, DecPlaces,
        /// and displayed with units set during construction of the object
        /// The form of the returned string is using format as DecPlaces and num units_tagid
        /// The unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// </summary>
        /// <returns>string</returns>
        public string ToStringTagId() {
            // Appends the untranslated title key, e.g. "@count", so the unit text does not depend
            // on the locale.
            string temp = m_value.ToString();
            temp = temp + " " + m_Title[(int)m_units];
            return (temp);
        }

        /// <summary>
        /// return a string formatted with the number of decimal places, DecPlaces,
        /// and displayed with units set during construction of the object
        /// The form of the returned string is using format as DecPlaces and num units_tagid
        /// The unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// </summary>
        /// <param name="DecPlaces">number of decimal places</param>
        /// <returns>string</returns>
        public string ToStringTagId(int DecPlaces) {
            string temp = m_value.ToString(Render.ToDecPlaces(DecPlaces));
            temp = temp + " " + m_Title[(int)m_units];
            return (temp);
        }

        /// <summary>
        /// return a string formatted with the number of decimal places, DecPlaces,
        /// and displayed with the requested unit, which could be different from the one
        /// specified at the time of creation of the object.
        /// The form of the returned string is using format as DecPlaces and num units_tagid
        /// The unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// </summary>
        /// <returns>string</returns>
        public string ToStringTagIdAs(Units u) {
            // Converts, then formats with the target unit's default decimal places and the
            // untranslated key.
            Natural temp = new Natural(GetValueAs(u), u);
            return (temp.ToStringTagId(m_DefaultDP[(int)u]));
        }

        /// <summary>
        /// return a string formatted with the number of decimal places, DecPlaces,
        /// and displayed with the requested unit, which could be different from the one
        /// specified at the time of creation of the object.
        /// The form of the returned string is using format as DecPlaces and num units_tagid
        /// The unit is normally specified at the time of creation of the object,
        /// and is one of the units that this class works with
        /// </summary>
        /// <param name="DecPlaces">number of decimal places</param>
        /// <returns>string</returns>
        public string ToStringTagIdAs(Units u, int DecPlaces) {
            Natural temp = new Natural(GetValueAs(u), u);
            return (temp.ToStringTagId(DecPlaces));
        }
        #endregion
        #region Properties
        /// <summary>
        /// Lets external functions know which unit this instance is using
        /// Effectively read only since the Unit is only set during construction
        /// 
        /// Naming note: C# does not allow a property name to be the same as of *any* member defined in the containing class
        /// So can't use 'Units' as a name even though it would be a good choice
        /// </summary>
        public Units Unit {
            // SetValueTo and NormaliseTo also change the unit, so it is not fixed after
            // construction.
            get { return m_units; }
        }
        #endregion

        #region Operator functions to enable calculators
        /// <summary>
        /// after confirming both operands are in the same units,
        /// add them and return a new instance 
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static  Natural operator +(Natural lhs, Natural rhs) {
            // The result always takes the left operand's unit, and rhs is converted into it first.
            // With mixed units a+b and b+a carry different units.
            Units u = lhs.m_units;
            return new Natural((lhs.m_value + rhs.GetValueAs(u)), u);
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// subtract them and return a new instance
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static  Natural operator -(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            return new Natural((lhs.m_value - rhs.GetValueAs(u)), u);
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// multiply ie. scale lhs by rhs and return a new instance
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Natural operator *(Natural lhs, double rhs) {
            Units u = lhs.m_units;
            return new Natural((lhs.m_value * rhs), u);
        }

        /// <summary>
        /// multiplication is commutative!
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Natural operator *(double lhs, Natural rhs) {
            // Delegates to the other overload so scaling is implemented once.
            return rhs * lhs;
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// scale lhs by 1/rhs and return a new instance
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static Natural operator /(Natural lhs, double rhs) {
            Units u = lhs.m_units;
            // Plain double division: dividing by 0 gives infinity or NaN rather than throwing.
            return new Natural((lhs.m_value / rhs), u);
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// calculate the ratio lhs/rhs and return that as a dimensionless double
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static double operator /(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            // rhs is converted to lhs's unit before dividing. A zero rhs gives infinity or NaN.
            return (lhs.m_value / rhs.GetValueAs(u));
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// answer the question whether lhs is bigger than rhs and return the bool answer
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            return (lhs.m_value > rhs.GetValueAs(u));
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// answer the question whether lhs is smaller than rhs and return the bool answer
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            return (lhs.m_value < rhs.GetValueAs(u));
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// answer the question whether lhs is bigger than, or equals rhs,
        /// and return the bool answer. important also to override !=,
        /// since can't have > without >= and other pairings
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator >=(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            return (lhs.m_value >= rhs.GetValueAs(u));
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// answer the question whether lhs is smaller than, or equals,
        /// rhs and return the bool answer. important also to override !=,
        /// since can't have > without >= and other pairings
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator <=(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            return (lhs.m_value <= rhs.GetValueAs(u));
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// answer the question whether lhs equals rhs and return
        /// the bool answer. important also to override !=,
        /// since can't have == without !=
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator ==(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            // Exact double comparison after converting rhs into lhs's unit. No tolerance is
            // applied.
            return (lhs.m_value == rhs.GetValueAs(u));
        }

        /// <summary>
        /// after confirming both operands are in the same units,
        /// answer the question whether the two differ and return
        /// the bool answer
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static bool operator !=(Natural lhs, Natural rhs) {
            Units u = lhs.m_units;
            // Written as the exact negation of == so the pair always agree, including for NaN,
            // where == is false and != is true.
            return !(lhs.m_value == rhs.GetValueAs(u));
        }

        // some additional overrides
        public override bool Equals(object obj) {
            // Unlike ==, Equals converts nothing, so 5 count == 5 cycles is true but Equals is
            // false. An object of another type is never equal.
            if (!(obj is Natural)) return false;
            return ((m_value == ((Natural)obj).m_value) && (m_units == ((Natural)obj).m_units));
        }

        // use base class GetHasCode() function -- any instances created using value types
        // will compute correctly for the hashcode for this utils class
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion

        #region access to Unit stuff
        //___________________________________________________________________
        //funcitons ot make Units available to imports in a more readily obatinable way

        /// <summary>
        /// The units this class works with
        /// </summary>
        public enum Units {
            /// <summary>
            /// The numeric values index m_Title, m_RawNames, m_DefaultDP and slope, so new units go
            /// at the end with matching entries in each table.
            /// </summary>
            count,
            cycles
        }

        /// <summary>
        /// The units we work with:  an enumeration for selection and logic tests
        /// How to use those units, their titles, when entering or displaying, are defined by the Localise class, qv;
        /// The order *must* be the same as the enum Units listed above
        /// </summary>
        static private string[] m_Title = new string[] {"@count","@cycles"};
        /// <summary>
        /// These unlocalised names are matched last by UnitFor and written by ToStringRaw. Their
        /// order must match the enum.
        /// </summary>
        static private string[] m_RawNames = new string[] {"count","cycles"};

        /// <summary>
        /// Gets the names of the Units, worded in the preferred current locale; see also property UnitRawNames
        /// </summary>
        public static string[] UnitNames {
            get {
                // Builds a fresh array and translates at call time, so a locale change shows on
                // the next read.
                int len = m_Title.Length;
                string[] result = new string[len];
                for (int i = 0; i < len; i++) {
                    result[i] = Localise.Translate(m_Title[i]);
                }
                return result;
            }
        }

        /// <summary>
        /// Get name of a specific unit, in the current locale
        /// </summary>
        /// <param name="u">Unit index</param>
        /// <returns></returns>
        public static string UnitName(Units u){
            return Localise.Translate(m_Title[(int)u]);
        }

        public static string UnitRawName(Units u){
            return m_RawNames[(int)u];
        }

        public static string[] UnitRawNames {
            get {
                // The length comes from m_Title while entries come from m_RawNames, so both arrays
                // must be the same length. A new array is returned, so callers cannot alter
                // m_RawNames.
                int len = m_Title.Length;
                string[] result = new string[len];
                for (int i = 0; i < len; i++) {
                    result[i] = m_RawNames[i];
                }
                return result;
            }
        }

        /// <summary>
        /// Get the enum entry for a given unit name.
        /// Both the localised and the 'English' name are matched, since either might
        /// be inserted from the historical data.
        /// </summary>
        /// <param name="name">String specifier of the unit (in the current or default locale)</param>
        /// <returns>Matching unit from enum</returns>
        public static Units UnitFor(string name) {
            // For each unit in enum order, the current-locale title, the title key and the
            // default-locale title are all tried. Raw names are tried only if no title matched.
            // The first hit wins, so a title shared by two units resolves to the lower enum value.
            int len = m_RawNames.Length;
            int uix = -1;
            bool found = false;
            // match explicit name first
            for (uix = 0; uix < len; uix++) {
                // first, check the current locale
                if (name == Localise.Translate(m_Title[uix])) {
                    found = true;
                    break;
                }
                // second, check the default locale (or as published); will often match
                if (name == m_Title[uix]) {
                    found = true;
                    break;
                }
                // third, check the English locale
                {
                    if (name == Localise.TranslateToDefault(m_Title[uix])) {
                        found = true;
                        break;
                    }
                }
            }
            // match unit name next
            if (found == false) {
                for (uix = 0; uix < len; uix++) {
                    if (name == m_RawNames[uix]) {
                        found = true;
                        break;
                    }
                }
            }
            // throw an exception if no matching unit found
            if (found == false) {
                // Any name that matches nothing ends here, so callers parsing stored text should
                // expect this exception.
                throw new ArgumentOutOfRangeException("Natural", "Name " + name + " is not a known Natural unit.");
            }
            // After a break, uix still holds the matching index, which casts directly to the enum.
            return (Units)uix;
        }

        /// <summary>
        /// Get the indexed Unit from the enum; (convenience function)
        /// </summary>
        /// <param name="ix">Index of the unit</param>
        /// <returns>Unit at that index; throws an exception if not valid</returns>
        public static Units UnitFor(int ix) {
            // The bound check relies on the enum values running from 0 to count-1 with no gaps.
            Array values = Units.GetValues(typeof(Units));
            if (ix >= 0 && ix < values.Length) {
                return (Units)ix;
            }
            // throw an exception if the unit is not found
            throw new ArgumentOutOfRangeException("Natural", "Unit index " + ix.ToString() + " is outside the set of Natural units.");
        }
        #endregion

        #region Decimal Precision
        /// <summary>
        /// Declare the conversion factors between the different units for this data class type
        /// Setting the slopes in this 2D array can be done at runtime if so desired
        /// This Natural class is set up with no scale factors between units.
        /// </summary>
        static private double[,] slope = new double[,] {
	            {1.0,  1},
                {1,  1.0}
        };

        /// <summary>
        /// Notional decimal precisions, one value for each unit
        /// What are the min and max decimal places (digits after decimal point)
        /// needed to express this value?  Some have 0 (eg cycles, counts),
        /// some 4 (for some EDC Tools) and we permit up to 9, for other methods.
        /// These are defaulted initially but can be changed to cater for custom requirements
        /// See also Setting precision used in the Rendering, calculators and transfer functions
        /// </summary>
        static private int[] m_DefaultDP = new int[] {0,0};

        /// <summary>
        /// Returns a specific unit's default precision
        /// </summary>
        /// <param name="u">Unit</param>
        /// <returns>integer decimal points as the default precision for the unit</returns>
        public static int GetUnitDefaultDP(Units u) {
            // Casting any int to Units compiles, so this check is what catches values outside the
            // table.
            int UnitNum = (int)u;
            int len=m_DefaultDP.Length;
            int result=-1;
            if(0<=UnitNum && UnitNum<len){
                result = m_DefaultDP[UnitNum];
            } else {
                // The initial -1 is never returned, because an out-of-range unit always throws.
                throw new ArgumentOutOfRangeException("Natural", "Unit " + u + " is outside the set of Natural units.");
            }
            return result;
        }

        /// <summary>
        /// Sets the Default precision for a specific unit
        /// </summary>
        /// <param name="u">Unit</param>
        /// <param name="NumDPs">Integer number of decimal points</param>
        public static void SetUnitDefaultDP(Units u, int NumDPs) {
            int UnitNum = (int)u;
            int len=m_DefaultDP.Length;
            // Precision is checked before the unit, so when both are wrong the precision message
            // is the one reported.
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision) {
                if (0 <= UnitNum && UnitNum < len) {
                    m_DefaultDP[UnitNum] = NumDPs;
                } else {
                    throw new ArgumentOutOfRangeException("Natural", "Unit " + u + " is outside the set of Natural units.");
                }
            }else{
                throw new ArgumentOutOfRangeException("Natural", NumDPs + " is an inappropriate precision for Unit " + u);
            }
        }

        /// <summary>
        /// Get the set of default DPs for all units as an array 
        /// </summary>
        /// <returns>Vector of default DPs for each unit, in order of the Enum Units</returns>
        public static int[] GetAllDefaultDP() {
            // A copy is returned, so changing the result leaves the defaults as they are.
            int[] result = new int[m_DefaultDP.Length];
            Array.Copy(m_DefaultDP, result, m_DefaultDP.Length);
            return result;
        }

        /// <summary>
        /// Set the default DPs for all units with a single call using an array of values
        /// </summary>
        /// <param name="NumDPs">Vector of default DPs for each unit, in order of the Enum Units</param>
        public static void SetAllDefaultDP(int[] NumDPs) {
            // A length mismatch rejects the whole call before anything is stored. A null array
            // throws NullReferenceException here.
            if (m_DefaultDP.Length == NumDPs.Length) {
                for (int i = 0; i < NumDPs.Length; ++i) {
                    // -1 leaves that unit's default unchanged, e.g. {-1, 3} changes only cycles.
                    if (NumDPs[i] != -1) {
                        // Entries are applied in order, so an out-of-range entry throws after
                        // earlier entries have already been stored.
                        if (NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision) {
                            m_DefaultDP[i] = NumDPs[i];
                        } else {
                            throw new ArgumentOutOfRangeException("Natural", "Decimal places " + NumDPs[i] + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }else{
                throw new ArgumentOutOfRangeException("Natural", " Incorrect number of values " + NumDPs.Length + " for Unit set ");
            }
        }
        #endregion
    }
}
namespace Utils { }         // For documentation
