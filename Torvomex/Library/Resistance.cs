using System;
using System.Collections.Generic;

namespace Torvomex.Library {
  /// <summary>
  /// A structure to encompass real valued resistances.
	/// Internally, Resistance stores value and units and converts to other units on request.
	/// Rounding decimal places and Unit selection are handled in GUI.xml rather than here.
  /// </summary>
  /// <remarks>
  /// Semantic rules for units:
  ///  Resistance is an electrical resistance measured in ohms or some integral multiple of them
  /// </remarks>
	public struct Resistance {

    /// <summary>
    /// A scalar value of the resistance in units as given by m_units
    /// </summary>
    private double m_value;


		/// <summary>
		/// The Units enumeration defines the measurable quantities that count as Resistances. Not the same as the linguistic terms
		/// used for rendering Resistances in text in the UI.
		/// </summary>
    public enum Units {
      /// <summary>
      /// Ordinals index m_Title, m_RawNames, slope and m_DefaultDP, and UnitFor(int) assumes they
      /// run from 0 without gaps; append new units and extend every table. A default-constructed
      /// Resistance is 0 ohms.
      /// </summary>
      ohms=0,
		  milliohms,
		  kiloohms,
		  megaohms
    };

    /// <summary>
    /// An enumeration of the Resistance units.
    /// </summary>
    private Units m_units;



    // Constructors -
	  public Resistance ( double t, Units u ) {
      m_value = t;
      m_units = u;
	  }

		public Resistance(double t, string un)
    {
      m_value = t;
      m_units = UnitFor(un);
    }

		// Non-operator methods to get properties
		public void SetValueTo(double t, Units u = Units.ohms) { m_value = t; m_units = u; }
		public void SetValueTo(double t, string un) { m_value = t; m_units = UnitFor(un); }
		/// <summary>
		/// Rounds in the current unit with Math.Round's default to-even midpoint rule.
		/// </summary>
		public Resistance RoundedTo(int DecPlaces) { return new Resistance(Math.Round(m_value, DecPlaces), m_units); }

		public double GetValueAs(Units u, int DecPlaces ) {
			// Converts before rounding, so places count in the target unit: 1234.5678 ohms at 1
			// place in kiloohms gives 1.2.
			return Math.Round( GetValueAs( u ), DecPlaces );
		}
		public double GetValueAs(Units u)
    {
      int i = (int)m_units;
			int j = (int)u;
			double result;
			if (j != i) {
        // slope is indexed [from, to]: 4700 ohms to kiloohms multiplies by 1e-3 giving 4.7, and 2
        // megaohms to milliohms multiplies by 1e9.
        double k = slope[i, j];
				result = k * m_value;
			} else {
        result = m_value;
      }

      return result;
    }

		public void NormaliseTo(Units u)
    {
      if (m_units == u) { return; }

			// Changes this value in place; on a copy, such as one returned by a property, the
			// change is lost.
			m_value = GetValueAs(u);
      m_units = u;
    }

		// Standard conversion of structure to serialisation
		public override string ToString()
    {
      return m_value.ToString( Render.ToDecPlaces( m_DefaultDP[(int)m_units]) ) + " " + Localise.Translate ( m_Title[(int)m_units] );
    }
    public string ToStringRaw()
    {
      // Full precision with the untranslated raw name, which the raw-name pass of UnitFor reads
      // back.
      return m_value.ToString() + " " + UnitRawName ( m_units );
    }
		public string ToString(string format)
		{
			return m_value.ToString( format ) + " " + Localise.Translate( m_Title[ (int)m_units ] );
		}

		public string ToString( int DecPlaces)
    {
      return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + Localise.Translate( m_Title[ (int)m_units ] );
    }

		public string ToStringAs(Units u)
		{
			Resistance f = new Resistance ( GetValueAs(u), u );
			// Default places are 3, 0, 6 and 9 for ohms, milliohms, kiloohms and megaohms, each
			// down to one milliohm, and the target unit's entry is the one used.
			return f.ToString ( m_DefaultDP[(int)u]);
		}
		public string ToStringAs(Units u, int DecPlaces )
		{
			Resistance f = new Resistance(GetValueAs(u),u );
			return f.ToString(DecPlaces);
		}
		public string ToStringTagId() {
			// Uses the "@" title untranslated, which UnitFor matches in its second check.
			return m_value.ToString() + " " + m_Title[(int)m_units];
	  }
		public string ToStringTagId(int DecPlaces) {
      return m_value.ToString(Render.ToDecPlaces(DecPlaces)) + " " + m_Title[(int)m_units];
		}
		public string ToStringTagIdAs(Units u) {
			Resistance f = new Resistance(GetValueAs(u), u);
			return f.ToStringTagId( m_DefaultDP[(int)u] );
		}
		public string ToStringTagIdAs(Units u, int DecPlaces) {
			Resistance f = new Resistance(GetValueAs(u), u);
			return f.ToStringTagId(DecPlaces);
		}

		// Accessors for properties
		public Units Unit { get { return m_units; } }

