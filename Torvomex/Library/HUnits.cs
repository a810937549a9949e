/*
 * Holds a number together with a unit for three kinds of quantity (distance, advance and volume),
 * each as a struct with a double value and a unit enum. Conversion multiplies the value by a
 * factor read from a static square table indexed by source and target unit. Every binary operator
 * converts the right operand into the left operand's unit first, and the result stays in that
 * unit. Text output takes unit titles from Localise and decimal places from a static, mutable
 * per-unit table that all instances of a type share. UnitFor turns localised, tag or raw names
 * back into units, and SIparts splits a "number unit" string such as ToStringRaw produces.
 */
using System;

using Torvomex.Library;

namespace Torvomex.Library
{
    /// <summary>
    /// A distance, e.g. 15 Millimetres.
    /// </summary>
    public struct Distance
    {
        /// <summary>
        /// Each enum value is also the row and column index into slope and the index into m_Title,
        /// m_RawNames and m_DefaultDP, so a new unit needs an entry at the same position in every
        /// one of them.
        /// </summary>
        public enum Units
        {
            millimetres = 0, metres = 1, centimetres = 2
        }


        /// <summary>
        /// Stores the value exactly as given; nothing is converted or rounded until GetValueAs or
        /// one of the ToString variants runs.
        /// </summary>
        public Distance(double t, Units u)
        {
            m_value = t;
            m_units = u;
        }


        /// <summary>
        /// The unit text goes through UnitFor, so localised, tag and raw names are all accepted,
        /// and an unknown name throws ArgumentOutOfRangeException before any field is set.
        /// </summary>
        public Distance(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }


        /// <summary>
        /// Changes the instance in place; because Distance is a struct, calling this on a copy,
        /// such as one returned from a property, changes only that copy.
        /// </summary>
        public void SetValueTo(double t, Units u)
        {
            m_value = t;
            m_units = u;
        }


        public void SetValueTo(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }


        /// <summary>
        /// Rounds in the current unit and keeps that unit; Math.Round's default midpoint rule
        /// rounds halves to even, so 2.125 mm at 2 places gives 2.12 mm.
        /// </summary>
        public Distance RoundedTo(int DecPlaces)
        {
            return new Distance(Math.Round(m_value, DecPlaces), m_units);
        }


        /// <summary>
        /// Converts first and rounds afterwards, so 1234.5678 mm asked for in metres at 2 places
        /// becomes 1.2345678 and then 1.23.
        /// </summary>
        public double GetValueAs(Units u, int DecPlaces)
        {
            return Math.Round(GetValueAs(u), DecPlaces);
        }


        /// <summary>
        /// The current unit picks the row of slope and the target picks the column, and the factor
        /// found there multiplies the value. For example, 1500 mm in metres uses slope[0,1] = 0.001
        /// and gives 1.5, and 2 m in centimetres uses slope[1,2] = 100 and gives 200. When the
        /// units match, the value comes back without any multiplication.
        /// </summary>
        public double GetValueAs(Units u)
        {
            Distance.Units us = m_units;
            Distance.Units them = u;

            if (them != us)
            {
                // scale normalization
                double scale = Distance.slope[(int)us, (int)them];
                return (scale * m_value);
            }
            else
            {
                return m_value;
            }
        }


        /// <summary>
        /// Rewrites both fields so the quantity itself stays the same: 25 cm normalised to
        /// millimetres uses slope[2,0] = 10 and becomes 250 mm. Nothing changes when the unit is
        /// already u.
        /// </summary>
        public void NormaliseTo(Units u)
        {
            if (m_units != u)
            {
                m_value = GetValueAs(u);
                m_units = u;
            }
        }


        /// <summary>
        /// Uses the unit's current entry in the shared m_DefaultDP, so a call to SetUnitDefaultDP
        /// or SetAllDefaultDP changes this output for every Distance in that unit; with the
        /// starting table, metres print with 5 places.
        /// </summary>
        public override string ToString()
        {
            return m_value.ToString(Render.ToDecPlaces(m_DefaultDP[(int)m_units])) + " " + Localise.Translate(m_Title[(int)m_units]);
        }
        /// <summary>
        /// Writes the unformatted number and the raw, untranslated unit name with one space between
        /// them, which is the shape SIparts splits and the raw-name pass of UnitFor resolves.
        /// </summary>
        public string ToStringRaw()
        {
            return m_value.ToString() + " " + UnitRawName(m_units);
        }


        /// <summary>
        /// Passes format straight to double.ToString, so any standard or custom numeric format
        /// string works; the unit title is still localised.
        /// </summary>
        public string ToString(string format)
        {
            return m_value.ToString(format) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        /// <summary>
        /// Formats to the given number of places through Render.ToDecPlaces, ignoring the unit's
        /// stored default.
        /// </summary>
        public string ToString(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }


        /// <summary>
        /// Builds a temporary value in the target unit and formats it with the target unit's
        /// default places, not this unit's: 1500 mm shown as metres is 1.5, printed with 5 places.
        /// </summary>
        public string ToStringAs(Units u)
        {
            Distance temp = new Distance(this.GetValueAs(u), u);
            return temp.ToString(m_DefaultDP[(int)u]);
        }


        /// <summary>
        /// Same conversion as ToStringAs(u), but the caller's place count replaces the target
        /// unit's default.
        /// </summary>
        public string ToStringAs(Units u, int DecPlaces)
        {
            Distance temp = new Distance(this.GetValueAs(u), u);
            return temp.ToString(DecPlaces);
        }


        /// <summary>
        /// Like ToString, but the "@"-prefixed title stays untranslated, and UnitFor's second
        /// comparison accepts that tag form.
        /// </summary>
        public string ToStringTagId()
        {
            return m_value.ToString() + " " + m_Title[(int)m_units];
        }

        public string ToStringTagId(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
        }


        /// <summary>
        /// Converts to u, then formats with u's default places and the untranslated tag title.
        /// </summary>
        public string ToStringTagIdAs(Units u)
        {
            Distance temp = new Distance(this.GetValueAs(u), u);
            return temp.ToStringTagId(m_DefaultDP[(int)u]);
        }


        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Distance temp = new Distance(this.GetValueAs(u), u);
            return temp.ToStringTagId(DecPlaces);
        }


