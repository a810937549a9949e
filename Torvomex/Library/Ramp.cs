using System;

namespace Torvomex.Library
{
	/// <summary>
	/// Ramp class that defines fundamental values and units, and
	/// responsibilities.
	/// using Units.rpmsec = 0 // no conversions on this one yet.
	/// </summary>
	/// <date> 17 May 2005 04:15:21</date>
	public struct Ramp
	{
		/// <summary>
		/// Holds a double together with its unit. Ramp has a single unit, rpmsec, so for every
		/// declared Units value the source and target units are the same and no conversion happens.
		/// The tables m_Title, m_RawNames and m_DefaultDP are indexed by the Units value and each
		/// needs one entry per unit in enum order.
		/// </summary>
		private   static int          m_minPrecision   = Render.MinDecPlaces ;
		/// <summary>
		/// Inclusive limits on default decimal places given to SetUnitDefaultDP or SetAllDefaultDP.
		/// They are read from Render once, when the type is first used.
		/// </summary>
		private   static int          m_maxPrecision   = Render.MaxDecPlaces ;
		// Enumeration of the units available.
		public enum Units {rpmsec} ;

		// Fundamental value in some units.
		private   double   m_value ; // in the m_units specified.
		/// <summary>
		/// A default-constructed Ramp holds 0 in rpmsec, the enum's zero member.
		/// </summary>
		private   Units    m_units ; // the units that the m_value represents.
		//#######################################################
		// Private strings to support display using the local language if it is available.

	    // The short hand title strings for each dimension, never translated.
	    //  e.g. "@ips".
		//  The "@" is important, and indicates that the string may be localised.
	    // e.g. @ips -> in/s
	    //      @inps -> in/s
	private   static String[] m_Title= {"@rpmsec" } ;

	        // The raw data names of each dimension  e.g. "ips".
	private   static String[] m_RawNames= { "rpmsec"} ;

		// An array to hold the unit conversion factors.
		// Row is 'from' e.g. ips
		// Col is 'to'   e.g. ipm
		// No conversions for ramp yet.
	private   static double[,] slope= {
	                      { 1, 1 },

	                      { 1, 1  }
    	                                  } ;

		// An array to hold the unit default decimal places when ToStrings performed.
		// In order of Enum i.e. ips -> unit 0, ipm -> unit 1
	private   static int[] m_DefaultDP= {0 } ;
		//#######################################################
		/// <summary>
		/// Create a Ramp of value in the specified units.
		/// </summary>
		/// <param name="t">value</param>
		/// <param name="u">units</param>
		public Ramp(double t, Units u)
		{
			// There is no check on t, so NaN and infinities are stored as given.
			m_value = t ;
			m_units = u ; // the units
		}

		/// <summary>
		/// Create a Dimension of value in the specified units.
		/// </summary>
		/// <param name="t">value</param>
		/// <param name="u">units</param>
		public Ramp(double t, String un)
		{
			m_value = t ;
			// Throws ArgumentOutOfRangeException when un matches no form that UnitFor accepts.
			m_units = UnitFor(un) ; // the units
		}

		/// <summary>
		/// SetValue of the Dimension. Does not NormaliseTo() the new value.
		/// </summary>
		/// <param name="t"></param>
		/// <param name="u"></param>
		public void SetValueTo ( double t, Units u)
		{
			m_value = t ;
			m_units = u ;
			// No longer NormaliseTo() the new value, as this may be the cause of
			// losing precision when it is called by OptionsPage where each change doesn't
			// usually make a change, thus each Equals() can lose precison.
		}

		/// <summary>
		/// SetValue of the Dimension. Does not NormaliseTo() the new value.
		/// </summary>
		/// <param name="t"></param>
		/// <param name="u"></param>
		public void SetValueTo ( double t, String un)
		{
			// m_value is assigned before UnitFor runs. If the name is unknown, UnitFor throws and
			// the new value is left with the old unit.
			m_value = t ;
			m_units = UnitFor(un) ; // the units
			// No longer NormaliseTo() the new value, as this may be the cause of
			// losing precision when it is called by OptionsPage where each change doesn't
			// usually make a change, thus each Equals() can lose precison.
		}

