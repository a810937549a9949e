using System;
using Torvomex.Library;

namespace Torvomex.Library
{
	/// <summary>
	/// Location : -
	/// Sphere   : General utilities
	/// Sub-sys  : ISA related utilities.
	/// FF Ref.  : -
	/// Project  : HSIlib
	/// Start Dt : 29 Nov 2016
	/// </summary>
	/// <remarks>
	/// ISA specific pressure class and evaluation functions.
	/// </remarks>
	public struct Pressure
	{
		// -------------------------------------------------------------------------
		// The reason for this class is unit conversion and strongly typedData deltas.
		// -------------------------------------------------------------------------

		#region Private Members

		/// <summary> The stored data held in whatever units is specified </summary>
		private double       m_value;

		/// <summary> The units associated with the data held </summary>
		private Units        m_units;


		// ------------------------------------------------------------------------
		// Statics strictly private
		// ------------------------------------------------------------------------
		/// <summary> The minimum allowed precision for setting DPs </summary>
		private static int m_minPrecision = Render.MinDecPlaces;

		/// <summary> The maximum allowed precision for setting DPs </summary>
		private static int m_maxPrecision = Render.MaxDecPlaces;

		/// <summary> Private accessor to provide the translated engineering units </summary>
		private static string[]  m_Title   = new string[]
		{
			"@bar"     ,   // bar
			"@MPa"     ,   // MPa
			"@psi"     ,   // psi
			"@mmHg"    ,   // mmHg
			"@mbar"    ,   // mbar
			"@hPa"     ,   // hPa
			"@kPa"     ,   // kPa
			"@kgfpercm2"    ,   // kgfpercm2
		};

		/// <summary> Private accessor to provide the raw engineering units </summary>
		private static string[] m_RawNames = new string[]
		{
			"bar"       ,   // bar
			"MPa"       ,   // MPa
			"psi"       ,   // psi
			"mmHg"      ,   // mmHg
			"mbar"      ,   // mbar
			"hPa"       ,   // hPa
			"kPa"       ,   // kPa
			"kgfpercm2"      ,   // kgfpercm2

		};

		/// <summary> Double array of conversion slopes </summary>
		private static double[,] slope = new double[,]
		{
			{             1.0       ,             0.1  ,  14.50376177     ,  750.0511       ,     1000.0,     1000.0 ,        100.0 ,      1.019718501 },
			{            10.0       ,             1.0  , 145.0376177      , 7500.511        ,    10000.0,    10000.0 ,       1000.0 ,     10.19718501 },
			{             0.06894763,     0.006894763,   1.0            ,   51.71433      ,       68.94763,   68.94763,    6.894763,    0.070307171},
			{             0.001333242495  , 0.0001333242495,   0.019337 ,    1.0            ,      1.333242495,   1.333242495,    0.1333242495,    0.001359532115},
			{             0.001       ,   0.0001   ,   0.01450376177,      0.7500511       ,      1.0  ,       1.0,    0.1  ,      0.001019718501},
			{             0.001       ,   0.0001   ,   0.01450376177,      0.7500511       ,      1.0  ,       1.0,    0.1  ,      0.001019718501},
			{             0.01        ,   0.001    ,   0.1450376177  ,      7.500511        ,     10.0  ,      10.0,    1.0  ,      0.01019718501},
			{             0.9806628   ,   0.09806628,  14.2233002    ,    735.54717       ,    980.6628,   980.6628,   98.06628, 1.0}
			// 1 psi = 6894.75729316836 N/m2   (6.89475729316836 kN/m2)
			//  bar            Mpa             psi                mmHg             mbar             hPa              kPa              kgfpercm2
		};

		/// <summary> Default decimal places for each unit </summary>
		private static int[] m_DefaultDP = new int[]
		{
			// 1 bar = 14.503773801353 psi
			// 1 kgf/cm2 = 14.2233002 psi


			 3,     2,    1,       1 ,         1  ,      1 ,       2 ,      3
		};

		#endregion

		#region The Public Enumeration of Measurement Units