        /// <summary>
        /// Read-only; the unit changes only through the constructors, SetValueTo or NormaliseTo.
        /// </summary>
        public Units Unit
        {
            get
            {
                return m_units;
            }
        }


        #region Operators

        /// <summary>
        /// The right operand is converted to the left operand's unit, and the sum keeps that unit.
        /// 1 m + 250 mm turns 250 mm into 0.25 (slope[0,1] = 0.001) and gives 1.25 m, while 250 mm
        /// + 1 m gives 1250 mm.
        /// </summary>
        public static Distance operator +(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return new Distance(lhs.m_value + rhs.GetValueAs(u), u);
        }

        public static Distance operator -(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return new Distance(lhs.m_value - rhs.GetValueAs(u), u);
        }

        /// <summary>
        /// The factor is a plain double, so no conversion happens and the unit stays the same.
        /// </summary>
        public static Distance operator *(Distance lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Distance(lhs.m_value * rhs, u);
        }

        /// <summary>
        /// Hands off to the other overload, so 2 * d and d * 2 give the same result.
        /// </summary>
        public static Distance operator *(double lhs, Distance rhs)
        {
            return rhs * lhs;
        }

        /// <summary>
        /// Follows double arithmetic, so a divisor of zero gives infinity or NaN rather than an
        /// exception.
        /// </summary>
        public static Distance operator /(Distance lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Distance(lhs.m_value / rhs, u);
        }

        /// <summary>
        /// Returns a plain ratio once rhs is in lhs's unit: 1 m / 250 mm is 1 / 0.25 = 4.
        /// </summary>
        public static double operator /(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value / rhs.GetValueAs(u);
        }

        /// <summary>
        /// All four ordering operators convert the right operand into the left operand's unit and
        /// then compare plain doubles, so the result depends on the floating-point product with the
        /// slope factor.
        /// </summary>
        public static bool operator >(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value > rhs.GetValueAs(u);
        }

        public static bool operator <(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value < rhs.GetValueAs(u);
        }

        public static bool operator >=(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value >= rhs.GetValueAs(u);
        }

        public static bool operator <=(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value <= rhs.GetValueAs(u);
        }

        /// <summary>
        /// Compares exact doubles after conversion: 1000 mm == 1 m is true because 1 m becomes 1 *
        /// 1000 = 1000 through slope[1,0]. Swapping the operands converts in the other direction
        /// and uses a different factor.
        /// </summary>
        public static bool operator ==(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value == rhs.GetValueAs(u);
        }

        /// <summary>
        /// The same converted comparison, negated, so != is always the opposite of ==.
        /// </summary>
        public static bool operator !=(Distance lhs, Distance rhs)
        {
            Units u = lhs.m_units;
            return !(lhs.m_value == rhs.GetValueAs(u));
        }

        /// <summary>
        /// Unlike ==, Equals needs the same unit and an identical stored value, so 1000 mm Equals 1
        /// m is false even though == is true.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Distance)) return false;
            else if ((m_value == ((Distance)obj).m_value) && (m_units == ((Distance)obj).m_units)) return true;
            else return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion



        //////////////// Distance helpers
        #region Helpers

        public static string[] UnitNames
        {
            // Builds a new array of translated titles in enum order, so index i matches (Units)i
            // and UnitFor(int); callers can change the array without touching m_Title.
            get
            {
                int num_units = m_Title.Length;
                string[] names = new string[num_units];
                for (int i = 0; i < num_units; i++)
                {
                    names[i] = Localise.Translate(m_Title[i]);
                }
                return names;
            }
        }


        /// <summary>
        /// Converts a Distance.Unit to its name.
        /// </summary>
        /// <param name="u"></param>
        /// <returns>A string being its name</returns>
        public static string UnitName(Units u)
        {
            // Indexes m_Title by the enum's integer value; an integer cast to Units outside 0 to 2
            // makes the array access throw IndexOutOfRangeException.
            return Localise.Translate(m_Title[(int)u]);
        }

        /// <summary>
        /// Converts a Distance.Unit to its raw i.e. non-localised name.
        /// </summary>
        /// <param name="u"></param>
        /// <returns>A string being its raw name</returns>
        public static string UnitRawName(Units u)
        {
            return m_RawNames[(int)u];
        }


        /// <summary>
        /// The size comes from m_Title while the entries are read from m_RawNames, so the two
        /// tables must keep the same length.
        /// </summary>
        public static string[] UnitRawNames
        {
            get
            {
                int num_units = m_Title.Length;
                string[] rnames = new string[num_units];
                for (int i = 0; i < num_units; i++)
                {
                    rnames[i] = m_RawNames[i];
                }
                return rnames;
            }
        }


