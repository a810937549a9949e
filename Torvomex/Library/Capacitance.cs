using System;

namespace Torvomex.Library
{
	/// <summary>
	/// Capacitance class that defines fundamental values and units, and
	/// responsibilities.
	///
	/// </summary>
	/// <date> 17 May 2005 04:15:21</date>
	public struct Capacitance	{
		/// <summary>
		/// Holds a double together with the unit it is in. The value is converted only when it is
		/// read in another unit or normalised, never when it is stored. The static tables (m_Title,
		/// m_RawNames, the slope rows and columns, m_DefaultDP) are indexed by the Units value, so
		/// each must have one entry per unit in enum order, picoFarad first.
		/// </summary>
		private   static int          m_minPrecision   = Render.MinDecPlaces ;
		/// <summary>
		/// Inclusive limits on any default decimal places given to SetUnitDefaultDP or
		/// SetAllDefaultDP. They are read from Render once, when the type is first used.
		/// </summary>
		private   static int          m_maxPrecision   = Render.MaxDecPlaces ;
			// Enumeration of the units available.
		public enum  Units {picoFarad, nanoFarad, microFarad, milliFarad, Farad } ;

		// Fundamental value in some units.
		private   double   m_value ; // in the m_units specified.
		/// <summary>
		/// A default-constructed Capacitance holds 0 in picoFarad, because that is the enum's zero
		/// member.
		/// </summary>
		private   Units    m_units ; // the units that the m_value represents.
		//#######################################################
		// Private strings to support display using the local language if it is available.

	        // The short hand title strings for each dimension, never translated.
	        //  e.g. "@ips".
		//  The "@" is important, and indicates that the string may be localised.
	        // e.g. @ips -> in/s
	        //      @inps -> in/s
	private   static String[] m_Title= {"@picoFarad", "@nanoFarad", "@microFarad", "@milliFarad", "@Farad"} ;

	        // The raw data names of each dimension  e.g. "ips".
	private   static String[] m_RawNames= { "picoFarad", "nanoFarad", "microFarad", "milliFarad", "Farad"} ;

		// An array to hold the unit conversion factors.
		// Row is 'from' e.g. ips
		// Col is 'to'   e.g. ipm
	private   static double[,] slope= {
	                      { 1, 1e-3, 1e-6, 1e-9, 1e-12},

	                      { 1e3, 1, 1e-3, 1e-6, 1e-9},

	                      { 1e6, 1e3, 1, 1e-3, 1e-6},

	                      { 1e9, 1e6, 1e3, 1, 1e-3},

	                      { 1e12, 1e9, 1e6, 1e3, 1}
    	                                  } ;

		// An array to hold the unit default decimal places when ToStrings performed.
		// In order of Enum i.e. ips -> unit 0, ipm -> unit 1
	private   static int[] m_DefaultDP= { 2, 2, 2, 2, 2} ;
		//#######################################################
		/// <summary>
		/// Create a Capacitance of value in the specified units.
		/// </summary>
		/// <param name="t">value</param>
		/// <param name="u">units</param>
		public Capacitance(double t, Units u)
		{
			// There is no check on t, so NaN and infinities are stored as given and carried
			// through the arithmetic.
			m_value = t ;
			m_units = u ; // the units
		}

		/// <summary>
		/// Create a Capacitance of value in the specified units.
		/// </summary>
		/// <param name="t">value</param>
		/// <param name="u">units</param>
		public Capacitance(double t, string un)
		{
			m_value = t ;
			m_units = UnitFor(un) ; // the units
		}

		/// <summary>
		/// SetValue of the Capacitance. Does not NormaliseTo() the new value.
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
		/// Round the value to a number of decimal places and to the instance units.
		/// </summary>
		/// <param name="DecPlaces"></param>
		/// <returns>The rounded Capacitance</returns>
		public Capacitance RoundedTo(int DecPlaces)
		{
		        // Rounding happens in the current unit. Math.Round rounds midpoints to even by
		        // default, e.g. 0.125 to 2 places gives 0.12. DecPlaces outside 0 to 15 throws
		        // ArgumentOutOfRangeException.
		        Capacitance ee= new Capacitance(System.Math.Round(m_value, DecPlaces),m_units);
			return ee ;
		}