		/// <summary>
		/// Public enumeration of the Pressure units
		/// </summary>
		public enum Units
		{


			/// <summary> Bar </summary>
			bar,

			/// <summary> Mega-pascals </summary>
			MPa,

			/// <summary> Pounds per square inch </summary>
			psi,

			/// <summary> Millimetres of mercury </summary>
			mmHg,

			/// <summary> Millibar </summary>
			mbar,

			/// <summary> Hecto-pascals </summary>
			hPa,

			/// <summary> Kilo-pascals </summary>
			kPa,

			/// <summary> Kilogram-force per square centimetre </summary>
			kgfpercm2,
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Construct from a double and a units enumeration
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="u">The units producing the conversion</param>
		public Pressure(double t, Units u = Units.bar)
		{
			// Any double is stored as given, including negative values. There is no speed, so
			// every conversion is a fixed scale.
			m_value = t;
			m_units = u;
		}

		/// <summary>
		/// Construct from a double and an 'unchecked' string for units
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="un">The units required (a string name of the unit, not translated)</param>
		/// <remarks>
		/// I am not sure if this is necessary or not...
		/// </remarks>
		public Pressure(double t, string un)
		{
			m_value = t;
			// UnitFor throws ArgumentOutOfRangeException for unknown names, so no value is
			// produced.
			m_units = UnitFor(un);
		}
		#endregion

		#region Constant Assignment
		/// <summary>
		/// Assignment of value from a double and a known units enumeration
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="u">The units producing the conversion</param>
		/// <remarks>
		/// Creation will use defaults for all initialisation.
		/// </remarks>
		public void SetValueTo(double t,Units u = Units.bar)
		{
			m_value = t;
			m_units = u;
		}

		/// <summary>
		/// Assignment of value from a double and an 'unchecked' string for units
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="un">The units required (a string name of the unit, not translated)</param>
		public void SetValueTo(double t, string un)
		{
			m_value = t;
			// If UnitFor throws, m_value is already overwritten while m_units keeps its old unit.
			m_units = UnitFor(un);
		}
		#endregion


		#region Rounding and Conversions
		/// <summary>
		/// Copy construction from rounding existing measurement
		/// </summary>
		/// <param name="DecPlaces">The precision to round to</param>
		/// <remarks>
		/// This creates a new object with a rounded value
		/// </remarks>
		public Pressure RoundedTo(int DecPlaces)
		{
			// Math.Round rounds half to even, so 2.25 to 1 place gives 2.2. DecPlaces outside 0 to
			// 15 throws.
			return new Pressure(Math.Round(this.m_value, DecPlaces), this.m_units);
		}

		/// <summary>
		/// Measurement value normalisation to the desired Units
		/// </summary>
		/// <param name="u">The units as a conversion type for the return value</param>
		/// <param name="DecPlaces">The decimal places to accurately round to</param>
		/// <returns>The measurement value in the specified m_units</returns>
		public double GetValueAs(Units u, int DecPlaces)
		{
		    // Rounding follows conversion: 1 bar as psi to 2 places gives 14.50376177, rounded to
		    // 14.5.
		    return Math.Round(GetValueAs(u), DecPlaces);
		}

		/// <summary>
		/// Measurement value normalisation to the desired Units
		/// </summary>
		/// <param name="u">The directly typed measurement units to convert value into</param>
		/// <returns>The measurement value in the specified m_units</returns>
		public double GetValueAs(Units u)
		{
			// slope is indexed [source, target], so rows and columns must stay in Units
			// declaration order. For example, 2 bar as psi is 2 * slope[bar, psi] = 29.00752354.
			int oldU = (int)m_units;   // current m_units    (slope x-axis)
			int newU = (int)u;       // new desired m_units(slope y-axis)

            double result;

			if (newU != oldU)
			{
				// Conversion is a pure scale with no offset, so 0 in one unit is 0 in every other.
				// Table factors are rounded decimals, so converting there and back need not return
				// exactly the original. The mbar and hPa rows and columns are identical.
				double S = slope[oldU, newU];    // get the conversion factor

			    result = (S * m_value);
			}
			else  result = m_value; // don't waste the millisecs to convert as not required.

            return result;
		}
		#endregion