		// Operators to allow manipulation as with a value type.
		public static Resistance operator +(Resistance lhs, Resistance rhs)
    {
      // The result keeps the lhs unit with rhs converted into it: 1 kiloohms + 500 ohms is 1.5
      // kiloohms, and swapped is 1500 ohms.
      Units units = lhs.m_units;
			return new Resistance( lhs.m_value + rhs.GetValueAs( units ), units );
    }
		public static Resistance operator -(Resistance lhs, Resistance rhs)
		{
			Units units = lhs.m_units;
			return new Resistance(lhs.m_value - rhs.GetValueAs(units), units);
		}
		public static Resistance operator *( Resistance lhs, double rhs ) {
      Units units = lhs.m_units;
			return new Resistance (lhs.m_value * rhs, units);
    }
		public static Resistance operator *( double lhs, Resistance rhs ) {
			return rhs * lhs;
    }
		public static Resistance operator /( Resistance lhs, double rhs )
    {
      Units units = lhs.m_units;
			return new Resistance(lhs.m_value / rhs, units);
    }
		public static double operator /( Resistance lhs, Resistance rhs )
    {
      Units units = lhs.m_units;
			// A plain ratio after conversion: 2 kiloohms / 500 ohms is 4.
			return lhs.m_value / rhs.GetValueAs(units);
    }

		// Comparisons - converting rhs and rounding to lhs. Floating point comparison issues.
		// Must define these in groups because of reflection:
		public static bool operator > (Resistance lhs, Resistance rhs)
    {
      Units units = lhs.m_units;
			// Comparisons convert rhs into the lhs unit and compare without rounding; a == b and b
			// == a can disagree on a conversion residue.
			return (lhs.m_value > rhs.GetValueAs ( units ) );
    }
		public static bool operator < (Resistance lhs, Resistance rhs)
    {
      Units units = lhs.m_units;
			return( lhs.m_value < rhs.GetValueAs ( units ) );
    }
		public static bool operator >=(Resistance lhs, Resistance rhs)
    {
      Units units = lhs.m_units;
			return (lhs.m_value >= rhs.GetValueAs ( units ) );
    }
		public static bool operator <=(Resistance lhs, Resistance rhs)
    {
      Units units = lhs.m_units;
			return( lhs.m_value <= rhs.GetValueAs ( units ) );
    }
		public static bool operator ==(Resistance lhs, Resistance rhs)
    {
      Units units = lhs.m_units;
			return( lhs.m_value == rhs.GetValueAs ( units ) );
    }
		public static bool operator !=(Resistance lhs, Resistance rhs)
    {
      Units units = lhs.m_units;
			return !( lhs.m_value == rhs.GetValueAs ( units ) );
    }
		// overrides of object functions for value types
		public override bool Equals( object obj ) {
			if (!(obj is Resistance)) { return false; }

			// Compares stored value and unit without conversion, so 1000 ohms and 1 kiloohms pass
			// == but fail Equals; an argument that is not a Resistance is never equal.
			return (m_value == ((Resistance)obj).m_value) && (m_units == ((Resistance)obj).m_units);
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}

    #region Units handling
    private static int m_minPrecision = Render.MinDecPlaces;
    private static int m_maxPrecision = Render.MaxDecPlaces;
    /// <summary>
    /// Display names of the units for rendering and translation
    /// </summary>
    private static string[] m_Title = { "@ohms", "@milliohms", "@kiloohms", "@megaohms" };

    /// <summary>
    /// Serialisable names of the Units
    /// </summary>
    private static string[] m_RawNames = { "ohms", "milliohms", "kiloohms", "megaohms" };

    /// <summary>
    /// Conversion factors between pairs of units. Simple like pressure but without the exponent.
    /// </summary>
    private static double[,] slope = { { 1, 1000, 1e-3, 1e-6 }, { 1e-3, 1, 1e-6, 1e-9 }, { 1e3, 1e6, 1, 1e-3 }, { 1e6, 1e9, 1e3, 1 }};

    /// <summary>
    /// The display precision in each unit for use when none is supplied.
    /// </summary>
    private static int[] m_DefaultDP = { 3, 0, 6, 9 };

    /// <summary>
    /// A list of the names of the Units, for display
    /// </summary>
    public static string[] UnitNames {
      get {
        int n = m_Title.Length;
        string[] names = new string[n];
        for ( int i = 0; i < n; i++ ) {
          names[i] = Localise.Translate ( m_Title[i] );
        }
        return names;
      }
    }
    /// <summary>
    /// A single, translated name for the named unit
    /// </summary>
    /// <param name="pu">The unit to get the display name for</param>
    /// <returns>a string, the display name</returns>
    public static string UnitName ( Units u ) { return Localise.Translate ( m_Title [ (int)u ] ); }

    /// <summary>
    /// A single, simple name for the named unit, UNLOCALISED.
    /// </summary>
    public static string UnitRawName ( Units u ) { return m_RawNames [ (int)u ]; }
    /// <summary>
    /// A list of the names of the Units, for serialisation
    /// </summary>
    public static string[] UnitRawNames {
      get {
        int n = m_Title.Length;
        string[] names = new string[n];
        for ( int i = 0; i < n; i++ ) {
          names [ i ] = m_RawNames[i];
        }
        return names;
      }
    }