		/// <summary>
		/// SetValue of the Capacitance. Does not NormaliseTo() the new value.
		/// </summary>
		/// <param name="t"></param>
		/// <param name="u"></param>
		public void SetValueTo ( double t, string un)
		{
			// m_value is assigned before UnitFor runs. If the name is unknown, UnitFor throws and
			// the new value is left paired with the old unit.
			m_value = t ;
			m_units = UnitFor(un) ; // the units
			// No longer NormaliseTo() the new value, as this may be the cause of
			// losing precision when it is called by OptionsPage where each change doesn't
			// usually make a change, thus each Equals() can lose precison.
		}

		/// <summary>
		/// Get the value of the Capacitance in the specified units
		/// and round to precision.
		/// </summary>
		/// <param name="u">Capacitance::Units required</param>
		/// <returns>the value in the given units</returns>
		public double GetValueAs (Units u, int DecPlaces)
		{
			// Converts first and then rounds in the target unit, e.g. 1234 pF read as nanoFarad to
			// 1 place gives 1.2.
			return System.Math.Round(GetValueAs(u) , DecPlaces) ;
		}

		/// <summary>
		/// Get the value of the Capacitance in the specified units.
		/// </summary>
		/// <param name="u">Capacitance::Units required</param>
		/// <returns>the value in the given units</returns>
		public double GetValueAs (Units u)
		{
			double Result ;
			int from = (int) m_units ; // the current units
			int to = (int) u ; // the Capacitance::Units required
			// In the same unit the stored value is returned untouched, so no multiplication
			// rounding is added.
			if (to != from)
			{
				// slope[from,to] is the factor that takes a value in the row unit to the column
				// unit. For example, 1500 pF times slope[picoFarad,nanoFarad], which is 1e-3,
				// gives 1.5 nF. Farad to picoFarad uses 1e12.
				double s= slope[from,to] ; // slope maps from givenUnits to the m_Units
				Result = s*m_value ; // just in the given units
			}
			else
				Result = m_value ;

	                return Result ;
		}

		/// <summary>
		/// NormalizeTo the specified Capacitance::Units.
		/// </summary>
		/// <param name="u">new Capacitance::Units</param>
		public void NormaliseTo (Units u)
		{
			// Modify this Dimension to have the new Capacitance::Units
			if (m_units != u)
			{
				// This must run before m_units changes, because GetValueAs reads m_units as the
				// source unit. In the other order it would see no change and keep the old number
				// under the new unit.
				this.m_value = GetValueAs(u) ;
				m_units = u ;
			}
		}

		/// <summary>
		/// ToString for the Capacitance value as held and in the m_units.
		/// </summary>
		/// <returns>the string</returns>
		public override String ToString()
		{
			// Uses the current unit's entry in the shared static m_DefaultDP, so a
			// SetUnitDefaultDP call anywhere changes this output for every Capacitance in that
			// unit.
			String s= m_value.ToString(Render.ToDecPlaces(
				            m_DefaultDP[(int) m_units])
				        )
				    + " "
				    + Localise.Translate(m_Title[(int) m_units])  ;

			return s ;
		}

		/// <summary>
		/// ToString for the Capacitance value as held and in the m_units without localisation.
		/// </summary>
		/// <returns>the string</returns>
		public String ToStringRaw()
		{
			// Parameterless double.ToString uses the current culture, so the number can differ
			// between machines even though the unit name is never translated.
			String s= m_value.ToString()
				    + " "
				    + UnitRawName(m_units)  ;

			return s ;
		}

		/// <summary>
		/// ToString for the Capacitance value as held and in the m_units, using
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
		/// ToString for the Capacitance value as held and in the m_units, using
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
		/// ToString for the Capacitance value as produced from another Unit.
		/// The necessary rounding to display precision is performed automatically.
		/// </summary>
		/// <param name="u">The Units to use to obtain the value</param>
		// <returns>the string</returns>
		public String ToStringAs(Units u)
		{
			// This doesn't alter the internal Capacitance, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Capacitance(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed Capacitance is automatic.
			Capacitance TempCapacitance= new Capacitance(this.GetValueAs(u), u) ;
		        // The decimal places come from the target unit's default, not the current unit's.
		        // For example, 1500 pF shown as nanoFarad is 1.5, formatted to nanoFarad's 2
		        // places.
		        return TempCapacitance.ToString(m_DefaultDP[(int)u]) ;
		}

		/// <summary>
		/// ToString for the Capacitance value as produced from another Unit.
		/// The number of decimal places is used to specify the precision.
		/// The necessary rounding to display precision is not performed automatically.
		/// </summary>
		/// <param name="u">The Units to use to obtain the value</param>
		// <returns>the string</returns>
		public String ToStringAs(Units u, int DecPlaces)
		{
			// This doesn't alter the internal Capacitance, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Capacitance(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// The rounding to the way the Capacitance value is displayed has to be user-specified.
			Capacitance TempCapacitance= new Capacitance(this.GetValueAs(u), u) ;
		return TempCapacitance.ToString(DecPlaces) ;
		}