		/// <summary>
		/// Measurement internal value 'normalisation' to the desired Units
		/// </summary>
		/// <param name="u">The directly typed measurement units to convert value into</param>
		/// <remarks>
		/// The value within the object is normalised to the new target m_units
		/// Measurement value normalisation to the desired Units
		/// </remarks>
		public void NormaliseTo(Units u)
		{
			if (m_units != u)
			{
				// Convert before changing m_units, because GetValueAs reads m_units as the source
				// unit.
				m_value = GetValueAs(u);
				m_units = u;
			}
		}

		#region To String Conversions
		public override string ToString()
		{
			// Decimal places come from shared static defaults, which the DP setters change for all
			// instances at once.
			return m_value.ToString( Render.ToDecPlaces( m_DefaultDP[ (int)m_units ] ) ) + " " + Localise.Translate(m_Title[(int)m_units]);
		}


		public string ToStringRaw()
		{
			return m_value.ToString( ) + " " + UnitRawName(m_units);
		}


		public string ToString(string format)
		{
			return m_value.ToString( format ) + " " + Localise.Translate(m_Title[(int)m_units]);
		}

		public string ToString(int DecPlaces)
		{
			return m_value.ToString( Render.ToDecPlaces(DecPlaces) ) + " " + Localise.Translate(m_Title[(int)m_units]);
		}


		public string ToStringAs(Units u)
		{
			Pressure tmp = new Pressure(this.GetValueAs(u), u);
			// The target unit's default decimal places are used, not the current unit's.
			return tmp.ToString( m_DefaultDP[ (int)u ] );
		}

		public string ToStringAs(Units u, int DecPlaces)
		{
			Pressure tmp = new Pressure(this.GetValueAs(u), u);
			return tmp.ToString( DecPlaces );
		}


		public string ToStringTagId()
		{
			// The "@" tag is written untranslated, and UnitFor accepts that form.
			return m_value.ToString() + " " + m_Title[(int)m_units];
		}

		public string ToStringTagId(int DecPlaces)
		{
			return m_value.ToString( Render.ToDecPlaces(DecPlaces) ) + " " + m_Title[(int)m_units];
		}


		public string ToStringTagIdAs(Units u)
		{
			Pressure tmp = new Pressure(this.GetValueAs(u), u);
			return tmp.ToStringTagId( m_DefaultDP[ (int)u ] );
		}

		public string ToStringTagIdAs(Units u, int DecPlaces)
		{
			Pressure tmp = new Pressure(this.GetValueAs(u), u);
			return tmp.ToStringTagId( DecPlaces );
		}
		#endregion

		#region Access Properties
		/// <summary>
		/// Returns the current units
		/// </summary>
		/// <remarks>
		/// No setting, as a Units change is a conversion and <i>not</i> Also see <i>NormaliseTo</i> 
		/// for information.
		/// </remarks>
		public Units Unit { get { return m_units; } }

		#endregion

		#region Operations

		/// <summary>
		/// Operator overload for addition of Pressures
		/// </summary>
		/// <param name="lhs">The Pressure reference to be summed with the RHS</param>
		/// <param name="rhs">The Pressure reference summed on the LHS</param>
		/// <returns>
		/// A new object for the sum of two deltas
		/// </returns>
		/// <remarks>
		/// Note the result object is always in the Units of the lhs object
		/// This operator performs a normalisation of the RHS to the Units of the LHS
		/// from the conversion table.
		/// </remarks>
		public static Pressure operator + (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			// The result always takes the left unit: 1 bar + 500 mbar gives 1.5 bar, while 500
			// mbar + 1 bar gives 1500 mbar.
			return new Pressure (lhs.m_value +  rhs.GetValueAs(normalisedUnits), normalisedUnits);
		}