		/// <summary>
		/// Round the value to a number of decimal places and to the instance units.
		/// </summary>
		/// <param name="DecPlaces"></param>
		/// <returns>The rounded Ramp</returns>
		public Ramp RoundedTo(int DecPlaces)
		{
		        // Math.Round rounds midpoints to even by default, e.g. 2.5 to 0 places gives 2.
		        // DecPlaces outside 0 to 15 throws ArgumentOutOfRangeException.
		        Ramp ee= new Ramp(System.Math.Round(m_value, DecPlaces),m_units);
			return ee ;
		}

		/// <summary>
		/// Get the value of the Dimension in the specified units
		/// and round to precision.
		/// </summary>
		/// <param name="u">Ramp::Units required</param>
		/// <returns>the value in the given units</returns>
		public double GetValueAs (Units u, int DecPlaces)
		{
			// Converts first and then rounds in the target unit. With one unit this is plain
			// rounding.
			return System.Math.Round(GetValueAs(u) , DecPlaces) ;
		}

		/// <summary>
		/// Get the value of the Dimension in the specified units.
		/// </summary>
		/// <param name="u">Ramp::Units required</param>
		/// <returns>the value in the given units</returns>
		public double GetValueAs (Units u)
		{
			double Result ;
			int from = (int) m_units ; // the current units
			int to = (int) u ; // the Ramp::Units required
			// Only a Units value cast from outside the enum gets past this test, and then it reads
			// slope, where every factor is 1.
			if (to != from)
			{
				double s= slope[from,to] ; // slope maps from givenUnits to the m_Units
				Result = s*m_value ; // just in the given units
			}
			else
				Result = m_value ;

	                // For rpmsec the stored value is returned unchanged.
	                return Result ;
		}

		/// <summary>
		/// NormalizeTo the specified Ramp::Units.
		/// </summary>
		/// <param name="u">new Ramp::Units</param>
		public void NormaliseTo (Units u)
		{
			// Modify this Dimension to have the new Ramp::Units
			if (m_units != u)
			{
				// Must run before m_units changes, because GetValueAs reads m_units as the source
				// unit.
				this.m_value = GetValueAs(u) ;
				m_units = u ;
			}
		}

		/// <summary>
		/// ToString for the Dimension value as held and in the m_units.
		/// </summary>
		/// <returns>the string</returns>
		public override String ToString()
		{
			// The rpmsec default is 0 places, so the value is formatted as a whole number. The
			// entry is shared, so SetUnitDefaultDP changes this for every Ramp.
			String s= m_value.ToString(Render.ToDecPlaces(
				            m_DefaultDP[(int) m_units])
				        )
				    + " "
				    + Localise.Translate(m_Title[(int) m_units])  ;

			return s ;
		}

		/// <summary>
		/// ToString for the Dimension value as held and in the m_units without localisation.
		/// </summary>
		/// <returns>the string</returns>
		public String ToStringRaw()
		{
			// Parameterless double.ToString uses the current culture, so the number can differ
			// between machines while the unit name stays untranslated.
			String s= m_value.ToString()
				    + " "
				    + UnitRawName(m_units)  ;

			return s ;
		}

		/// <summary>
		/// ToString for the Dimension value as held and in the m_units, using
		/// the specified format for the value.
		/// </summary>
		/// <param name="format"></param>
		/// <returns>the string</returns>
		public String ToString(String format)
		{
			// format is passed straight to double.ToString, which throws FormatException for an
			// invalid format string.
			String s= m_value.ToString(format)
				    + " "
				    + Localise.Translate(m_Title[(int) m_units]) ;
			return s ;
		}

		/// <summary>
		/// ToString for the Dimension value as held and in the m_units, using
		/// specified number of decimal places.
		/// </summary>
		/// <param name="DecPlaces"></param>
		/// <returns>the string</returns>
		public String ToString(int DecPlaces)
		{
			// Ignores m_DefaultDP. Only DecPlaces sets the shown precision.
			return (m_value.ToString(Render.ToDecPlaces(DecPlaces))
				+ " "
				+ Localise.Translate(m_Title[(int) m_units])) ;
		}