		/// <summary>
		/// As ToString() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagId()
		{
			// m_Title keeps the "@" marker and is never translated, so the unit text is the same
			// in every language, e.g. the value followed by "@picoFarad".
			String s= m_value.ToString()
				    + " "
				    + m_Title[(int) m_units] ;

			return s ;
		}
		//#######################################################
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
		//#######################################################
		/// <summary>
		/// As ToStringAs() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagIdAs(Units u)
		{

			// This doesn't alter the internal Capacitance, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Capacitance(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed Capacitance is automatic.
			Capacitance TempCapacitance= new Capacitance(this.GetValueAs(u), u) ;
			// The precision follows the target unit's default, as in ToStringAs(Units).
			String s= TempCapacitance.ToStringTagId(m_DefaultDP[(int) u]) ;
			return s ;
		}

		//#######################################################
		/// <summary>
		/// As ToStringAs() above but using the raw data units unit name.
		/// </summary>
		/// <returns> string</returns>
		public String ToStringTagIdAs(Units u, int DecPlaces)
		{
			// This doesn't alter the internal Capacitance, but
			// returns the value from the other Units giving the results
			// as a string.
			// e.g.  dimension Capacitance(1ips) ->  ToStringAs(ipm) returns "60" precision 0
			// Rounding to the displayed Capacitance is automatic.
			Capacitance TempCapacitance= new Capacitance(this.GetValueAs(u), u) ;
			String s= TempCapacitance.ToStringTagId(DecPlaces) ;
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
		/// Addition of Capacitance.
		/// </summary>
		/// <param name="lhs">The first to sum</param>
		/// <param name="rhs">The second to sum</param>
		/// <returns>The sum same units as LHS</returns>
		public static Capacitance operator + (Capacitance lhs	,	Capacitance rhs)
		{
			// Allow us to add into a Capacitance of three different units.
			Units CapacitanceUnits= lhs.m_units ; // the final units for answer Capacitance
			// rhs is converted into lhs units, so the result always carries lhs units. For
			// example, 1 nF + 500 pF gives 1.5 nF, while 500 pF + 1 nF gives 1500 pF.
			double valueSum= lhs.m_value + rhs.GetValueAs(CapacitanceUnits) ;
			return	 new Capacitance(valueSum, CapacitanceUnits);
		}

		/// <summary>
		/// Subtraction of Capacitance.
		/// </summary>
		/// <param name="lhs">The first to difference</param>
		/// <param name="rhs">The second to difference</param>
		/// <returns>Sum with LHS's units</returns>
		public static Capacitance operator - (Capacitance lhs	,	Capacitance rhs)
		{
			// Allow us to subtract into a Capacitance of three different units.
			Units CapacitanceUnits= lhs.m_units ; // the final units for answer Capacitance
			// Same unit rule as addition: 1 nF - 500 pF gives 0.5 nF.
			double valueSum= lhs.m_value - rhs.GetValueAs(CapacitanceUnits) ;
			return	 new Capacitance(valueSum, CapacitanceUnits);
		}

		/// <summary>
		/// Multiplication of Capacitance by a double.
		/// </summary>
		/// <param name="lhs">A Capacitance</param>
		/// <param name="rhs">double multiplier</param>
		/// <returns>Product</returns>
		public static Capacitance operator * (Capacitance lhs, double rhs)
		{
			// Allow us to multiply into Capacitance to the same Capacitance type
			return new Capacitance (lhs.m_value * rhs	, lhs.m_units) ;
		}

		/// <summary>
		/// Multiplication of Capacitance by a double,
		/// producing a result in the units of the Capacitance.
		/// </summary>
		/// <param name="lhs">double multiplier</param>
		/// <param name="rhs">A Capacitance</param>
		/// <returns>Product in units of rhs</returns>
		public static Capacitance operator * (double lhs, Capacitance rhs)
		{
			// The double only scales the value; the unit stays that of the Capacitance.
			return rhs * lhs ; // forwarded
		}

		/// <summary>
		/// Division of Capacitance by a double.
		/// </summary>
		/// <param name="lhs">A Capacitance</param>
		/// <param name="rhs">double multiplier</param>
		/// <returns>Product same Capacitance as LHS</returns>
		public static Capacitance operator / (Capacitance lhs, double rhs)
		{
			// Allow us to multiply into Capacitance to the same Capacitance type
			return new Capacitance (lhs.m_value / rhs	, lhs.m_units) ;
		}

		/// <summary>
		/// Division od two Capacitances to find the ratio.
		/// </summary>
		/// <param name="lhs">Capacitance</param>
		/// <param name="rhs">Capacitance</param>
		/// <returns>double value ratio</returns>
		public static double operator / (Capacitance lhs, Capacitance rhs)
		{
			Units CapacitanceUnits= lhs.m_units ;
			// The units cancel, so the result is a plain ratio. For example, 1 nF / 500 pF
			// converts 500 pF to 0.5 nF and gives 2. A zero rhs gives infinity or NaN rather than
			// an exception, because this is double division.
			return   lhs.m_value / rhs.GetValueAs(CapacitanceUnits) ;
		}

		/// <summary>
		/// The > operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a > b</returns>
		public static bool operator >(Capacitance lhs , Capacitance rhs)
		{
			Units CapacitanceUnits= lhs.m_units ;
			// All comparisons convert rhs into lhs units and then compare doubles. Factors such as
			// 1e-3 are not exact in binary, so swapping the operands can change a result at the
			// last bit.
			return lhs.m_value > rhs.GetValueAs(CapacitanceUnits) ;
		}

		/// <summary>
		/// The < operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a < b</returns>
		public static bool operator < (Capacitance lhs, Capacitance rhs)
		{
			Units CapacitanceUnits= lhs.m_units ;
			return lhs.m_value < rhs.GetValueAs(CapacitanceUnits) ;
		}

		/// <summary>
		/// The >= operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a >= b</returns>
		public static bool operator >=(Capacitance lhs , Capacitance rhs)
		{
			Units CapacitanceUnits= lhs.m_units ;
			return lhs.m_value >= rhs.GetValueAs(CapacitanceUnits) ;
		}

		/// <summary>
		/// The <= operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a <= b</returns>
		public static bool operator <=(Capacitance lhs , Capacitance rhs)
		{
			Units CapacitanceUnits= lhs.m_units ;
			return lhs.m_value <= rhs.GetValueAs(CapacitanceUnits) ;
		}

		/// <summary>
		/// The == operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a == b</returns>
		public static bool operator == (Capacitance lhs, Capacitance rhs)
		{
			Units CapacitanceUnits= lhs.m_units ;
			// Exact double equality after conversion. 1000 pF == 1 nF converts 1 by 1e3 to 1000
			// and holds, while Equals on the same pair is false because Equals also requires the
			// same unit.
			return lhs.m_value == rhs.GetValueAs(CapacitanceUnits) ;
		}

		/// <summary>
		/// The != operator.
		/// </summary>
		/// <param name="lhs">The first</param>
		/// <param name="rhs">The second</param>
		/// <returns>True if a != b</returns>
		public static bool operator != (Capacitance lhs, Capacitance rhs)
		{
			Units CapacitanceUnits= lhs.m_units ;
			// Defined as the negation of ==, so the two never agree, even for NaN, where == is
			// false and != is true.
			return !(lhs.m_value == rhs.GetValueAs(CapacitanceUnits) ) ;
		}

		/// <summary>
		/// The Equals operator.
		/// </summary>
		/// <param name="obj">The other</param>
		/// <returns>True if the 'other' is equal</returns>
		public override bool Equals(Object obj)
		{
			// fulfil the contract.
		    if (!(obj is Capacitance))
			{
				// Null is never equal.
				return false;
			}
		   // Compares the stored fields without conversion, unlike ==. The same quantity held in
		   // two different units is not Equal.
		   return (this.m_value == ((Capacitance) obj).m_value) && (this.m_units == ((Capacitance) obj).m_units) ;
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
    		/// Return a unit name from a Capacitance.Units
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
		/// Return a Capacitance.Unit from a 
		/// search on the Unit name.
		/// </summary>
		/// <param name="name">Raw name e.g. absorbCoef</param> 
		/// <returns>A Dimension.Unit of that raw name</returns>
		public static Units UnitFor(String name)
		{
			int Count= m_RawNames.Length ; // the number of elements in UnitsRaw[]

			// If the loop finishes without a match, ix ends at Count rather than -1. Success is
			// decided by found, not by ix.
			int ix=-1 ; // in case of failure
			bool found= false;
			// Compare English, localised, English case variants first
		        for (ix=0 ; ix< Count ; ix++)
		        {
			    // Three spellings are tried for each unit, in this order: the localised title, the
			    // "@" title itself, and the default-language translation. The first unit that
			    // matches any of them wins.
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
			   // Only reached when no title form matched. The bare raw names, such as "nanoFarad",
			   // are tried last. string == compares ordinally and is case-sensitive.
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
				  "Capacitance" // the type causing problem
				  , "Name " + name + " is not a known Capacitance unit.");
				}

		        // ix is the index of the matched entry, which equals the Units value because the
		        // tables are in enum order.
		        return (Units) ix;
		}

		/// <summary>
		/// Get a Capacitance.Units corresponding to an undefined index, as in a .config file.
		/// You can retrieve an Enum from a config, and convert it to an int and vice versa.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>Dimension.Unit</returns>
		public static Units UnitFor(int ix)
		{
		    // Enum.GetValues counts the declared members, so the valid indices here are 0 to 4.
		    // This guards integers read from a config before the cast.
		    if ( ix >= 0 && ix < Enum.GetValues(typeof(Units)).Length)
		    {
			    return (Units) ix ;
		    }
		    else
		    {
				throw new ArgumentOutOfRangeException(
				  "Capacitance" // the type causing problem
				  , "Unit index " + ix + " is outside the set of Capacitance units.");
		    }
		}

		/// <summary>
		/// Get the number of Decimal places that a field of this Unit will be rendered
		/// to when we do a ToString() normally i.e. rather than explicitly
		/// giving the number of decimals using ToString(nDecPlaces).
		/// Access by read.
		/// </summary>
		/// <param name="u">Capacitance::Units required</param>
		/// <returns>number of decimal places</returns>
		public static int GetUnitDefaultDP(Units u)
		{
			int ix= (int) u ;

			int icount= m_DefaultDP.Length ;
			int Result= -1 ;
			// Only a Units value cast from an out-of-range integer fails this check, so -1 is
			// never returned.
			if ( (0 <= ix) && ( ix < icount) )
			{
				Result=  m_DefaultDP[(int) ix] ;
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "Capacitance" // the type causing problem
				  , "Unit " + u + " is outside the set of Capacitance units.");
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
		/// <param name="u"> Capacitance::Units required</param>
		/// <param name="NumDPs">new DPs for this unit</param>
		public static void SetUnitDefaultDP(Units u, int NumDPs)
		{
			int ix= (int) u ;

			int icount= m_DefaultDP.Length ;

			// The precision is checked before the unit, so a bad precision is reported even when
			// the unit is also bad.
			if ( NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision)
			{
				if ( (0 <= ix) && ( ix < icount) )
				{
					// This writes the shared table, so every Capacitance in unit u formats with
					// the new default from here on.
					m_DefaultDP[(int)ix]= NumDPs ;
				}
				else
				{
				throw new ArgumentOutOfRangeException(
				  "Capacitance" // the type causing problem
				  , "Unit " + u + " is outside the set of Capacitance units.");
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "Capacitance" // the type causing problem
				  , NumDPs + " is an inappropriate precision for Unit " + u);
			}
		}

		/// <summary>
		/// Make a snapshot copy of the whole of the rendering DPs.
		/// </summary>
		/// <returns>complete UnitDPs</returns>
		public static int[] GetAllDefaultDP()
		{
			// Returns a copy, so a snapshot kept for a later SetAllDefaultDP is not changed by
			// later edits.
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
			// The length must equal the unit count, 5 here. A mismatched array throws before
			// anything is written.
			if (m_DefaultDP.Length == NumDPs.Length) // number of elements must be same
			{
	                        for (int ix= 0 ; ix < NumDPs.Length ; ix++)
				{
					if ( NumDPs[ix] != -1) // -1 leaves the unit unchanged
					{
						// Entries are applied one at a time. An out-of-range entry throws after
						// the earlier entries have been stored, leaving the table partly updated.
						if ( NumDPs[ix] >= m_minPrecision &&  NumDPs[ix] <= m_maxPrecision)
						{
							m_DefaultDP[ix] = NumDPs[ix] ;
						}
						else
						{
				throw new ArgumentOutOfRangeException(
				  "Capacitance" // the type causing problem
				  , "Decimal places " + NumDPs[ix] + " is inappropriate for Unit index " + ix);
						}
					}
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException(
				  "Capacitance" // the type causing problem
				  , " Incorrect number of values " + NumDPs.Length + " for Unit set ");
			}
		}

		//#######################################################
	}
}