		/// <summary>
		/// Operator overload for subtraction of Pressures
		/// </summary>
		/// <param name="lhs">The Pressure reference to be subtraced from</param>
		/// <param name="rhs">The Pressure reference subtracted from the LHS</param>
		/// <returns>
		/// A new object for the difference of two deltas
		/// </returns>
		/// <remarks>
		/// Note the result object is always in the Units of the lhs object
		/// This operator performs a normalisation of the RHS to the Units of the LHS
		/// from the conversion table.
		/// </remarks>
		public static Pressure operator - (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			// Same convention as addition: rhs is converted into the left operand's unit first.
			return new Pressure (lhs.m_value - rhs.GetValueAs(normalisedUnits), normalisedUnits);
		}

		/// <summary>
		/// Operator overload for multiplication of a Pressure by a scalar value
		/// </summary>
		/// <param name="lhs">The Pressure reference to be multipled by the scalar</param>
		/// <param name="rhs">The scalar multiplying the Pressure</param>
		/// <returns>
		/// A new object for the product
		/// </returns>
		public static Pressure operator * (Pressure lhs, double rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			// The unit is kept. Only the magnitude changes.
			return new Pressure (lhs.m_value * rhs, normalisedUnits);
		}

		/// <summary>
		/// Operator overload for multiplication of a Pressure by a scalar value
		/// </summary>
		/// <param name="rhs">The Pressure reference to be multipled by the scalar</param>
		/// <param name="lhs">The scalar multiplying the Pressure</param>
		/// <returns>
		/// A new object for the product
		/// </returns>
		public static Pressure operator * (double lhs, Pressure rhs)
		{
			return rhs * lhs; // call the variation above
		}

		/// <summary>
		/// Operator overload for division of a Pressure by a scalar value
		/// </summary>
		/// <param name="lhs">The Pressure reference to be divided by the scalar</param>
		/// <param name="rhs">The scalar to divide the Pressure</param>
		/// <returns>A new object for the quotient</returns>
		public static Pressure operator / (Pressure lhs, double rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			// Dividing by 0 follows double rules and yields an infinite or NaN value, not an
			// exception.
			return new Pressure (lhs.m_value / rhs, normalisedUnits);
		}


		/// <summary>
		/// Operator overload for division of one Pressure by another 
		/// </summary>
		/// <param name="lhs">The Pressure reference to be divided</param>
		/// <param name="rhs">The Pressure to divide by</param>
		/// <returns>The quotient</returns>
		public static double operator / (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			// The ratio is unitless: 2 bar / 1000 mbar converts 1000 mbar to 1 bar and gives 2.
			return lhs.m_value / rhs.GetValueAs(normalisedUnits);
		}
		#endregion

		#region Comparisons

		/// <summary> Operator overload (>) for comparison Pressures >1.0 </summary>
		/// <param name="lhs">Left hand side operand for (>)</param>
		/// <param name="rhs">Right hand side operand for (>)</param>
		/// <returns>The boolean result of PressureA > PressureB</returns>
		public static bool operator >  (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			// All comparisons convert rhs into the left unit before comparing raw doubles.
			return lhs.m_value >  rhs.GetValueAs(normalisedUnits);
		}

		/// <summary> Operator overload (less than) for comparison Pressures < 1.0</summary>
		/// <param name="lhs">Left hand side operand for (<)</param>
		/// <param name="rhs">Right hand side operand for (<)</param>
		/// <returns>The boolean result of PressureA < PressureB</returns>
		public static bool operator < (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			return lhs.m_value <  rhs.GetValueAs(normalisedUnits);
		}

		/// <summary> Operator overload (greater than or eq) for comparison Pressures >= 1.0</summary>
		/// <param name="lhs">Left hand side operand for (>=)</param>
		/// <param name="rhs">Right hand side operand for (>=)</param>
		/// <returns>The boolean result of PressureA >= PressureB</returns>
		public static bool operator >=  (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			return lhs.m_value >=  rhs.GetValueAs(normalisedUnits);
		}