		/// <summary>
		/// ToString for the Ramp value as produced from another Unit.
		/// The necessary rounding to display precision is performed automatically.
		/// </summary>
		/// <param name="u">The Units to use to obtain the value</param>
		// <returns>the string</returns>
		public String ToStringAs(Units u)
		{
			// This doesn't alter the internal Ramp, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Ramp(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed Ramp is automatic.
			Ramp TempRamp= new Ramp(this.GetValueAs(u), u) ;
		        // The decimal places come from the target unit's default, 0 for rpmsec.
		        return TempRamp.ToString(m_DefaultDP[(int)u]) ;
		}

		/// <summary>
		/// ToString for the Ramp value as produced from another Unit.
		/// The number of decimal places is used to specify the precision.
		/// The necessary rounding to display precision is not performed automatically.
		/// </summary>
		/// <param name="u">The Units to use to obtain the value</param>
		// <returns>the string</returns>
		public String ToStringAs(Units u, int DecPlaces)
		{
			// This doesn't alter the internal Ramp, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Ramp(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// The rounding to the way the Ramp value is displayed has to be user-specified.
			Ramp TempRamp= new Ramp(this.GetValueAs(u), u) ;
			// Only DecPlaces sets the precision, and m_DefaultDP is not read.
			return TempRamp.ToString(DecPlaces) ;
		}

		/// <summary>
		/// As ToString() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagId()
		{
			// m_Title keeps the "@" marker and is never translated, so the text is the same in
			// every language, e.g. the value followed by "@rpmsec".
			String s= m_value.ToString()
				    + " "
				    + m_Title[(int) m_units] ;

			return s ;
		}

		/// <summary>
		/// As ToString() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagId(int DecPlaces)
		{
			String s= m_value.ToString(Render.ToDecPlaces(DecPlaces))
				    + " "
				    + m_Title[(int) m_units]  ;

			return s ;
		}

		/// <summary>
		/// As ToStringAs() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagIdAs(Units u)
		{
			// This doesn't alter the internal Ramp, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Ramp(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed Ramp is automatic.
			Ramp TempRamp= new Ramp(this.GetValueAs(u), u) ;
			// The precision follows the target unit's default, as in ToStringAs(Units).
			String s= TempRamp.ToStringTagId(m_DefaultDP[(int) u]) ;
			return s ;
		}

		/// <summary>
		/// As ToStringAs() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagIdAs(Units u, int DecPlaces)
		{
			// This doesn't alter the internal Ramp, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Ramp(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed Ramp is automatic.
			Ramp TempRamp= new Ramp(this.GetValueAs(u), u) ;
			String s= TempRamp.ToStringTagId(DecPlaces) ;
			return s ;
		}

		/// <summary>
		/// Return the current Unit.
		/// </summary>
		public Units Unit
		{
		    get { return this.m_units ; }
		}

		//#######################################################
		/// <summary>
		/// Addition of Ramp.
		/// </summary>
		/// <param name="lhs">The first to sum</param>
		/// <param name="rhs">The second to sum</param>
		/// <returns>The sum same units as LHS</returns>
		public static Ramp operator + (Ramp lhs	,	Ramp rhs)
		{
			// Allow us to add into a Ramp of three different units.
			Units dimensionUnits= lhs.m_units ; // the final units for answer Ramp
			// rhs is converted into lhs units, and the result carries lhs units. For example, 2
			// rpmsec + 3 rpmsec gives 5 rpmsec.
			double valueSum= lhs.m_value + rhs.GetValueAs(dimensionUnits) ;
			return	 new Ramp(valueSum, dimensionUnits);
		}

