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
	/// ISA specific rotational distance class and evaluation functions.
	/// </remarks>
	public struct RotationalDelta
	{
		// -------------------------------------------------------------------------
		// The reason for this class is unit conversion and strongly typedData deltas.
		// -------------------------------------------------------------------------

		#region Private Members

		/// <summary> The stored data held in whatever units is specified </summary>
		private double       m_value;

		/// <summary> The units associated with the data held </summary>
		private Units        m_units;

		/// <summary> The rotational speed for the measure </summary>
		private double       m_speed;


		// ------------------------------------------------------------------------
		// Statics strictly private
		// ------------------------------------------------------------------------
		/// <summary> Double array of conversion slopes </summary>
		private static double[,] slope = new double[,]
		{
			{ 1.0      , 166666.6666666667 },   // degrees -> degrees, microseconds
			{ 6e-06    ,      1.0          },   // microseconds -> degrees, microseconds
		};

		/// <summary> Double array of conversion operators (mult/divide by speed) </summary>
		private static Factor[,] Multiplier = new Factor[,]
		{
			{ Factor.DnullS, Factor.DdivideS },
			{ Factor.DmultS, Factor.DnullS   },
		};

		/// <summary> Default decimal places for each unit </summary>
		private static int[]     m_DefaultDP = new int[]
		{
			2,   // degrees
			0,   // microseconds
		};

		/// <summary> The minimum allowed precision for setting DPs </summary>
		private static int m_minPrecision = Render.MinDecPlaces;

		/// <summary> The maximum allowed precision for setting DPs </summary>
		private static int m_maxPrecision = Render.MaxDecPlaces;

		/// <summary> Private accessor to provide the translated engineering units </summary>
		private static string[]  m_Title   = new string[]
		{
			"@degrees"     ,   // degrees
			"@microseconds"      ,   // microseconds
		};

		/// <summary> Private accessor to provide the raw engineering units </summary>
		private static string[] m_RawNames = new string[]
		{
			"degrees"       ,   // degrees
			"microseconds"        ,   // microseconds

		};


		/// <summary>
		/// Private enumeration to facilitate the 'bool' mult/div operation for conversions
		/// </summary>
		private enum Factor
		{
			/// <summary>
			/// Multiplier is read as [current unit, target unit], like slope. The
			/// microseconds-to-degrees cell holds DmultS and the degrees-to-microseconds cell holds
			/// DdivideS.
			/// </summary>
			DmultS,     // Multiply speed by units to obtain delta
			DdivideS,   // Divide units by speed to obtain new delta
			DnullS,     // Neither speed or unitsOperation - just a simple multiply
		}


		/// <summary>
		/// Share the common initialisation stuff
		/// </summary>
		private void SharedInit()
		{
			// The cast truncates toward zero, so any speed strictly between -1 and 1 is replaced
			// with 1.0, not just zero. For example 0.5 becomes 1.0 while 1.5 is kept. Stored
			// speeds are used by NormaliseTo and by every operator.
			if ((int)m_speed == 0) m_speed = 1.0;   // on conversions, only the m_units are specified.
		}

		#endregion

		#region The Public Enumeration of Measurement Units

		/// <summary>
		/// Public enumeration of the RotationalDelta units
		/// </summary>
		public enum Units
		{


			/// <summary> Degrees of rotation </summary>
			degrees,

			/// <summary> Microseconds </summary>
			microseconds,

		}
		#endregion

		#region Constructors
		/// <summary>
		/// Construct from a double and a units enumeration
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="u">The units producing the conversion</param>
		/// <param name="speed">The rotational speed</param>
		public RotationalDelta(double t, double speed,Units u )
		{
			m_value = t;
			m_units = u;
			m_speed = speed;
			// SharedInit must run after m_speed is assigned, because it inspects the speed just
			// given.
			SharedInit();
		}

		/// <summary>
		/// Construct from a double and an 'unchecked' string for units
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="un">The units required (a string name of the unit, not translated)</param>
		/// <param name="speed">The rotational speed</param>
		/// <remarks>
		/// I am not sure if this is necessary or not...
		/// </remarks>
		public RotationalDelta(double t, double speed, string un)
		{
			m_value = t;
			// UnitFor throws ArgumentOutOfRangeException for a name it does not recognise, so
			// construction fails and no value is produced.
			m_units = UnitFor(un);
			m_speed = speed;
			SharedInit();
		}
		#endregion

		#region Constant Assignment
		/// <summary>
		/// Assignment of value from a double and a known units enumeration
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="u">The units producing the conversion</param>
		/// <param name="s">The rotational speed</param>
		/// <remarks>
		/// Creation will use defaults for all initialisation.
		/// </remarks>
		public void SetValueTo(double t, double s, Units u)
		{
			m_value = t;
			m_units = u;
			m_speed = s;
			SharedInit();
		}

		/// <summary>
		/// Assignment of value from a double and an 'unchecked' string for units
		/// </summary>
		/// <param name="t">The measurement value</param>
		/// <param name="un">The units required (a string name of the unit, not translated)</param>
		/// <param name="s">The rotational speed</param>
		public void SetValueTo(double t, double s, string un)
		{
			m_value = t;
			// If UnitFor throws here, m_value has already been overwritten, while m_units and
			// m_speed keep their previous values.
			m_units = UnitFor(un);
			m_speed = s;
			SharedInit();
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
		public RotationalDelta RoundedTo(int DecPlaces)
		{
			// Math.Round rounds half to even, so 2.5 to 0 places gives 2. DecPlaces outside 0 to
			// 15 throws ArgumentOutOfRangeException. The stored speed is carried over unchanged.
			return new RotationalDelta(Math.Round(this.m_value, DecPlaces), m_speed, this.m_units);
		}

		/// <summary>
		/// Measurement value normalisation to the desired Units
		/// </summary>
		/// <param name="u">The units as a conversion type for the return value</param>
		/// <param name="speed">The rotational speed used for the conversion</param>
		/// <param name="DecPlaces">The decimal places to accurately round to</param>
		/// <returns>The measurement value in the specified m_units</returns>
		public double GetValueAs(Units u,  double speed, int DecPlaces)
		{
            // Rounding happens after conversion, so the conversion itself works at full double
            // precision.
            return Math.Round(GetValueAs(u, speed), DecPlaces);
		}

		/// <summary>
		/// Measurement value normalisation to the desired Units
		/// </summary>
		/// <param name="u">The directly typed measurement units to convert value into</param>
		/// <param name="speed">The rotational speed used for the conversion</param>
		/// <returns>The measurement value in the specified m_units</returns>
		public double GetValueAs(Units u, double speed)
		{
			// Both indices come straight from the enum, so slope and Multiplier must keep their
			// rows and columns in Units declaration order.
			int oldU = (int)m_units;   // current m_units    (slope x-axis)
			int newU = (int)u;       // new desired m_units(slope y-axis)

            double result;

			// When the unit already matches, the stored value is returned untouched. The speed
			// argument is ignored and no 360 wrap is applied, so 400 degrees read as degrees stays
			// 400.
			if (newU != oldU)
			{
				double       S = slope[oldU, newU];    // get the conversion factor
				Factor Op = Multiplier[oldU, newU];   // get the bool operation

				switch (Op)
				{
					// Microseconds to degrees: 500 microseconds at speed 1000 gives 6e-06 * 500000
					// = 3 degrees. The % applies to the whole product, since * and % bind equally
					// and group left to right. The result keeps the sign of the input and lies
					// strictly between -360 and 360: 70000 microseconds at speed 1000 gives 420,
					// returned as 60. Whole turns are therefore lost when going from degrees to
					// microseconds and back.
					case Factor.DmultS:    result = S * (m_value * speed) % 360;
                        break;

					// Degrees to microseconds: 3 degrees at speed 1000 gives 166666.6666666667 *
					// 0.003 = 500 microseconds, with no wrap. The speed argument is used exactly
					// as passed, because the replacement made by SharedInit applies only to stored
					// speeds.
					case Factor.DdivideS:  result = S * (m_value / speed);       
                        break;

					case Factor.DnullS:
					default:   result = m_value;
                        break;
				}
			}
			else
				result = m_value; // don't waste the millisecs to convert as not required.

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
				// The conversion uses this value's stored speed. It must run before m_units
				// changes, because GetValueAs reads m_units as the source unit; with the order
				// swapped the conversion would return the value unchanged.
				m_value = GetValueAs(u, m_speed);
				m_units = u;
			}
		}

		#region To String Conversions
		public override string ToString()
		{
			// Decimal places come from the shared static defaults, which SetUnitDefaultDP and
			// SetAllDefaultDP change for every instance at once.
			return m_value.ToString( Render.ToDecPlaces( m_DefaultDP[ (int)m_units ] ) ) + " " + Localise.Translate(m_Title[(int)m_units]);
		}


		public string ToStringRaw()
		{
			// The value is formatted by double.ToString() in the current culture with no
			// decimal-place limit. It is followed by the untranslated raw name, not the "@" tag.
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


		public string ToStringAs(Units u, double speed)
		{
			// The temporary carries the target unit so that the title matches the converted value.
			// It uses the target unit's default decimal places, not this unit's.
			RotationalDelta tmp = new RotationalDelta(this.GetValueAs(u, speed), speed, u);
			return tmp.ToString( m_DefaultDP[ (int)u ] );
		}

		public string ToStringAs(Units u, double speed, int DecPlaces)
		{
			RotationalDelta tmp = new RotationalDelta(this.GetValueAs(u, speed), speed, u);
			return tmp.ToString( DecPlaces );
		}


		public string ToStringTagId()
		{
			// The "@" tag is emitted untranslated. UnitFor accepts this tag form, so the unit part
			// can be matched back.
			return m_value.ToString() + " " + m_Title[(int)m_units];
		}

		public string ToStringTagId(int DecPlaces)
		{
			return m_value.ToString( Render.ToDecPlaces(DecPlaces) ) + " " + m_Title[(int)m_units];
		}


		public string ToStringTagIdAs(Units u, double speed)
		{
			// The conversion uses the speed argument. Only the converted value and the target unit
			// reach the text.
			RotationalDelta tmp = new RotationalDelta(this.GetValueAs(u, speed), speed, u);
			return tmp.ToStringTagId( m_DefaultDP[ (int)u ] );
		}

		public string ToStringTagIdAs(Units u, double speed, int DecPlaces)
		{
			RotationalDelta tmp = new RotationalDelta(this.GetValueAs(u, speed), speed, u);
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
		/// Operator overload for addition of RotationalDeltas
		/// </summary>
		/// <param name="lhs">The RotationalDelta reference to be summed with the RHS</param>
		/// <param name="rhs">The RotationalDelta reference summed on the LHS</param>
		/// <returns>
		/// A new object for the sum of two deltas
		/// </returns>
		/// <remarks>
		/// Note the result object is always in the Units of the lhs object
		/// This operator performs a normalisation of the RHS to the Units of the LHS
		/// from the conversion table.
		/// </remarks>
		public static RotationalDelta operator + (RotationalDelta lhs, RotationalDelta rhs)
		{
			// The result takes the left operand's unit and speed, and the right operand's own
			// speed is ignored. One degree plus 500 microseconds, with a left speed of 1000, gives
			// 1 + 3 = 4 degrees. The sum itself is not wrapped to 360.
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			return new RotationalDelta (lhs.m_value +  rhs.GetValueAs(normalisedUnits, normalisedSpeed), normalisedSpeed, normalisedUnits);
		}

		/// <summary>
		/// Operator overload for subtraction of RotationalDeltas
		/// </summary>
		/// <param name="lhs">The RotationalDelta reference to be subtraced from</param>
		/// <param name="rhs">The RotationalDelta reference subtracted from the LHS</param>
		/// <returns>
		/// A new object for the difference of two deltas
		/// </returns>
		/// <remarks>
		/// Note the result object is always in the Units of the lhs object
		/// This operator performs a normalisation of the RHS to the Units of the LHS
		/// from the conversion table.
		/// </remarks>
		public static RotationalDelta operator - (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			// Same convention as addition, so a - b and b - a are worked in different units and at
			// different speeds when the operands differ.
			return new RotationalDelta (lhs.m_value - rhs.GetValueAs(normalisedUnits, normalisedSpeed), normalisedSpeed, normalisedUnits);
		}

		/// <summary>
		/// Operator overload for multiplication of a RotationalDelta by a scalar value
		/// </summary>
		/// <param name="lhs">The RotationalDelta reference to be multipled by the scalar</param>
		/// <param name="rhs">The scalar multiplying the RotationalDelta</param>
		/// <returns>
		/// A new object for the product
		/// </returns>
		public static RotationalDelta operator * (RotationalDelta lhs, double rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			// Unit and speed are kept and no 360 wrap is applied, so 200 degrees times 2 gives 400
			// degrees.
			return new RotationalDelta (lhs.m_value * rhs, normalisedSpeed, normalisedUnits);
		}

		/// <summary>
		/// Operator overload for multiplication of a RotationalDelta by a scalar value
		/// </summary>
		/// <param name="rhs">The RotationalDelta reference to be multipled by the scalar</param>
		/// <param name="lhs">The scalar multiplying the RotationalDelta</param>
		/// <returns>
		/// A new object for the product
		/// </returns>
		public static RotationalDelta operator * (double lhs, RotationalDelta rhs)
		{
			return rhs * lhs; // call the variation above
		}

		/// <summary>
		/// Operator overload for division of a RotationalDelta by a scalar value
		/// </summary>
		/// <param name="lhs">The RotationalDelta reference to be divided by the scalar</param>
		/// <param name="rhs">The scalar to divide the RotationalDelta</param>
		/// <returns>A new object for the quotient</returns>
		public static RotationalDelta operator / (RotationalDelta lhs, double rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			// Division follows double rules, so dividing by 0 yields an infinite or NaN value
			// rather than an exception.
			return new RotationalDelta (lhs.m_value / rhs, normalisedSpeed, normalisedUnits);
		}


		/// <summary>
		/// Operator overload for division of one RotationalDelta by another 
		/// </summary>
		/// <param name="lhs">The RotationalDelta reference to be divided</param>
		/// <param name="rhs">The RotationalDelta to divide by</param>
		/// <returns>The quotient</returns>
		public static double operator / (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			// The ratio is unitless because rhs is first expressed in the left unit at the left
			// speed. 6 degrees over 500 microseconds at speed 1000 gives 6 / 3 = 2.
			return lhs.m_value / rhs.GetValueAs(normalisedUnits, normalisedSpeed);
		}
		#endregion

		#region Comparisons

		/// <summary> Operator overload (>) for comparison RotationalDeltas >1.0 </summary>
		/// <param name="lhs">Left hand side operand for (>)</param>
		/// <param name="rhs">Right hand side operand for (>)</param>
		/// <returns>The boolean result of RotationalDeltaA > RotationalDeltaB</returns>
		public static bool operator >  (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			// Every comparison converts rhs into lhs's unit at lhs's speed, including the 360
			// wrap. So 10 degrees compared with 70000 microseconds at speed 1000 sees the right
			// side as 60 degrees, and > is false.
			return lhs.m_value >  rhs.GetValueAs(normalisedUnits, normalisedSpeed);
		}

		/// <summary> Operator overload (less than) for comparison RotationalDeltas < 1.0</summary>
		/// <param name="lhs">Left hand side operand for (<)</param>
		/// <param name="rhs">Right hand side operand for (<)</param>
		/// <returns>The boolean result of RotationalDeltaA < RotationalDeltaB</returns>
		public static bool operator < (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			return lhs.m_value <  rhs.GetValueAs(normalisedUnits, normalisedSpeed);
		}

		/// <summary> Operator overload (greater than or eq) for comparison RotationalDeltas >= 1.0</summary>
		/// <param name="lhs">Left hand side operand for (>=)</param>
		/// <param name="rhs">Right hand side operand for (>=)</param>
		/// <returns>The boolean result of RotationalDeltaA >= RotationalDeltaB</returns>
		public static bool operator >=  (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			return lhs.m_value >=  rhs.GetValueAs(normalisedUnits, normalisedSpeed);
		}

		/// <summary> Operator overload (less than or eq) for comparison RotationalDeltas < 1.0</summary>
		/// <param name="lhs">Left hand side operand for (<=))</param>
		/// <param name="rhs">Right hand side operand for (<=)</param>
		/// <returns>The boolean result of RotationalDeltaA <= RotationalDeltaB</returns>
		public static bool operator <= (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			return lhs.m_value <=  rhs.GetValueAs(normalisedUnits, normalisedSpeed);
		}

		/// <summary> Operator overload (==) for comparison RotationalDeltas by value</summary>
		/// <param name="lhs">Left hand side operand for (==)</param>
		/// <param name="rhs">Right hand side operand for (==)</param>
		/// <returns>The boolean result of RotationalDeltaA == RotationalDeltaB</returns>
		public static bool operator == (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			// This is exact double equality after conversion, so values that differ only by
			// conversion rounding compare unequal.
			return (lhs.m_value ==  rhs.GetValueAs(normalisedUnits, normalisedSpeed));
		}

		/// <summary> Operator overload (!=) for comparison RotationalDeltas by value</summary>
		/// <param name="lhs">Left hand side operand for (!=)</param>
		/// <param name="rhs">Right hand side operand for (!=)</param>
		/// <returns>The boolean result of RotationalDeltaA != RotationalDeltaB</returns>
		public static bool operator != (RotationalDelta lhs, RotationalDelta rhs)
		{
			RotationalDelta.Units normalisedUnits = lhs.m_units;
            double normalisedSpeed = lhs.m_speed;
			return !(lhs.m_value ==  rhs.GetValueAs(normalisedUnits, normalisedSpeed));
		}

		/// <summary> Override for bool RotationalDelta.Equals(object obj) </summary>
		/// <param name="obj">The RotationalDelta to compare with</param>
		/// <returns>True when both value and units match</returns>
		public override bool Equals(object obj)
		{
			// Equals compares the stored value and unit with no conversion and ignores speed. A
			// value and its converted equivalent can satisfy == while Equals returns false.
			if (!(obj is RotationalDelta))
				return false;

			// obj is known to be a RotationalDelta here, so the unboxing cast succeeds.
			RotationalDelta lhs = (RotationalDelta)obj;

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
				// m_Title, m_RawNames and m_DefaultDP must each hold one entry per Units member,
				// in declaration order.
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
			// (int)u indexes the table directly. A Units value cast from an out-of-range integer
			// throws IndexOutOfRangeException here rather than ArgumentOutOfRangeException.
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
				// The result is sized from m_Title but filled from m_RawNames, so both arrays must
				// have the same length. The caller gets a fresh array.
				int MaxSize = m_Title.Length;
				string[] R = new string[MaxSize];

				for (int i=0; i < MaxSize; i++) 
					R[i] = m_RawNames[i];

				return R;
			}
		}

        /// <summary>
        /// Returns a RotationalDelta::m_units enum for a string name (corresponding to UnitName, untranslated)
        /// </summary>
        /// <param name="name">The string rendering of the Rotational Delta unit</param>
        /// <returns>The enumeration of the RotationalDelta::m_units</returns>
        /// <remarks>The enumeration of the RotationalDelta::m_units can be used to modify a Data object directly</remarks>
        public static Units UnitFor(string name)
        {
            // Matching order is: translated title, "@" tag, default-language translation, and only
            // then raw name. Comparisons are exact and case-sensitive. With no match it throws, so
            // it never returns an index outside the tables.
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
                throw new ArgumentOutOfRangeException("RotationalDelta", "Name " + name + " is not a known RotationalDelta unit.");

            // i is the matching index, because both loops break on a hit and enum values equal
            // array positions.
            return (Units)i;
        }

        /// <summary>
        /// Returns a RotationalDelta::m_units enum for an integer index into the enumeration
        /// </summary>
        /// <param name="ix">Integer index for a Rotational Delta unit</param>
        /// <returns>The enumerated element at integer index</returns>
        public static Units UnitFor(int ix)
        {
            // Units declares no explicit values, so its members are 0, 1, and so on. The valid
            // range is therefore 0 to count - 1: 1 is accepted and 2 throws.
            Array A = Enum.GetValues(Units.degrees.GetType());

            if (ix >= 0 && ix < A.Length)
                return (Units)ix;

            throw new ArgumentOutOfRangeException("RotationalDelta", "Unit index " + ix.ToString() + " is outside the set of RotationalDelta units.");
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

            // This check matters because any integer can be cast to Units.
            if (0<=ix && ix < maxSize)
            {
                result = m_DefaultDP[ix];
            }
            else throw new ArgumentOutOfRangeException("RotationalDelta", "Unit " + u.ToString() + " is outside the set of RotationalDelta units.");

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

            // Precision is checked before the unit, so a bad precision is reported even when the
            // unit is also invalid.
            if (NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
            {
                if (0 <= ix && ix < maxSize)
                {
                    m_DefaultDP[ix] = NumDPs;
                }
                else throw new ArgumentOutOfRangeException("RotationalDelta", "Unit " + u.ToString() + " is outside the set of RotationalDelta units.");
            }
            else throw new ArgumentOutOfRangeException("RotationalDelta", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString());
        }

        /// <summary>
        /// Copy of array containing default DPs for a unit
        /// </summary>
        /// <returns>A copy of the default decimal places array</returns>
        public static int[] GetAllDefaultDP()
        {
            int[] result = new int[m_DefaultDP.Length];

            // A copy is returned, so writing into it does not alter the shared defaults.
            Array.Copy(m_DefaultDP, result, m_DefaultDP.Length);

            return result;
        }

        /// <summary>
        /// Setter for default DP array
        /// </summary>
        /// <param name="NumDPs">The decimal places per unit; -1 leaves a unit unchanged</param>
        public static void SetAllDefaultDP(int[] NumDPs)
        {
            // The lengths must match exactly. Entries are applied as they are validated, so an
            // invalid entry throws after earlier entries have already been stored. -1 is skipped
            // before the range check.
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
                            throw new ArgumentOutOfRangeException("RotationalDelta",
                                                                   "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString());
                        }
                    }
                }
            }
            else throw new ArgumentOutOfRangeException("RotationalDelta", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set ");
        }


    }

}