		/// <summary> Operator overload (less than or eq) for comparison Pressures < 1.0</summary>
		/// <param name="lhs">Left hand side operand for (<=))</param>
		/// <param name="rhs">Right hand side operand for (<=)</param>
		/// <returns>The boolean result of PressureA <= PressureB</returns>
		public static bool operator <= (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			return lhs.m_value <=  rhs.GetValueAs(normalisedUnits);
		}

		/// <summary> Operator overload (==) for comparison Pressures by value</summary>
		/// <param name="lhs">Left hand side operand for (==)</param>
		/// <param name="rhs">Right hand side operand for (==)</param>
		/// <returns>The boolean result of PressureA == PressureB</returns>
		public static bool operator == (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			// This is exact equality after conversion: 1000 mbar == 1 bar is true because 1 bar
			// becomes 1000 mbar. Rounded table factors can make other pairs unequal.
			return (lhs.m_value ==  rhs.GetValueAs(normalisedUnits));
		}

		/// <summary> Operator overload (!=) for comparison Pressures by value</summary>
		/// <param name="lhs">Left hand side operand for (!=)</param>
		/// <param name="rhs">Right hand side operand for (!=)</param>
		/// <returns>The boolean result of PressureA != PressureB</returns>
		public static bool operator != (Pressure lhs, Pressure rhs)
		{
			Pressure.Units normalisedUnits = lhs.m_units;
			return !(lhs.m_value ==  rhs.GetValueAs(normalisedUnits));
		}

		/// <summary> Override for bool Pressure.Equals(object obj) </summary>
		/// <param name="obj">The Pressure to compare with</param>
		/// <returns>True when both value and units match</returns>
		public override bool Equals(object obj)
		{
			// Equals compares stored value and unit without conversion, so 1000 mbar and 1 bar
			// satisfy == but not Equals.
			if (!(obj is Pressure))
				return false;

			// obj is known to be a Pressure here, so the unboxing cast succeeds.
			Pressure lhs = (Pressure)obj;

			return ( ((m_value == lhs.m_value) && (this.m_units == lhs.m_units)) );
		}

		/// <summary> Override for GetHashCode(); required due to overload of Equals(object obj) </summary>
		/// <returns>The hash code</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		/// <summary> Array of unit names </summary>
		public static string[] UnitNames
		{
			get 
			{
				// m_Title, m_RawNames, m_DefaultDP and both dimensions of slope must each have one
				// entry per Units member, in declaration order.
				int MaxSize = m_Title.Length;
				string[] R = new string[MaxSize];

				for (int i=0; i < MaxSize; i++) 
					R[i] = Localise.Translate( m_Title[i] );

				return R;
			}
		}

		/// <summary> Single string provided for a units index </summary>
		/// <param name="u">The units to translate</param>
		/// <returns>The string representation</returns>
		public static string UnitName(Units u)
		{
			// A Units value cast from an out-of-range integer throws IndexOutOfRangeException
			// here.
			return Localise.Translate( m_Title[ (int)u ] );
		}

		/// <summary> Single string provided for a units index </summary>
		/// <param name="u">The units to translate</param>
		/// <returns>The string representation</returns>
		public static string UnitRawName(Units u)
		{
			return m_RawNames[ (int)u ];
		}


		/// <summary> Array of unit names without translation </summary>
		public static string[] UnitRawNames
		{
			get 
			{
				// Sized from m_Title but filled from m_RawNames, so both lengths must agree. A
				// fresh array is returned.
				int MaxSize = m_Title.Length;
				string[] R = new string[MaxSize];

				for (int i=0; i < MaxSize; i++) 
					R[i] = m_RawNames[i];

				return R;
			}
		}