		/// <summary>
		/// Subtraction of Ramp.
		/// </summary>
		/// <param name="lhs">The first to difference</param>
		/// <param name="rhs">The second to difference</param>
		/// <returns>Sum with LHS's units</returns>
		public static Ramp operator - (Ramp lhs	,	Ramp rhs)
		{
			// Allow us to subtract into a Ramp of three different units.
			Units dimensionUnits= lhs.m_units ; // the final units for answer Ramp
			// Same unit rule as addition. The result can be negative; there is no lower bound.
			double valueSum= lhs.m_value - rhs.GetValueAs(dimensionUnits) ;
			return	 new Ramp(valueSum, dimensionUnits);
		}

		/// <summary>
		/// Multiplication of Ramp by a double.
		/// </summary>
		/// <param name="lhs">A Ramp</param>
		/// <param name="rhs">double multiplier</param>
		/// <returns>Product</returns>
		public static Ramp operator * (Ramp lhs, double rhs)
		{
			// Allow us to multiply into Ramp to the same Ramp type
			return new Ramp (lhs.m_value * rhs	, lhs.m_units) ;
		}

		/// <summary>
		/// Multiplication of Ramp by a double,
		/// producing a result in the units of the Ramp.
		/// </summary>
		/// <param name="lhs">double multiplier</param>
		/// <param name="rhs">A Ramp</param>
		/// <returns>Product in units of rhs</returns>
		public static Ramp operator * (double lhs, Ramp rhs)
		{
			// The double only scales the value; the unit stays that of the Ramp.
			return rhs * lhs ; // forwarded
		}

		/// <summary>
		/// Division of Ramp by a double.
		/// </summary>
		/// <param name="lhs">A Ramp</param>
		/// <param name="rhs">double multiplier</param>
		/// <returns>Product same Ramp as LHS</returns>
		public static Ramp operator / (Ramp lhs, double rhs)
		{
			// Allow us to multiply into Ramp to the same Ramp type
			return new Ramp (lhs.m_value / rhs	, lhs.m_units) ;
		}

