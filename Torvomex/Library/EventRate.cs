using System;

namespace Torvomex.Library
{
	/// <summary>
	/// EventRate class that defines fundamental values and units, and
	/// responsibilities.
	/// rate e.g. in/min
	/// conversions 
	/// using Units.ipm = 0
	///       Units.ips = 1 
	/// </summary>
	/// <date> 17 May 2005 04:15:21</date>
	public struct EventRate
	{
		/// <summary>
		/// Holds a double together with its unit, ipm (index 0) or ips (index 1). The value is
		/// converted only when it is read in another unit or normalised. m_Title, m_RawNames, slope
		/// and m_DefaultDP are indexed by the Units value in that order. m_DefaultDP gives ipm 0
		/// places and ips 3 places.
		/// </summary>
		private   static int          m_minPrecision   = Render.MinDecPlaces ;
		/// <summary>
		/// Inclusive limits on default decimal places set through SetUnitDefaultDP or
		/// SetAllDefaultDP. They are read from Render once, on first use.
		/// </summary>
		private   static int          m_maxPrecision   = Render.MaxDecPlaces ;
		// Enumeration of the units available.
		public enum Units {ipm,ips} ;

		// Fundamental value in some units.
		private   double   m_value ; // in the m_units specified.
		/// <summary>
		/// A default-constructed EventRate holds 0 ipm, because ipm is the enum's zero member.
		/// </summary>
		private   Units    m_units ; // the units that the m_value represents.
		//#######################################################
		// Private strings to support display using the local language if it is available.

	    // The short hand title strings for each dimension, never translated.
	    //  e.g. "@ips".
		//  The "@" is important, and indicates that the string may be localised.
	    // e.g. @ips -> in/s
	    //      @inps -> in/s
	private   static String[] m_Title= {"@ipm", "@ips" } ;

	        // The raw data names of each dimension  e.g. "ips".
	private   static String[] m_RawNames= { "ipm", "ips"} ;

		// An array to hold the unit conversion factors.
		// Row is 'from' e.g. ips
		// Col is 'to'   e.g. ipm
	private   static double[,] slope= {
	                      { 1, 1.0/60.0 },

	                      { 60 , 1      }
    	                                  } ;

		// An array to hold the unit default decimal places when ToStrings performed.
		// In order of Enum i.e. ips -> unit 0, ipm -> unit 1
	private   static int[] m_DefaultDP= {0, 3 } ;
		//#######################################################
		/// <summary>
		/// Create an EventRate of value in the specified units.
		/// </summary>
		/// <param name="t">value</param>
		/// <param name="u">units</param>
		public EventRate(double t, Units u = Units.ips)
		{
			// There is no check on t, so NaN and infinities are stored as given.
			m_value = t ;
			m_units = u ; // the units
		}

		/// <summary>
		/// Create an EventRate of value in the specified units.
		/// </summary>
		/// <param name="t">value</param>
		/// <param name="u">units</param>
		public EventRate(double t, String un)
		{
			m_value = t ;
			// Throws ArgumentOutOfRangeException when un matches no form that UnitFor accepts.
			m_units = UnitFor(un) ; // the units
		}

		/// <summary>
		/// SetValue of the EventRate. Does not NormaliseTo() the new value.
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
		/// SetValue of the EventRate. Does not NormaliseTo() the new value.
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
		/// <returns>The rounded EventRate</returns>
		public EventRate RoundedTo(int DecPlaces)
		{
		        // Math.Round rounds midpoints to even by default, e.g. 0.125 to 2 places gives
		        // 0.12. DecPlaces outside 0 to 15 throws ArgumentOutOfRangeException.
		        EventRate ee= new EventRate(System.Math.Round(m_value, DecPlaces),m_units);
			return ee ;
		}

		/// <summary>
		/// Get the value of the EventRate in the specified units
		/// and round to precision.
		/// </summary>
		/// <param name="u">EventRate::Units required</param>
		/// <returns>the value in the given units</returns>
		public double GetValueAs (Units u, int DecPlaces)
		{
			// Converts first and then rounds in the target unit, e.g. 100 ipm read as ips to 2
			// places gives 1.67.
			return System.Math.Round(GetValueAs(u) , DecPlaces) ;
		}