        /// <summary>
        /// Returns a Pressure::m_units enum for a string name (corresponding to UnitName, untranslated)
        /// </summary>
        /// <param name="name">The string rendering of the Pressure unit</param>
        /// <returns>The enumeration of the Pressure::m_units</returns>
        /// <remarks>The enumeration of the Pressure::m_units can be used to modify a Data object directly</remarks>
        public static Units UnitFor(string name)
        {
            // Translated titles, "@" tags and default translations are tried before raw names.
            // Matching is exact and case-sensitive. An unknown name throws rather than returning a
            // default.
            int MaxSize = m_RawNames.Length;
            int i = -1;
            bool Check = false;

            // First check against default string names 
            for (i = 0; i < MaxSize; i++)
            {
                if ((name == Localise.Translate(m_Title[i])) ||
                    (name == m_Title[i]) ||
                    (name == Localise.TranslateToDefault(m_Title[i])))
                {
                    Check = true;
                    break;
                }
            }

            // Then check against raw string names.....
            if (! Check)
            {
                for (i = 0; i < MaxSize; i++)
                {
                    if (name == m_RawNames[i])
                    {
                        Check = true;
                        break;
                    }
                }
            }

            if (!Check)
                throw new ArgumentOutOfRangeException("Pressure", "Name " + name + " is not a known pressure unit.");

            // Both loops break on a match, so i is the position of the matched name.
            return (Pressure.Units)i;
        }

        /// <summary>
        /// Returns a Pressure::m_units enum for an integer index into the enumeration
        /// </summary>
        /// <param name="ix">Integer index for a Pressure unit</param>
        /// <returns>The enumerated element at integer index</returns>
        public static Units UnitFor(int ix)
        {
            // Units has no explicit values, so 0 to count - 1 covers every member.
            Array A = Enum.GetValues(Units.bar.GetType());

            if (ix >= 0 && ix < A.Length)
                return (Units)ix;

            throw new ArgumentOutOfRangeException("Pressure", "Unit index " + ix.ToString() + " is outside the set of pressure units.");
        }

        /// <summary>
        /// Default DP count for individual unit
        /// </summary>
        /// <param name="u">The unit</param>
        /// <returns>The default decimal places for the unit</returns>
        public static int GetUnitDefaultDP(Units u)
        {
            int ix = (int)u;
            int maxSize = m_DefaultDP.Length;
            int result = -1;

            if (0<=ix && ix < maxSize)
            {
                result = m_DefaultDP[ix];
            }
            else throw new ArgumentOutOfRangeException("Pressure", "Unit " + u.ToString() + " is outside the set of Pressure units.");

            return result;
        }

        /// <summary>
        /// Individual setter for default DP of a unit
        /// </summary>
        /// <param name="u">The unit</param>
        /// <param name="NumDPs">The new default decimal places</param>
        public static void SetUnitDefaultDP(Units u, int NumDPs)
        {
            int ix = (int)u;
            int maxSize = m_DefaultDP.Length;

            // Precision is validated before the unit index. The new default affects formatting of
            // every Pressure immediately.
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
            {
                if (0 <= ix && ix < maxSize)
                {
                    m_DefaultDP[ix] = NumDPs;
                }
                else throw new ArgumentOutOfRangeException("Pressure", "Unit " + u.ToString() + " is outside the set of Pressure units.");
            }
            else throw new ArgumentOutOfRangeException("Pressure", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
        }

        /// <summary>
        /// Copy of array containing default DPs for a unit
        /// </summary>
        /// <returns>A copy of the default decimal places array</returns>
        public static int[] GetAllDefaultDP()
        {
            int[] result = new int[m_DefaultDP.Length];

            // A copy is returned, so callers cannot alter the defaults through it.
            Array.Copy(m_DefaultDP, result, m_DefaultDP.Length);

            return result;
        }

        /// <summary>
        /// Setter for default DP array
        /// </summary>
        /// <param name="NumDPs">The decimal places per unit; -1 leaves a unit unchanged</param>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            // The length must match exactly and -1 leaves an entry unchanged. A later invalid
            // entry throws after earlier entries have already been stored.
            if (m_DefaultDP.Length == NumDPs.Length)
            {
                for (int i = 0; i < NumDPs.Length; i++)
                {
                    if (NumDPs[i] != -1)
                    {
                        if (NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision)
                        {
                            m_DefaultDP[i] = NumDPs[i];
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Pressure",
                                                                   "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else throw new ArgumentOutOfRangeException("Pressure", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
        }

    }

}