		/// <summary>
		/// Division od two Ramps to find the ratio.
		/// </summary>
		/// <param name="lhs">Ramp</param>
		/// <param name="rhs">Ramp</param>
		/// <returns>double value ratio</returns>
		public static double operator / (Ramp lhs, Ramp rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			// The units cancel, so the result is a plain ratio, e.g. 6 rpmsec / 3 rpmsec gives 2.
			// A zero rhs gives infinity or NaN rather than an exception.
			return   lhs.m_value / rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The > operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a > b</returns>
		public static bool operator >(Ramp lhs , Ramp rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			// All comparisons convert rhs into lhs units and then compare the doubles.
			return lhs.m_value > rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The < operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a < b</returns>
		public static bool operator < (Ramp lhs, Ramp rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			return lhs.m_value < rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The >= operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a >= b</returns>
		public static bool operator >=(Ramp lhs , Ramp rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			return lhs.m_value >= rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The <= operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a <= b</returns>
		public static bool operator <=(Ramp lhs , Ramp rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			return lhs.m_value <= rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The == operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a == b</returns>
		public static bool operator == (Ramp lhs, Ramp rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			// Exact double equality after conversion, so values that differ by rounding alone are
			// not ==.
			return lhs.m_value == rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The != operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a != b</returns>
		public static bool operator != (Ramp lhs, Ramp rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			// Defined as the negation of ==, so the two never agree, even for NaN.
			return !(lhs.m_value == rhs.GetValueAs(dimensionUnits) ) ;
		}

		/// <summary>
		/// The Equals operator.
		/// </summary>
		/// <param name="obj">The other</param>
		/// <returns>True if the 'other' is equal</returns>
		public override bool Equals(Object obj)
		{
			// fulfil the contract.
		    if (!(obj is Ramp))
			{
				// Null is never equal.
				return false;
			}
		   // Compares the stored fields without conversion. For Ramp this agrees with == whenever
		   // both units are rpmsec.
		   return (this.m_value == ((Ramp) obj).m_value) && (this.m_units == ((Ramp) obj).m_units) ;
		}

		public override int GetHashCode()
		{
			// fulfil the contract.
			return base.GetHashCode ();
		}

		/// <summary>
		/// Get all the names of the units (localised).
		/// For the UNits.combobox.
		/// </summary>
		public static String[] UnitNames
		{
		    get
			{
				// Index ix of the result belongs to (Units)ix, so a list index can be cast
				// straight back to Units.
				int Count= m_Title.Length ; // the number of elements in Title[]

			        String[] res= new String[Count] ;
			        for (int ix=0 ; ix< Count ; ix++)
			        {
	                                // A new array is built on every read, so callers can change it
	                                // without affecting m_Title.
	                                res[ix]= Localise.Translate(m_Title[ix]);
			        }

		        return res;
		    }
		}

		/// <summary>
		/// Return a unit name from a Ramp.Units
		/// </summary>
		/// <param name="u"></param>
		/// <returns>string</returns>
		public static String UnitName(Units u)
		{
		   // (int)u indexes m_Title directly, so a value cast from outside the enum throws
		   // IndexOutOfRangeException.
		   return Localise.Translate(m_Title[(int) u]) ;
		}

		/// <summary>
		/// Return the (English) Raw caption as held in the URI table.
		/// </summary>
		/// <param name="u"></param>
		/// <returns>The URI raw name</returns>
		public static String UnitRawName(Units u)
		{
		    return m_RawNames[(int) u] ;
		}

		/// <summary>
		/// Get all the raw names of the units English but not localised.
		/// </summary>
		public static String[] UnitRawNames
		{
		    get
		    {
				// The size comes from m_Title but the entries come from m_RawNames, so both arrays
				// must have the same length.
				int Count= m_Title.Length ; // the number of elements in Title[]

			        String[] res= new String[Count] ;
			        for (int ix=0 ; ix< Count ; ix++)
			        {
	                                res[ix]= m_RawNames[ix];
			        }

		        return res;
		    }
		}

		/// <summary>
		/// Return a Ramp.Unit from a 
		/// search on the Unit name.
		/// </summary>
		/// <param name="name">Raw name e.g. absorbCoef</param> 
		/// <returns>A Ramp.Unit of that raw name</returns>
		public static Units UnitFor(String name)
		{
			int Count= m_RawNames.Length ; // the number of elements in UnitsRaw[]

			// If the loop finishes without a match, ix ends at Count rather than -1. Success is
			// decided by found.
			int ix=-1 ; // in case of failure
			bool found= false;
			// Compare English, localised, English case variants first
		        for (ix=0 ; ix< Count ; ix++)
		        {
			    // Tried in order: the localised title, the "@" title itself, and the
			    // default-language translation. The first match wins.
			    if (name == Localise.Translate(m_Title[ix]))
				{ // found
		                   found= true;
		                   break ; //jump out of the for loop
				}
			    else if (name == m_Title[ix])
				{ // found
		                   found= true;
		                   break ; //jump out of the for loop
				}
			    else if (name == Localise.TranslateToDefault(m_Title[ix]))
				{ // found
		                   found= true;
		                   break ; //jump out of the for loop
				}
		        }

			// omit English case as this will be the same as UnitRaw in most of the translated
			// cases that we'll come across.

			// Lastly best compare for the raw name.
		        if (! found)
		        {
			   // Only reached when no title form matched. The bare raw name "rpmsec" is tried
			   // last, with ordinal, case-sensitive string ==.
			   for (ix=0 ; ix< Count ; ix++)
		           {
			       if (name == m_RawNames[ix])
			       { // found
		                   found= true;
		                   break ; //jump out of the for loop
			       }
		          }
		        }

			if ( !found)
				{
				throw new ArgumentOutOfRangeException(
				  "Ramp-Rate" // the type causing problem
				  , "Name " + name + " is not a known ramp-rate unit.");
				}

		        // ix equals the Units value because the tables are in enum order.
		        return (Units) ix;
		}

		/// <summary>
		/// Get a Ramp.Units corresponding to an undefined index, as in a .config file.
		/// You can retrieve an Enum from a config, and convert it to an int and vice versa.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>Dimension.Unit</returns>
		public static Units UnitFor(int ix)
		{
		    // Only index 0 is valid, because Units declares one member. This guards integers read
		    // from a config before the cast.
		    if ( ix >= 0 && ix < Enum.GetValues(typeof(Units)).Length)
		    {
			    return (Units) ix ;
		    }
		    else
		    {
				throw new ArgumentOutOfRangeException(
				  "Ramp-Rate" // the type causing problem
				  , "Unit index " + ix + " is outside the set of ramp-rate units.");
		    }
		}

		/// <summary>
		/// Get the number of Decimal places that a field of this Unit will be rendered
		/// to when we do a ToString() normally i.e. rather than explicitly
		/// giving the number of decimals using ToString(nDecPlaces).
		/// Access by read.
		/// </summary>
		/// <param name="u">Ramp::Units required</param>
		/// <returns>number of decimal places</returns>
		public static int GetUnitDefaultDP(Units u)
		{
			int ix= (int) u ;

			int icount= m_DefaultDP.Length ;
			int Result= -1 ;
			// Only a Units value cast from an out-of-range integer fails here, so -1 is never
			// returned.
			if ( (0 <= ix) && ( ix < icount) )
			{
				Result=  m_DefaultDP[(int) ix] ;
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "Ramp" // the type causing problem
				  , "Unit " + u + " is outside the set of Ramp units.");
			}

			return Result ;
		}

		/// <summary>
		/// Set the number of Decimal places that a field of this Unit will be rendered
		/// to when we do a ToString() normally i.e. rather than explicitly
		/// giving the number of decimals using ToString(nDecPlaces).
		/// Access by write.
		/// Use an int, as there are many UI controls that return ints, rather than the Renderer enum.
		/// </summary>
		/// <param name="u"> Ramp::Units required</param>
		/// <param name="NumDPs">new DPs for this unit</param>
		public static void SetUnitDefaultDP(Units u, int NumDPs)
		{
			int ix= (int) u ;

			int icount= m_DefaultDP.Length ;

			// The precision is checked before the unit. The limits are inclusive.
			if ( NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
			{
				if ( (0 <= ix) && ( ix < icount) )
				{
					// This writes the shared table, so every Ramp formats with the new default
					// from here on.
					m_DefaultDP[(int)ix]= NumDPs ;
				}
				else
				{
				throw new ArgumentOutOfRangeException(
				  "Ramp" // the type causing problem
				  , "Unit " + u + " is outside the set of Ramp units.");
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "Ramp" // the type causing problem
				  , NumDPs + " is an inappropriate precision for Unit " + u);
			}
		}

		/// <summary>
		/// Make a snapshot copy of the whole of the rendering DPs.
		/// </summary>
		/// <returns>complete UnitDPs</returns>
		public static int[] GetAllDefaultDP()
		{
			// Returns a copy, so a kept snapshot is not changed by later edits.
			int[] Result= new int [m_DefaultDP.Length] ;
			Array.Copy(m_DefaultDP, Result, m_DefaultDP.Length) ;
			return Result ;
		}

		/// <summary>
		/// Restore the array to hold all Unit DPs
		/// </summary>
		/// <param name="UnitDPs">Array of DPs</param>
		public static void SetAllDefaultDP(int[] NumDPs)
		{
			// The length must be 1, one entry per unit. A mismatched array throws before anything
			// is written.
			if (m_DefaultDP.Length == NumDPs.Length) // number of elements must be same
			{
	                        for (int ix= 0 ; ix < NumDPs.Length ; ix++)
				{
					if ( NumDPs[ix] != -1) // -1 leaves the unit unchanged
					{
						// Entries are applied in order. An out-of-range entry throws after the
						// earlier ones have been stored.
						if ( NumDPs[ix] >= m_minPrecision &&  NumDPs[ix] <= m_maxPrecision)
						{
							m_DefaultDP[ix] = NumDPs[ix] ;
						}
						else
						{
				throw new ArgumentOutOfRangeException(
				  "Ramp" // the type causing problem
				  , "Decimal places " + NumDPs[ix] + " is inappropriate for Unit index " + ix);
						}
					}
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "Ramp" // the type causing problem
				  , " Incorrect number of values " + NumDPs.Length + " for Unit set ");
			}
		}
	}
}