		/// <summary>
		/// Get the value of the EventRate in the specified units.
		/// </summary>
		/// <param name="u">EventRate::Units required</param>
		/// <returns>the value in the given units</returns>
		public double GetValueAs (Units u)
		{
			double Result ;
			int from = (int) m_units ; // the current units
			int to = (int) u ; // the EventRate::Units required
			// In the same unit the stored value is returned untouched, with no rounding added.
			if (to != from)
			{
				// slope[from,to] takes a value in the row unit to the column unit. For example,
				// 120 ipm times 1/60 gives 2 ips, and 1 ips times 60 gives 60 ipm. 1/60 is not
				// exact in binary, while 60 is.
				double s= slope[from,to] ; // slope maps from givenUnits to the m_Units
				Result = s*m_value ; // just in the given units
			}
			else
				Result = m_value ;

	                return Result ;
		}

		/// <summary>
		/// NormalizeTo the specified EventRate::Units.
		/// </summary>
		/// <param name="u">new EventRate::Units</param>
		public void NormaliseTo (Units u)
		{
			// Modify this Dimension to have the new EventRate::Units
			if (m_units != u)
			{
				// Must run before m_units changes, because GetValueAs reads m_units as the source
				// unit. Converting ipm to ips and back need not give the original bits.
				this.m_value = GetValueAs(u) ;
				m_units = u ;
			}
		}

		/// <summary>
		/// ToString for the EventRate value as held and in the m_units.
		/// </summary>
		/// <returns>the string</returns>
		public override String ToString()
		{
			// Uses the current unit's entry in the shared m_DefaultDP: whole numbers for ipm, 3
			// places for ips.
			String s= m_value.ToString(Render.ToDecPlaces(
				            m_DefaultDP[(int) m_units])
				        )
				    + " "
				    + Localise.Translate(m_Title[(int) m_units])  ;

			return s ;
		}

		/// <summary>
		/// ToString for the EventRate value as held and in the m_units without localisation.
		/// </summary>
		/// <returns>the string</returns>
		public String ToStringRaw()
		{
			// Parameterless double.ToString uses the current culture, so the number can differ
			// between machines.
			String s= m_value.ToString()
				    + " "
				    + UnitRawName(m_units)  ;

			return s ;
		}

		/// <summary>
		/// ToString for the EventRate value as held and in the m_units, using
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
		/// ToString for the EventRate value as held and in the m_units, using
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
		/// ToString for the EventRate value as produced from another Unit.
		/// The necessary rounding to display precision is performed automatically.
		/// </summary>
		/// <param name="u">The Units to use to obtain the value</param>
		// <returns>the string</returns>
		public String ToStringAs(Units u)
		{
			// This doesn't alter the internal EventRate, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension EventRate(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed EventRate is automatic.
			EventRate TempEventRate= new EventRate(this.GetValueAs(u), u) ;
		        // The decimal places come from the target unit's default. For example, 90 ipm
		        // shown as ips is about 1.5, formatted to ips's 3 places.
		        return TempEventRate.ToString(m_DefaultDP[(int)u]) ;
		}

		/// <summary>
		/// ToString for the EventRate value as produced from another Unit.
		/// The number of decimal places is used to specify the precision.
		/// The necessary rounding to display precision is not performed automatically.
		/// </summary>
		/// <param name="u">The Units to use to obtain the value</param>
		// <returns>the string</returns>
		public String ToStringAs(Units u, int DecPlaces)
		{
			// This doesn't alter the internal EventRate, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension EventRate(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// The rounding to the way the EventRate value is displayed has to be user-specified.
			EventRate TempEventRate= new EventRate(this.GetValueAs(u), u) ;
			// Only DecPlaces sets the precision, and m_DefaultDP is not read.
			return TempEventRate.ToString(DecPlaces) ;
		}

		/// <summary>
		/// As ToString() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagId()
		{
			// m_Title keeps the "@" marker and is never translated, e.g. the value followed by
			// "@ips".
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
			// This doesn't alter the internal EventRate, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension EventRate(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed EventRate is automatic.
			EventRate TempEventRate= new EventRate(this.GetValueAs(u), u) ;
			// The precision follows the target unit's default, as in ToStringAs(Units).
			String s= TempEventRate.ToStringTagId(m_DefaultDP[(int) u]) ;
			return s ;
		}