        /// <summary>
        /// Convert a unit name, be it raw as stored internally, localised as displayed globally or at a local level; to
        /// a corresponding Distance.Units.
        /// </summary>
        /// <param name="name">A raw or localised unit name</param>
        /// <returns></returns>
        public static Units UnitFor(string name)
        {
            // Each unit in turn is tested three ways: its current translation, its "@" tag itself,
            // then its default-language translation, and the loop stops at the first match. Raw
            // names are compared only if that whole pass fails. For example, "@centimetres"
            // matches the tag at i = 2 and returns centimetres.
            int i, num_units = m_RawNames.Length;

            //try localsied first
            bool found = false;
            for (i = 0; i < num_units; i++)
            {
                if (name == Localise.Translate(m_Title[i]))
                {
                    found = true;
                    break;
                }
                else if (name == (m_Title[i]))
                {
                    found = true;
                    break;
                }
                else if (name == (Localise.TranslateToDefault(m_Title[i])))
                {
                    found = true;
                    break;
                }
            }

            // try raw copy - needed if this is being called from a server of a different localisation
            if (!found)
            {
                // Reached only after every unit failed all three title forms, so a raw name never
                // wins over an earlier title match.
                for (i = 0; i < num_units; i++)
                {
                    if (name == m_RawNames[i])
                    {
                        found = true;
                        break;
                    }
                }
            }

            // fail
            if (!found)
            {
                // Both loops leave i equal to num_units on failure, so the method must throw here
                // rather than cast i.
                throw new System.ArgumentOutOfRangeException("Distance", "Name " + name + " is not a known distance unit.");
            }

            // i is the index where a loop broke out; it is valid here only because the failure
            // path above has already thrown.
            return (Units)i;
        }


        /// <summary>
        /// Converts an integer index into Unit space into a Distance.Unit. Useful for populating combo boxes with names (see also
        /// Distance.Units[])
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public static Units UnitFor(int ix)
        {
            // Tests ix against the number of enum members, which gives the right value only while
            // the members run from 0 to n-1 without gaps, as 0, 1 and 2 do here.
            Array v = Enum.GetValues((typeof(Units)));
            if (ix >= 0 && ix < v.Length)
            {
                return (Units)ix;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Distance", "Unit index " + ix.ToString() + " is outside the set of distance units.");
            }
        }


        /// <summary>
        /// Reads the shared table; the range test catches integers cast to Units that lie outside
        /// the table.
        /// </summary>
        public static int GetUnitDefaultDP(Units u)
        {
            int index = (int)u;
            int numDPs = m_DefaultDP.Length;
            int precision = -1;

            if (index >= 0 && index < numDPs)
            {
                precision = m_DefaultDP[index];
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Distance", "Unit " + (u.ToString()) + " is outside the set of Distance units.");
            }

            return precision;
        }


        /// <summary>
        /// Checks the precision against Render's minimum and maximum before it checks the unit
        /// index. The new value is static, so it changes formatting for every Distance in that
        /// unit.
        /// </summary>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int index = (int)u;
            int numDPs = m_DefaultDP.Length;
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
            {
                if (index >= 0 && index < numDPs)
                {
                    m_DefaultDP[index] = NumDPs;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException("Distance", "Unit " + (u.ToString()) + " is outside the set of Distance units.");
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Distance", NumDPs.ToString() + " is an inappropriate precision for Unit " + (u.ToString()));
            }
        }


        /// <summary>
        /// Returns a copy, so editing the result leaves the defaults alone; feeding it back to
        /// SetAllDefaultDP restores a saved set.
        /// </summary>
        public static int[] GetAllDefaultDP()
        {
            int[] NumDPs = new int[Distance.m_DefaultDP.Length];
            Array.Copy(m_DefaultDP, NumDPs, m_DefaultDP.Length);
            return NumDPs;
        }