    /// <summary>
    /// Convert a string name to an equivalent unit.
    /// Case sensitivity may need revisiting later, for now we translate to the
		/// displayed units in GUI.xml 
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Units UnitFor ( string name )
    {
      int n = m_RawNames.Length;
      int fix = -1;
      bool found = false;
      // Checks run per unit in enum order, translated, raw "@" and default-language title, before
      // raw names; the first match wins and break leaves fix at its index.
      for ( fix = 0; fix < n; fix++ ) {
        if ( name == Localise.Translate ( m_Title [ fix ] ) ) { found = true; break; }
        if ( name == m_Title[fix] ) { found = true; break; }
        if ( name == Localise.TranslateToDefault ( m_Title [ fix ] ) ) { found = true; break; }
      }
      if ( !found ) {
        for ( fix = 0; fix < n; fix++ )  {
          if ( name == m_RawNames [ fix ] ) { found = true; break; }
        }
      }
      // A null or unknown name ends here; there is no fallback unit.
      if ( !found ) { throw new ArgumentOutOfRangeException ( "Resistance", "Name " + name + " is not a known Resistance unit." ); }
      return (Units)fix;
    }

    /// <summary>
    /// Convert a number corresponding to a Units item back into the item
    /// </summary>
    /// <param name="ix">Index for the Units set.</param>
    /// <returns>a Units enumeration item</returns>
    public static Units UnitFor ( int ix )
    {
      Array a = Enum.GetValues ( typeof ( Units ) );
      // Valid only while enum ordinals are contiguous from 0.
      if ( ix >= 0 && ix < a.Length ) { return (Units)ix; }
      else {
				throw new ArgumentOutOfRangeException("Resistance", "Unit index " + ix.ToString() + " is outside the set of Resistance units.");
			}
    }

    /// <summary>
    /// Get the default display decimal places for a given unit
    /// </summary>
    /// <param name="u">The unit</param>
    /// <returns>an integer, the number of decimal places</returns>
		public static int GetUnitDefaultDP ( Units u )
    {
			int ix = (int)u;
      int n = m_DefaultDP.Length;
      int dp = -1; // failure state
      if (0 <= ix && ix < n)		{
        dp = m_DefaultDP[ix];
      } else { // array range exceeded
        throw new ArgumentOutOfRangeException("Resistance", "Unit " + u.ToString() + " is outside the set of Resistance units.");
      }
      return dp;
    }
    /// <summary>
    /// Set the display precision of a unit
    /// </summary>
    /// <param name="u">The unit</param>
    /// <param name="NumDPs">the number of decimal places to display</param>
    public static void SetUnitDefaultDP ( Units u, int NumDPs )
    {
			int ix = (int)u;
      int n = m_DefaultDP.Length;
      if ( NumDPs >= m_minPrecision && NumDPs <= m_maxPrecision ) {
        if ( 0 <= ix && ix < n )	{
          m_DefaultDP [ ix ] = NumDPs;
        } else { // array range exceeded
          throw new ArgumentOutOfRangeException ( "Resistance", "Unit " + u.ToString() + " is outside the set of Resistance units." );
        }
      } else {
        throw new ArgumentOutOfRangeException ( "Resistance", NumDPs.ToString() + " is an inappropriate precision for Unit " + u.ToString() );
      }
    }

    /// <summary>
    /// Get a list of default display precision for all available Units.
    /// </summary>
    /// <returns>List of ints.</returns>
    public static int[] GetAllDefaultDP()
    {
      int[] values = new int [ m_DefaultDP.Length ];
      // Returns a copy; edits to it leave the defaults unchanged.
      Array.Copy ( m_DefaultDP, values, m_DefaultDP.Length );
      return values;
    }

    /// <summary>
    /// Set the default precision for all available Units. Should only be used for initialisation.
    /// </summary>
    /// <param name="NumDPs">The set of Unit Default DPs corresponding to the list returned by UnitNames.
		/// Using value -1 lets you skip specifying this unit, using values outside limits gives an exception.</param>
    public static void SetAllDefaultDP ( int[] NumDPs )
    {
        // The length check precedes any write, but an out-of-range entry throws after earlier ones
        // are stored, so the table can be left partly updated; a null array throws
        // NullReferenceException.
        if ( m_DefaultDP.Length == NumDPs.Length ) {
            for ( int i = 0; i < NumDPs.Length; i++ ) {
                if ( NumDPs[i] != -1 ) {
                    if ( NumDPs[i] >= m_minPrecision && NumDPs[i] <= m_maxPrecision ) {
                        m_DefaultDP[i] = NumDPs[i];
                    } else {
                        throw new ArgumentOutOfRangeException ( "Resistance", "Decimal places " + NumDPs[i].ToString() + " is inappropriate for Unit index " + i.ToString() );
                    }
                }
            }
        } else {
            throw new ArgumentOutOfRangeException("Resistance", " Incorrect number of values " + NumDPs.Length.ToString() + " for Unit set " );
        }
    }

    #endregion
  } // end Resistance
}