		/// <summary>
		/// As ToStringAs() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagIdAs(Units u, int DecPlaces)
		{
			// This doesn't alter the internal EventRate, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension EventRate(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed EventRate is automatic.
			EventRate TempEventRate= new EventRate(this.GetValueAs(u), u) ;
			String s= TempEventRate.ToStringTagId(DecPlaces) ;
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
		/// Addition of EventRate.
		/// </summary>
		/// <param name="lhs">The first to sum</param>
		/// <param name="rhs">The second to sum</param>
		/// <returns>The sum same units as LHS</returns>
		public static EventRate operator + (EventRate lhs	,	EventRate rhs)
		{
			// Allow us to add into a EventRate of three different units.
			Units dimensionUnits= lhs.m_units ; // the final units for answer EventRate
			// rhs is converted into lhs units. For example, 30 ipm + 1 ips gives 90 ipm, while 1
			// ips + 30 ipm gives about 1.5 ips.
			double valueSum= lhs.m_value + rhs.GetValueAs(dimensionUnits) ;
			return	 new EventRate(valueSum, dimensionUnits);
		}

		/// <summary>
		/// Subtraction of EventRate.
		/// </summary>
		/// <param name="lhs">The first to difference</param>
		/// <param name="rhs">The second to difference</param>
		/// <returns>Sum with LHS's units</returns>
		public static EventRate operator - (EventRate lhs	,	EventRate rhs)
		{
			// Allow us to subtract into a EventRate of three different units.
			Units dimensionUnits= lhs.m_units ; // the final units for answer EventRate
			// Same unit rule as addition, e.g. 90 ipm - 1 ips gives 30 ipm.
			double valueSum= lhs.m_value - rhs.GetValueAs(dimensionUnits) ;
			return	 new EventRate(valueSum, dimensionUnits);
		}

		/// <summary>
		/// Multiplication of EventRate by a double.
		/// </summary>
		/// <param name="lhs">A EventRate</param>
		/// <param name="rhs">double multiplier</param>
		/// <returns>Product</returns>
		public static EventRate operator * (EventRate lhs, double rhs)
		{
			// Allow us to multiply into EventRate to the same EventRate type
			return new EventRate (lhs.m_value * rhs	, lhs.m_units) ;
		}

		/// <summary>
		/// Multiplication of EventRate by a double,
		/// producing a result in the units of the EventRate.
		/// </summary>
		/// <param name="lhs">double multiplier</param>
		/// <param name="rhs">A EventRate</param>
		/// <returns>Product in units of rhs</returns>
		public static EventRate operator * (double lhs, EventRate rhs)
		{
			// The double only scales the value; the unit stays that of the EventRate.
			return rhs * lhs ; // forwarded
		}

		/// <summary>
		/// Division of EventRate by a double.
		/// </summary>
		/// <param name="lhs">A EventRate</param>
		/// <param name="rhs">double multiplier</param>
		/// <returns>Product same EventRate as LHS</returns>
		public static EventRate operator / (EventRate lhs, double rhs)
		{
			// Allow us to multiply into EventRate to the same EventRate type
			return new EventRate (lhs.m_value / rhs	, lhs.m_units) ;
		}

		/// <summary>
		/// Division od two EventRates to find the ratio.
		/// </summary>
		/// <param name="lhs">EventRate</param>
		/// <param name="rhs">EventRate</param>
		/// <returns>double value ratio</returns>
		public static double operator / (EventRate lhs, EventRate rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			// The units cancel, so the result is a plain ratio, e.g. 120 ipm / 1 ips gives 120 /
			// 60 = 2. A zero rhs gives infinity or NaN rather than an exception.
			return   lhs.m_value / rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The > operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a > b</returns>
		public static bool operator >(EventRate lhs , EventRate rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			// All comparisons convert rhs into lhs units and then compare doubles. Because 1/60 is
			// inexact, swapping the operands can change a result at the last bit.
			return lhs.m_value > rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The < operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a < b</returns>
		public static bool operator < (EventRate lhs, EventRate rhs)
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
		public static bool operator >=(EventRate lhs , EventRate rhs)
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
		public static bool operator <=(EventRate lhs , EventRate rhs)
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
		public static bool operator == (EventRate lhs, EventRate rhs)
		{
			Units dimensionUnits= lhs.m_units ;
			// Exact double equality after conversion. 60 ipm == 1 ips holds because 1 times 60 is
			// exact. The reverse order multiplies 60 by 1/60, which need not be exactly 1.
			return lhs.m_value == rhs.GetValueAs(dimensionUnits) ;
		}

		/// <summary>
		/// The != operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a != b</returns>
		public static bool operator != (EventRate lhs, EventRate rhs)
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
		    if (!(obj is EventRate))
			{
				// Null is never equal.
				return false;
			}
		   // Compares the stored fields without conversion, unlike ==. 60 ipm and 1 ips are not
		   // Equal.
		   return (this.m_value == ((EventRate) obj).m_value) && (this.m_units == ((EventRate) obj).m_units) ;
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
				// Index ix of the result belongs to (Units)ix, so a combobox index can be cast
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
		/// Return a unit name from a EventRate.Units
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
		/// Return a EventRate.Unit from a 
		/// search on the Unit name.
		/// </summary>
		/// <param name="name">Raw name e.g. absorbCoef</param> 
		/// <returns>A EventRate.Unit of that raw name</returns>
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
			    // Tried in order for each unit: the localised title, the "@" title itself, and the
			    // default-language translation. The first unit that matches wins.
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
			   // Only reached when no title form matched. The raw names "ipm" and "ips" are tried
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
				  "EventRate" // the type causing problem
				  , "Name " + name + " is not a known EventRate unit.");
				}

		        // ix equals the Units value because the tables are in enum order.
		        return (Units) ix;
		}