        /// <summary>
        /// The array length must equal the unit count, and -1 in a slot leaves that unit's default
        /// as it is, so {-1, 3, -1} changes only metres. Entries are checked one at a time, so if
        /// index 2 is out of range, indices 0 and 1 are already stored when the exception is
        /// thrown.
        /// </summary>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            if (Distance.m_DefaultDP.Length == NumDPs.Length)
            {
                for (int i = 0; i < NumDPs.Length; i++)
                {
                    if (NumDPs[i] != -1)
                    {
                        if (NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision)
                        {
                            Distance.m_DefaultDP[i] = NumDPs[i];
                        }
                        else
                        {
                            throw new System.ArgumentOutOfRangeException("Distance", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Distance", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }
        }

        #endregion


        //////////////// Distance data


        #region Data
        private double m_value;

        private Units m_units;

        /// <summary>
        /// Static initialisers, read once when the type is first initialised; they bound
        /// SetUnitDefaultDP and SetAllDefaultDP.
        /// </summary>
        private static int m_minPrecision = Render.MinDecPlaces;
        private static int m_maxPrecision = Render.MaxDecPlaces;

        /// <summary>
        /// Tags in enum order, translated through Localise for display and matched as they stand by
        /// UnitFor.
        /// </summary>
        private static string[] m_Title = { "@millimetres", "@metres", "@centimetres" };
        /// <summary>
        /// Untranslated names in enum order, used by ToStringRaw, UnitRawName(s) and the fallback
        /// pass of UnitFor.
        /// </summary>
        private static string[] m_RawNames = { "millimetres", "metres", "centimetres" };

        /// <summary>
        /// A value in the row unit times slope[row, column] gives the value in the column unit:
        /// metres to centimetres is slope[1,2] = 100. Off-diagonal pairs are reciprocals, such as
        /// 0.001 and 1000.
        /// </summary>
        private static double[,] slope = new double[3, 3] { { 1.0, 0.001, 0.1 }, 
                                                            { 1000.0, 1.0, 100.0 },
                                                            { 10.0, 0.01, 1.0 } };

        // index into this array for the default digits calc used by ToString().
        private static int[] m_DefaultDP = { 2, 5, 3 };   

        #endregion


    }






    /// <summary>
    /// An advance, e.g. 15 mmA.
    /// </summary>
    public struct Advance
    {
        /// <summary>
        /// The first six members are numbered explicitly and the last three follow as 6, 7 and 8,
        /// so all nine values index the 9 by 9 slope and the nine-entry name and decimal-place
        /// tables.
        /// </summary>
        public enum Units { mmA = 0, DPA = 1, DPC = 2, STAN = 3, mmR = 4, DP200C = 5, DP200A, DPSA, DPSS }


        public Advance(double t, Units u)
        {
            m_value = t;
            m_units = u;
        }


        /// <summary>
        /// Resolved through Advance.UnitFor, so an unknown name throws ArgumentOutOfRangeException.
        /// </summary>
        public Advance(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }


        public void SetValueTo(double t, Units u)
        {
            m_value = t;
            m_units = u;
        }


        public void SetValueTo(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }


        public Advance RoundedTo(int DecPlaces)
        {
            return new Advance(Math.Round(m_value, DecPlaces), m_units);
        }


        public double GetValueAs(Units u, int DecPlaces)
        {
            return (Math.Round(GetValueAs(u), DecPlaces));
        }


        /// <summary>
        /// Same row-then-column lookup as Distance: 10 mmA in DPA uses slope[0,1] = 1.2658 and
        /// gives 12.658, and in STAN uses slope[0,3] = 2.0202 and gives 20.202. The factors have
        /// four or five significant figures, so a round trip drifts: 100 mmA becomes 126.58 DPA and
        /// returns through slope[1,0] = 0.79 as 99.9982.
        /// </summary>
        public double GetValueAs(Units u)
        {
            Advance.Units us = m_units;
            Advance.Units them = u;

            if (them != us)
            {
                // scale normalization
                double scale = Advance.slope[(int)us, (int)them];
                return (scale * m_value);
            }
            else
            {
                return m_value;
            }
        }


        /// <summary>
        /// Because of that drift, normalising back and forth between units changes the stored value
        /// a little each time.
        /// </summary>
        public void NormaliseTo(Units u)
        {
            if (m_units != u)
            {
                m_value = GetValueAs(u);
                m_units = u;
            }
        }


        /// <summary>
        /// The starting table gives every advance unit 2 decimal places.
        /// </summary>
        public override string ToString()
        {
            return m_value.ToString(Render.ToDecPlaces(m_DefaultDP[(int)m_units])) + " " + Localise.Translate(m_Title[(int)m_units]);
        }
        public string ToStringRaw()
        {
            return m_value.ToString() + " " + UnitRawName(m_units);
        }


        public string ToString(string format)
        {
            return m_value.ToString(format) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        public string ToString(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }


        public string ToStringAs(Units u)
        {
            Advance temp = new Advance(this.GetValueAs(u), u);
            return temp.ToString(m_DefaultDP[(int)u]);
        }


        public string ToStringAs(Units u, int DecPlaces)
        {
            Advance temp = new Advance(this.GetValueAs(u), u);
            return temp.ToString(DecPlaces);
        }


        public string ToStringTagId()
        {
            return m_value.ToString() + " " + m_Title[(int)m_units];
        }

        public string ToStringTagId(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
        }


        /// <summary>
        /// Converts with the rounded factors, then prints the untranslated tag with the target
        /// unit's default places.
        /// </summary>
        public string ToStringTagIdAs(Units u)
        {
            Advance temp = new Advance(this.GetValueAs(u), u);
            return temp.ToStringTagId(m_DefaultDP[(int)u]);
        }


        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Advance temp = new Advance(this.GetValueAs(u), u);
            return temp.ToStringTagId(DecPlaces);
        }


        public Units Unit
        {
            get
            {
                return m_units;
            }
        }


        #region Operators

        /// <summary>
        /// 10 mmA + 10 DPA turns the right operand into 10 * 0.79 = 7.9 mmA through slope[1,0], so
        /// the sum is 17.9 mmA.
        /// </summary>
        public static Advance operator +(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return new Advance(lhs.m_value + rhs.GetValueAs(u), u);
        }

        public static Advance operator -(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return new Advance(lhs.m_value - rhs.GetValueAs(u), u);
        }

        public static Advance operator *(Advance lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Advance(lhs.m_value * rhs, u);
        }

        public static Advance operator *(double lhs, Advance rhs)
        {
            return rhs * lhs;
        }

        public static Advance operator /(Advance lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Advance(lhs.m_value / rhs, u);
        }

        /// <summary>
        /// The ratio uses the left operand's unit: 10 mmA / 10 DPA is 10 / 7.9, about 1.2658.
        /// </summary>
        public static double operator /(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value / rhs.GetValueAs(u);
        }

        public static bool operator >(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value > rhs.GetValueAs(u);
        }

        public static bool operator <(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value < rhs.GetValueAs(u);
        }

        public static bool operator >=(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value >= rhs.GetValueAs(u);
        }

        public static bool operator <=(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value <= rhs.GetValueAs(u);
        }

        /// <summary>
        /// Conversion between mmA and mmR uses factor 1.0 in both directions (slope[0,4] and
        /// slope[4,0]), so 5 mmA == 5 mmR is true; other pairs compare exact products of the
        /// rounded factors.
        /// </summary>
        public static bool operator ==(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value == rhs.GetValueAs(u);
        }

        public static bool operator !=(Advance lhs, Advance rhs)
        {
            Units u = lhs.m_units;
            return !(lhs.m_value == rhs.GetValueAs(u));
        }

        /// <summary>
        /// Needs the same unit as well as the same value, so 5 mmA Equals 5 mmR is false although
        /// == is true.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Advance)) return false;
            else if ((m_value == ((Advance)obj).m_value) && (m_units == ((Advance)obj).m_units)) return true;
            else return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        


        //////////////// Advance helpers
        #region Helpers

        public static string[] UnitNames
        {
            get
            {
                int num_units = m_Title.Length;
                string[] names = new string[num_units];
                for (int i = 0; i < num_units; i++)
                {
                    names[i] = Localise.Translate(m_Title[i]);
                }
                return names;
            }
        }


        /// <summary>
        /// Converts an Advance.Units to its name.
        /// </summary>
        /// <param name="u"></param>
        /// <returns>A string being its name</returns>
        public static string UnitName(Units u)
        {
            return Localise.Translate(m_Title[(int)u]);
        }


        /// <summary>
        /// Converts an Advance.Unit to its raw i.e. non-localised name.
        /// </summary>
        /// <param name="u"></param>
        /// <returns>A string being its raw name</returns>
        public static string UnitRawName(Units u)
        {
            return m_RawNames[(int)u];
        }


        public static string[] UnitRawNames
        {
            get
            {
                int num_units = m_Title.Length;
                string[] rnames = new string[num_units];
                for (int i = 0; i < num_units; i++)
                {
                    rnames[i] = m_RawNames[i];
                }
                return rnames;
            }
        }


        /// <summary>
        /// Convert a unit name, be it raw as stored internally, localised as displayed globally or at a local level; to
        /// a corresponding Advance.Units.
        /// </summary>
        /// <param name="name">A raw or localised unit name</param>
        /// <returns></returns>
        public static Units UnitFor(string name)
        {
            // Same search order as Distance.UnitFor. "DP200C" cannot match any tag, because its
            // tag is "@DP200Cam", so a translation or the raw-name pass must resolve it.
            int i, num_units = m_RawNames.Length;

            //try localised first
            bool found = false;
            for (i = 0; i < num_units; i++)
            {
                if (name == Localise.Translate(m_Title[i]))
                {
                    found = true;
                    break;
                }
                else if (name == (m_Title[i]))
                {
                    found = true;
                    break;
                }
                else if (name == (Localise.TranslateToDefault(m_Title[i])))
                {
                    found = true;
                    break;
                }
            }


            // try raw copy - needed if this is being called from a server of a different localisation
            if (!found)
            {
                for (i = 0; i < num_units; i++)
                {
                    if (name == m_RawNames[i])
                    {
                        found = true;
                        break;
                    }
                }
            }

            // fail
            if (!found)
            {
                throw new System.ArgumentOutOfRangeException("Advance", "Name " + name + " is not a known Advance unit.");
            }

            return (Units)i;
        }


        /// <summary>
        /// Converts an integer index into Unit space into an Advance.Units. Useful for populating combo boxes with names (see also
        /// Advance.Units[])
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public static Units UnitFor(int ix)
        {
            // Nine members numbered 0 to 8 without gaps, so every index that passes the test casts
            // to a defined member.
            Array v = Enum.GetValues((typeof(Units)));
            if (ix >= 0 && ix < v.Length)
            {
                return (Units)ix;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Advance", "Unit index " + ix.ToString() + " is outside the set of advance units.");
            }
        }


        public static int GetUnitDefaultDP(Units u)
        {
            int index = (int)u;
            int numDPs = m_DefaultDP.Length;
            int precision = -1;

            if (index >= 0 && index < numDPs)
            {
                precision = m_DefaultDP[index];
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Advance", "Unit " + (u.ToString()) + " is outside the set of Advance units.");
            }

            return precision;
        }


        /// <summary>
        /// A change here affects every Advance in that unit, because m_DefaultDP is static.
        /// </summary>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int index = (int)u;
            int numDPs = m_DefaultDP.Length;
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
            {
                if (index >= 0 && index < numDPs)
                {
                    m_DefaultDP[index] = NumDPs;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException("Advance", "Unit " + (u.ToString()) + " is outside the set of Advance units.");
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Advance", NumDPs.ToString() + " is an inappropriate precision for Unit " + (u.ToString()));
            }
        }


        /// <summary>
        /// Returns a nine-entry copy of the shared defaults.
        /// </summary>
        public static int[] GetAllDefaultDP()
        {
            int[] NumDPs = new int[Advance.m_DefaultDP.Length];
            Array.Copy(m_DefaultDP, NumDPs, m_DefaultDP.Length);
            return NumDPs;
        }


        /// <summary>
        /// Exactly nine entries are needed; -1 keeps a unit's current default.
        /// </summary>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            if (Advance.m_DefaultDP.Length == NumDPs.Length)
            {
                for (int i = 0; i < NumDPs.Length; i++)
                {
                    if (NumDPs[i] != -1)
                    {
                        if (NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision)
                        {
                            Advance.m_DefaultDP[i] = NumDPs[i];
                        }
                        else
                        {
                            throw new System.ArgumentOutOfRangeException("Advance", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Advance", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }
        }
        #endregion


        //////////////// Advance data


        #region Data
        private double m_value;

        private Units m_units;

        private static int m_minPrecision = Render.MinDecPlaces;
        private static int m_maxPrecision = Render.MaxDecPlaces;

        /// <summary>
        /// Raw names in enum order; indices 5 to 8 differ in text from the matching entries of
        /// m_Title.
        /// </summary>
        private static string[] m_RawNames = { "mmA", "DPA", "DPC", "STAN", "mmR", "DP200C", "DP200A", "DPSA", "DPSS" };
        /// <summary>
        /// Tags in enum order; the last four are longer than the raw names, so tag and raw matches
        /// resolve different strings.
        /// </summary>
        private static string[] m_Title = { "@mmA", "@DPA", "@DPC", "@STAN", "@mmR", "@DP200Cam", "@DP200Adv", "@DPSAdv", "@DPSSrv" };

        /// <summary>
        /// The row is the source unit and the column the target. Rows 0 and 4 are the same, and so
        /// are rows 1, 6 and 7, so those units convert among themselves with factor 1.0 and give
        /// identical results when converted to any other unit.
        /// </summary>
        private static double[,] slope = new double[9, 9] { { 1.0, 1.2658, 1.3333, 2.0202, 1.0, 1.6393, 1.2658, 1.2658, 1.3158 }, 
                                                            { 0.79, 1.0, 1.0533, 1.596, 0.79, 1.295, 1.0, 1.0, 1.0395 }, 
                                                            { 0.75, 0.9494, 1.0, 1.5152, 0.75, 1.2295, 0.9494, 0.9494, 0.9869 }, 
                                                            { 0.495, 0.6266, 0.66, 1.0, 0.495, 0.8115, 0.6266, 0.6266, 0.6513 }, 
                                                            { 1.0, 1.2658, 1.3333, 2.0202, 1.0, 1.6393, 1.2658, 1.2658, 1.3158 }, 
                                                            { 0.61, 0.7721, 0.8133, 1.2323, 0.61, 1.0, 0.7721, 0.7721, 0.8026 }, 
                                                            { 0.79, 1.0, 1.0533, 1.596, 0.79, 1.295, 1.0, 1.0, 1.0395 }, 
                                                            { 0.79, 1.0, 1.0533, 1.596, 0.79, 1.295, 1.0, 1.0, 1.0395 }, 
                                                            { 0.76, 0.962, 1.0133, 1.5354, 0.76, 1.2459, 0.962, 0.962, 1.0 } };

        // index into this array for the default digits calc used by ToString().
        private static int[] m_DefaultDP = { 2, 2, 2, 2, 2, 2, 2, 2, 2 };
        #endregion


    }





    public struct Volume
    {
        /// <summary>
        /// Five members numbered 0 to 4, indexing the 5 by 5 slope and the five-entry tables.
        /// </summary>
        public enum Units { mm3 = 0, cm3 = 1, metre3 = 2, milliLitre = 3, Litre = 4 }


        public Volume(double t, Units u)
        {
            m_value = t;
            m_units = u;
        }


        public Volume(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }


        public void SetValueTo(double t, Units u)
        {
            m_value = t;
            m_units = u;
        }


        public void SetValueTo(double t, string un)
        {
            m_value = t;
            m_units = UnitFor(un);
        }


        public Volume RoundedTo(int DecPlaces)
        {
            return new Volume(Math.Round(m_value, DecPlaces), m_units);
        }


        public double GetValueAs(Units u, int DecPlaces)
        {
            return (Math.Round(GetValueAs(u), DecPlaces));
        }


        /// <summary>
        /// 2 Litre in mm3 uses slope[4,0] = 1,000,000 and gives 2,000,000; 500 cm3 in Litre uses
        /// slope[1,4] = 0.001 and gives 0.5.
        /// </summary>
        public double GetValueAs(Units u)
        {
            Volume.Units us = m_units;
            Volume.Units them = u;

            if (them != us)
            {
                // scale normalization
                double scale = Volume.slope[(int)us, (int)them];
                return (scale * m_value);
            }
            else
            {
                return m_value;
            }
        }


        /// <summary>
        /// 0.25 Litre normalised to milliLitre uses slope[4,3] = 1000 and becomes 250 milliLitre.
        /// </summary>
        public void NormaliseTo(Units u)
        {
            if (m_units != u)
            {
                m_value = GetValueAs(u);
                m_units = u;
            }
        }


        public override string ToString()
        {
            return m_value.ToString(Render.ToDecPlaces(m_DefaultDP[(int)m_units])) + " " + Localise.Translate(m_Title[(int)m_units]);
        }
        public string ToStringRaw()
        {
            return m_value.ToString() + " " + UnitRawName(m_units);
        }


        public string ToString(string format)
        {
            return m_value.ToString(format) + " " + Localise.Translate(m_Title[(int)m_units]);
        }

        public string ToString(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate(m_Title[(int)m_units]);
        }


        /// <summary>
        /// Uses the target's default places, so 0.5 Litre shown as metre3 is 0.0005, printed with 6
        /// places.
        /// </summary>
        public string ToStringAs(Units u)
        {
            Volume temp = new Volume(this.GetValueAs(u), u);
            return temp.ToString(m_DefaultDP[(int)u]);
        }


        /// <summary>
        /// The caller's place count replaces the target's default; too few places can round a small
        /// metre3 value to zero.
        /// </summary>
        public string ToStringAs(Units u, int DecPlaces)
        {
            Volume temp = new Volume(this.GetValueAs(u), u);
            return temp.ToString(DecPlaces);
        }


        public string ToStringTagId()
        {
            return m_value.ToString() + " " + m_Title[(int)m_units];
        }

        public string ToStringTagId(int DecPlaces)
        {
            return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
        }


        public string ToStringTagIdAs(Units u)
        {
            Volume temp = new Volume(this.GetValueAs(u), u);
            return temp.ToStringTagId(m_DefaultDP[(int)u]);
        }


        public string ToStringTagIdAs(Units u, int DecPlaces)
        {
            Volume temp = new Volume(this.GetValueAs(u), u);
            return temp.ToStringTagId(DecPlaces);
        }


        public Units Unit
        {
            get
            {
                return m_units;
            }
        }


        #region Operators

        /// <summary>
        /// 1 Litre + 250 milliLitre converts the right operand with slope[3,4] = 0.001 to 0.25,
        /// giving 1.25 Litre.
        /// </summary>
        public static Volume operator +(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return new Volume(lhs.m_value + rhs.GetValueAs(u), u);
        }

        public static Volume operator -(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return new Volume(lhs.m_value - rhs.GetValueAs(u), u);
        }

        public static Volume operator *(Volume lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Volume(lhs.m_value * rhs, u);
        }

        public static Volume operator *(double lhs, Volume rhs)
        {
            return rhs * lhs;
        }

        public static Volume operator /(Volume lhs, double rhs)
        {
            Units u = lhs.m_units;
            return new Volume(lhs.m_value / rhs, u);
        }

        /// <summary>
        /// 1 Litre / 250 milliLitre is 1 / 0.25 = 4.
        /// </summary>
        public static double operator /(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value / rhs.GetValueAs(u);
        }

        public static bool operator >(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value > rhs.GetValueAs(u);
        }

        public static bool operator <(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value < rhs.GetValueAs(u);
        }

        public static bool operator >=(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value >= rhs.GetValueAs(u);
        }

        public static bool operator <=(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value <= rhs.GetValueAs(u);
        }

        /// <summary>
        /// cm3 and milliLitre convert with factor 1.0 both ways (slope[1,3] and slope[3,1]), so 5
        /// cm3 == 5 milliLitre is true, while Equals on the same pair is false.
        /// </summary>
        public static bool operator ==(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return lhs.m_value == rhs.GetValueAs(u);
        }

        public static bool operator !=(Volume lhs, Volume rhs)
        {
            Units u = lhs.m_units;
            return !(lhs.m_value == rhs.GetValueAs(u));
        }

        /// <summary>
        /// Different units never count as equal here, even when == says they are.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Volume)) return false;
            else if ((m_value == ((Volume)obj).m_value) && (m_units == ((Volume)obj).m_units)) return true;
            else return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion



        //////////////// Volume helpers
        #region Helpers

        public static string[] UnitNames
        {
            get
            {
                int num_units = m_Title.Length;
                string[] names = new string[num_units];
                for (int i = 0; i < num_units; i++)
                {
                    names[i] = Localise.Translate(m_Title[i]);
                }
                return names;
            }
        }


        /// <summary>
        /// Converts a Volume.Unit to its name.
        /// </summary>
        /// <param name="u"></param>
        /// <returns>A string being its name</returns>
        public static string UnitName(Units u)
        {
            return Localise.Translate(m_Title[(int)u]);
        }

        /// <summary>
        /// Converts a Volume.Unit to its raw i.e. non-localised name.
        /// </summary>
        /// <param name="u"></param>
        /// <returns>A string being its raw name</returns>
        public static string UnitRawName(Units u)
        {
            return m_RawNames[(int)u];
        }


        /// <summary>
        /// The copy is sized by m_Title and filled from m_RawNames, which both hold five entries.
        /// </summary>
        public static string[] UnitRawNames
        {
            get
            {
                int num_units = m_Title.Length;
                string[] rnames = new string[num_units];
                for (int i = 0; i < num_units; i++)
                {
                    rnames[i] = m_RawNames[i];
                }
                return rnames;
            }
        }


        /// <summary>
        /// Convert a unit name, be it raw as stored internally, localised as displayed globally or at a local level; to
        /// a corresponding Volume.Units.
        /// </summary>
        /// <param name="name">A raw or localised unit name</param>
        /// <returns></returns>
        public static Units UnitFor(string name)
        {
            // Same three-form title search followed by the raw-name pass; apart from the leading
            // "@", the tags and raw names here have the same text.
            int i, num_units = m_RawNames.Length;

            //try localsied first
            bool found = false;
            for (i = 0; i < num_units; i++)
            {
                if (name == Localise.Translate(m_Title[i]))
                {
                    found = true;
                    break;
                }
                else if (name == (m_Title[i]))
                {
                    found = true;
                    break;
                }
                else if (name == (Localise.TranslateToDefault(m_Title[i])))
                {
                    found = true;
                    break;
                }
            }

            // try raw copy - needed if this is being called on a server of a different localisation
            if (!found)
            {
                for (i = 0; i < num_units; i++)
                {
                    if (name == m_RawNames[i])
                    {
                        found = true;
                        break;
                    }
                }
            }

            // fail
            if (!found)
            {
                throw new System.ArgumentOutOfRangeException("Volume", "Name " + name + " is not a known Volume unit.");
            }

            return (Units)i;
        }


        /// <summary>
        /// Converts an integer index into Unit space into a Volume.Units. Useful for populating combo boxes with names (see also
        /// Volume.Units[])
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public static Units UnitFor(int ix)
        {
            // Five members, 0 to 4, without gaps.
            Array v = Enum.GetValues((typeof(Units)));
            if (ix >= 0 && ix < v.Length)
            {
                return (Units)ix;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Volume", "Unit index " + ix.ToString() + " is outside the set of Volume units.");
            }
        }


        public static int GetUnitDefaultDP(Units u)
        {
            int index = (int)u;
            int numDPs = m_DefaultDP.Length;
            int precision = -1;

            if (index >= 0 && index < numDPs)
            {
                precision = m_DefaultDP[index];
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Volume", "Unit " + (u.ToString()) + " is outside the set of Volume units.");
            }

            return precision;
        }


        /// <summary>
        /// Precision is checked against Render's bounds first; the change is shared by every Volume
        /// in that unit.
        /// </summary>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int index = (int)u;
            int numDPs = m_DefaultDP.Length;
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
            {
                if (index >= 0 && index < numDPs)
                {
                    m_DefaultDP[index] = NumDPs;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException("Volume", "Unit " + (u.ToString()) + " is outside the set of Volume units.");
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Volume", NumDPs.ToString() + " is an inappropriate precision for Unit " + (u.ToString()));
            }
        }


        /// <summary>
        /// Returns a five-entry copy of the shared defaults.
        /// </summary>
        public static int[] GetAllDefaultDP()
        {
            int[] NumDPs = new int[Volume.m_DefaultDP.Length];
            Array.Copy(m_DefaultDP, NumDPs, m_DefaultDP.Length);
            return NumDPs;
        }


        /// <summary>
        /// Exactly five entries are needed, and -1 leaves a unit's default unchanged; {-1, -1, 9,
        /// -1, -1} changes only metre3, provided 9 lies within Render's bounds.
        /// </summary>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            if (Volume.m_DefaultDP.Length == NumDPs.Length)
            {
                for (int i = 0; i < NumDPs.Length; i++)
                {
                    if (NumDPs[i] != -1)
                    {
                        if (NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision)
                        {
                            Volume.m_DefaultDP[i] = NumDPs[i];
                        }
                        else
                        {
                            throw new System.ArgumentOutOfRangeException("Volume", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("Volume", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
            }
        }

        #endregion


        //////////////// Volume data


        #region Data
        private double m_value;

        private Units m_units;

        private static int m_minPrecision = Render.MinDecPlaces;
        private static int m_maxPrecision = Render.MaxDecPlaces;

        /// <summary>
        /// Tags in enum order, translated for display and matched as they stand by UnitFor.
        /// </summary>
        private static string[] m_Title = { "@mm3", "@cm3", "@metre3", "@milliLitre", "@Litre" };
        private static string[] m_RawNames = { "mm3", "cm3", "metre3", "milliLitre", "Litre" };

        /// <summary>
        /// Row is the source and column the target: metre3 to Litre is slope[2,4] = 1000. Columns 1
        /// and 3 are identical, and so are rows 1 and 3, because cm3 and milliLitre are treated as
        /// the same size.
        /// </summary>
        private static double[,] slope = new double[5, 5] { { 1.0, 0.001, 0.000000001, 0.001, 0.000001 }, 
                                                            { 1000.0, 1.0, 0.000001, 1.0, 0.001 },
                                                            { 1000000000.0, 1000000.0, 1.0, 1000000.0, 1000.0 },
                                                            { 1000.0, 1.0, 0.000001, 1.0, 0.001 },
                                                            { 1000000.0, 1000.0, 0.001, 1000.0, 1.0 } };

        // index into this array for the default digits calc used by ToString().
        private static int[] m_DefaultDP = { 1, 2, 6, 2, 3 };

        #endregion

    }

    /// <summary>
    /// Splits a "number unit" string, such as ToStringRaw produces, into a parsed double and the
    /// unit text; the text is kept as it is so that a caller can pass it to one of the UnitFor
    /// methods.
    /// </summary>
    public class SIparts
    {
        /// <summary>
        /// Needs at least two space-separated parts: without a space, strparts[1] throws
        /// IndexOutOfRangeException, and a non-numeric first part makes Double.Parse throw
        /// FormatException under the current culture. Parts after the second are ignored, and two
        /// spaces in a row leave an empty unit name.
        /// </summary>
        public SIparts(string strValue)
        {
            string[] strparts = strValue.Split(' ');
            m_Number = Double.Parse(strparts[0]);
            m_UnitName = strparts[1];
        }
        /// <summary>
        /// Set once in the constructor and only read after that.
        /// </summary>
        private double m_Number;
        public double Number
        {
            get { return m_Number; }
        }

        /// <summary>
        /// Holds the second part exactly as it was split, with no check that it names a known unit.
        /// </summary>
        private string m_UnitName;
        public string UnitName
        {
            get { return m_UnitName; }
        }
    }
}