		/// <summary>
		/// Get a EventRate.Units corresponding to an undefined index, as in a .config file.
		/// You can retrieve an Enum from a config, and convert it to an int and vice versa.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>Dimension.Unit</returns>
		public static Units UnitFor(int ix)
		{
		    // The valid indices are 0 and 1, matching the two declared members. This guards
		    // integers read from a config before the cast.
		    if ( ix >= 0 && ix < Enum.GetValues(typeof(Units)).Length)
		    {
			    return (Units) ix ;
		    }
		    else
		    {
				throw new ArgumentOutOfRangeException(
				  "EventRate" // the type causing problem
				  , "Unit index " + ix + " is outside the set of EventRate units.");
		    }
		}

		/// <summary>
		/// Get the number of Decimal places that a field of this Unit will be rendered
		/// to when we do a ToString() normally i.e. rather than explicitly
		/// giving the number of decimals using ToString(nDecPlaces).
		/// Access by read.
		/// </summary>
		/// <param name="u">EventRate::Units required</param>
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
				  "EventRate" // the type causing problem
				  , "Unit " + u + " is outside the set of EventRate units.");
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
		/// <param name="u"> EventRate::Units required</param>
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
					// This writes the shared table, so every EventRate in unit u formats with the
					// new default.
					m_DefaultDP[(int)ix]= NumDPs ;
				}
				else
				{
				throw new ArgumentOutOfRangeException(
				  "EventRate" // the type causing problem
				  , "Unit " + u + " is outside the set of EventRate units.");
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "EventRate" // the type causing problem
				  , NumDPs + " is an inappropriate precision for Unit " + u);
			}
		}

		/// <summary>
		/// Make a snapshot copy of the whole of the rendering DPs.
		/// </summary>
		/// <returns>complete UnitDPs</returns>
		public static int[] GetAllDefaultDP()
		{
			int[] Result= new int [m_DefaultDP.Length] ;
			// Returns a copy, so a kept snapshot is not changed by later edits.
			Array.Copy(m_DefaultDP, Result, m_DefaultDP.Length) ;
			return Result ;
		}

		/// <summary>
		/// Restore the array to hold all Unit DPs
		/// </summary>
		/// <param name="UnitDPs">Array of DPs</param>
		public static void SetAllDefaultDP(int[] NumDPs)
		{
			// The length must be 2, ipm then ips. A mismatched array throws before anything is
			// written.
			if (m_DefaultDP.Length == NumDPs.Length) // number of elements must be same
			{
	                        for (int ix= 0 ; ix < NumDPs.Length ; ix++)
				{
					if ( NumDPs[ix] != -1) // -1 leaves the unit unchanged
					{
						// Entries are applied in order. A bad ips entry throws after the ipm entry
						// has already been stored.
						if ( NumDPs[ix] >= m_minPrecision &&  NumDPs[ix] <= m_maxPrecision)
						{
							m_DefaultDP[ix] = NumDPs[ix] ;
						}
						else
						{
				throw new ArgumentOutOfRangeException(
				  "EventRate" // the type causing problem
				  , "Decimal places " + NumDPs[ix] + " is inappropriate for Unit index " + ix);
						}
					}
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "EventRate" // the type causing problem
				  , " Incorrect number of values " + NumDPs.Length + " for Unit set ");
			}
		}
	}
}
